/*
 * Reads one Canon model through the shared Canon base. The serial number comes from a single Canon
 * enterprise OID, counters come from CanonDefaultEngine2, and supplies come from the base reader.
 * The constructor sets the inherited printer field that every override reads.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR3235 : CanonStatistics
    {
        public IR3235(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override string GetSerialNumber()
        {
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printer).ToString();
            return serial;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Runs after the base call has filled printer.SuppliesList, so the fixed -2 replaces
            // every MaxCapacity it read; an empty list is left unchanged.
            foreach (Monitor.Business.Supplies.Supply supply in printer.SuppliesList)
                supply.MaxCapacity = -2;
        }
    }
}
