/*
 * Counters come from CanonDefaultEngine2 and supplies from the base reader, after which every
 * supply's MaxCapacity is forced to -2; the serial number and capability flags are left to the
 * base class.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR3245 : CanonStatistics
    {
        public IR3245(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Must follow base.LoadSuppliesList, which fills the list this loop rewrites.
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.MaxCapacity = -2;
        }
    }
}
