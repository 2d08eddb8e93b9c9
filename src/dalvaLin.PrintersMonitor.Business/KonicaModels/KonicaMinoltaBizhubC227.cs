/*
 * Loads counters for this model by running KonicaDefaultEngine against the same device, then
 * retyping every counter in the device's CountersList whose type is CopySheetsMono as A5R; other
 * counters pass through unchanged. The constructor only stores the device and logs it.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class KonicaMinoltaBizhubC227 : KonicaStatistics
    {
        public KonicaMinoltaBizhubC227(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Reading => " + printerDevice.Manufacturer + ", " + printerDevice.Model + ", " + printerDevice.IpAddressResolved);

        }
        public override void LoadCountersList()
        {
            var konicaDefaultSpecificImpl = new KonicaDefaultEngine(this.printerDevice);
            konicaDefaultSpecificImpl.LoadCountersList();
            foreach (var counter in this.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.CopySheetsMono)
                    counter.Type = CounterType.A5R;
            }


        }
    }
}
