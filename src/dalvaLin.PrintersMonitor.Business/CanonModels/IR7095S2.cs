/*
 * Loads counters through CanonDefaultEngine2 and the serial number from a scalar Canon OID.
 * Supplies are loaded by the base reader and then rewritten: MaxCapacity becomes -2 and PartNumber
 * is replaced from a Printer MIB OID.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR7095S2 : CanonStatistics
    {
        public IR7095S2(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printer.SuppliesList)
            {
                supply.MaxCapacity = -2;

                // Este modelo esta recuperando o PartNumber errado, pq a oid traz o modelo de suprimento - por isso tambem que traz loose toner ao inves do PartNumber
                string[] resultPartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer).ToString().Split(' ');
                // The same fixed OID, row 1 of the Printer MIB marker-supplies description column,
                // is queried once per supply, so every supply gets the same text cut at its first
                // space; a value with no spaces is kept whole.
                supply.PartNumber = resultPartNumber[0];

            }
        }
        public override string GetSerialNumber()
        {
            // Reads the serial from a scalar Canon OID rather than the table OID used by IR3235,
            // and returns it without ClearSerialNumber.
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printer).ToString();
            return serial;
        }
    }
}
