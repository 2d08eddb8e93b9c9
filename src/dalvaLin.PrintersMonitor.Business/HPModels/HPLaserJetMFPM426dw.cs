/*
 * Builds the counter list for one model from a product usage XML document fetched at construction,
 * plus a total page count read over SNMP. LoadCountersList adds a Total counter, then for each
 * printer subunit a monochrome, an A4-equivalent and a duplex counter, and for each scanner
 * subunit one scanner counter that sums three image counts. Capability flags, firmware and
 * supplies are left to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPM426dw : HPStatistics
    {
        /// <summary>
        /// Product usage snapshot loaded once in the constructor; repeated LoadCountersList calls
        /// read the same data.
        /// </summary>
        XmlDocument _xmlDoc;
        public HPLaserJetMFPM426dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            var ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nsdd = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // A total of zero or below is not added, so a reading of 0 leaves no Total counter.
            if (counter.Total > 0)
            {
                Statistic.AddCounter(printerDevice, counter);
            }

            var nodesPS = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns);
            foreach (XmlNode node in nodesPS)
            {
                counter = new Counter(CounterType.PaperMonochrome);

                // Integer fields are parsed with Convert.ToInt32. A missing element throws and
                // aborts the rest of the method, because there is no catch here.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", nsdd).InnerText);

                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsdd).InnerText);

                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.PaperA4Equivalent);

                // A4-equivalent values can be fractional. They are parsed as double with the
                // invariant culture ("." as decimal point) and truncated by the cast, so "1234.75"
                // becomes 1234.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsdd).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsdd).InnerText, CultureInfo.InvariantCulture);
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.Duplex);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsdd).InnerText);
                // Unlike the paper counters, duplex is recorded even when it is zero.
                Statistic.AddCounter(printerDevice, counter);
            }

            var nodesScanner = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", ns);
            foreach (XmlNode node in nodesScanner)
            {
                counter = new Counter(CounterType.Scanner);
                // The scanner total sums ADF, flatbed and scan-to-card images, e.g. 100 + 40 + 0 =
                // 140. It is added even when the sum is zero.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", nsdd).InnerText);
                counter.Total += Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", nsdd).InnerText);
                counter.Total += Convert.ToInt32(node.SelectSingleNode("dd:ScanToCardCount", nsdd).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }
        }
    }
}
