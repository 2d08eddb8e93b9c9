/*
 * Adapts the shared Xerox statistics to a model whose capabilities are fixed rather than queried:
 * mono, duplex, and no fax, scan or copy. After the base class loads supplies, toner and drum
 * entries take their part and serial numbers from the description text at fixed rows 1 and 2, and
 * a drum is typed as dataCartridge with colorant Black. Firmware text is parsed as in the 4620
 * class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser4622 : XeroxStatistics
    {
        public XeroxPhaser4622(PrinterDevice printerDevice)
        {
            this.printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// These overrides only set flags and make no SNMP request.
        /// </summary>
        public override void GetIsColor() { this.printer.IsColor = false; }
        public override void GetIsDuplex() { this.printer.IsDuplex = true; }
        public override void GetIsFax() { this.printer.IsFax = false; }
        public override void GetIsScan() { this.printer.IsScan = false; }
        public override void GetIsCopier() { this.printer.IsCopier = false; }

        public override string GetFirmwareVersion()
        {
            // Drops the text before the first ';' and every "; ", keeping each ", " as ¬.
            var rawFirmware = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer).ToString().Replace(", ", "¬");
            var firstPosNumerFirmware = rawFirmware.IndexOf(';');
            return rawFirmware.Remove(0, firstPosNumerFirmware).Replace("; ", "").TrimEnd().TrimStart().Trim();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printer.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("toner"))
                {
                    GetSupplyPartNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.1");
                    // Part and serial come from the same row through two separate SNMP requests.
                    GetSupplySerialNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }
                if (supply.Description.ToLower().Contains("drum"))
                {
                    GetSupplyPartNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.2");
                    GetSupplySerialNumber(supply, ".1.3.6.1.2.1.43.11.1.1.6.1.2");
                    supply.Type = SupplyType.dataCartridge;
                    supply.ColorantValue = "Black";
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        private void GetSupplySerialNumber(dalvaLin.Monitor.Business.Supplies.Supply item, string oid)
        {
            try
            {
                var rawSerialNumer = SnmpHelper.GetResponse(oid, printer).ToString();
                // The search is done in lowercase, so "SN " matches too; the serial is lowercased,
                // runs to the end of the text and has every "sn " removed. Without "sn ", IndexOf
                // gives -1, Remove throws and the catch leaves the serial empty.
                var firstPosSeriaNumer = rawSerialNumer.ToLower().IndexOf("sn ");
                var serialnumber = rawSerialNumer.Remove(0, firstPosSeriaNumer).ToLower().Replace("sn ", "");
                item.SerialNumber = serialnumber;
            }
            catch
            {
                item.SerialNumber = string.Empty;
            }
        }

        private void GetSupplyPartNumber(Supply item, string oid)
        {
            try
            {
                string rawPartNmumber = SnmpHelper.GetResponse(oid, printer).ToString();
                // Takes the text between "P/N " and the next ';', matched case-sensitively; if
                // either is missing, Remove throws and the part number is left empty.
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
