/*
 * Reads counters for a second printer model from the ProductUsageDyn XML, fetched once through
 * HPXmlHelper in the constructor, and adds SNMP readings for the total print units and the scan
 * count. Parsing for each PrinterSubunit follows the same steps as HPOfficeJet8600: A4-equivalent,
 * total and duplex impressions, then one counter per recognised paper size. Supplies are not read
 * from this XML at all; LoadSuppliesList hands that work to an HPOfficeJet8500 built for the same
 * device. A missing element or non-numeric text in the XML throws and ends the call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Globalization;
using System.Xml;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJet8630 : HPStatistics
    {
        /// <summary>
        /// Parsed document, read only by LoadCountersList; the supplies loader does not use it.
        /// </summary>
        private XmlDocument _xmlDoc;

        /// <summary>
        /// The XML fetch happens here even though only the counter loader reads the result.
        /// </summary>
        public HPOfficeJet8630(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // pudyn resolves the structural elements and dd the leaf values; each XPath needs the
            // manager that defines its prefix.
            var nsMgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsMgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            var nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            // Unlike the XML-based counters, the print-unit total comes from an SNMP query on
            // OidGeneral, a member inherited from HPStatistics, and is added before the loop.
            var counter = new Counter(CounterType.PrintUnitsTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            // Each PrinterSubunit yields A4-equivalent, impressions, duplex, paper-size and scan
            // counters, in that order.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsMgr))
            {
                //A4...
                counter = new Counter(CounterType.ImpressionsA4Equivalent);
                // Fractional A4-equivalent text is parsed with the invariant culture and
                // truncated: "88.5" becomes 88.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(_printerDevice, counter);

                // Total is computed, not read: Mono 250 plus Color 60 gives Total 310.
                counter = new Counter(CounterType.ImpressionsTotal);
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsDD).InnerText);
                counter.Total = counter.Color + counter.Mono;
                Statistic.AddCounter(_printerDevice, counter);

                //duplex impressions
                counter = new Counter(CounterType.Duplex);
                // DuplexSheets is parsed as an integer, so fractional text throws here.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsDD).InnerText);
                Statistic.AddCounter(_printerDevice, counter);

                var mediaSize = string.Empty;
                // The XPath is anchored at the root, so it selects every UsageByMedia in the
                // document, independent of the current PrinterSubunit.
                foreach (XmlNode mediaNode in node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsMgr))
                {
                    // Lower-casing makes the cases case-insensitive; an unlisted size name matches
                    // no case and adds nothing.
                    mediaSize = mediaNode.SelectSingleNode("dd:MediaSizeName", nsDD).InnerText.ToLower();
                    switch (mediaSize)
                    {
                        case "na_letter_8.5x11in":
                            counter = new Counter(CounterType.PaperLetter);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            // Color is derived as Total minus Mono: Total 90 and Mono 90 give
                            // Color 0.
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "na_legal_8.5x14in":
                            counter = new Counter(CounterType.PaperLegal);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "iso_a4_210x297mm":
                            counter = new Counter(CounterType.PaperA4);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "iso_a3_297x420mm":
                            counter = new Counter(CounterType.PaperA3);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "iso_a5_148x210mm":
                            counter = new Counter(CounterType.PaperA5);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "na_executive_7.25x10.5in":
                            counter = new Counter(CounterType.PaperExecutive);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        // B5 and hagaki share PaperOther, and each is added as a separate counter.
                        case "jis_b5_182x257mm":
                            counter = new Counter(CounterType.PaperOther);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "jpn_hagaki_100x148mm":
                            counter = new Counter(CounterType.PaperOther);                            
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "iso_a6_105x148mm":
                            counter = new Counter(CounterType.PaperA6);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "iso_c5_162x229mm":
                            counter = new Counter(CounterType.PaperEnvC5);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        case "iso_c6_114x162mm":
                            counter = new Counter(CounterType.PaperEnvC6);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;

                        // Custom sizes are counted under their own type, not PaperOther.
                        case "custom":
                            counter = new Counter(CounterType.PaperCustomCounter);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                    }
                }

                // The scan count is an SNMP reading taken inside the PrinterSubunit loop, so one
                // Scans counter is added per subunit, and none if the document has no
                // PrinterSubunit.
                counter = new Counter(CounterType.Scans);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", _printerDevice);
                Statistic.AddCounter(_printerDevice, counter);
            }
        }

        /// <summary>
        /// Delegates entirely: a new HPOfficeJet8500 for the same device adds the supplies, and
        /// this class's _xmlDoc plays no part.
        /// </summary>
        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{_printerDevice.Model} using OfficeJet 8500's supplies loader");
            var loaderV2 = new HPOfficeJet8500(_printerDevice);
            loaderV2.LoadSuppliesList();
        }
    }
}
