/*
 * Reads page counters for this device model from a usage XML document and from one SNMP lifetime
 * value. The constructor stores the device and loads the document once, so LoadCountersList reads
 * that snapshot and must be called after construction. LoadCountersList first adds the SNMP
 * lifetime counter. Then, for each printer subunit in the document, it adds a total-pages counter,
 * an A4/letter-equivalent counter and a duplex counter through Statistic.AddCounter.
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
    /// <summary>
    /// Builds total pages from mono plus colour instead of reading the device total.
    /// </summary>
    public class HPColorLaserJetMFPM477fdn : HPStatistics
    {
        XmlDocument _xmlDoc;

        public HPColorLaserJetMFPM477fdn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
            // The document is fetched only here, so every later LoadCountersList call reads the
            // usage as it stood when this object was built.
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Both managers share the document's name table: ns resolves "pudyn" for the subunit
            // path, and nsdd_pudyn resolves "dd" for the fields inside each subunit.
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsdd_pudyn = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd_pudyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Total Life Counter
            var totalLifeCount = new Counter(CounterType.Impressions);
            // OidGeneral is inherited from the base class, and the SNMP reading fills Total only.
            totalLifeCount.Total = SnmpHelper.GetResponseInt32(OidGeneral,printerDevice);
            // Added even when zero or negative.
            Statistic.AddCounter(printerDevice, totalLifeCount);

            // With no matching subunit, only the lifetime counter is stored; each subunit found
            // adds its own set of three counters.
            XmlNodeList printerList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns);

            foreach (XmlNode printer in printerList) 
            {
                // Total pages printed (Mono + Color)
                var TotalPrints = new Counter( CounterType.Impressions_TotalPages);
                // A missing element gives a null node and throws, ending the method with only the
                // counters added so far; the text must be an integer in the current culture.
                TotalPrints.Mono = Convert.ToInt32(printer.SelectSingleNode("dd:MonochromeImpressions", nsdd_pudyn).InnerText);
                TotalPrints.Color = Convert.ToInt32(printer.SelectSingleNode("dd:ColorImpressions", nsdd_pudyn).InnerText);
                // Derived total, e.g. Mono 5000 and Color 3000 give 8000; the device's own
                // TotalImpressions is not read.
                TotalPrints.Total = TotalPrints.Mono + TotalPrints.Color;
                Statistic.AddCounter(printerDevice, TotalPrints);

                // Half-size A4 Equivalent
                var TotalA4Equivalent = new Counter(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_A4_LETTER);
                // Parsed as double with the invariant culture and truncated, so "1234.7" gives
                // 1234.
                TotalA4Equivalent.Total = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Mono = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Color = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                // No positive check here, so all counters of this model are stored even when zero.
                Statistic.AddCounter(printerDevice, TotalA4Equivalent);

                // Total Duplexes 
                var DuplexesPrinted = new Counter( CounterType.Duplex);
                // Duplex sheets use the same integer parsing as the mono and colour counts.
                DuplexesPrinted.Total = Convert.ToInt32(printer.SelectSingleNode("dd:DuplexSheets", nsdd_pudyn).InnerText);
                Statistic.AddCounter(printerDevice, DuplexesPrinted);
            }
        }
    }
}
