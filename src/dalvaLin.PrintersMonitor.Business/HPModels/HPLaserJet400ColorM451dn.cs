/*
 * Gathers counters and supplies for a color model from two sources: SNMP for page totals, and a
 * product usage XML document fetched once in the constructor. Capability flags are constants.
 * LoadCountersList needs _xmlDoc to have loaded. It adds, in order, Print, PrintedPages, one
 * large-paper counter per printer subunit with a positive total, and a duplex counter. Supplies
 * come unchanged from the base loader.
 */
using System;
using System.Globalization;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet400ColorM451dn : HPStatistics
    {
        private XmlDocument _xmlDoc;

        public HPLaserJet400ColorM451dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            HPXmlHelper hPXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hPXmlHelper.GetProductUsageDyn();
        }

        #region Override
        public override void GetIsCopier() { printerDevice.IsCopier = false; }
        public override void GetIsFax() { printerDevice.IsFax = false; }
        public override void GetIsColor() { printerDevice.IsColor = true; }
        public override void GetIsDuplex() { printerDevice.IsDuplex = true; }
        public override void GetIsScan() { printerDevice.IsScan = false; }
        #endregion

        #region Counter
        public override void LoadCountersList()
        {
            // Both managers share the same name table. ns resolves the pudyn prefix for
            // document-level paths and ns1 resolves the dd prefix for child elements. Passing the
            // wrong manager leaves the XPath prefix undefined, and the select throws.
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter aux = new Counter(CounterType.Print);
            aux.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, aux);

            Counter aux2 = new Counter(CounterType.PrintedPages);

            aux2.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            aux2.Mono = aux2.Total;

            aux2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);

            // Mono ends up as Total minus Color, replacing the earlier copy of Total. For example,
            // a total of 1000 and a color count of 300 give a mono count of 700.
            aux2.Mono = aux2.Total - aux2.Color;

            Statistic.AddCounter(printerDevice, aux2);


            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                Counter aux3 = new Counter(CounterType.PrintedLargePaperPages);

                // Values are parsed as doubles with the invariant culture, so a '.' decimal
                // separator works under any machine locale, and are then truncated to int, so
                // 412.8 becomes 412. If a child node is missing, InnerText throws, and nothing in
                // this method catches it.
                aux3.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                aux3.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                aux3.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", ns1).InnerText, CultureInfo.InvariantCulture);

                // Subunits that report zero large-paper impressions are not recorded.
                if (aux3.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, aux3);
                }
            }

            Counter aux5 = new Counter(CounterType.PrintedDuplexPages);
            // Duplex is recorded with Mono and Color forced to zero, so only Total carries the
            // count.
            aux5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            aux5.Mono = 0;
            aux5.Color = 0;

            Statistic.AddCounter(printerDevice, aux5);
        }
        #endregion

        #region Supply
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        #endregion
    }
}
