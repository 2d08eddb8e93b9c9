/*
 * Collects capability flags, firmware, page counters and supply data for one printer model. It
 * combines SNMP queries with three XML documents that the constructor fetches once through
 * HPXmlHelper. The capability getters set their flags to true without querying the device.
 * Firmware comes from the product configuration document, and counters come from a delegated rule
 * plus SNMP and the usage document. LoadSuppliesList runs several passes over
 * printerDevice.SuppliesList in a fixed order: descriptions by SNMP row, colorant, capacity and
 * level, part number and status, serial number, then a merge from the consumable document. Later
 * passes use list position plus one as the SNMP row number, so they line up with the first pass
 * only when the list starts empty.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPPageWidePro477dw : HPStatistics
    {
        /// <summary>
        /// Product usage document; LoadCountersList reads its PrinterSubunit elements.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable configuration document; the last pass of LoadSuppliesList matches its
        /// ConsumableInfo entries to supplies.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;
        /// <summary>
        /// Product configuration document; GetFirmwareVersion reads the revision from it.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;

        /// <summary>
        /// All three documents are fetched here, before any Get or Load method runs, so every later
        /// read works on the same snapshot taken at construction.
        /// </summary>
        public HPPageWidePro477dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            var result = new HPXmlHelper(this.printerDevice);
            _xmlDoc = result.GetProductUsageDyn();
            _xmlDocProductConfigDyn = result.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = result.GetConsumableConfigDyn();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Two namespace managers share the document's NameTable: the first resolves the three
        /// prefixes in the absolute path, the second only dd for the relative Revision lookup. The
        /// loop overwrites firmwareVersion on each Version element, so several matches yield the
        /// last one's revision and no match returns an empty string. A Version element without a
        /// Revision child makes SelectSingleNode return null, and reading InnerText then throws
        /// NullReferenceException.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            var firmwareVersion = string.Empty;
            var xmlNsManager = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            xmlNsManager.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            xmlNsManager.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            xmlNsManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            var xmlNsManager2 = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            xmlNsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            foreach (var productConfigDyn in _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", xmlNsManager))
            {
                firmwareVersion = (productConfigDyn as XmlNode).SelectSingleNode("dd:Revision", xmlNsManager2).InnerText;
            }
            return firmwareVersion;
        }

        public override void LoadCountersList()
        {
            // HPAccentCountersRule loads its own counters first, so the counters added below reach
            // Statistic.AddCounter after those.
            var hpAccentCountersRule = new HPAccentCountersRule(printerDevice);
            hpAccentCountersRule.LoadCountersList();
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            var nsmgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            // The Total counter comes from the SNMP value at OidGeneral, a member inherited from
            // HPStatistics, not from the XML.
            var counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            // One PageEngine and one PageEngineA4 counter are added per PrinterSubunit element; if
            // the document has none, only the SNMP total is added.
            foreach (XmlNode item in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                counter = new Counter(CounterType.PageEngine);
                // Raw impressions go through Convert.ToInt32 with the current culture, so a value
                // with a decimal part throws. Total is the sum of the two, for example Mono 1200
                // and Color 800 give Total 2000.
                counter.Mono = Convert.ToInt32(item.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                counter.Color = Convert.ToInt32(item.SelectSingleNode("dd:ColorImpressions", nsmgr2).InnerText);
                counter.Total = counter.Mono + counter.Color;
                Statistic.AddCounter(printerDevice, counter);
                // A4-equivalent values may be fractional, so they are parsed with the invariant
                // culture and truncated by the int cast. Total is read directly rather than
                // summed, so it can disagree with Mono plus Color: 10.6, 20.6 and a total of 31.2
                // give Mono 10, Color 20 and Total 31.
                counter = new Counter(CounterType.PageEngineA4);
                counter.Total = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, counter);
            }
        }

        public override void LoadSuppliesList()
        {
            // First pass: walk the description table row by row from 1, adding one Supply per row,
            // until the first SNMP failure or empty description.
            var row = 1;
            while (true)
            {
                var supply = new Supply();
                try
                {
                    // The response is either a plain string or an OctetString; the latter is
                    // turned into text with HexToString from the base class. In both cases the
                    // characters ?, ‡ and Æ are then replaced by ç, ç and ã.
                    object response = SnmpHelper.GetResponse(OidDescriptionInitial + row.ToString(), printerDevice);
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if (response is OctetString str)
                        {
                            supply.Description = HexToString(response);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // An exception ends the walk rather than skipping a row, so a failing row
                    // hides every row after it.
                    break;
                }
                // An empty description also ends the walk, and that row is not added.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printerDevice, supply);
                row++;
            }
            // Second pass: read the colorant index for each supply from row i + 1. ClientControlID
            // stores the full OID string for the same row under a different prefix, written
            // without a leading dot.
            var oidsuppliescolorantindex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supplyItem = printerDevice.SuppliesList[i];
                supplyItem.ColorantIndex = SnmpHelper.GetResponseInt32(oidsuppliescolorantindex + Convert.ToString(i + 1), printerDevice);
                supplyItem.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }
            // Third pass: reduce each supply's colorant to one of black, cyan, magenta, yellow or
            // NoApply.
            var oidsuppliescolorantvalue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
            {
                var supply2 = printerDevice.SuppliesList[j];
                // A ColorantIndex of 0 skips the SNMP lookup, and the description is matched by
                // keywords instead. Checks run in the order black, cyan, magenta, yellow and the
                // first hit wins, so a description containing both black and cyan becomes black;
                // with no hit the value is NoApply.
                if (supply2.ColorantIndex == 0)
                {
                    if (supply2.Description.ToLower().IndexOf("black") > -1 || supply2.Description.ToLower().Contains("negro") || supply2.Description.ToLower().Contains("preto"))
                    {
                        supply2.ColorantValue = "black";
                        continue;
                    }
                    if (supply2.Description.ToLower().IndexOf("cyan") > -1 || supply2.Description.ToLower().Contains("ciano"))
                    {
                        supply2.ColorantValue = "cyan";
                        continue;
                    }
                    if (supply2.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply2.ColorantValue = "magenta";
                        continue;
                    }
                    if (supply2.Description.ToLower().IndexOf("yellow") > -1 || supply2.Description.ToLower().Contains("amarillo") || supply2.Description.ToLower().Contains("amarelo"))
                    {
                        supply2.ColorantValue = "yellow";
                        continue;
                    }
                    supply2.ColorantValue = "NoApply";
                    continue;
                }
                // Otherwise the text at the colorant value OID for that ColorantIndex is trimmed
                // and matched with the same keyword order. If the SNMP call throws, the empty
                // catch leaves ColorantValue as it was before this pass.
                try
                {
                    supply2.ColorantValue = SnmpHelper.GetResponse(oidsuppliescolorantvalue + supply2.ColorantIndex.ToString(), printerDevice).ToString().Trim();
                    if (supply2.ColorantValue.ToLower().IndexOf("black") > -1 || supply2.ColorantValue.ToLower().Contains("negro") || supply2.ColorantValue.ToLower().Contains("preto"))
                    {
                        supply2.ColorantValue = "black";
                        continue;
                    }
                    if (supply2.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply2.ColorantValue.ToLower().Contains("ciano"))
                    {
                        supply2.ColorantValue = "cyan";
                        continue;
                    }
                    if (supply2.ColorantValue.ToLower().IndexOf("magenta") > -1)
                    {
                        supply2.ColorantValue = "magenta";
                        continue;
                    }
                    if (supply2.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply2.ColorantValue.ToLower().Contains("amarillo") || supply2.ColorantValue.ToLower().Contains("amarelo"))
                    {
                        supply2.ColorantValue = "yellow";
                        continue;
                    }
                    supply2.ColorantValue = "NoApply";
                }
                catch
                {
                }
            }
            // Fourth pass: capacity, type, level and unit for row k + 1; the type integer is cast
            // straight to SupplyType.
            var oidsuppliesMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var oidsuppliesLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var oidsuppliestype = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var oidsuppliesunit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int k = 0; k < printerDevice.SuppliesList.Count; k++)
            {
                var supply3 = printerDevice.SuppliesList[k];
                supply3.MaxCapacity = SnmpHelper.GetResponseInt32(oidsuppliesMaxCapacity + Convert.ToString(k + 1), printerDevice);
                supply3.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidsuppliestype + Convert.ToString(k + 1), printerDevice);
                supply3.Level = SnmpHelper.GetResponseInt32(oidsuppliesLevel + Convert.ToString(k + 1), printerDevice);
                supply3.Unit = SnmpHelper.GetResponseInt32(oidsuppliesunit + Convert.ToString(k + 1), printerDevice);
            }
            // Fifth pass: part number, capacity override and remaining status for each supply.
            foreach (var supply4 in printerDevice.SuppliesList)
            {
                try
                {
                    // The part number is the last space-separated word of the description. With no
                    // space, LastIndexOf returns -1, Substring throws, and the catch leaves
                    // PartNumber empty. For a description ending in " CE255X", the trimmed word
                    // CE255X matches two non-space characters, three digits and one non-space
                    // character.
                    var lastSpace = supply4.Description.LastIndexOf(" ");
                    var length = supply4.Description.Length - lastSpace;
                    var input = supply4.Description.Substring(lastSpace, length).Trim();
                    Regex regex = new Regex("\\S\\S\\d\\d\\d\\S");
                    // IsMatch finds the pattern anywhere in the word, so the length check of 6 is
                    // what makes the whole word the part number; a seven-character word such as
                    // CE255XX fails.
                    if (regex.IsMatch(input) && input.Length == 6)
                    {
                        supply4.PartNumber = input;
                    }
                    else
                    {
                        supply4.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply4.PartNumber = string.Empty;
                }
                if (supply4.PartNumber.Length > 0)
                {
                    // Listed part numbers, compared in lower case, replace the MaxCapacity read
                    // over SNMP; any other part number keeps the SNMP value.
                    switch (supply4.PartNumber.ToLower())
                    {
                        case "c4127x":
                            supply4.MaxCapacity = 10000;
                            break;
                        case "q1338a":
                            supply4.MaxCapacity = 12000;
                            break;
                        case "c8061x":
                            supply4.MaxCapacity = 10000;
                            break;
                        case "c8061a":
                            supply4.MaxCapacity = 6000;
                            break;
                        case "c7115a":
                            supply4.MaxCapacity = 2500;
                            break;
                        case "q2612a":
                            supply4.MaxCapacity = 2000;
                            break;
                        case "c4092a":
                            supply4.MaxCapacity = 2500;
                            break;
                        case "q2624a":
                            supply4.MaxCapacity = 2500;
                            break;
                        case "q5949a":
                            supply4.MaxCapacity = 2500;
                            break;
                        case "c7115x":
                            supply4.MaxCapacity = 3500;
                            break;
                        case "q2613a":
                            supply4.MaxCapacity = 2500;
                            break;
                        case "q2613x":
                            supply4.MaxCapacity = 4000;
                            break;
                        case "q5949x":
                            supply4.MaxCapacity = 6000;
                            break;
                        case "q7553a":
                            supply4.MaxCapacity = 3000;
                            break;
                        case "q7553x":
                            supply4.MaxCapacity = 7000;
                            break;
                        case "c4096a":
                            supply4.MaxCapacity = 5000;
                            break;
                        case "q2610a":
                            supply4.MaxCapacity = 6000;
                            break;
                        case "q6511a":
                            supply4.MaxCapacity = 6000;
                            break;
                        case "q6511x":
                            supply4.MaxCapacity = 12000;
                            break;
                        case "q7551a":
                            supply4.MaxCapacity = 6500;
                            break;
                        case "q7551x":
                            supply4.MaxCapacity = 13000;
                            break;
                        case "c3906a":
                            supply4.MaxCapacity = 2500;
                            break;
                        case "ce255a":
                            supply4.MaxCapacity = 6000;
                            break;
                        case "ce255x":
                            supply4.MaxCapacity = 12000;
                            break;
                        case "cc530a":
                            supply4.MaxCapacity = 3500;
                            break;
                        case "cc531a":
                            supply4.MaxCapacity = 2800;
                            break;
                        case "cc532a":
                            supply4.MaxCapacity = 2800;
                            break;
                        case "cc533a":
                            supply4.MaxCapacity = 2800;
                            break;
                        case "ce505a":
                            supply4.MaxCapacity = 2300;
                            break;
                        case "ce505x":
                            supply4.MaxCapacity = 6500;
                            break;
                        default:
                            break;
                    }
                }
                // When Unit equals 19, the raw Level becomes StatusRemain directly. Any other unit
                // goes through CalcStatusSupply, which runs after the capacity override above.
                if (supply4.Unit == 19)
                {
                    supply4.StatusRemain = supply4.Level;
                }
                else
                {
                    supply4.CalcStatusSupply();
                }
            }
            // Sixth pass: a serial number for each supply from row m + 1; a failed lookup yields
            // an empty string.
            for (int m = 0; m < printerDevice.SuppliesList.Count; m++)
            {
                printerDevice.SuppliesList[m].SerialNumber = GetSerialNumberFromSupply(m + 1);
            }
            // Last pass: merge the consumable document into matching supplies. One try wraps the
            // whole loop, so a missing node or a failed division stops the merge at that entry,
            // while everything set by the earlier passes stays.
            try
            {
                var nsmgr3 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                nsmgr3.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
                var nsmgr4 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                nsmgr4.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                foreach (XmlNode item in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr3))
                {
                    var supply5 = new Supply();
                    var innerText = item.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr4).InnerText;
                    supply5.Description = innerText;
                    // Only the ink test assigns Type here; other entries leave it unassigned on
                    // the new Supply.
                    if (innerText.ToLower().Contains("ink"))
                    {
                        supply5.Type = SupplyType.InkIndividual;
                    }
                    // Entries whose type text contains print get no serial, part number or
                    // colorant here. For the rest, the icon label k, c, m or y sets the colorant,
                    // and any other label leaves it unassigned.
                    if (!innerText.ToLower().Contains("print"))
                    {
                        supply5.SerialNumber = item.SelectSingleNode("dd:SerialNumber", nsmgr4).InnerText;
                        supply5.PartNumber = item.SelectSingleNode("dd:ProductNumber", nsmgr4).InnerText;
                        switch (item.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr4).InnerText.ToLower())
                        {
                            case "k":
                                supply5.ColorantValue = "Black";
                                break;
                            case "c":
                                supply5.ColorantValue = "Cyan";
                                break;
                            case "m":
                                supply5.ColorantValue = "Magenta";
                                break;
                            case "y":
                                supply5.ColorantValue = "Yellow";
                                break;
                        }
                    }
                    foreach (var item2 in printerDevice.SuppliesList)
                    {
                        // Supplies match on equal Type and case-insensitive colorant. The
                        // case-insensitive test is needed because the third pass stores lower case
                        // names while this pass stores capitalized ones. Several supplies can
                        // match one entry, and each of them is updated.
                        if (item2.Type == supply5.Type && item2.ColorantValue.ToLower() == supply5.ColorantValue.ToLower())
                        {
                            item2.SerialNumber = supply5.SerialNumber;
                            item2.PartNumber = supply5.PartNumber;
                            // StatusRemain uses the level and capacity from the fourth and fifth
                            // passes: Level 450 and MaxCapacity 1000 give 450 * 100 / 1000 = 45. A
                            // MaxCapacity of 0 throws and ends the merge. Each matched supply then
                            // gets MaxCapacity -2.
                            item2.StatusRemain = Convert.ToInt32(item2.Level * 100 / item2.MaxCapacity);
                            item2.MaxCapacity = -2;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the text at an OID built from the fixed prefix, the supply row and a trailing .0,
        /// then drops its first two characters. Any failure, such as a null response or text
        /// shorter than two characters, returns an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            string serial = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0";
            try
            {
                return SnmpHelper.GetResponse(serial, printerDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
