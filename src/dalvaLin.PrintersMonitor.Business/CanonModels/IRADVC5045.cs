/*
 * Routes both counters and supplies through CanonDefaultEngine2, creating a separate engine
 * instance for each call, both bound to the same printer object.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IRADVC5045 : CanonStatistics
    {
        public IRADVC5045(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadSuppliesList()
        {
            // Supplies come from the engine rather than the base reader; the loop after it then
            // sets MaxCapacity to -2 on whatever printer.SuppliesList holds.
            new CanonDefaultEngine2(printer).LoadSuppliesList();
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.MaxCapacity = -2;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }
    }
}
