/*
 * Reports counters and fixed capability flags for one colour laser model, reading page counts from
 * the device's product-usage XML. The constructor fetches that XML once through HPXmlHelper into
 * _xmlDoc, which LoadCountersList later queries. Counters come first from HPAccentCountersRule,
 * then as a lifetime total over SNMP, then as impression, A4-equivalent and duplex counters for
 * each printer subunit in the XML.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using System;
using System.Xml;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using FensaTra.SDK.Setup;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetM254dw : HPStatistics
    {
        /// <summary>
        /// Loaded once in the constructor and reused by every LoadCountersList call; it is not
        /// fetched again when counters are loaded.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPColorLaserJetM254dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper h = new HPXmlHelper(this.printerDevice);
            _xmlDoc = h.GetProductUsageDyn();
        }

        /// <summary>
        /// The capability flags are hard-coded: color and duplex are true, while copier, fax and
        /// scan are false.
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
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            HPAccentCountersRule ea = new HPAccentCountersRule(printerDevice);
            ea.LoadCountersList();

            // Two managers are used because the subunit path is in the pudyn namespace, while the
            // counter elements inside each subunit are in dd.
            XmlNamespaceManager nspace = new XmlNamespaceManager(_xmlDoc.NameTable);
            nspace.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsp = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsp.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter c02 = new Counter(CounterType.Lifetime);
            c02.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c02);

            XmlNodeList supplyInfo = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nspace);

            // One set of counters is added per PrinterSubunit node, so none are added when the XML
            // has no such node. A node lacking one of the elements makes SelectSingleNode return
            // null and the InnerText read throw.
            foreach (XmlNode node in supplyInfo)
            {
                Counter c03 = new Counter(CounterType.Impressao);
                c03.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsp).InnerText);
                c03.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsp).InnerText);
                c03.Total = c03.Mono + c03.Color;
                Statistic.AddCounter(printerDevice, c03);

                Counter c04 = new Counter(CounterType.Convencionais);
                // A4-equivalent values can carry decimals, so they are parsed with the invariant
                // culture and truncated, for example "1234.7" becomes 1234. Total is read from the
                // XML, not summed, so after truncation it need not equal Mono + Color.
                c04.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsp).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                c04.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsp).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                c04.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsp).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, c04);

                Counter c05 = new Counter(CounterType.ImpDuplex);
                c05.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsp).InnerText);
                Statistic.AddCounter(printerDevice, c05);
            }

            
        }
    }
}
