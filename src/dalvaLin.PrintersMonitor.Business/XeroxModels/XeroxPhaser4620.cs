/*
 * Adapts the shared Xerox statistics to a model with a toner row and a drum row in the supplies
 * table. The base class loads supplies first; then every supply has its serial number cleared, and
 * toner or drum entries re-read capacity and part number from fixed rows 1 and 2.
 * GetFirmwareVersion cuts the version out of the system description text.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser4620 : XeroxStatistics
    {
        public XeroxPhaser4620(PrinterDevice printerDevice)
        {
            this.printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Turns ", " into ¬, then drops everything before the first ';' and every "; ", e.g.
            // "Model X; PS 1.2, Net 3.4" becomes "PS 1.2¬Net 3.4".
            string rawFirmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer).ToString().Replace(", ", "¬");
            var firstPosNumerFirmware = rawFirmware.IndexOf(';');
            return rawFirmware.Remove(0, firstPosNumerFirmware).Replace("; ", "").TrimEnd().TrimStart().Trim();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printer.SuppliesList)
            {
                // Serial numbers from the base parsing are discarded for every supply.
                supply.SerialNumber = string.Empty;

                if (supply.Description.ToLower().Contains("toner"))
                {
                    // Rows 1 and 2 are fixed, whatever row the supply itself came from.
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printer);
                    GetPartNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }
                // Both tests run, so a description holding "toner" and "drum" ends with the drum
                // values.
                if (supply.Description.ToLower().Contains("drum"))
                {
                    supply.ColorantValue = "Black";
                    supply.Type = SupplyType.dataCartridge;
                    supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printer);
                    GetPartNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.2");
                }
            }
        }

        /// <summary>
        /// Takes the text between "P/N " and the next ';'. If either marker is missing, IndexOf
        /// gives -1 and Remove throws, so the catch leaves the part number empty.
        /// </summary>
        private void GetPartNumber(Supply item, string oid)
        {
            try
            {
                string rawPartNmumber = SnmpHelper.GetResponse(oid, printer).ToString();
                var firstPosPartNumber = rawPartNmumber.IndexOf("P/N ");
                var partNumber = rawPartNmumber.Remove(0, firstPosPartNumber).Replace("P/N ", "");
                var secondPosPartNumber = partNumber.IndexOf(';');
                partNumber = partNumber.Remove(secondPosPartNumber, partNumber.Length - secondPosPartNumber);
                item.PartNumber = partNumber;
            }
            catch
            {
                item.PartNumber = string.Empty;
            }
        }
    }
}
