/*
 * Reads this model with the base reader for supplies and the older CanonDefaultEngine, not
 * CanonDefaultEngine2, for counters; serial number and capability flags come from the base class.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR5055 : CanonStatistics
    {
        public IR5055(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Overwrites MaxCapacity on each supply the base call just loaded.
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.MaxCapacity = -2;
        }
        public override void LoadCountersList()
        {
            new CanonDefaultEngine(printer).LoadCountersList();
        }
    }
}
