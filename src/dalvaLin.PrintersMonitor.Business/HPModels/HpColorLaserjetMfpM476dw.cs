/*
 * Collects supplies and usage counters for an HP colour MFP, combining the generic HP supply
 * loader, an SNMP lifetime count and per-subunit totals from a product usage XML loaded when the
 * object is built. Supplies come from the base class with their serial numbers blanked. Counters
 * for totals, A4 equivalents and duplex sheets are added per PrinterSubunit through
 * Statistic.AddCounter.
 */
using System;
using System.Xml;
using System.Globalization;

using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPM476dw : HPStatistics
    {
        /// <summary>
        /// Fetched once by the constructor through HPXmlHelper; LoadCountersList reads this same
        /// document on every call.
        /// </summary>
        XmlDocument _xmlDoc;

        public HPColorLaserJetMFPM476dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        /// <summary>
        /// After the base loader runs, every supply's SerialNumber is replaced with an empty
        /// string, whatever value the base loader put there.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                supply.SerialNumber = string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // The pudyn prefix is used only for the path to the subunits; the counter elements
            // inside each subunit are resolved through the dd prefix.
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsdd_pudyn = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd_pudyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Total Life Counter
            var totalLifeCount = new Counter(CounterType.Impressions);
            totalLifeCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Only a positive lifetime count is added.
            if (totalLifeCount.Total > 0)
            {
                Statistic.AddCounter(printerDevice, totalLifeCount);
            }

            XmlNodeList printerList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns);

            foreach (XmlNode printer in printerList) 
            {
                // Total pages printed (Mono + Color)
                var TotalPrints = new Counter(CounterType.Impressions_TotalPages);
                // These reads use Convert.ToInt32, so a decimal value or a missing element throws
                // and stops the remaining counters from being added.
                TotalPrints.Total = Convert.ToInt32(printer.SelectSingleNode("dd:TotalImpressions", nsdd_pudyn).InnerText);
                TotalPrints.Mono = Convert.ToInt32(printer.SelectSingleNode("dd:MonochromeImpressions", nsdd_pudyn).InnerText);
                TotalPrints.Color = Convert.ToInt32(printer.SelectSingleNode("dd:ColorImpressions", nsdd_pudyn).InnerText);
                if (TotalPrints.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, TotalPrints);
                }

                // Half-size A4 Equivalent
                var TotalA4Equivalent = new Counter(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_A4_LETTER);
                // Parsed as invariant-culture doubles and cast to int, which truncates; for
                // example, "980.75" becomes 980.
                TotalA4Equivalent.Total = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Mono = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Color = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);

                if (TotalA4Equivalent.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, TotalA4Equivalent);
                }

                // Total Duplexes 
                var DuplexesPrinted = new Counter( CounterType.Duplex);
                DuplexesPrinted.Total = Convert.ToInt32(printer.SelectSingleNode("dd:DuplexSheets", nsdd_pudyn).InnerText);

                // Added unconditionally, so a subunit with 0 duplex sheets still produces a duplex
                // counter.
                Statistic.AddCounter(printerDevice, DuplexesPrinted);
            }
         }
    }
}
