/*
 * Builds counter and supply statistics for one printer model from an SNMP impressions reading and
 * two XML documents that the constructor fetches once. The constructor loads a product-usage
 * document and a consumable-configuration document through HPXmlHelper. LoadCountersList reads
 * page, A4-equivalent, duplex and per-media-size counts from the product-usage document.
 * LoadSuppliesList first calls SuppliesList, which reads ink percentages from that same document.
 * It then walks the consumable-configuration entries and copies a matching ink percentage onto
 * each one. Every result goes to Statistic.AddCounter or Statistic.AddSupply for the device, and
 * both Load methods rely on the documents cached by the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels

{
    /// <summary>
    /// Statistics reader bound to one device. The inherited _printerDevice and both cached
    /// documents are set in the constructor and are never reloaded, so repeated Load calls read the
    /// same snapshot.
    /// </summary>
    public class HPOfficejetProX451dw : HPStatistics
    {
       

        /// <summary>
        /// Product-usage document: the source of every XML counter here and of the ink percentages
        /// gathered by SuppliesList.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable-configuration document, read only by LoadSuppliesList to list the installed
        /// consumables and their labels.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        #region LoadCountersList

        /// <summary>
        /// _printerDevice is assigned first because the log line and HPXmlHelper both read it. Both
        /// documents are fetched here rather than on demand, so a failed fetch surfaces at
        /// construction.
        /// </summary>
        public HPOfficejetProX451dw(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(_printerDevice);

            _xmlDoc = xmlHelper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        /// <summary>
        /// Adds one SNMP counter, then document, page, duplex and media-size counters for each
        /// PrinterSubunit. Any missing node or unparsable number throws out of the method, so
        /// counters added before that point stay added.
        /// </summary>
        public override void LoadCountersList()
        {
            // The two managers share the document's name table. mgr resolves the pudyn element
            // paths and mgr2 resolves the dd dictionary children, so each XPath must use only the
            // prefix its own manager declares.
            XmlNamespaceManager mgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager mgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The recto total comes from SNMP, not from the XML, and it is added even when the
            // reading is zero.
            Counter counter = new Counter(CounterType.ImpressionsRecto);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", mgr))
            {
                counter = new Counter(CounterType.ImpressionDocument);
                // A4-equivalent values may be fractional, so they are parsed as doubles with the
                // invariant culture (dot decimal separator) and then truncated. For example,
                // "1234.7" becomes 1234.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", mgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", mgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", mgr2).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.ImpressionPage);
                // Plain page counts must be integer strings, because Convert.ToInt32 throws on
                // "12.5". The total is derived rather than read: 800 mono plus 450 color gives
                // 1250.
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", mgr2).InnerText);
                counter.Total = counter.Color + counter.Mono;
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.BothSidesImpressions);
                // The duplex sheet count is added unconditionally, including a zero.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", mgr2).InnerText);
                Statistic.AddCounter(_printerDevice, counter);

                // The path is absolute and is evaluated from the document root, not from node. It
                // therefore returns the UsageByMedia elements of every PrinterSubunit on each
                // outer pass.
                foreach (XmlNode node1 in node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", mgr))
                {
                    // The media name is lower-cased so the case labels match whatever
                    // capitalisation the device sends. A size with no case adds no counter.
                    var page = node1.SelectSingleNode("dd:MediaSizeName", mgr2).InnerText.ToLower();

                    switch (page)
                    {
                        case "na_letter_8.5x11in":
                            counter = new Counter(CounterType.Letter);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            // Color is derived as total minus mono. For example, 300 total and 120
                            // mono give 180 color. Every media case below uses the same formula.
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "na_legal_8.5x14in":
                            counter = new Counter(CounterType.Legal);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "iso_a4_210x297mm":
                            counter = new Counter(CounterType.A4);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "iso_a3_297x420mm":
                            counter = new Counter(CounterType.A3);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "iso_a5_148x210mm":
                            counter = new Counter(CounterType.A5);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "na_executive_7.25x10.5in":
                            counter = new Counter(CounterType.Executive);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        // Both this size and the next case create CounterType.TabloidExtra
                        // counters, so each size is added as its own counter under that one type.
                        case "jis_b5_182x257mm":
                            counter = new Counter(CounterType.TabloidExtra);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "jpn_hagaki_100x148mm":
                            counter = new Counter(CounterType.TabloidExtra);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "iso_a6_105x148mm":
                            counter = new Counter(CounterType.PostCard);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                      
                        #region NotFoundPriterResponseMediaType
                        // These cases follow the same pattern: one counter per media entry, with
                        // color as the remainder.
                        case "iso_c5_162x229mm":
                            counter = new Counter(CounterType.IsoC5);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        case "iso_c6_114x162mm":
                            counter = new Counter(CounterType.IsoC6);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        // Media reported as "custom" is counted under Other8Half11.
                        case "custom":
                            counter = new Counter(CounterType.Other8Half11);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            Statistic.AddCounter(_printerDevice, counter);
                            break;
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Each consumable-configuration entry becomes one Supply. Its type and colorant come from
        /// this document, its remaining percentage from the matching ink entry in SuppliesList, and
        /// its Level is then copied from that percentage.
        /// </summary>
        public override void LoadSuppliesList()
        {
            XmlNamespaceManager mgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            mgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
            XmlNamespaceManager mgr2 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            mgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Built once before the loop, so the product-usage document is scanned a single time
            // however many consumables there are.
            List<Supply> sList = SuppliesList();

            foreach (XmlNode node in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", mgr))
            {
                Supply supply = new Supply();
                var description = node.SelectSingleNode("dd:ConsumableTypeEnum", mgr2).InnerText;
                supply.Description = description;
                // The check is case-insensitive. Entries without "ink" keep Supply's default Type
                // unless the printhead branch below changes it.
                if (description.ToLower().Contains("ink"))
                {
                    supply.Type = SupplyType.Tonner;
                }

                // Single-letter label codes map to colorant names, and any other code, including
                // an empty one, gives "NoApply". The matching step below compares these names with
                // the colorants built in SuppliesList.
                var marker = node.SelectSingleNode("dd:ConsumableLabelCode", mgr2).InnerText.ToLower();
                switch (marker)
                {
                    case ("k"):
                        supply.ColorantValue = "Black";
                        break;
                    case ("c"):
                        supply.ColorantValue = "Cyan";
                        break;
                    case ("m"):
                        supply.ColorantValue = "Magenta";
                        break;
                    case ("y"):
                        supply.ColorantValue = "Yellow";
                        break;
                    default:
                        supply.ColorantValue = "NoApply";
                        break;
                }

                // Printheads are marked Maintainer and get a status sentinel: -3 when the state
                // text contains "ok", otherwise -2. Part and serial numbers are read only for
                // entries that are not printheads.
                if (description.ToLower().Contains("printhead"))
                {
                    supply.Type = SupplyType.Maintainer;
                    if (node.SelectSingleNode("dd:ConsumableLifeState/dd:ConsumableState", mgr2).InnerText.ToLower().Contains("ok"))
                    {
                        supply.StatusRemain = -3;
                    }
                    else
                    {
                        supply.StatusRemain = -2;
                    }
                }
                else
                {
                    supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", mgr2).InnerText;
                    supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", mgr2).InnerText;
                }

                // MaxCapacity is always reported as -2 for these supplies; no capacity is
                // published.
                supply.MaxCapacity = -2;

                // The first SuppliesList entry with the same Type and the same colorant (compared
                // case-insensitively) supplies StatusRemain. For example, "Black" here matches
                // "black", which SuppliesList derives from "Black ink". With no match,
                // StatusRemain keeps its sentinel or default.
                foreach (var supl in sList)
                {
                    if (supply.Type == supl.Type && supply.ColorantValue.ToLower() == supl.ColorantValue.ToLower())
                    {
                        supply.StatusRemain = supl.StatusRemain;
                        break;
                    }
                }

                // Level takes the percentage or sentinel, not the absolute level that SuppliesList
                // computed.
                supply.Level = supply.StatusRemain;

                Statistic.AddSupply(_printerDevice, supply);
            }
        }        
        #endregion 

        #region SuppliesList
        /// <summary>
        /// Reads ink consumables from the product-usage document into Tonner supplies that carry a
        /// colorant, a raw remaining percentage and a computed level. LoadSuppliesList uses these
        /// only as a lookup table.
        /// </summary>
        private List<Supply> SuppliesList()
        {
            List<Supply> supplies = new List<Supply>();
            XmlNamespaceManager mgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager mgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            double calc = 0;

            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", mgr))
            {
                var description = node.SelectSingleNode("dd:ConsumableTypeEnum", mgr2).InnerText;

                // This comparison is case-sensitive, unlike the one in LoadSuppliesList.
                // Consumables whose type text lacks lowercase "ink" are skipped.
                if (description.Contains("ink"))
                {
                    Supply supply = new Supply();
                    supply.Description = node.SelectSingleNode("dd:MarkerColor", mgr2).InnerText + " " + node.SelectSingleNode("dd:ConsumableTypeEnum", mgr2).InnerText;
                    // The colorant is the description with "ink" removed. For example, "Cyan" plus
                    // "ink" gives "Cyan ink", which becomes "cyan", the form LoadSuppliesList
                    // matches against.
                    supply.ColorantValue = supply.Description.ToLower().Replace("ink", "").Trim();

                    // The fill level serves as capacity and the raw percentage as StatusRemain.
                    // Both must be integer strings, or Convert.ToInt32 throws.
                    supply.MaxCapacity = Convert.ToInt32(node.SelectSingleNode("dd:SupplyFillLevel", mgr2).InnerText);
                    supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", mgr2).InnerText);

                    supply.Type = SupplyType.Tonner;
                    // The unit is fixed at 15 for every ink supply.
                    supply.Unit = 15;
                    supply.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", mgr2).InnerText;

                    // Level is computed only for a positive percentage and a nonzero capacity;
                    // otherwise it keeps Supply's default. For example, capacity 200 at 35 percent
                    // gives 200 × 35 / 100 = 70. Fractions are truncated by the int cast.
                    if (supply.StatusRemain > 0 && supply.MaxCapacity != 0 )
                    {
                        calc = ((supply.MaxCapacity * ((double)supply.StatusRemain) / 100));
                        if(calc.GetType().IsValueType)
                        {
                            supply.Level = (int)calc;
                        }
                        else
                        {
                            supply.Level = supply.StatusRemain;
                        }
                    }

                    // Capacity is replaced by the -2 sentinel after Level is computed, so the real
                    // fill level is used only in that calculation.
                    supply.MaxCapacity = -2;

                    supplies.Add(supply);
                }
            }

            return supplies;
        }


        /// <summary>
        /// Builds one supply from SNMP values at a 1-based marker index, taking colorant,
        /// description, level, type and unit from per-index OIDs. It then tries to take a part
        /// number from the description's last word.
        /// </summary>
        private Supply GetSupply(int index)
        {
            Supply supply = new Supply();
            supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + index, _printerDevice);
            supply.ColorantValue = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + index, _printerDevice).ToString();
            supply.Description = SnmpHelper.GetResponse(OidDescriptionInitial + index, _printerDevice).ToString();
            supply.ClientControlID = OidDescriptionInitial + index;
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + index, _printerDevice);

            // CalcStatusSupply runs once Level and the -2 MaxCapacity are set. PartNumber,
            // SerialNumber, Type and Unit are assigned only after it.
            supply.MaxCapacity = -2;

            supply.CalcStatusSupply();

            supply.PartNumber = string.Empty;
            supply.SerialNumber = string.Empty;
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + index, _printerDevice);
            supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + index, _printerDevice);

            try
            {
                // The last space-separated word is the part-number candidate. With no space,
                // LastIndexOf returns -1, and Substring(-1, Length + 1) throws into the catch,
                // which leaves PartNumber empty.
                int lastIndex = supply.Description.LastIndexOf(" ");
                int length = supply.Description.Length - lastIndex;
                string temp = supply.Description.Substring(lastIndex, length).Trim();

                Regex regex = new Regex(@"\S\S\d\d\d\S");

                // Accepts exactly six characters: two non-space characters, three digits, then one
                // non-space character. For example, "AB123C" qualifies and "AB12C" does not.
                if (regex.IsMatch(temp) && temp.Length == 6)
                {
                    supply.PartNumber = temp;
                }
                else
                {
                    supply.PartNumber = string.Empty;
                }
            }
            catch
            {
                supply.PartNumber = string.Empty;
            }

            return supply;


        }
        #endregion

    }
}
