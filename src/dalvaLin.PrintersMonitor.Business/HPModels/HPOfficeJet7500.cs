/*
 * The class reads the ProductUsageDyn XML page once, when it is built, and keeps it;
 * LoadCountersList and LoadSuppliesList each create their own namespace managers and walk that
 * same document, turning matched elements into Counter and Supply objects that are passed to
 * Statistic. The counter pass first stores a General counter read over SNMP. It then records
 * total, A4-equivalent, BlancoNegro, duplex and per-media-size counters for each PrinterSubunit,
 * and scanner and fax counters once for the whole page. The supply pass records one ink cartridge
 * for each matching consumable, with a level scaled from its capacity and remaining percentage. A
 * missing element makes SelectSingleNode return null, and reading its InnerText throws; only the
 * fax values are guarded against this.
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
    /// <summary>
    /// Reads total, A4-equivalent, duplex, media size, scan and fax counters plus ink levels from
    /// the ProductUsageDyn page.
    /// </summary>
    public class HPOfficeJet7500 : HPStatistics
    {
        /// <summary>
        /// Both load methods read this page snapshot. It is set only in the constructor, so calling
        /// a load method again parses the same data and does not fetch the page anew.
        /// </summary>
        private readonly XmlDocument _xmlDoc;

        

        /// <summary>
        /// Building the object performs the page read, so both load methods depend on the
        /// constructor having completed first.
        /// </summary>
        public HPOfficeJet7500(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            // This logs manufacturer, model and resolved address before the page read, so the log
            // names the device even if reading the page goes wrong.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper hpXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Two managers share the document's name table: "pudyn" resolves the page's structural
            // elements, such as PrinterSubunit and UsageByMedia, and "dd" resolves the dictionary
            // value elements nested inside them.
            var nmsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nmsmgrBase = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgrBase.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");


            // counterModel is reassigned to a new Counter before every AddCounter call, so each
            // call receives its own instance.
            var counterModel = new Counter(CounterType.General);
            // The General counter is read over SNMP independently of the XML page.
            counterModel.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterModel);


            XmlNodeList printersubUnitNodeList;

            // The absolute path selects every PrinterSubunit under the root. If none exist, only
            // the General counter stored above and the scan and fax counters further down are
            // recorded.
            printersubUnitNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nmsmgr);

            foreach (XmlNode node in printersubUnitNodeList)
            {
                // These values stay as strings and are converted where they are used. A missing
                // element throws here, and text that is empty, non-numeric or outside the int
                // range throws inside Convert.ToInt32; either one aborts the rest of the method,
                // including scan and fax.
                var mono = node.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText;
                var color = node.SelectSingleNode("dd:ColorImpressions", nmsmgrBase).InnerText;
                var total = node.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText;

                // Here all three values are read as given and Total is not derived from mono and
                // color.
                counterModel = new Counter(CounterType.Total);
                counterModel.Mono = Convert.ToInt32(mono);
                counterModel.Color = Convert.ToInt32(color);
                counterModel.Total = Convert.ToInt32(total);
                Statistic.AddCounter(printerDevice, counterModel);

                
                // A4-equivalent values can hold decimals, so they are parsed as doubles below
                // instead of with ToInt32.
                var valueEquivalenciaPaperA4 = node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nmsmgrBase).InnerText;
                // These paths go one level down, into the A4EquivalentImpressions child of the
                // current PrinterSubunit.
                var valueEquivalenciaPaperA4Mono = node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nmsmgrBase).InnerText;
                var valueEquivalenciaPaperA4Color = node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nmsmgrBase).InnerText;

                counterModel = new Counter(CounterType.PaperA4Equivalent);
                // Invariant culture keeps the dot as the decimal separator on any host locale, and
                // the int cast truncates, for example 123.9 becomes 123.
                counterModel.Total = (int)Convert.ToDouble(valueEquivalenciaPaperA4, CultureInfo.InvariantCulture);
                counterModel.Mono = (int)Convert.ToDouble(valueEquivalenciaPaperA4Mono, CultureInfo.InvariantCulture);
                counterModel.Color = (int)Convert.ToDouble(valueEquivalenciaPaperA4Color, CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, counterModel);

                
                // BlancoNegro takes the same mono and color as the Total counter, but its total is
                // their sum, for example 500 plus 150 gives 650.
                counterModel = new Counter(CounterType.BlancoNegro);
                // The same mono and color strings are converted again, so this counter and the
                // Total counter share those two values but can differ in Total when the page's
                // TotalImpressions is not mono plus color.
                counterModel.Mono = Convert.ToInt32(mono);
                counterModel.Color = Convert.ToInt32(color);
                counterModel.Total = counterModel.Color + counterModel.Mono;
                Statistic.AddCounter(printerDevice, counterModel);


                // Duplex records only a total sheet count, with no mono or color split.
                counterModel = new Counter(CounterType.Duplex);
                counterModel.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nmsmgrBase).InnerText);
                Statistic.AddCounter(printerDevice, counterModel);
               

                // The path is absolute, so each PrinterSubunit pass reads the media entries of all
                // printer subunits.
                var paperNodeList = node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nmsmgr);

                // Because the media list comes from the root, two PrinterSubunit nodes holding
                // three UsageByMedia entries between them make this loop run six times, once for
                // each entry per pass.
                foreach (XmlNode nodePaper in paperNodeList)
                {
                    // Lowercasing first lets the case labels stay lowercase. Sizes not listed
                    // below, letter and legal among them, are skipped without a counter, and a
                    // missing MediaSizeName throws before the switch.
                    var nodePaperSize = nodePaper.SelectSingleNode("dd:MediaSizeName", nmsmgrBase).InnerText.ToLower();
                    switch (nodePaperSize)
                    {
                        
                        // A3 and A4 read ColorImpressions and sum it, while the sizes below derive
                        // color as total minus mono.
                        case "iso_a3_297x420mm":
                            // Here TotalImpressions is not read; for example, 40 color and 60 mono
                            // give a total of 100.
                            counterModel = new Counter(CounterType.PaperA3);
                            counterModel.Color = Convert.ToInt32(nodePaper.SelectSingleNode("dd:ColorImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Total = counterModel.Mono + counterModel.Color;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_a4_210x297mm":
                            counterModel = new Counter(CounterType.PaperA4);
                            counterModel.Color = Convert.ToInt32(nodePaper.SelectSingleNode("dd:ColorImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Total = counterModel.Mono + counterModel.Color;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        // Color is derived here; for example, a total of 100 with 70 mono gives 30
                        // color.
                        case "iso_a5_148x210mm":
                            counterModel = new Counter(CounterType.PaperA5);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_a6_105x148mm":
                            counterModel = new Counter(CounterType.PaperA6);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        // B5 and Hagaki both go into the same PaperPostal counter, so one page
                        // reporting both sizes records two PaperPostal entries.
                        case "jis_b5_182x257mm":
                        case "jpn_hagaki_100x148mm":
                            counterModel = new Counter(CounterType.PaperPostal);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_c5_162x229mm":
                            counterModel = new Counter(CounterType.PaperSobreC5);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_c6_114x162mm":
                            counterModel = new Counter(CounterType.PaperSobreC6);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        // Because of the lowercasing above, a size name sent as "Custom" or
                        // "CUSTOM" also lands in this case.
                        case "custom":
                            counterModel = new Counter(CounterType.PaperCustomSize);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "na_executive_7.25x10.5in":
                            counterModel = new Counter(CounterType.PaperExecutive);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;
                        
                    }

                }
            }


           

            // Scan, copy and fax run once after the printer loop here, not once for each
            // PrinterSubunit.
            var scannerEngineList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nmsmgr);
            // Each ScannerEngineSubunit adds its own Scanner counter. AdfImages and FlatbedImages
            // are read outside any try block, so both must be present and numeric, or the method
            // throws before the fax counters are read.
            foreach (XmlNode node in scannerEngineList)
            {
                counterModel = new Counter(CounterType.Scanner);
                // The scan total is feeder plus flatbed images, for example 300 and 120 give 420.
                counterModel.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", nmsmgrBase).InnerText);
                counterModel.Total += Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", nmsmgrBase).InnerText);
                Statistic.AddCounter(printerDevice, counterModel);
                
            }
            
            // Each FaxApplicationSubunit yields exactly one Fax and one FaxJob counter. The two
            // reads are guarded separately, so a failure in one does not lose the other.
            var faxAppNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:FaxApplicationSubunit", nmsmgr);
            foreach (XmlNode node in faxAppNodeList)
            {
                // The fax counter is added even if the value cannot be read, keeping its default
                // total.
                counterModel = new Counter(CounterType.Fax);

                // A missing element or a non-numeric value throws here and is swallowed, so a
                // device without this data still records the rest.
                try
                {
                    counterModel.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                }
                catch
                {
                    //No pasa nada...Menos GRAVE, esta informacion no viene.
                }
                Statistic.AddCounter(printerDevice, counterModel);

                // FaxJob holds the TotalImagesSent value; when that read fails, the counter keeps
                // whatever default the Counter constructor gives it.
                counterModel = new Counter(CounterType.FaxJob);
                try
                {
                    counterModel.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImagesSent", nmsmgrBase).InnerText);
                }
                catch
                {
                    //No pasa nada...Menos GRAVE, esta informacion no viene.
                }
                
                // The counter is added in either case, so a device lacking TotalImagesSent still
                // reports a FaxJob entry.
                Statistic.AddCounter(printerDevice, counterModel);
            }
            
        }

        

        /// <summary>
        /// This builds one InkCartridge supply for each Consumable whose ConsumableTypeEnum
        /// contains the lowercase text "ink"; other consumables add nothing.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var nmsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nmsmgrBase = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgrBase.AddNamespace("dd",
                "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            
            // Both variables live outside the loop. Level is only read straight after it is
            // computed in the guarded block, so a value left over from an earlier cartridge is
            // never assigned to a later one.
            var level = 0.0;
            Supply supplyModel = null;
            var consumableList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable",
                nmsmgr);

            foreach (XmlNode node in consumableList)
            {
                // Contains here is a case-sensitive ordinal match, so a type sent as "Ink" or
                // "INK" is skipped, and a missing ConsumableTypeEnum throws.
                if (node.SelectSingleNode("dd:ConsumableTypeEnum", nmsmgrBase).InnerText.Contains("ink"))
                {
                    supplyModel = new Supply(SupplyType.InkCartridge);
                    // The description joins color and type with a space; for example, "Cyan" and
                    // "ink" give "Cyan ink".
                    supplyModel.Description = node.SelectSingleNode("dd:MarkerColor", nmsmgrBase).InnerText + " " +
                                              node.SelectSingleNode("dd:ConsumableTypeEnum", nmsmgrBase).InnerText;
                    // Removing "ink" and trimming leaves just the color, for example "Cyan ink"
                    // becomes "cyan".
                    supplyModel.ColorantValue = supplyModel.Description.ToLower().Replace("ink", "").Trim();
                    // Capacity and remaining percentage must both be integer text; empty or
                    // decimal text throws and stops the supply pass.
                    supplyModel.MaxCapacity =
                        Convert.ToInt32(node.SelectSingleNode("dd:SupplyFillLevel", nmsmgrBase).InnerText);
                    supplyModel.StatusRemain =
                        Convert.ToInt32(
                            node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nmsmgrBase).InnerText);
                    // Every cartridge gets the same Unit value of 15, whatever the page contains.
                    supplyModel.Unit = 15;
                    supplyModel.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", nmsmgrBase).InnerText;

                    // Level stays at its default unless the remaining percentage is positive and
                    // the capacity is nonzero.
                    if (supplyModel.StatusRemain > 0 && supplyModel.MaxCapacity != 0)
                    {
                        // Capacity 60 at 50 percent gives 30.0, which the cast below turns into
                        // 30.
                        level = supplyModel.MaxCapacity * supplyModel.StatusRemain / 100.0;
                        // A double is always a value type, so this condition is always true and
                        // Level is the truncated product; for example, 30.6 becomes 30, and the
                        // StatusRemain branch is never taken.
                        supplyModel.Level = level.GetType().IsValueType ? (int)level : supplyModel.StatusRemain;
                    }

                    // The supply is added whether or not Level was set, so a cartridge reporting 0
                    // percent still appears, with its default level.
                    Statistic.AddSupply(printerDevice, supplyModel);
                }
            }


            
        }
    }
}
