/*
 * Reports a colour multifunction printer with fixed capability flags and reads everything else on
 * demand over SNMP, since the constructor fetches nothing. Firmware joins two HP-specific fields.
 * Supplies start from the base list, and each colour then gets a part number from its printer MIB
 * description and a serial number from an HP-specific OID. Counters are delegated to the general
 * XML engine and then to the scan XML engine.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Text.RegularExpressions;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Part and serial numbers come from SNMP per colour; counters come from the shared XML
    /// engines.
    /// </summary>
    public class HPOfficeJetPro9020 : HPStatistics
    {
        public HPOfficeJetPro9020(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region [ GET METHODS ]

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Two firmware fields are joined with a "¬" separator; a failure on either read
                // yields an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Only supplies the base list produces are enriched; a supply whose colorant names
            // none of the four colours keeps its base values.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // The else-if chain gives each supply at most one colour, checked in the order
                // cyan, magenta, yellow, black.
                if (supply.ColorantValue.ToLower().Contains("cyan"))
                {
                    // The final OID digit is the supply index, 1 to 4 for cyan, magenta, yellow
                    // and black; the serial OID carries the same index just before its trailing 0.
                    supply.PartNumber = GetPartNumberFormated(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                    // Unlike the firmware read, no catch surrounds these reads, so an SNMP failure
                    // propagates out of LoadSuppliesList.
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower().Contains("magenta"))
                {
                    supply.PartNumber = GetPartNumberFormated(".1.3.6.1.2.1.43.11.1.1.6.1.2");
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.2.0", printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower().Contains("yellow"))
                {
                    supply.PartNumber = GetPartNumberFormated(".1.3.6.1.2.1.43.11.1.1.6.1.3");
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.3.0", printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower().Contains("black"))
                {
                    supply.PartNumber = GetPartNumberFormated(".1.3.6.1.2.1.43.11.1.1.6.1.4");
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.4.0", printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // General XML counters are loaded before the scan counters.
            new HPDefaultXMLModel(printerDevice).LoadCountersList();
            new HPScanXml(printerDevice).LoadCountersList();
        }

        /// <summary>
        /// Splits the description on every "HP ", so element 1 is the text between the first
        /// occurrence and any second one: "HP 123 Cyan" gives "123 Cyan", and "HP 123 HP Cyan"
        /// gives "123 ".
        /// </summary>
        private string GetPartNumberFormated(string oid)
        {
            // Takes the text after the first "HP "; an empty string is returned when the response
            // has no such token.
            string[] parts = Regex.Split(SnmpHelper.GetResponse(oid, printerDevice).ToString(), "HP ");
            // A response without "HP " splits into one element, so the length check avoids an
            // index error.
            return parts.Length > 1 ? parts[1] : string.Empty;
        }

        #endregion [ GET METHODS ]
    }
}
