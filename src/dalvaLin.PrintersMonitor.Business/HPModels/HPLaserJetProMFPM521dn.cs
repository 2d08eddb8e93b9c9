/*
 * Gathers usage counters for an HP model from one SNMP total and a product-usage XML document
 * fetched once in the constructor. LoadCountersList adds the overall page count first. For each
 * printer subunit it then adds impression, A4-equivalent and duplex counters, followed by one
 * combined scanner count, each handed to Statistic.AddCounter for the shared printerDevice.
 */
using System;
using System.Globalization;
using System.Xml;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProMFPM521dn : HPStatistics
    {
        private XmlDocument _xmlDoc;

        public HPLaserJetProMFPM521dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        /// <summary>
        /// pudyn resolves the outer paths and dd the elements inside each subunit; both managers
        /// share the document's name table.
        /// </summary>
        public override void LoadCountersList()
        {
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var namespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            namespaceManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // ALL
            var counter = new Counter(CounterType.AllPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // A total of zero or below is skipped, so the list gets no AllPrinted entry when the
            // query gives nothing above zero.
            if (counter.Total > 0)
            {
                Statistic.AddCounter(printerDevice, counter);
            }

            //Impression
            foreach (XmlNode nodePrinterSubunit in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                counter = new Counter(CounterType.DefaultCounter1000);
                counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.DefaultCounter1001);
                // A4-equivalent values are parsed as decimals with the invariant culture, so a '.'
                // separator works under any system locale. The cast then truncates toward zero:
                // 1234.9 becomes 1234.
                counter.Total = (int)Convert.ToDouble(nodePrinterSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", namespaceManager)!.InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(nodePrinterSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", namespaceManager)!.InnerText, CultureInfo.InvariantCulture);
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.Duplex);
                // Unlike the impression counters, the duplex counter is added even when its total
                // is zero.
                counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:DuplexSheets", namespaceManager)!.InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }

            //Scanner
            foreach (XmlNode nodeScannerEngine in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr))
            {
                // Named counter2 because C# forbids redeclaring the outer counter variable inside
                // the loop. ADF, flatbed and scan-to-card images are summed into one
                // ADFScannerPages counter, so 300, 50 and 0 give 350.
                var counter2 = new Counter(CounterType.ADFScannerPages);
                counter2.Total = Convert.ToInt32(nodeScannerEngine.SelectSingleNode("dd:AdfImages", namespaceManager)!.InnerText);
                counter2.Total += Convert.ToInt32(nodeScannerEngine.SelectSingleNode("dd:FlatbedImages", namespaceManager)!.InnerText);
                counter2.Total += Convert.ToInt32(nodeScannerEngine.SelectSingleNode("dd:ScanToCardCount", namespaceManager)!.InnerText);
                Statistic.AddCounter(printerDevice, counter2);
            }
        }
    }
}
