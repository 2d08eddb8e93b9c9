/*
 * Collects counters for a color multifunction model mostly from the product usage XML fetched in
 * the constructor; only the Print counter is read over SNMP. For each printer subunit it records
 * printed, large-paper and duplex counters. Scan images from the scan-application and
 * scanner-engine subunits are summed into one Scan counter, which is added last. Supplies come
 * from the base loader with their serial numbers blanked. Nothing here catches exceptions, so a
 * missing node or a bad number stops the counter load partway.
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
    public class HPLaserJet400colorMFPM475dw : HPStatistics
    {
        private XmlDocument _xmlDoc;

        public HPLaserJet400colorMFPM475dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            HPXmlHelper hPXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hPXmlHelper.GetProductUsageDyn();
        }

        #region Supply
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply item in printerDevice.SuppliesList)
            {
                // Each supply's serial number is replaced with an empty string after the base
                // loader has filled the list.
                item.SerialNumber = string.Empty;
            }
        }
        #endregion

        #region Counter
        public override void LoadCountersList()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            #region Printer
            Counter aux = new Counter(CounterType.Print);
            aux.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, aux);

            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                Counter aux2 = new Counter(CounterType.PrintedPages);

                // Plain Convert.ToInt32 is used on the text, so a decimal value such as 12.5
                // throws, unlike the double parsing used below.
                aux2.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                aux2.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", ns1).InnerText);
                // Total is computed rather than read: 800 mono plus 200 color gives 1000.
                aux2.Total = aux2.Mono + aux2.Color;

                Statistic.AddCounter(printerDevice, aux2);

                Counter aux3 = new Counter(CounterType.PrintedLargePaperPages);

                // A4-equivalent values can be fractional, so they are parsed as invariant-culture
                // doubles and truncated; for example, 1203.6 becomes 1203.
                aux3.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                aux3.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                aux3.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", ns1).InnerText, CultureInfo.InvariantCulture);

                Statistic.AddCounter(printerDevice, aux3);

                Counter aux5 = new Counter(CounterType.PrintedDuplexPages);
                // Only Total is set for duplex, taken as the sheet count in DuplexSheets.
                aux5.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", ns1).InnerText);
                Statistic.AddCounter(printerDevice, aux5);
            }
            #endregion

            #region Scan
            // One Scan counter gathers all scan subunits and is added once, even when no scan node
            // exists.
            Counter aux4 = new Counter(CounterType.Scan);

            foreach (XmlNode scanNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScanApplicationSubunit", ns))
            {
                // This assigns rather than adds, so each scan-application node restarts the total.
                // Email 5, folder 3 and flatbed 2 give 10. With several such nodes, only the last
                // node's sum survives.
                aux4.Total = Convert.ToInt32(scanNode.SelectSingleNode("dd:ImagesSentToEmail", ns1).InnerText);
                aux4.Total += Convert.ToInt32(scanNode.SelectSingleNode("dd:ImagesSentToFolder", ns1).InnerText);
                aux4.Total += Convert.ToInt32(scanNode.SelectSingleNode("dd:FlatbedImages", ns1).InnerText);
            }

            foreach (XmlNode engineNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", ns))
            {
                // Engine images add to whatever the scan-application loop left; for example, 10
                // plus 20 ADF and 4 flatbed images gives 34.
                aux4.Total += Convert.ToInt32(engineNode.SelectSingleNode("dd:AdfImages", ns1).InnerText);
                aux4.Total += Convert.ToInt32(engineNode.SelectSingleNode("dd:FlatbedImages", ns1).InnerText);
            }

            Statistic.AddCounter(printerDevice, aux4);
            #endregion
        }
        #endregion
    }
}
