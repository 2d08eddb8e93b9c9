/*
 * Reads usage counters and ink supply levels for one printer model from a single ProductUsageDyn
 * XML document, which HPXmlHelper fetches once when the object is built. LoadCountersList and
 * LoadSuppliesList only run XPath queries against that cached document and never fetch again, so
 * they can run in either order. Each reading becomes a Counter or Supply and is passed to
 * Statistic together with _printerDevice. Numbers are parsed straight from element text, so a
 * missing element or non-numeric text throws and stops the rest of that call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Globalization;
using System.Xml;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Overrides only the counter and supply loaders; every other member comes from HPStatistics.
    /// </summary>
    public class HPOfficeJet8600 : HPStatistics
    {
        /// <summary>
        /// Parsed ProductUsageDyn document, set once in the constructor and read by both loaders,
        /// neither of which reassigns it.
        /// </summary>
        private XmlDocument _xmlDoc;

        /// <summary>
        /// The XML is fetched at construction time, even if no loader is called later;
        /// _printerDevice is assigned first because both the log line and HPXmlHelper read it.
        /// </summary>
        public HPOfficeJet8600(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Two managers share one NameTable: pudyn resolves the structural path elements and dd
            // resolves the leaf elements, so each XPath below must be given the manager that
            // defines the prefix it uses.
            var nsMgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsMgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            var nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            // The print-unit counter is created before the loop and added only once, after it.
            var counter = new Counter(CounterType.PrintUnitsTotal);

            // Each PonyExpressSubunit overwrites Total, so with several subunits the last one
            // wins. With none, the counter is still added with the Total a new Counter starts
            // with.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PonyExpressSubunit", nsMgr))
            {
                counter.Total = Convert.ToInt32(node.SelectSingleNode("pudyn:PECounter", nsMgr).InnerText);
            }

            Statistic.AddCounter(_printerDevice, counter);
            // Each PrinterSubunit yields its own A4-equivalent, impressions and duplex counters,
            // followed by its paper-size counters.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsMgr))
            {
                //A4...
                counter = new Counter(CounterType.ImpressionsA4Equivalent);
                // A4-equivalent values can carry a fraction, so they are parsed as double with the
                // invariant culture (dot as decimal separator on any machine locale) and then
                // truncated toward zero: "123.75" becomes 123.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(_printerDevice, counter);

                // Total is not read from the XML but summed: Mono 100 and Color 40 give Total 140.
                counter = new Counter(CounterType.ImpressionsTotal);
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsDD).InnerText);
                counter.Total = counter.Color + counter.Mono;
                Statistic.AddCounter(_printerDevice, counter);

                //duplex impressions
                counter = new Counter(CounterType.Duplex);
                // DuplexSheets is parsed as an integer, so fractional text would throw here,
                // unlike the A4 values above.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsDD).InnerText);
                Statistic.AddCounter(_printerDevice, counter);

                var mediaSize = string.Empty;
                // The XPath starts at the document root, so it selects every UsageByMedia element
                // in the document, whichever PrinterSubunit node is current.
                foreach (XmlNode mediaNode in node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsMgr))
                {
                    // Lower-casing makes the match case-insensitive; a size name not listed below
                    // falls through the switch and produces no counter.
                    mediaSize = mediaNode.SelectSingleNode("dd:MediaSizeName", nsDD).InnerText.ToLower();
                    switch (mediaSize)
                    {
                        case "na_letter_8.5x11in":
                            counter = new Counter(CounterType.PaperLetter);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            // Each paper counter reads only Total and Mono from the XML and
                            // derives Color as the difference: Total 500 and Mono 320 give Color
                            // 180.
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

                        // B5 and hagaki (next case) both map to PaperOther, and each is added as a
                        // counter of its own rather than summed here.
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

                        // Custom sizes get their own counter type, separate from PaperOther.
                        case "custom":
                            counter = new Counter(CounterType.PaperCustomCounter);
                            counter.Total = Convert.ToInt32(mediaNode.SelectSingleNode("dd:TotalImpressions", nsDD).InnerText);
                            counter.Mono = Convert.ToInt32(mediaNode.SelectSingleNode("dd:MonochromeImpressions", nsDD).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);

                            break;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            var nsMgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsMgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            var nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // status is reused across iterations but only read in the iteration that has just
            // assigned it.
            var status = 0.0;
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", nsMgr))
            {
                Supply supply = new Supply();
                // Only consumables whose type text contains lower-case "ink" become supplies. The
                // match is case-sensitive, and any other consumable is skipped.
                if (node.SelectSingleNode("dd:ConsumableTypeEnum", nsDD).InnerText.Contains("ink"))
                {
                    // Description joins marker color and type, e.g. "Cyan ink", and ColorantValue
                    // is its lower-case copy "cyan ink".
                    supply.Description = $"{node.SelectSingleNode("dd:MarkerColor", nsDD).InnerText} {node.SelectSingleNode("dd:ConsumableTypeEnum", nsDD).InnerText}";
                    supply.ColorantValue = supply.Description.ToLower();
                    supply.MaxCapacity = Convert.ToInt32(node.SelectSingleNode("dd:SupplyFillLevel", nsDD).InnerText);
                    // StatusRemain holds the raw remaining percentage, parsed as an integer.
                    supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsDD).InnerText);
                    supply.Type = SupplyType.InkCartridge;
                    supply.Unit = 15;
                    supply.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", nsDD).InnerText;

                    // Level is set only when something remains and the fill level to scale is
                    // nonzero; otherwise this method leaves Level unset.
                    if (supply.StatusRemain > 0 && supply.MaxCapacity != 0)
                    {
                        // Scales the fill level by the remaining percentage: fill level 80 at 50
                        // percent gives 80 * 50 / 100 = 40.
                        status = (supply.MaxCapacity * supply.StatusRemain) / 100;

                        if (status.GetType().IsValueType)
                        {
                            supply.Level = (int)status;
                        }
                        else
                        {
                            supply.Level = supply.StatusRemain;
                        }
                    }

                    // MaxCapacity is overwritten only after Level has been derived from it, so
                    // this assignment must stay after the calculation above.
                    supply.MaxCapacity = -2;
                    // One supply is added for each ink consumable.
                    Statistic.AddSupply(_printerDevice, supply);
                }
            }
        }
    }
}
