/*
 * Collects counters and supply details for one printer model over SNMP, finding some counter OIDs
 * at run time. LoadCountersList first calls GetSubUnit, which walks a table of sub-unit
 * descriptions and maps keywords to table indexes. Those indexes are spliced into vendor counter
 * OIDs, and each filled Counter goes to Statistic.AddCounter. LoadSuppliesList walks the supply
 * description column, reads each supply's level, unit, capacity and colorant (named through
 * GetColorantValue), and adds it with Statistic.AddSupply. A second pass over the device's supply
 * list then parses part and serial numbers from descriptions, sets capacities from a part-number
 * table and settles the remaining-status figure.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Replaces both load methods of the base class: the counters use OIDs discovered from the
    /// device, and the supplies get a full table walk plus description parsing.
    /// </summary>
    public class XeroxWorkCentre7335 : XeroxStatistics
    {
        /// <summary>
        /// Every SNMP read in the load methods, including the table walks, uses the device stored
        /// here, so it must be set before they run.
        /// </summary>
        public XeroxWorkCentre7335(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Counters whose OIDs depend on the device use the indexes from GetSubUnit. The others use
        /// fixed OIDs or the constant copy index 1. Several counters sum more than one read into a
        /// single field.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter();
            string text = "1.3.6.1.2.1.25.3.2.1.3.0";
            // The walk starts from this OID. Its prefix, the OID without the last component,
            // bounds the table that GetSubUnit reads.
            string[] subUnit = GetSubUnit(text);
            string copy = "1";
            // Slots follow GetSubUnit's array. scan takes slot 0, which is filled from a
            // description containing "copy"; fax takes slot 1; faxInternet takes slot 2; printer
            // takes slot 3, which is filled from a description containing "scann". A slot with no
            // match stays null and concatenates as an empty string, which leaves two adjacent dots
            // in the OID.
            string scan = subUnit[0];
            string fax = subUnit[1];
            string faxInternet = subUnit[2];
            string printer = subUnit[3];
            Counter counter4 = new Counter(CounterType.PagesTotalAllSizes);
            counter4.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter4);
            Counter counter5 = new Counter(CounterType.PagesTotalFax);
            Counter counter2 = counter5;
            // The fax Mono and Color values are read under the index in scan (slot 0), and Total
            // is their sum.
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scan + ".20.3", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scan + ".20.25", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(printerDevice, counter5);
            Counter counter7 = new Counter(CounterType.PaperWaste);
            counter2 = counter7;
            // Paper waste sums two OIDs for Mono and two for Color, one under index 1 and one
            // under index 103 each, then totals both. For example, 4+2 mono and 3+1 color give a
            // Total of 10.
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printerDevice);
            counter2.Mono = counter2.Mono + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.5", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", printerDevice);
            counter2.Color = counter2.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.27", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(printerDevice, counter7);
            Counter counter10 = new Counter(CounterType.PagesTotalDuplexA3);
            counter2 = counter10;
            // Duplex uses the fixed copy index 1 for both its Mono and Color reads.
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copy + ".20.44", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copy + ".20.43", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(printerDevice, counter10);
            Counter counter12 = new Counter(CounterType.PagesTotalFaxReceived);
            counter2 = counter12;
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scan + ".20.6", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scan + ".20.28", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(printerDevice, counter12);
            Counter counter14 = new Counter(CounterType.PagesTotalInternetFax);
            counter2 = counter14;
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.10", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.32", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(printerDevice, counter14);
            Counter counter16 = new Counter(CounterType.PagesTotalLargeScale);
            // The large-scale count is read under the fax slot index.
            counter16.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.14", printerDevice);
            Statistic.AddCounter(printerDevice, counter16);
            Counter counter18 = new Counter(CounterType.PagesTotalNetworkScan);
            // The network-scan count is read under the faxInternet slot index.
            counter18.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxInternet + ".20.17", printerDevice);
            Statistic.AddCounter(printerDevice, counter18);
            Counter counter20 = new Counter(CounterType.PaperJamm);
            // Jams add the same column 13 read under the fax index and under the faxInternet
            // index.
            counter20.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.13", printerDevice);
            counter20.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxInternet + ".20.13", printerDevice);
            Statistic.AddCounter(printerDevice, counter20);
            Counter counter22 = new Counter(CounterType.PagesTotalAllSize);
            // The all-size total adds four columns (11, 12, 21 and 23), all read under the printer
            // slot index.
            counter22.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + printer + ".20.11", printerDevice);
            counter22.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + printer + ".20.12", printerDevice);
            counter22.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + printer + ".20.21", printerDevice);
            counter22.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + printer + ".20.23", printerDevice);
            Statistic.AddCounter(printerDevice, counter22);
            Counter counter27 = new Counter(CounterType.PagesTotalScanned);
            counter27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + printer + ".20.66", printerDevice);
            Statistic.AddCounter(printerDevice, counter27);
            Counter counter29 = new Counter(CounterType.PagesTotalPrint);
            // The print total uses a fixed OID under index 1, not a discovered index.
            counter29.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", printerDevice);
            Statistic.AddCounter(printerDevice, counter29);
        }
        /// <summary>
        /// Walks the SNMP table whose OIDs start with hrDesc minus its last component and collects
        /// index-to-description pairs. It then sorts each description by keyword into a four-slot
        /// array of index strings: slot 0 gets "copy", slot 3 gets "scann", slot 1 gets "fax"
        /// without "internet", and slot 2 gets "fax" with "internet". When several entries match
        /// the same slot, a later enumerated entry overwrites an earlier one. Slots without a match
        /// stay null.
        /// </summary>
        private string[] GetSubUnit(string hrDesc)
        {
            // text keeps the starting OID so that its prefix can still be tested after hrDesc has
            // been advanced.
            string text = hrDesc;
            string str = string.Empty;
            string[] array = new string[4];
            int num = 0;
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            while (true)
            {
                try
                {
                    // GetNextResponse moves hrDesc to the next OID. Once that OID leaves the
                    // prefix, the walk stops: a start of 1.3.6.1.2.1.25.3.2.1.3.0 gives the prefix
                    // 1.3.6.1.2.1.25.3.2.1.3. Any exception here also ends the walk.
                    SnmpHelper.GetNextResponse(ref hrDesc, printerDevice);
                    if (hrDesc.IndexOf(text.Substring(0, text.LastIndexOf("."))) == -1)
                    {
                        break;
                    }
                    // The index is the last OID component. Removing everything before the last dot
                    // leaves ".5" for an OID ending in .3.5, and dropping the dot gives 5.
                    num = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
                }
                catch
                {
                    break;
                }
                try
                {
                    // Index 0 is not read, so for that entry str keeps the value from the previous
                    // entry, or stays empty on the first pass.
                    if (num != 0)
                    {
                        str = SnmpHelper.GetResponse("." + hrDesc, printerDevice).ToString();
                    }
                }
                catch
                {
                    // A failed value read sets hrDesc to null so that this entry is not stored.
                    hrDesc = null;
                }
                try
                {
                    if (hrDesc != null)
                    {
                        // Adding an index that is already present throws and the exception is
                        // swallowed, so the first description stored for an index is kept.
                        dictionary.Add(num, str);
                    }
                }
                catch
                {
                }
            }
            foreach (KeyValuePair<int, string> item in dictionary)
            {
                // The tests run in this order and stop at the first match. A description
                // containing both "copy" and "fax" therefore fills only slot 0.
                if (item.Value.ToLower().IndexOf("copy") > -1)
                {
                    array[0] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("scann") > -1)
                {
                    array[3] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("fax") > -1 && item.Value.ToLower().IndexOf("internet") == -1)
                {
                    array[1] = item.Key.ToString();
                }
                else if (item.Value.ToLower().IndexOf("fax") > -1 && item.Value.ToLower().IndexOf("internet") > -1)
                {
                    array[2] = item.Key.ToString();
                }
            }
            return array;
        }
        /// <summary>
        /// Maps a colorant description to a fixed colour name using case-insensitive substring
        /// tests, and also accepts some non-English words for black, cyan and yellow. The first
        /// matching test wins, so order matters: text containing both "black" and "blue" returns
        /// Black. Any text with "red" inside a longer word, such as "colored", returns Red if no
        /// earlier test matched. Everything else gives NoApply.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
            {
                return "Black";
            }
            if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
            {
                return "Cyan";
            }
            if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            {
                return "Magenta";
            }
            if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
            {
                return "Yellow";
            }
            if (lexColorValue.ToLower().IndexOf("white") > -1)
            {
                return "White";
            }
            if (lexColorValue.ToLower().IndexOf("red") > -1)
            {
                return "Red";
            }
            if (lexColorValue.ToLower().IndexOf("green") > -1)
            {
                return "Green";
            }
            if (lexColorValue.ToLower().IndexOf("blue") > -1)
            {
                return "Blue";
            }
            return "NoApply";
        }
        /// <summary>
        /// Runs in two passes. The first walks the supply description column and adds one Supply
        /// per row, with its level and capacity already adjusted. The second goes over the device's
        /// supply list, parses part or serial numbers from each description, applies the capacity
        /// table and sets StatusRemain.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // text is the walk cursor, and GetNextResponse replaces it with each OID reached. The
            // other prefixes get the supply index appended to form the per-supply OIDs.
            string text = ".1.3.6.1.2.1.43.11.1.1.6.1";
            string capacityMaxOid = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string supplyLevelOID = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string typeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string unitOid = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string colorantOid = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string colorantIndexOID = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    supply.Description = SnmpHelper.GetNextResponse(ref text, printerDevice).ToString();
                    // The walk ends when the returned OID no longer contains the description
                    // column prefix.
                    if (!text.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }
                    if (supply.Description != null)
                    {
                        // Some characters in the returned text are swapped for accented letters
                        // before parsing.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // The supply index is the last OID component, for example 3 for an OID
                        // ending in .6.1.3. It keys every further read and becomes
                        // ClientControlID.
                        int num = Convert.ToInt32(text.Substring(text.LastIndexOf(".") + 1));
                        supply.ClientControlID = num.ToString();
                        supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndexOID + num, printerDevice);
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(typeOid + num, printerDevice);
                        // The colorant name is read from the colorant table at the supply's
                        // colorant index, not at the supply index, and is then normalized by
                        // GetColorantValue.
                        supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(colorantOid + supply.ColorantIndex, printerDevice).ToString());
                        supply.Level = SnmpHelper.GetResponseInt32(supplyLevelOID + num, printerDevice);
                        supply.Unit = SnmpHelper.GetResponseInt32(unitOid + num, printerDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(capacityMaxOid + num, printerDevice);
                        try
                        {
                            // A negative level other than -3 is replaced by a read from a fixed
                            // fallback OID, and that value also becomes StatusRemain.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                supply.StatusRemain = supply.Level;
                            }
                            // A level above 100 with no positive capacity is set to -3 in both
                            // Level and StatusRemain.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }
                            // When both level and capacity are above 100, StatusRemain becomes a
                            // percentage: a level of 1500 with a capacity of 3000 gives 50.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                supply.StatusRemain = Convert.ToInt32((double)supply.Level / (double)supply.MaxCapacity * 100.0);
                            }
                            // The unit 13 check runs after the percentage step, so that step still
                            // used the device's capacity before it is replaced with -2.
                            if (supply.Unit == 13)
                            {
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // A failure in these adjustments sets the level to -999, but the
                            // supply is still added.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // Any failure while reading the description or the per-supply values ends the
                    // whole walk, and that supply is not added.
                    break;
                }
                // An empty description also ends the walk.
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printerDevice, supply);
            }
            // In the second pass the branches below are tried in order on the lowercased
            // description, and only the first matching marker is parsed. Each branch cuts the
            // description at the first comma and appends the extracted number.
            foreach (Supply supplies in printerDevice.SuppliesList)
            {
                try
                {
                    if (supplies.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // The part number is taken as the text after the last space. The
                        // description is cut at the first comma and gets "(part)" appended; a
                        // description without a comma keeps its text.
                        int num2 = supplies.Description.LastIndexOf(" ");
                        int num3 = supplies.Description.Length;
                        if (supplies.Description.IndexOf("(") == -1)
                        {
                            num3 = supplies.Description.Length - num2;
                            string text5 = (supplies.PartNumber = supplies.Description.Substring(num2, num3).Trim());
                            if (supplies.Description.IndexOf(",") > -1)
                                supplies.Description = (supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")");
                        }
                        else
                        {
                            // When the description has a "(" and contains "110 v", the part number
                            // runs from 14 characters before the last space up to the last "(".
                            // The continue then skips the cleanup, capacity table and status steps
                            // for this supply.
                            if (supplies.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                num2 -= 14;
                                num3 = supplies.Description.LastIndexOf("(");
                                supplies.PartNumber = supplies.Description.Substring(num2, num3 - num2).Trim();
                                supplies.Description = (supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")");
                                continue;
                            }
                            // Otherwise, in the "(" case, the part number's length runs from the
                            // last space to the first "(".
                            num3 = supplies.Description.IndexOf("(") - num2;
                        }
                        // This parse runs only when the earlier step left no part number. The
                        // description is cut at the first comma, and the part number is added in
                        // parentheses.
                        if (supplies.PartNumber.Length == 0)
                        {
                            string text2 = (supplies.PartNumber = supplies.Description.Substring(num2, num3).Trim());
                            supplies.Description = (supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")");
                            // Unless one of the listed part numbers appears, a description
                            // containing the maker phrase is shortened to the text after that
                            // phrase and one separator character.
                            if (supplies.Description.ToLower().IndexOf("108r00723") == -1 && supplies.Description.ToLower().IndexOf("108r00724") == -1 && supplies.Description.ToLower().IndexOf("108r00725") == -1 && supplies.Description.ToLower().IndexOf("108r00727") == -1 && supplies.Description.ToLower().IndexOf("108r00676") == -1 && supplies.Description.ToLower().IndexOf("109r00754") == -1 && supplies.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                num2 = supplies.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                num3 = supplies.Description.Length - num2;
                                supplies.Description = supplies.Description.Substring(num2, num3).Trim();
                            }
                        }
                    }
                    else if (supplies.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // "sn" is tested before the "s/n" forms and can match anywhere. The serial
                        // is everything after it and the description everything before it: "Drum
                        // SN12345" gives the serial "12345" and the description "Drum ".
                        int num4 = supplies.Description.ToLower().IndexOf("sn");
                        supplies.SerialNumber = supplies.Description.Substring(num4 + 2);
                        supplies.Description = supplies.Description.Substring(0, num4);
                        supplies.Description = supplies.Description.Replace(";", " ");
                    }
                    else if (supplies.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int num5 = supplies.Description.ToLower().IndexOf("s/n:crum");
                        // The offset of 9 skips the eight-character marker plus one more
                        // character.
                        supplies.SerialNumber = supplies.Description.Substring(num5 + 9);
                        supplies.Description = supplies.Description.Substring(0, num5);
                    }
                    else if (supplies.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int num6 = supplies.Description.ToLower().IndexOf("s/n");
                        // Here the serial keeps the "s/n" marker itself, because the substring
                        // starts at the marker.
                        supplies.SerialNumber = supplies.Description.Substring(num6);
                        supplies.Description = supplies.Description.Substring(0, num6);
                    }
                    else if (supplies.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // The ", pn" marker guarantees a comma, so the cuts at the first comma
                        // always find one. Otherwise this mirrors the "p/n" branch, except that
                        // the "(" case always sets the part number here.
                        int num7 = supplies.Description.LastIndexOf(" ");
                        int num8 = supplies.Description.Length;
                        if (supplies.Description.IndexOf("(") == -1)
                        {
                            num8 = supplies.Description.Length - num7;
                            string text3 = (supplies.PartNumber = supplies.Description.Substring(num7, num8).Trim());
                            supplies.Description = (supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")");
                        }
                        else
                        {
                            if (supplies.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // This is the same "110 v" handling as above, and the continue
                                // skips the remaining steps for this supply.
                                num7 -= 14;
                                num8 = supplies.Description.LastIndexOf("(");
                                supplies.PartNumber = supplies.Description.Substring(num7, num8 - num7).Trim();
                                supplies.Description = (supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")");
                                continue;
                            }
                            num8 = supplies.Description.IndexOf("(") - num7;
                            supplies.PartNumber = supplies.Description.Substring(num7, num8).Trim();
                            supplies.Description = (supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")");
                        }
                    }
                    else if (supplies.Description.ToLower().IndexOf("reorder number") > -1 && supplies.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // The part number is the last word. A description without a comma makes
                        // the cut below throw, and the catch then leaves the part number empty.
                        supplies.PartNumber = supplies.Description.Substring(supplies.Description.LastIndexOf(" ")).Trim();
                        supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + "(" + supplies.PartNumber + ")";
                    }
                    else if (supplies.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // With "(standard capacity)", the part number lies between the last space
                        // and the last comma. Otherwise it is everything after the last comma.
                        if (supplies.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            supplies.PartNumber = supplies.Description.Substring(supplies.Description.LastIndexOf(" "), supplies.Description.LastIndexOf(",") - supplies.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            supplies.PartNumber = supplies.Description.Substring(supplies.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + "(" + supplies.PartNumber + ")";
                    }
                }
                catch
                {
                    // Any parse failure empties the part number so that the capacity and status
                    // steps below still run.
                    supplies.PartNumber = string.Empty;
                }
                // Commas and semicolons are stripped before the lookup, so "108r00668," still
                // matches its table entry.
                supplies.PartNumber = supplies.PartNumber.Replace(",", "").Replace(";", "");
                if (supplies.PartNumber.Length > 0)
                {
                    // The table applies only when the model differs from the excluded model string
                    // and the type is not OghterSpecifyUsingOID. Matching is case-insensitive
                    // through ToLower, and part numbers that are not listed keep the capacity read
                    // from the device.
                    if (printerDevice.Model.ToLower() != "workcentre 6400x" && supplies.Type != SupplyType.OghterSpecifyUsingOID)
                    {
                        switch (supplies.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                supplies.MaxCapacity = 3000;
                                break;
                            case "108r00672":
                                supplies.MaxCapacity = 6000;
                                break;
                            case "108r00688":
                                supplies.MaxCapacity = 1000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                supplies.MaxCapacity = 3400;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                supplies.MaxCapacity = 10000;
                                break;
                            case "113r00712":
                                supplies.MaxCapacity = 19000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                supplies.MaxCapacity = 200000;
                                break;
                            case "006r01275":
                                supplies.MaxCapacity = 20000;
                                break;
                            case "106r01294":
                                supplies.MaxCapacity = 35000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                supplies.MaxCapacity = 14000;
                                break;
                            case "113r00736":
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                supplies.MaxCapacity = 30000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316":
                                supplies.MaxCapacity = 12000;
                                break;
                            case "106r01221":
                                supplies.MaxCapacity = 18000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                supplies.MaxCapacity = 100000;
                                break;
                            case "115r00059":
                                supplies.MaxCapacity = 150000;
                                break;
                            case "106r01368":
                                supplies.MaxCapacity = 22000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                supplies.MaxCapacity = 120000;
                                break;
                            case "604k62200":
                            case "604k62210":
                                supplies.MaxCapacity = 600000;
                                break;
                        }
                    }
                }
                else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (supplies.Description.ToLower().Contains("toner"))
                    {
                        supplies.MaxCapacity = 12000;
                    }
                    else if (supplies.Description.ToLower().Contains("drum"))
                    {
                        supplies.MaxCapacity = 22000;
                    }
                }
                // CalcStatusSupply runs only for a positive capacity and a unit other than 19, so
                // unit 13 supplies with a capacity of -2 never reach it. A zero capacity with a
                // level over 100 and unit 7 is set to -3. Otherwise a non-positive StatusRemain
                // falls back to the raw level.
                if (supplies.Unit != 19 && supplies.MaxCapacity > 0)
                {
                    supplies.CalcStatusSupply();
                }
                else if (supplies.MaxCapacity == 0 && supplies.Level > 100 && supplies.Unit == 7)
                {
                    supplies.StatusRemain = -3;
                    supplies.Level = -3;
                }
                else if (supplies.StatusRemain <= 0)
                {
                    supplies.StatusRemain = supplies.Level;
                }
            }
        }
    }
}
