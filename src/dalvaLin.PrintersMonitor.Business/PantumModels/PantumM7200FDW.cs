/*
 * Keeps the PantumStatistics behaviour for this model except for one counter step. After the base
 * fills the counter list, any counter whose Type has the numeric value 1000 gets Mono set to
 * Total.
 */
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels
{
    public class PantumM7200FDW : PantumStatistics
    {
        public PantumM7200FDW(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // The comparison uses the enum's integer value, so only a CounterType whose value is
            // 1000 matches.
            foreach (var counter in _printerDevice.CountersList)
            {
                if ((int)counter.Type == 1000)
                {
                    counter.Mono = counter.Total;
                }
            }
        }
    }
}
