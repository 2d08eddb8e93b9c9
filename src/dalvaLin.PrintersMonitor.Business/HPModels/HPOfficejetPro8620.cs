/*
 * Gathers counter and supply statistics for one printer model from two sources: a product usage
 * XML page, fetched once in the constructor and read by LoadCountersList, and SNMP queries made by
 * both load methods. LoadCountersList adds the SNMP page and scan counts first, then one set of
 * counters per printer subunit found in the XML. LoadSuppliesList builds the supply list from
 * consecutive SNMP description rows, then makes further passes over it for colorant, capacity,
 * level, type and unit, unit scaling, fixed yields by part number, remaining status and serial
 * numbers. Every pass takes list position i as SNMP row i + 1.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Statistics reader for this model: only the product usage XML page is fetched, and the scan
    /// total comes from a single SNMP value rather than the XML.
    /// </summary>
    public class HPOfficejetPro8620 : HPStatistics
    {
        /// <summary>
        /// Holds the usage page snapshot taken in the constructor; LoadCountersList reads it and
        /// never refetches, so repeated calls see the same values.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Assigns the inherited printerDevice before the log line and the helper, because both of
        /// them read it.
        /// </summary>
        public HPOfficejetPro8620(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            HPXmlHelper hpXmlHelper = new HPXmlHelper(this.printerDevice);
            // The usage XML is fetched once per instance and reused by LoadCountersList.
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        /// <summary>
        /// The two SNMP counters are added before the XML is walked, so a throw inside the subunit
        /// loop still leaves the page and scan counts already passed to AddCounter.
        /// </summary>
        public override void LoadCountersList()
        {
            // This manager knows only the pudyn prefix and serves the absolute path from the
            // document root; the child lookups inside the loop use nsmgr with the dd prefix.
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counter = new Counter();

            #region Total Counter

            counter = new Counter(CounterType.PageCount);
            // The overall page total is read over SNMP through OidGeneral and is added whatever
            // value comes back, zero included.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Scan Counter

            counter = new Counter(CounterType.ScanCount);
            // One SNMP value gives the total scan count, with no split between ADF and flatbed.
            counter.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.21.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            #endregion

            // The path is absolute, so only PrinterSubunit elements directly under the
            // ProductUsageDyn root match; with none, the loop adds nothing and only the two SNMP
            // counters exist.
            XmlNodeList xmlNodeList = _xmlDoc.SelectNodes(@"/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlnsManager);
            // Each PrinterSubunit adds its own counters; a missing element or non-numeric text
            // throws and stops the load.
            foreach (XmlNode node in xmlNodeList)
            {
                counter = new Counter(CounterType.PagesMediaCountAllUse);
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgr).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgr).InnerText);
                // The total is derived rather than read, e.g. 1200 mono and 300 colour impressions
                // give 1500.
                counter.Total = counter.Mono + counter.Color;

                // Both the combined count and the A4-equivalent counter are added only when their
                // total is nonzero; duplex is always added.
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                // A new Counter object is created for each type, so the one already handed to
                // AddCounter above is not changed by the assignments that follow.
                counter = new Counter(CounterType.PaperCountMediaDistributedUse);
                // Parsed with the invariant culture so a dot separator is read the same on any
                // locale; the cast truncates fractions.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode(@"dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr).InnerText, CultureInfo.InvariantCulture);
                // Total is read directly from TotalImpressions, not summed from mono and colour,
                // so e.g. "1500.7" stores 1500 whatever the two parts add up to.
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode(@"dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode(@"dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr).InnerText, CultureInfo.InvariantCulture);

                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.SimpleSheetsDuplex);
                // Duplex sheets are added even when the value is 0.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsmgr).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }
        }
        #region LoadSuppliesList

        /// <summary>
        /// Supply rows start at 1, and list position i maps to SNMP row i + 1 in each later loop.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Row numbers start at 1; when the loop ends, index is one past the last supply added.
            int index = 1;
            // Ends at the first row whose description read throws or comes back empty.
            while (true)
            {
                var supply = new Supply();

                try
                {
                    // The row OID is OidDescriptionInitial with the row number appended, e.g. row
                    // 3 ends in "3".
                    object objResponse = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printerDevice);

                    if (objResponse is string)
                    {
                        supply.Description = objResponse.ToString();
                        // Maps mangled characters back to the accented letters used in the
                        // device's language.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (objResponse is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (objResponse is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString os &&
                            os != null)
                        {
                            // HexToString receives the raw response object and turns the octet
                            // string into the description text.
                            supply.Description = HexToString(objResponse);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // Any exception ends the scan, so a failure on row 1 leaves the list empty and
                    // every later loop does nothing.
                    break;
                }

                if (supply.Description.Length == 0)
                {
                    break;
                }
                // Later passes index printerDevice.SuppliesList by position and query SNMP row i +
                // 1, which relies on the supplies added here appearing in that list in this order.
                Statistic.AddSupply(printerDevice, supply);
                index++;
            }

            // Each row OID is this prefix plus i + 1, so list position 0 reads row 1.
            string oidColorantIndex = @".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // ColorantIndex 0 sends the supply to colour matching on its description below.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(i + 1), printerDevice);
                // Stores the description column OID for this row, with no leading dot unlike the
                // OIDs that are queried.
                supply.ClientControlID = @"1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            // Unlike the other prefixes, this colorant table is indexed by the supply's
            // ColorantIndex, not by its row number.
            string _oidCVal = @".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                if (supply.ColorantIndex == 0)
                {
                    // Black is tested first, so a description naming both black and cyan is stored
                    // as black; ToLower makes the match case-insensitive.
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        // A description with no colour word, e.g. one naming a printhead, gets
                        // NoApply.
                        supply.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // The colorant name read over SNMP goes through the same multilingual
                        // matching as the description, so only the four base colours or "NoApply"
                        // are stored.
                        supply.ColorantValue = SnmpHelper.GetResponse(_oidCVal + supply.ColorantIndex.ToString(), printerDevice).ToString();

                        // Matching is by substring, so a reply such as "cyan ink" is stored as
                        // cyan.
                        if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                        {
                            supply.ColorantValue = "black";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                        {
                            supply.ColorantValue = "cyan";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.ColorantValue = "magenta";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                        {
                            supply.ColorantValue = "yellow";
                        }
                        else
                        {
                            supply.ColorantValue = "NoApply";
                        }
                    }
                    catch
                    {
                        // A failed or timed-out colorant read gives NoApply instead of stopping
                        // the supply load.
                        supply.ColorantValue = "NoApply";
                    }
                }
            }

            string _oidCapacity = @".1.3.6.1.2.1.43.11.1.1.8.1.";
            string _oidLevel = @".1.3.6.1.2.1.43.11.1.1.9.1.";
            string _oidType = @".1.3.6.1.2.1.43.11.1.1.5.1.";
            string _oidUnit = @".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                supply.MaxCapacity = SnmpHelper.GetResponseInt32(_oidCapacity + Convert.ToString(i + 1), printerDevice);
                // The raw integer is cast straight to SupplyType, so a value outside the defined
                // members is kept as an unnamed enum value.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(_oidType + Convert.ToString(i + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(_oidLevel + Convert.ToString(i + 1), printerDevice);
                // The unit read here picks the scaling branch in the next loop, so this pass must
                // finish first.
                supply.Unit = SnmpHelper.GetResponseInt32(_oidUnit + Convert.ToString(i + 1), printerDevice);
            }

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Unit 13 values are multiplied by 2.5, e.g. 400 becomes 1000; a failure sets that
                // value to -2.
                if (supply.Unit == 13)
                {
                    try
                    {
                        double maxCapacity = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(maxCapacity);
                    }
                    catch
                    {
                        supply.MaxCapacity = -2;
                    }

                    try
                    {
                        double supplyLevel = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(supplyLevel);
                    }
                    catch
                    {
                        supply.Level = -2;
                    }
                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 values are divided by 2612.464 and rounded, e.g. 26124640 becomes
                    // 10000.
                    double maxCapacity = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
                    // Convert.ToInt32 on a double rounds to the nearest integer with ties going to
                    // the even value, e.g. 5224928 / 2612.464 gives exactly 2000.
                    supply.MaxCapacity = Convert.ToInt32(maxCapacity);

                    maxCapacity = Convert.ToDouble(supply.Level) / 2612.464;
                    supply.Level = Convert.ToInt32(maxCapacity);
                }
                else if (supply.Unit == 19)
                {
                    // Unit 19 keeps its level as the remaining status, which is set below without
                    // CalcStatusSupply.
                    supply.MaxCapacity = -2;
                }

                try
                {
                    // The last word of the description is the part number candidate; with no
                    // space, Substring throws and the part number becomes empty.
                    int pos = supply.Description.LastIndexOf(@" ");
                    // For "Black Cartridge CC530A" the last space is at 15, so len is 22 - 15 = 7.
                    int len = supply.Description.Length - pos;
                    // Continuing the example, Substring(15, 7) gives " CC530A", which Trim turns
                    // into "CC530A".
                    string supPartNumber = supply.Description.Substring(pos, len).Trim();

                    // The pattern is not anchored, but the length check below requires exactly six
                    // characters, so the whole candidate must match: "CC530A" passes, while a
                    // five-character word fails.
                    Regex rgx = new Regex(@"\S\S\d\d\d\S");
                    if (rgx.IsMatch(supPartNumber) && supPartNumber.Length == 6)
                    {
                        supply.PartNumber = supPartNumber;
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

                // An empty part number skips the yield table, so the capacity keeps the value from
                // the unit scaling above.
                if (supply.PartNumber.Length > 0)
                {
                    // A known part number replaces the capacity with a fixed yield before the
                    // status is calculated.
                    switch (supply.PartNumber.ToLower())
                    {
                        case "c4127x":
                            supply.MaxCapacity = 10000;
                            break;

                        case "q1338a":
                            supply.MaxCapacity = 12000;
                            break;

                        case "c8061x":
                            supply.MaxCapacity = 10000;
                            break;

                        case "c8061a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "q2612a":
                            supply.MaxCapacity = 2000;
                            break;

                        case "c7115a":
                        case "c4092a":
                        case "q2624a":
                        case "q5949a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "c7115x":
                            supply.MaxCapacity = 3500;
                            break;

                        case "q2613a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "q2613x":
                            supply.MaxCapacity = 4000;
                            break;

                        case "q5949x":
                            supply.MaxCapacity = 6000;
                            break;

                        case "q7553a":
                            supply.MaxCapacity = 3000;
                            break;

                        case "q7553x":
                            supply.MaxCapacity = 7000;
                            break;

                        case "c4096a":
                            supply.MaxCapacity = 5000;
                            break;

                        case "q2610a":
                        case "q6511a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "q6511x":
                            supply.MaxCapacity = 12000;
                            break;

                        case "q7551a":
                            supply.MaxCapacity = 6500;
                            break;

                        case "q7551x":
                            supply.MaxCapacity = 13000;
                            break;

                        case "c3906a":
                            supply.MaxCapacity = 2500;
                            break;

                        case "ce255a":
                            supply.MaxCapacity = 6000;
                            break;

                        case "ce255x":
                            supply.MaxCapacity = 12000;
                            break;

                        case "cc530a":
                            supply.MaxCapacity = 3500;
                            break;

                        case "cc531a":
                        case "cc532a":
                        case "cc533a":
                            supply.MaxCapacity = 2800;
                            break;

                        case "ce505a":
                            supply.MaxCapacity = 2300;
                            break;

                        case "ce505x":
                            supply.MaxCapacity = 6500;
                            break;

                        // Unknown part numbers leave MaxCapacity unchanged.
                        default:
                            break;
                    }
                }

                // For unit 19 the reported level is copied as the remaining status, e.g. 40
                // becomes 40, and the capacity set to -2 above is not used.
                if (supply.Unit == 19)
                {
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    // Runs after the yield table, so a fixed yield, when one applies, is the
                    // capacity in effect here.
                    supply.CalcStatusSupply();
                }
            }

            // Serial Number
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                // Stops at the first supply that returns no serial number.
                printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
                // Supplies after the first empty serial number are not queried at all.
                if (printerDevice.SuppliesList[i].SerialNumber.Length == 0)
                {
                    break;
                }
            }

            // Capacity and level are always reported as -2 once the status has been derived.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // This reset runs after StatusRemain is set, so the derived status keeps the
                // scaled values even though capacity and level are reported as -2.
                supply.MaxCapacity = -2;
                supply.Level = -2;
            }
        }

        #region Serial Number

        /// <summary>
        /// The OID is the prefix, the 1-based supply number, then ".0", e.g. supply 2 reads the row
        /// ending in ".3.2.0".
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                // Reads the supply's serial number by its 1-based index; any failure returns an
                // empty string.
                return SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }


        #endregion

        #endregion

    }
}
