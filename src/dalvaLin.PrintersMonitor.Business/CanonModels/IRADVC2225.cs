/*
 * Uses the base reader unchanged for supplies, serial number and capability flags, and
 * CanonDefaultEngine2 for counters.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IRADVC2225 : CanonStatistics
    {
        public IRADVC2225(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }


        public override void LoadSuppliesList()
        {
            // Only delegates, so supplies keep the values the base reader assigns, unlike models
            // that overwrite MaxCapacity.
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }
    }
}
