/*
 * Reads one printer model's counters and ink supplies from a single product usage XML document,
 * which the constructor fetches once and keeps. LoadCountersList and LoadSuppliesList then query
 * that cached document with XPath and hand each Counter or Supply to Statistic together with the
 * device. Counters are added in a fixed order: the click total, then the print, A4, media and
 * duplex counters for each PrinterSubunit, then scan, then fax. Outside the scan and fax sections,
 * a missing node or an unparsable number throws out of the method, and whatever was already added
 * stays added.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Statistics reader for a model whose counters and supplies all come from the single product
    /// usage document.
    /// </summary>
    public class HPOfficeJetPro8600 : HPStatistics
    {
        /// <summary>
        /// Assigned only in the constructor and read by both Load methods, so neither method
        /// queries the device again; each works on the same snapshot.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// The device is stored before anything else runs, because the log line and the helper both
        /// read it through this.printerDevice.
        /// </summary>
        public HPOfficeJetPro8600(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            // Logs the device's manufacturer, model and resolved IP address before the fetch, so
            // the entry is written even if the fetch then fails.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // The helper is used only inside the constructor, and only its product usage call is
            // made.
            var helper = new Helpers.HPXmlHelper(this.printerDevice);

            // Only the usage document is fetched; both Load methods read from it.
            _xmlDoc = helper.GetProductUsageDyn();
        }

        /// <summary>
        /// Builds every counter from _xmlDoc, so the constructor must have run. A failure in an
        /// unguarded read ends the method and skips every later section, including scan and fax.
        /// </summary>
        public override void LoadCountersList()
        {
            // Two managers share the document's NameTable: nsmgr knows only "pudyn" for subunit
            // elements, and nsmgrdd knows only "dd" for the dictionary fields. Each XPath must
            // therefore use the manager whose prefix it contains.
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            // The dictionary namespace sits in its own manager, so every "dd:" lookup below passes
            // nsmgrdd and never nsmgr.
            var nsmgrdd = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgrdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // One counter shared across every PonyExpressSubunit, so with several subunits the
            // last one's value wins; with none, a zero total is still added.
            Counter counter = new(CounterType.CLICKS_TOTAL);

            // The absolute path finds every PonyExpressSubunit under the root. A subunit without
            // PECounter makes SelectSingleNode return null, and reading InnerText then throws
            // before anything is added.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PonyExpressSubunit", nsmgr))
            {
                // PECounter is in the pudyn namespace, not dd, so it is resolved through nsmgr.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("pudyn:PECounter", nsmgr).InnerText);
            }
            // Added exactly once, after the loop, whatever number of subunits was found.
            Statistic.AddCounter(printerDevice, counter);

            // Each PrinterSubunit adds PRINT_TOTAL, A4_EQUIVALENTS, MEDIA_SIZE_ALL and
            // MEDIA_DUPLEX in that order, then its media-size counters. None of these has a zero
            // check, so zero values are recorded too.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                // A fresh Counter is created before each add, so the object just passed to
                // AddCounter is never changed by the assignments that follow.
                counter = new(CounterType.PRINT_TOTAL);
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);
                // Total is read from the document and not computed here, so it is whatever the
                // device reports, even if it differs from Mono + Color.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                Statistic.AddCounter(printerDevice, counter);

                // Invariant culture keeps a decimal point parsing the same on every host; each
                // part is truncated on its own, so Total need not equal Mono + Color.
                counter = new(CounterType.A4_EQUIVALENTS);
                // A value such as 12.9 parses to 12.9 and the int cast cuts it to 12; a negative
                // value such as -0.5 becomes 0.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgrdd).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgrdd).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgrdd).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, counter);

                // Unlike PRINT_TOTAL above, the total here is recomputed as Mono + Color instead
                // of being read from TotalImpressions.
                counter = new(CounterType.MEDIA_SIZE_ALL);
                // These are the same two nodes read for PRINT_TOTAL. With Mono 800 and Color 200
                // the Total here is 1000, whatever TotalImpressions says.
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);
                counter.Total = counter.Color + counter.Mono;
                Statistic.AddCounter(printerDevice, counter);

                // DuplexSheets counts sheets, not impressions.
                counter = new(CounterType.MEDIA_DUPLEX);
                // Only Total is set. Mono and Color keep the Counter's initial values.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsmgrdd).InnerText);
                Statistic.AddCounter(printerDevice, counter);

                // Reset for each PrinterSubunit and overwritten by every UsageByMedia entry, so it
                // only ever holds the name currently being matched.
                string _mediasizename = System.String.Empty;

                // The path is absolute, so it selects UsageByMedia under every PrinterSubunit in
                // the document, not only the current one; with two subunits each media counter
                // would be added twice.
                foreach (XmlNode subnode in node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsmgr))
                {
                    //Define the paper sizes counter list
                    _mediasizename = subnode.SelectSingleNode("dd:MediaSizeName", nsmgrdd).InnerText.ToLower();
                    // The name is lower-cased before the switch, so "ISO_A4_210x297mm" matches the
                    // "iso_a4_210x297mm" label. A name with no case adds no counter at all.
                    switch (_mediasizename)
                    {
                        // Every case repeats the same steps: pick a counter type, read
                        // TotalImpressions and MonochromeImpressions, derive Color by subtraction,
                        // and add the counter. Only the counter type changes between cases.
                        case "na_letter_8.5x11in":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_US_LETTER);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            // Colour is derived and not read, for example Total 500 and Mono 320
                            // give Color 180.
                            counter.Color = counter.Total - counter.Mono;
                            // If MonochromeImpressions were larger than TotalImpressions, the
                            // derived Color would be negative, since no check is made.
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "na_legal_8.5x14in":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_US_LEGAL);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a4_210x297mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_A4);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a3_297x420mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_A3);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a5_148x210mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_A5);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "na_executive_7.25x10.5in":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_US_EXECUTIVE);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "jis_b5_182x257mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_JPN_B5);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        // Hagaki is recorded under MEDIA_JPN_B5, the same counter type as jis_b5
                        // above.
                        case "jpn_hagaki_100x148mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_JPN_B5);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a6_105x148mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_A6);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_c5_162x229mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_ISO_C5);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_c6_114x162mm":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_ISO_C6);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        // Any entry named "custom" goes to MEDIA_CUSTOM. Several custom entries
                        // each add their own counter instead of being summed.
                        case "custom":
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.MEDIA_CUSTOM);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                    }
                }
            }

            // Each of the three sources is read inside its own try; a missing node or an
            // unparsable value just leaves that part out of the sum and leaves the others in
            // place.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScanApplicationSubunit", nsmgr))
            {
                // Starts from the Counter's initial Total. The email read overwrites it with "=",
                // while the folder and host reads add to it. With Email 10, Folder missing and
                // Host 5, the total is 15.
                counter = new(CounterType.SCAN_TOTAL);
                try
                {
                    // If this read fails, Total keeps its initial value, and the later "+=" reads
                    // add onto that instead of onto zero.
                    counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:ImagesSentToEmail", nsmgrdd).InnerText);
                }
                catch
                { }

                // The empty catch also swallows a format or overflow error, so a bad value counts
                // the same as a missing node.
                try
                {
                    counter.Total += Convert.ToInt32(node.SelectSingleNode("dd:ImagesSentToFolder", nsmgrdd).InnerText);
                }
                catch { }
                try
                {
                    counter.Total += Convert.ToInt32(node.SelectSingleNode("dd:ScanToHostImages", nsmgrdd).InnerText);
                }
                catch { }
                // Added even when all three reads fail, so every ScanApplicationSubunit yields one
                // SCAN_TOTAL counter.
                Statistic.AddCounter(printerDevice, counter);
            }


            // Each fax counter is added even when its read fails, in which case it keeps the
            // Counter's initial total.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:FaxApplicationSubunit", nsmgr))
            {
                // Each FaxApplicationSubunit yields exactly two counters, FAX_TOTAL and
                // JOBS_FAXTOTAL, each guarded on its own.
                counter = new(CounterType.FAX_TOTAL);
                try
                {
                    // TotalImpressions here is looked up under the fax subunit, not under the
                    // printer subunit, so it counts only fax impressions.
                    counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                }
                catch { }

                Statistic.AddCounter(printerDevice, counter);

                // A new Counter is made so that the FAX_TOTAL just added is not reused for the job
                // count.
                counter = new(CounterType.JOBS_FAXTOTAL);
                try
                {
                    // TotalImagesSent is a count of images sent, stored as the total of the job
                    // counter.
                    counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImagesSent", nsmgrdd).InnerText);
                }
                catch { }
                Statistic.AddCounter(printerDevice, counter);
            }


        }

        /// <summary>
        /// Builds the supply list directly from ConsumableSubunit, unlike the other model, which
        /// enriches a list filled by the base class.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The managers are rebuilt here because each method creates its own. The prefixes and
            // URIs must match those in LoadCountersList for the same document.
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nsmgrdd = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgrdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Shared across consumables, but it is only read right after being assigned in the
            // same pass, so a value from an earlier supply is never used.
            double _level = 0;

            // Each matching Consumable becomes at most one Supply. Supplies are added in document
            // order, and nothing is read from the base class list.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", nsmgr))
            {
                // A Supply is created for every Consumable, but only those passing the ink test
                // below reach Statistic.
                Supply supply = new Supply();
                // Consumables whose type does not contain "ink" (case-sensitive) are skipped
                // entirely and never added.
                if (node.SelectSingleNode("dd:ConsumableTypeEnum", nsmgrdd).InnerText.Contains("ink"))
                {
                    // For MarkerColor "Cyan" and type "ink", Description is "Cyan ink" and
                    // ColorantValue is "cyan ink".
                    supply.Description = node.SelectSingleNode("dd:MarkerColor", nsmgrdd).InnerText
                        + " " +
                        node.SelectSingleNode("dd:ConsumableTypeEnum", nsmgrdd).InnerText;

                    supply.ColorantValue = supply.Description.ToLower();

                    // MaxCapacity is SupplyFillLevel and StatusRemain is the raw percentage; Level
                    // is the capacity scaled by that percentage.
                    supply.MaxCapacity = Convert.ToInt32(node.SelectSingleNode("dd:SupplyFillLevel", nsmgrdd).InnerText);
                    // A missing node or a non-integer value throws here, which ends the method and
                    // leaves this supply and every later one unadded.
                    supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsmgrdd).InnerText);
                    supply.Type = SupplyType.INK;
                    supply.Unit = 15;
                    // Read after the numeric fields, so a missing serial node also stops the
                    // supply from being added.
                    supply.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", nsmgrdd).InnerText;
                    // When the percentage is zero or the capacity is zero, Level is left at its
                    // initial value.
                    if (supply.StatusRemain > 0 && supply.MaxCapacity != 0)
                    {
                        // Integer arithmetic happens before the assignment to double, so 70 * 45 /
                        // 100 gives 31, not 31.5.
                        _level = (supply.MaxCapacity * supply.StatusRemain / 100);
                        // The cast truncates the double, so the integer quotient computed above is
                        // stored unchanged as Level.
                        if (_level.GetType().IsValueType)
                            supply.Level = (int)_level;
                        else
                            supply.Level = supply.StatusRemain;
                    }
                    // The supply is added whether or not Level was computed, so a cartridge at 0%
                    // is still listed.
                    Statistic.AddSupply(printerDevice, supply);
                }
            }
        }
    }
}
