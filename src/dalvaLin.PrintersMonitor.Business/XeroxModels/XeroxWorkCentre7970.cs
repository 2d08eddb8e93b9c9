/*
 * Reads statistics for one printer model over SNMP: capability flags are fixed to true, firmware
 * is read from installed-software names, and counters and supplies are loaded by the base reader
 * or by SNMP walks and then adjusted. The constructor stores the device that every later call
 * reads from and writes to, so all members act on that one PrinterDevice. Supply loading makes
 * three passes over the device's SuppliesList. A walk of the Printer MIB supply table adds
 * entries. A second pass cuts part and serial numbers out of each description and sets capacities
 * and status. A third pass fixes colorants, types and part numbers that the description alone does
 * not settle.
 */
using System.Collections.Generic;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre7970 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device so every override has a target; the debug line records which device is
        /// being read.
        /// </summary>
        public XeroxWorkCentre7970(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are fixed for this model rather than queried, so these five overrides set
        /// true without waiting on any SNMP reply.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Rows 2 through 13 of the HOST-RESOURCES-MIB hrSWInstalledName column are read one by
            // one; row 1 is not requested.
            var firmwareOids = new[]
            {
                ".1.3.6.1.2.1.25.6.3.1.2.2",
                ".1.3.6.1.2.1.25.6.3.1.2.3",
                ".1.3.6.1.2.1.25.6.3.1.2.4",
                ".1.3.6.1.2.1.25.6.3.1.2.5",
                ".1.3.6.1.2.1.25.6.3.1.2.6",
                ".1.3.6.1.2.1.25.6.3.1.2.7",
                ".1.3.6.1.2.1.25.6.3.1.2.8",
                ".1.3.6.1.2.1.25.6.3.1.2.9",
                ".1.3.6.1.2.1.25.6.3.1.2.10",
                ".1.3.6.1.2.1.25.6.3.1.2.11",
                ".1.3.6.1.2.1.25.6.3.1.2.12",
                ".1.3.6.1.2.1.25.6.3.1.2.13"
            };

            var versions = new List<string>();
            foreach (var oid in firmwareOids)
            {
                // Each answer is turned to text and its semicolons become colons, so no entry in
                // the result carries a semicolon; entries keep the order of the array.
                versions.Add(SnmpHelper.GetResponse(oid, printerDevice).ToString().Replace(";", ":"));
            }

            // Entries are joined with '¬', e.g. replies 'A', 'B;1' and 'C' give 'A¬B:1¬C'.
            return string.Join("¬", versions);
        }

        public override void LoadCountersList()
        {
            // The base loads the counters first, and the loop then renames color counter types to
            // their full-color variants, e.g. printColor becomes printFullColor. No target type is
            // the source of another check, so each counter changes at most once.
            base.LoadCountersList();
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.copyColor)
                {
                    counter.Type = CounterType.copyFullColor;
                }
                if (counter.Type == CounterType.printColor)
                {
                    counter.Type = CounterType.printFullColor;
                }
                if (counter.Type == CounterType.colorLarge)
                {
                    counter.Type = CounterType.fullColorLarge;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // The description OID has no trailing dot because it is the starting point for
            // GetNextResponse; the others end in a dot so a row index can be appended, e.g.
            // levelOid + 3 for row 3.
            var descriptionOid = ".1.3.6.1.2.1.43.11.1.1.6.1";
            var maxCapacityOid = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var levelOid = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var typeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var unitOid = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            var colorantOid = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            // Walks the supply description column: GetNextResponse advances descriptionOid through
            // ref on each turn. The loop ends when that OID leaves the column, when a read outside
            // the inner try throws, or when a description comes back empty. Each completed row
            // becomes one Supply passed to Statistic.AddSupply.
            while (true)
            {
                var supply = new Supply();
                try
                {
                    supply.Description = SnmpHelper.GetNextResponse(ref descriptionOid, printerDevice).ToString();
                    // Once the walk steps past the last row, the next OID belongs to another
                    // column; that is the stop signal, and the supply built so far is dropped.
                    if (!descriptionOid.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }

                    if (supply.Description != null)
                    {
                        // The three characters are swapped before any other use, so the later
                        // passes search the swapped text.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // The row index is the last OID component, e.g.
                        // '.1.3.6.1.2.1.43.11.1.1.6.1.3' gives 3. The same index then reads type,
                        // colorant, level, unit and capacity for that row, and is kept as
                        // ClientControlID.
                        var index = Convert.ToInt32(descriptionOid.Substring(descriptionOid.LastIndexOf(".") + 1));
                        supply.ClientControlID = index.ToString();
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(typeOid + index, printerDevice);
                        supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(colorantOid + index, printerDevice).ToString());
                        supply.Level = SnmpHelper.GetResponseInt32(levelOid + index, printerDevice);
                        supply.Unit = SnmpHelper.GetResponseInt32(unitOid + index, printerDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(maxCapacityOid + index, printerDevice);

                        // For unit 19 the reported capacity becomes -2, and the second pass also
                        // skips CalcStatusSupply for this unit.
                        if (supply.Unit == 19)
                        {
                            supply.MaxCapacity = -2;
                        }

                        try
                        {
                            // A negative level other than -3 is replaced from a vendor OID and
                            // copied into StatusRemain. If any of these checks throws, the catch
                            // sets Level to -999 and the supply is still added.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                supply.StatusRemain = supply.Level;
                            }
                            // A level above 100 with no positive capacity cannot be read as a
                            // percentage, so both fields become -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }
                            // A level above 100 with a capacity above 100 is scaled to a
                            // percentage, e.g. Level 4500 of MaxCapacity 9000 gives StatusRemain
                            // 50, while Level keeps the raw count. A capacity from 1 to 100 leaves
                            // StatusRemain untouched here.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                supply.StatusRemain = Convert.ToInt32((double)supply.Level / supply.MaxCapacity * 100d);
                            }
                        }
                        catch
                        {
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    break;
                }

                // An empty description ends the walk without adding that row.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
            }

            // Second pass over the device's SuppliesList: part and serial numbers are cut from
            // each description by marker text. The branches are tested in order, so 'p/n' wins
            // over 'sn', and 's/n:crum' is tested before plain 's/n'.
            foreach (var supply in printerDevice.SuppliesList)
            {
                try
                {
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // start is the last space, so without '(' the part number is the last
                        // word, e.g. 'Drum Cartridge, P/N ABC123' gives PartNumber 'ABC123' and
                        // Description 'Drum Cartridge (ABC123)'.
                        var start = supply.Description.LastIndexOf(" ");
                        var length = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            length = supply.Description.Length - start;
                            supply.PartNumber = supply.Description.Substring(start, length).Trim();
                            // Only here is the comma checked first; the other rewrites assume a
                            // comma and throw into the catch without one.
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            // With '110 v', the part number runs from 14 characters before the
                            // last space up to the last '('. continue then skips the capacity and
                            // status steps for this supply.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                start -= 14;
                                length = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(start, length - start).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }
                            // Otherwise the part number runs from the last space to the first '('
                            // and is stored only at the check below.
                            length = supply.Description.IndexOf("(") - start;
                        }

                        // Fills the part number only when no branch above set it, which here is
                        // the '(' case; the rewritten description then gets the part number in
                        // parentheses after the text before the first comma.
                        if (supply.PartNumber.Length == 0)
                        {
                            supply.PartNumber = supply.Description.Substring(start, length).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";

                            var lowerDescription = supply.Description.ToLower();
                            // For descriptions that hold the vendor phrase and none of these six
                            // part numbers, everything up to one character past the phrase is cut.
                            // E.g. with the phrase at index 0, start is 0 + 13 + 1 = 14, so only
                            // the text after it remains.
                            if (lowerDescription.IndexOf("108r00723") == -1
                                && lowerDescription.IndexOf("108r00724") == -1
                                && lowerDescription.IndexOf("108r00725") == -1
                                && lowerDescription.IndexOf("108r00727") == -1
                                && lowerDescription.IndexOf("108r00676") == -1
                                && lowerDescription.IndexOf("109r00754") == -1
                                && lowerDescription.IndexOf("genuine xerox") > -1)
                            {
                                start = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                length = supply.Description.Length - start;
                                supply.Description = supply.Description.Substring(start, length).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // 'sn' is matched anywhere in the lowercased text. The serial is
                        // everything after those two letters, and the description keeps the text
                        // before them with semicolons turned to spaces.
                        var serialStart = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(serialStart + 2);
                        supply.Description = supply.Description.Substring(0, serialStart);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        // Skips the eight-character marker plus one more character before the
                        // serial begins.
                        var serialStart = supply.Description.ToLower().IndexOf("s/n:crum");
                        supply.SerialNumber = supply.Description.Substring(serialStart + 9);
                        supply.Description = supply.Description.Substring(0, serialStart);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        // Here the serial keeps the 's/n' marker itself, because the cut starts at
                        // the marker.
                        var serialStart = supply.Description.ToLower().IndexOf("s/n");
                        supply.SerialNumber = supply.Description.Substring(serialStart);
                        supply.Description = supply.Description.Substring(0, serialStart);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // Handles the same three shapes as the 'p/n' branch, but each sets
                        // PartNumber directly. The '110 v' shape again continues past the capacity
                        // and status steps.
                        var start = supply.Description.LastIndexOf(" ");
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            var length = supply.Description.Length - start;
                            supply.PartNumber = supply.Description.Substring(start, length).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else if (supply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            start -= 14;
                            var end = supply.Description.LastIndexOf("(");
                            supply.PartNumber = supply.Description.Substring(start, end - start).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            continue;
                        }
                        else
                        {
                            var length = supply.Description.IndexOf("(") - start;
                            supply.PartNumber = supply.Description.Substring(start, length).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // Singular marker: the last word is the part number, and the rebuilt
                        // description has no space before '('.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // Plural marker: with '(standard capacity)' the part number is the text
                        // between the last space and the last comma; otherwise it is everything
                        // after the last comma.
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                }
                catch
                {
                    // Any parse failure, such as a missing comma or an out-of-range substring,
                    // clears the part number; Description keeps whatever was assigned before the
                    // throw.
                    supply.PartNumber = string.Empty;
                }

                // Commas and semicolons are stripped from the part number before it is matched
                // below.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                if (supply.PartNumber.Length > 0)
                {
                    // Listed part numbers, matched in lowercase, override the capacity read over
                    // SNMP. Unlisted numbers, toner supplies and the excluded model keep the SNMP
                    // value.
                    if (printerDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.toner)
                    {
                        switch (supply.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                supply.MaxCapacity = 3000;
                                break;
                            case "108r00672":
                                supply.MaxCapacity = 6000;
                                break;
                            case "108r00688":
                                supply.MaxCapacity = 1000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                supply.MaxCapacity = 3400;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                supply.MaxCapacity = 10000;
                                break;
                            case "113r00712":
                                supply.MaxCapacity = 19000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                supply.MaxCapacity = 200000;
                                break;
                            case "006r01275":
                                supply.MaxCapacity = 20000;
                                break;
                            case "106r01294":
                                supply.MaxCapacity = 35000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                supply.MaxCapacity = 14000;
                                break;
                            case "113r00736":
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                supply.MaxCapacity = 30000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316":
                                supply.MaxCapacity = 12000;
                                break;
                            case "106r01221":
                                supply.MaxCapacity = 18000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                supply.MaxCapacity = 100000;
                                break;
                            case "115r00059":
                                supply.MaxCapacity = 150000;
                                break;
                            case "106r01368":
                                supply.MaxCapacity = 22000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                supply.MaxCapacity = 120000;
                                break;
                            case "604k62200":
                            case "604k62210":
                                supply.MaxCapacity = 600000;
                                break;
                        }
                    }
                }
                else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else if (supply.Description.ToLower().Contains("drum"))
                    {
                        supply.MaxCapacity = 22000;
                    }
                }

                // Status is recomputed from a positive capacity unless the unit is 19. With zero
                // capacity, unit 7 and a level above 100, both fields become -3. Otherwise a
                // StatusRemain of zero or below takes the level, e.g. Level 80 with StatusRemain 0
                // gives 80.
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    supply.CalcStatusSupply();
                }
                else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
                {
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else if (supply.StatusRemain <= 0)
                {
                    supply.StatusRemain = supply.Level;
                }
            }

            // Third pass, run after parsing: sets colorant from description wording, retypes some
            // transfer units, and reads part numbers for three supply kinds from fixed rows of the
            // description column.
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Toner colorant comes from the description; a description without any of the four
                // phrases keeps the colorant read during the walk.
                if (supply.Type == SupplyType.toner)
                {
                    if (supply.Description.ToLower().Contains("black toner"))
                    {
                        supply.ColorantValue = "Black";
                    }
                    if (supply.Description.ToLower().Contains("cyan toner"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    if (supply.Description.ToLower().Contains("magenta toner"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    if (supply.Description.ToLower().Contains("yellow toner"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                }

                // For opc supplies, the tags '(r1)' to '(r4)' map in order to black, cyan, magenta
                // and yellow.
                if (supply.Type == SupplyType.opc)
                {
                    if (supply.Description.ToLower().Contains("(r1)"))
                    {
                        supply.ColorantValue = "Black";
                    }
                    if (supply.Description.ToLower().Contains("(r2)"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    if (supply.Description.ToLower().Contains("(r3)"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    if (supply.Description.ToLower().Contains("(r4)"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                }

                // Retyping happens before the part-number reads below, so a retyped supply is
                // matched by the cleanerUnit and transferRoller checks in the same pass.
                if (supply.Type == SupplyType.transferUnit && supply.Description.ToLower().Contains("transfer belt cleaner"))
                {
                    supply.Type = SupplyType.cleanerUnit;
                }

                if (supply.Type == SupplyType.transferUnit && supply.Description.ToLower().Contains("second bias transfer roll"))
                {
                    supply.Type = SupplyType.transferRoller;
                }

                if (supply.PartNumber.ToLower().Contains("unknown") || supply.SerialNumber.ToLower().Contains("unknown"))
                {
                    supply.PartNumber = string.Empty;
                    supply.SerialNumber = string.Empty;
                }

                try
                {
                    // For 'toner, pn' descriptions the part number is everything after the first
                    // 'pn', with the original casing kept, e.g. 'Black Toner, PN ABC123' gives
                    // 'ABC123'.
                    if (supply.Description.ToLower().Contains("toner, pn"))
                    {
                        supply.PartNumber = supply.Description.Substring(supply.Description.ToLower().IndexOf("pn") + 2).Trim();
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                // Waste toner takes its part number from the description in row 10 of the supply
                // column, cut by GetPartNumberOnSupply. Rows 11 and 12 serve the transfer cleaner
                // and the second transfer roller below.
                if (supply.Description.ToLower().Contains("waste") && supply.Type == SupplyType.wasteToner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString();
                    supply.PartNumber = GetPartNumberOnSupply(supply);
                }

                if (supply.Description.ToLower().Contains("transfer") && supply.Type == SupplyType.cleanerUnit)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", printerDevice).ToString();
                    supply.PartNumber = GetPartNumberOnSupply(supply);
                }

                if (supply.Description.ToLower().Contains("second") && supply.Type == SupplyType.transferRoller)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", printerDevice).ToString();
                    supply.PartNumber = GetPartNumberOnSupply(supply);
                }
            }
        }

        /// <summary>
        /// Returns the text after "PN" up to the first semicolon; if "PN" is absent the whole text
        /// is used.
        /// </summary>
        private string GetPartNumberOnSupply(Supply supply)
        {
            var pnIndex = supply.PartNumber.IndexOf("PN");
            // E.g. 'Waste Cartridge, PN ABC123;X' gives 'ABC123'. The search for 'PN' is
            // case-sensitive, so a lowercase 'pn' leaves the whole text in place.
            var partNumber = supply.PartNumber.Substring(pnIndex >= 0 ? pnIndex + 2 : 0).Trim();
            var end = partNumber.IndexOf(";");
            return end >= 0 ? partNumber.Remove(end) : partNumber;
        }
    }
}
