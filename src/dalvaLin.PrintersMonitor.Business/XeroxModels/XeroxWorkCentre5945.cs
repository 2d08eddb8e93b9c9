/*
 * Builds the counter list through the base class and then zeroes Mono on the counter of type 20,
 * leaving its Total and Color as the base set them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre5945: XeroxStatistics
    {
        public XeroxWorkCentre5945(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Find returns the first match, so only one type-20 counter is changed.
            Device.CountersList.Find(x => x.Type == (CounterType)20).Mono = 0;
        }
    }
}
