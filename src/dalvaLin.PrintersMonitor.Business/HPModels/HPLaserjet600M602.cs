/*
 * Reads an HP LaserJet 600 M602 using both SNMP and an XML document. The constructor loads the
 * ePrint configuration document through HPXmlHelper into _xmlDoc, and GetFirmwareVersion reads the
 * revision from it. Counters are limited to the SNMP total-impressions value. Supplies from the
 * base loader get part numbers parsed from the last word of their description and checked against
 * a six-character pattern. The serial-number logic matches HPLaserjet600, again as both an
 * override and an explicit IHPSerialBehavior implementation.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserjet600M602 : HPStatistics, IHPSerialBehavior
    {
        /// <summary>
        /// Loaded once in the constructor; GetFirmwareVersion reads it on every call without
        /// fetching it again.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPLaserjet600M602(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
            var helper = new HPXmlHelper(device);
            _xmlDoc = helper.GetEPrintConfigDyn();
        }

        public override string GetFirmwareVersion()
        {
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("ep", "http://www.hp.com/schemas/imaging/con/eprint/2010/04/30");

            var nsmgr1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            string fwRevision = string.Empty;
            // If several DeviceConfiguration nodes exist, the last node's revision wins; if there
            // are none, the result is an empty string. A node without
            // dd:FirmwareVersion/dd:Revision makes InnerText throw.
            foreach (XmlNode item in _xmlDoc.SelectNodes("/ep:ePrintConfigDyn/ep:DeviceConfiguration", nsmgr))
            {
                fwRevision = item.SelectSingleNode("dd:FirmwareVersion/dd:Revision", nsmgr1).InnerText;

            }

            return fwRevision;
        }

        public override void LoadCountersList()
        {
            var pagesCount = new Counter(CounterType.TOTAL_IMP_ALL);
            pagesCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, pagesCount);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                try
                {
                    // Takes the last word as the other models do, then keeps its first six
                    // characters when it has seven or more, so "AB123CD" becomes "AB123C".
                    var index = supply.Description.LastIndexOf(" ");
                    var count = supply.Description.Length - index;
                    var pn = supply.Description.Substring(index, count).Trim();

                    if (pn.Length >= 7)
                    {
                        pn = pn.Substring(0, 6);
                    }

                    // The pattern is two non-space characters, three digits and one non-space
                    // character. Together with the length-6 check, the whole word must fit the
                    // pattern: "AB123C" is kept, while "none" or "AB12" give an empty part number.
                    var regex = new Regex(@"\S\S\d\d\d\S");

                    if (regex.IsMatch(pn) && pn.Length == 6)
                    {
                        supply.PartNumber = pn;
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    // A description with no space, or a null description, ends up here with an
                    // empty part number.
                    supply.PartNumber = string.Empty;
                }
            }
        }

        public override string GetSerialNumber()
        {
            // Same trimming as HPLaserjet600: strings of two or more characters lose their first
            // two. Shorter strings give an empty string for "" or "x" and are otherwise returned
            // unchanged.
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device).ToString();

            if (result.Length >= 2)
            {
                return result.Substring(2);
            }

            else if (result.Trim().ToLower().Replace("x", string.Empty).Length == 0)
            {
                return string.Empty;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Used for calls made through IHPSerialBehavior; its body matches the override above.
        /// </summary>
        string IHPSerialBehavior.GetSerialNumber()
        {
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", device).ToString();

            if (result.Length >= 2)
            {
                return result.Substring(2);
            }

            else if (result.Trim().ToLower().Replace("x", string.Empty).Length == 0)
            {
                return string.Empty;
            }
            else
            {
                return result;
            }
        }
    }
}
