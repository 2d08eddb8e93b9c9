/*
 * Reads usage counters for an HP colour MFP from two sources: the lifetime impression count over
 * SNMP and per-printer-subunit figures from a product usage XML fetched once at construction. Each
 * PrinterSubunit yields total, A4-equivalent and duplex counters, and each counter is added to the
 * device through Statistic.AddCounter.
 */
using System;
using System.Xml;
using System.Globalization;

using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPM277dw : HPStatistics
    {
        /// <summary>
        /// Filled once in the constructor and reused by LoadCountersList, so the XML counters
        /// reflect the device at construction time, not at call time.
        /// </summary>
        XmlDocument _xmlDoc;

        public HPColorLaserJetMFPM277dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Two managers share the document's NameTable: pudyn resolves the root and subunit
            // path, and dd resolves the counter elements inside each subunit.
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsdd_pudyn = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd_pudyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Total Life Counter
            var totalLifeCount = new Counter(CounterType.Impressions);
            totalLifeCount.Total = SnmpHelper.GetResponseInt32(OidGeneral,printerDevice);
            // A lifetime count of 0 or less is left out of the device's counters.
            if (totalLifeCount.Total > 0)
            {
                Statistic.AddCounter(printerDevice, totalLifeCount);
            }

            XmlNodeList printerList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns);

            foreach (XmlNode printer in printerList)
            {
                // Total pages printed (Mono + Color)
                var TotalPrints = new Counter(CounterType.Impressions_TotalPages);
                // If an element is missing, SelectSingleNode returns null and reading InnerText
                // throws; that ends the method, and counters added before it stay on the device.
                TotalPrints.Total = Convert.ToInt32(printer.SelectSingleNode("dd:TotalImpressions", nsdd_pudyn).InnerText);
                TotalPrints.Mono = Convert.ToInt32(printer.SelectSingleNode("dd:MonochromeImpressions", nsdd_pudyn).InnerText);
                TotalPrints.Color = Convert.ToInt32(printer.SelectSingleNode("dd:ColorImpressions", nsdd_pudyn).InnerText);
                if (TotalPrints.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, TotalPrints);
                }

                // Half-size A4 Equivalent
                var TotalA4Equivalent = new Counter(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_A4_LETTER);
                // A4-equivalent values may carry decimals, so they are parsed as invariant-culture
                // doubles and truncated; for example, "1523.5" becomes 1523.
                TotalA4Equivalent.Total = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Mono = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Color = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);

                if (TotalA4Equivalent.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, TotalA4Equivalent);
                }

                var DuplexesPrinted = new Counter(CounterType.Duplex);
                DuplexesPrinted.Total = Convert.ToInt32(printer.SelectSingleNode("dd:DuplexSheets", nsdd_pudyn).InnerText);

                // Unlike the other counters, the duplex counter is added even when its value is 0.
                Statistic.AddCounter(printerDevice, DuplexesPrinted);
            }
        }
    }
}
