/*
 * Reads this model through CanonDefaultEngine2 for counters and through the base reader for
 * supplies, serial number and capability flags.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IRADVC5035B1 : CanonStatistics
    {
        public IRADVC5035B1(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Runs only after base.LoadSuppliesList so the list exists; each loaded supply's
            // MaxCapacity is replaced by -2.
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.MaxCapacity = -2;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }
    }


}
