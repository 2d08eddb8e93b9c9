/*
 * Reads data for a mono duplex model. The capability flags are fixed, the firmware string is
 * assembled from fourteen SNMP strings, and supplies and counters are the base results with
 * model-specific corrections. LoadSuppliesList retypes the waste toner entry and parses part and
 * serial numbers out of raw SNMP strings. LoadCountersList adds one extra counter after the base
 * set.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxB210 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that the overrides read, and logs the device
        /// being read.
        /// </summary>
        public XeroxB210(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Only duplex is reported true; copier, fax, color and scan are fixed to false.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            return (SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.1", printerDevice).ToString().Trim()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.2", printerDevice).ToString().Trim()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.3", printerDevice).ToString().Trim()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.4", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.5", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.6", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.7", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.8", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.9", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.10", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.11", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.12", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.13", printerDevice).ToString()
                + "\u00AC" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.31.2.1.4.14", printerDevice).ToString()).ToLower().Replace("xerox xerox b210 printer", "").Trim();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in printerDevice.SuppliesList)
            {
                // Each supply has its own try block, so a parse failure on one entry clears that
                // entry's PartNumber and the loop moves on to the next.
                try
                {
                    // The waste toner entry becomes a black WasteBottle. Its part number is the
                    // text after "PN" up to the first ';', and its serial is the text after the
                    // first "M-". For a string ending "PN ABC123; M-XYZ", this yields PartNumber
                    // "ABC123" and SerialNumber "XYZ".
                    if (s.Type == SupplyType.WasteToner)
                    {
                        s.ColorantValue = "Black";
                        s.Type = SupplyType.WasteBottle;
                        string strSerialpartnumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                        s.PartNumber = strSerialpartnumber.Substring(strSerialpartnumber.IndexOf("PN") + 2).Trim();
                        // If no ';' follows, IndexOf returns -1 and Remove throws, so the catch
                        // leaves PartNumber empty and SerialNumber unchanged.
                        s.PartNumber = s.PartNumber.Remove(s.PartNumber.IndexOf(';'));
                        s.SerialNumber = strSerialpartnumber.Substring(strSerialpartnumber.IndexOf("M-") + 2).Trim();
                    }
                    // if is Toner
                    if (s.Type == SupplyType.Toner)
                    {
                        string strSerialpartnumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                        // Toner takes its serial from the text after the last "M-" in its string;
                        // its part number stays as the base loader set it.
                        s.SerialNumber = strSerialpartnumber.Substring(strSerialpartnumber.LastIndexOf("M-") + 2).Trim();
                    }
                }
                catch
                {
                    s.PartNumber = string.Empty;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Loads the base counters first, then adds one UnderRunAtState counter read from a
            // single SNMP integer and registered with Statistic.AddCounter.
            base.LoadCountersList();

            Counter nUnderRun = new Counter(CounterType.UnderRunAtState);
            nUnderRun.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printerDevice);
            Statistic.AddCounter(printerDevice, nUnderRun);
        }
    }
}
