/*
 * Builds counters for one colour model: a Lifetime total comes from SNMP, and Impressao and
 * Convencionais counters come from each PrinterSubunit node of the ProductUsageDyn XML fetched
 * once in the constructor. Capability flags and supplies are not overridden here, so they come
 * from HPStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using System;
using System.Xml;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using FensaTra.SDK.Setup;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Same XML counter reading as the M254dw, without the accent rule or the duplex counter.
    /// </summary>
    public class HPColorLaserJetM452dn : HPStatistics
    {
        /// <summary>
        /// Set only in the constructor, so repeated LoadCountersList calls reuse the same snapshot.
        /// If it is null, the NameTable access below throws.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPColorLaserJetM452dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper h = new HPXmlHelper(this.printerDevice);
            _xmlDoc = h.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // The two managers share the document's NameTable. The path query uses the pudyn
            // prefix and the field queries use dd, so both are needed.
            XmlNamespaceManager nspace = new XmlNamespaceManager(_xmlDoc.NameTable);
            nspace.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsp = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsp.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Added before any XML lookup, so it is already recorded even if a node lookup below
            // throws.
            Counter c02 = new Counter(CounterType.Lifetime);
            c02.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c02);

            XmlNodeList supplyInfo = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nspace);

            // Each node adds its own Impressao and Convencionais pair, so two subunit nodes would
            // give two of each.
            foreach (XmlNode node in supplyInfo)
            {
                Counter c03 = new Counter(CounterType.Impressao);
                // If the element is missing, SelectSingleNode returns null and the InnerText
                // access throws, ending the method after the counters already added.
                c03.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsp).InnerText);
                c03.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsp).InnerText);
                c03.Total = c03.Mono + c03.Color;
                Statistic.AddCounter(printerDevice, c03);

                Counter c04 = new Counter(CounterType.Convencionais);
                // Invariant culture keeps the decimal point parsing independent of the agent's
                // locale; the cast truncates any fraction toward zero.
                c04.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsp).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                // Each A4 field is truncated separately, so Total need not equal Mono + Color. For
                // example, 10.6 and 5.6 give 10 and 5, while a Total of 16.2 gives 16.
                c04.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsp).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                c04.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsp).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, c04);
            }
        }
    }
}
