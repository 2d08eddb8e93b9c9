/*
 * Reads usage counters for an HP colour MFP from an SNMP lifetime count and a product usage XML
 * fetched when the object is created. Each PrinterSubunit gives total and A4-equivalent counters,
 * with the colour parts read tolerantly so that a missing colour value does not stop the pass. A
 * second pass over the consumables adds a sheet counter for each usage entry whose media size is
 * A4 or letter.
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
    public class HPColorLaserjetMFPM476nw : HPStatistics
    {
        /// <summary>
        /// Loaded once in the constructor; both passes in LoadCountersList read from this one
        /// document.
        /// </summary>
        XmlDocument _xmlDoc;

        public HPColorLaserjetMFPM476nw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }


        public override void LoadCountersList()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsdd_pudyn = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd_pudyn.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Total Life Counter
            var totalLifeCount = new Counter(CounterType.Impressions);
            totalLifeCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Added without a zero check, unlike the subunit counters below.
            Statistic.AddCounter(printerDevice, totalLifeCount);


            XmlNodeList printerList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns);

            foreach (XmlNode printer in printerList)
            {
                // Total pages printed (Mono + Color)
                var TotalPrints = new Counter( CounterType.Impressions_TotalPages);
                // Totals are parsed as doubles and truncated, so a value such as "4500.0" is
                // accepted where Convert.ToInt32 would throw.
                TotalPrints.Total = (int)Convert.ToDouble(printer.SelectSingleNode("dd:TotalImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalPrints.Mono = (int)Convert.ToDouble(printer.SelectSingleNode("dd:MonochromeImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                try
                {
                    // If ColorImpressions is absent or unparsable, the exception is swallowed and
                    // Color keeps the value the new Counter started with, so a subunit without a
                    // colour value still produces a counter.
                    TotalPrints.Color = (int)Convert.ToDouble(printer.SelectSingleNode("dd:ColorImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                }
                catch { }
                if (TotalPrints.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, TotalPrints);
                }

                // A4 or Letter
                var TotalA4Equivalent = new Counter(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_A4_LETTER);
                TotalA4Equivalent.Total = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                TotalA4Equivalent.Mono = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                // The same tolerance applies to the A4-equivalent colour value; Total and Mono are
                // read without a guard and still throw if missing.
                try
                {
                    TotalA4Equivalent.Color = (int)Convert.ToDouble(printer.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsdd_pudyn).InnerText, CultureInfo.InvariantCulture);
                }
                catch { }
                if (TotalA4Equivalent.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, TotalA4Equivalent);
                }
            }

            // Every UsageByMedia under every Consumable is examined, so several consumables
            // reporting A4_or_letter lead to several AddCounter calls for the same counter type.
            XmlNodeList consumableSubunitList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable",ns);

            foreach (XmlNode consumable in consumableSubunitList)
            {
                XmlNodeList usageByMediaList = consumable.SelectNodes("pudyn:UsageByMedia", ns);

                foreach (XmlNode media in usageByMediaList)
                {
                    // The device text is lowercased, so "A4_OR_LETTER" also matches; a
                    // UsageByMedia entry without MediaSizeName throws here, because this read is
                    // not guarded.
                    if (media.SelectSingleNode("dd:MediaSizeName", nsdd_pudyn).InnerText.ToLower() == "a4_or_letter")
                    {
                        var MediumFormat = new Counter(CounterType.SheetCount_A4_Letter);
                        // Read with Convert.ToInt32, so a decimal value here throws, unlike the
                        // double-parsed totals above.
                        MediumFormat.Total = Convert.ToInt32(media.SelectSingleNode("dd:TotalImpressions", nsdd_pudyn).InnerText);
                        Statistic.AddCounter(printerDevice, MediumFormat);
                    }
                }
            }
        }
    }
}
