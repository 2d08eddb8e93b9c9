/*
 * Reads one copier model's capabilities, firmware version, supplies and counters over SNMP, and
 * stores every result on the Printer device that the constructor sets and every other method uses.
 * The capability getters set fixed flags without querying the device. LoadSuppliesList walks the
 * supply table, adds each accepted row through Statistic.AddSupply, and then makes two passes over
 * Printer.SuppliesList. The first pass parses part and serial numbers out of the descriptions,
 * picks capacities and computes the remaining status. The second pass rewrites part numbers found
 * after "PN", blanks "unknown" serials and retypes some waste-box rows. LoadCountersList loads
 * counters through a separate engine object built on the same device and then zeroes the system
 * total's mono and colour split.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// A model that reports fixed capabilities and uses the AltaLink engine for counters, with the
    /// same supply parsing plus some later cleanup.
    /// </summary>
    public class XeroxWorkCentre7225 : XeroxStatistics
    {
        /// <summary>
        /// Printer must be assigned here before any other call, because every SNMP read in this
        /// class passes it and every result is written onto it.
        /// </summary>
        public XeroxWorkCentre7225(PrinterDevice printerDevice)
        {
            Printer = printerDevice;
            // The log line dereferences Printer at once, so a null device throws a
            // NullReferenceException during construction.
            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
        }

        /// <summary>
        /// This override and the four after it set their capability flag to true without any SNMP
        /// query, so every device handled by this class reports colour, duplex, fax, copier and
        /// scan.
        /// </summary>
        public override void GetIsColor()
        {
            Printer.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            Printer.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            Printer.IsFax = true;
        }

        public override void GetIsCopier()
        {
            Printer.IsCopier = true;
        }

        public override void GetIsScan()
        {
            Printer.IsScan = true;
        }

        /// <summary>
        /// The firmware version is the last space-separated word of that software-installed entry.
        /// On any failure the result is empty.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Any exception from the GET or from the parsing below ends in the empty-string
            // fallback.
            try
            {

                // Reads one fixed row, index 2, of the software-installed table rather than
                // searching the table for a matching entry.
                var resultStr = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.2", Printer).ToString();
                // With no space, LastIndexOf gives -1, so the start is 0 and the whole string
                // comes back; "abc def" gives "def", and a trailing space gives an empty string.
                return resultStr.Substring(resultStr.LastIndexOf(' ') + 1);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The walk matches the other model's, but here an imaging unit's capacity is always reset
        /// to -2 and the device capacity is kept after the percentage conversion.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Each prefix is a supply-table column for device index 1 and ends in a dot, so that
            // appending a row index such as 3 gives the full OID of that row's cell.
            var unit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            var type = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var level = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var maxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            // This prefix belongs to the colorant table, which is indexed by colorant index rather
            // than by supply row.
            var oidNameColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var oidColorant = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // This one has no trailing dot, so the first GET-NEXT returns the first row of the
            // description column, whatever its index.
            var nextResult = ".1.3.6.1.2.1.43.11.1.1.6.1";

            // The loop has no exit condition of its own; it stops only on one of the breaks below.
            while (true)
            {
                // A fresh Supply for each row keeps values from the previous row out of this one.
                var suppAux = new Supply();

                try
                {
                    // GetNextResponse advances nextResult through the ref argument. The check and
                    // the row index below read the advanced OID.
                    suppAux.Description = SnmpHelper.GetNextResponse(ref nextResult, Printer).ToString();

                    // GET-NEXT runs off the description column at the end of the table. This
                    // prefix test is what stops the walk.
                    if (!nextResult.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }

                    if (suppAux.Description != null)
                    {
                        // The replacements run on every description, so any literal '?' in a
                        // supply name also becomes 'ç'.
                        suppAux.Description = suppAux.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                        // The row index is the last OID arc. For example, "...43.11.1.1.6.1.3"
                        // gives 3.
                        var numSupply = Convert.ToInt32(nextResult.Substring(nextResult.LastIndexOf(".") + 1));

                        // ClientControlID keeps the row index as text, for example "3".
                        suppAux.ClientControlID = numSupply.ToString();
                        // An integer cast to an enum never fails in C#, so a type code with no
                        // named SupplyType member is stored as it is.
                        suppAux.Type = (SupplyType)SnmpHelper.GetResponseInt32(type + numSupply, Printer);
                        suppAux.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorant + numSupply, Printer);
                        // The helper receives the colorant name read from the colorant table, not
                        // the index. A null name would throw there, and the outer catch would then
                        // end the walk.
                        suppAux.ColorantValue = GetColorantValueFromColorantIndex(SnmpHelper.GetResponse(oidNameColor + suppAux.ColorantIndex, Printer).ToString());
                        // If any of these three reads throws, the outer catch ends the walk and
                        // this row is never added.
                        suppAux.Level = SnmpHelper.GetResponseInt32(level + numSupply, Printer);
                        suppAux.Unit = SnmpHelper.GetResponseInt32(unit + numSupply, Printer);
                        suppAux.MaxCapacity = SnmpHelper.GetResponseInt32(maxCapacity + numSupply, Printer);

                        try
                        {
                            // Non-short-circuit &. Both sides are plain comparisons, so the result
                            // matches &&.
                            if ((suppAux.Level < 0) & (suppAux.Level != -3))
                            {
                                // The OID ends in .0 and has no row index appended, so every row
                                // with a negative level other than -3 gets the same device-wide
                                // value.
                                suppAux.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", Printer);
                                suppAux.StatusRemain = suppAux.Level;
                            }
                            // This runs after the fallback above, so a fallback value above 100
                            // with a capacity of 0 or less also becomes -3. For example, level 500
                            // with capacity -2 sets both fields to -3.
                            if ((suppAux.Level > 100) && (suppAux.MaxCapacity <= 0))
                            {
                                suppAux.Level = -3;
                                suppAux.StatusRemain = -3;
                            }
                            // Turns an absolute level into a percentage, for example 4500 of 9000
                            // gives 50. MaxCapacity stays positive, so CalcStatusSupply below
                            // recomputes from these values.
                            if ((suppAux.Level > 100) && ((suppAux.MaxCapacity > 100)))
                            {
                                // Convert.ToInt32 rounds to the nearest integer with ties to even,
                                // so a level of 125 with capacity 1000 gives 12.5 and then 12.
                                suppAux.StatusRemain = Convert.ToInt32((suppAux.Level / (double)suppAux.MaxCapacity) * 100);
                            }
                            if (suppAux.Unit == 19)
                            {
                                suppAux.MaxCapacity = -2;
                            }
                            if (suppAux.Type == SupplyType.ImagingUnit)
                            {
                                // Clearing an imaging unit's capacity here keeps CalcStatusSupply
                                // from running unless the part-number table sets a capacity again.
                                suppAux.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // A failed correction keeps the supply but marks the level -999.
                            suppAux.Level = -999;
                        }
                    }
                }
                catch
                {
                    // A failed read ends the walk. Rows already added stay.
                    break;
                }

                // An empty description stops the walk even if later rows exist, and the row that
                // has just been read is not added.
                if (suppAux.Description.Equals(string.Empty))
                {
                    break;
                }

                // The passes below work on Printer.SuppliesList rather than on the suppAux objects
                // built in this loop.
                Statistic.AddSupply(Printer, suppAux);
            }

            // For each supply the steps run in a fixed order: parse the description, clean the
            // part number, pick a capacity, then compute the status. A continue in a branch skips
            // all the later steps.
            foreach (var supply in Printer.SuppliesList)
            {
                try
                {
                    // Rules match the other model. Descriptions containing "sn" catch the
                    // serial-number forms before the more specific "s/n" tests.
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        var pos = supply.Description.LastIndexOf(" ");
                        var len = supply.Description.Length;

                        if (supply.Description.IndexOf("(") == -1)
                        {
                            // Worked example: in "Toner, p/n 123" the last space is at 10, so len
                            // is 4, the part number is "123" and the description becomes "Toner
                            // (123)".
                            len = supply.Description.Length - pos;
                            var auxpos = supply.Description.Substring(pos, len).Trim();
                            supply.PartNumber = auxpos;
                            // Without a comma the description is left unchanged, but the part
                            // number is still kept.
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // Unlike the ", pn" branch below, this one has no continue, so the
                                // supply still goes through the capacity table and the status
                                // step. If the last space is within the first 14 characters, pos
                                // turns negative, Substring throws and the catch clears
                                // PartNumber.
                                pos = pos - 14;
                                len = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(pos, len - pos).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            }
                            else
                            {
                                // When the last space comes after the first "(", len is negative,
                                // Substring below throws and the catch leaves no part number.
                                len = supply.Description.IndexOf("(") - pos;
                            }
                        }

                        // Only reached with an empty part number when the description has "(" but
                        // no "110 v".
                        if (supply.PartNumber.Length == 0)
                        {
                            // This reads the original description. For "Toner, p/n 12(A)", pos is
                            // 10 and len is 3, which gives "12". For "Toner, p/n 12 (A)", the last
                            // space sits just before "(", so the result trims to an empty string.
                            var auxpos = supply.Description.Substring(pos, len).Trim();
                            supply.PartNumber = auxpos;
                            // If the description has no comma, IndexOf gives -1, Substring throws,
                            // and the catch clears the part number that was just set.
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";

                            // The test runs on the rewritten description, which now ends in
                            // "(part)". The six excluded numbers therefore match through that
                            // suffix.
                            if ((supply.Description.ToLower().IndexOf("108r00723") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00724") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00725") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00727") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00676") == -1) &&
                                (supply.Description.ToLower().IndexOf("109r00754") == -1) &&
                                (supply.Description.ToLower().IndexOf("genuine xerox") > -1))
                            {
                                // The start skips the phrase's 13 characters plus one more, which
                                // is the separator after it.
                                pos = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                len = supply.Description.Length - pos;
                                supply.Description = supply.Description.Substring(pos, len).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        var pos = supply.Description.ToLower().IndexOf("sn");
                        // Example: "Drum;SN12345" has "sn" at 5, so the serial is "12345" and the
                        // description becomes "Drum " once the semicolon is replaced. The serial
                        // is not trimmed.
                        supply.SerialNumber = supply.Description.Substring(pos + 2);
                        supply.Description = supply.Description.Substring(0, pos);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        // This branch is reached only when the lowercased text contains no "sn" at
                        // all; in the marker itself the slash keeps the two letters apart.
                        var pos = supply.Description.ToLower().IndexOf("s/n:crum");
                        // Skips one character past the "s/n:crum" marker.
                        supply.SerialNumber = supply.Description.Substring(pos + 9);
                        // The description keeps everything before the marker, including any
                        // trailing space, untrimmed.
                        supply.Description = supply.Description.Substring(0, pos);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        var pos = supply.Description.ToLower().IndexOf("s/n");
                        // Example: "Fuser s/n 42" gives the serial "s/n 42" and the description
                        // "Fuser ".
                        supply.SerialNumber = supply.Description.Substring(pos);
                        supply.Description = supply.Description.Substring(0, pos);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        var pos = supply.Description.LastIndexOf(" ");
                        var len = supply.Description.Length;

                        if (supply.Description.IndexOf("(") == -1)
                        {
                            len = supply.Description.Length - pos;
                            var auxpos = supply.Description.Substring(pos, len).Trim();
                            supply.PartNumber = auxpos;
                            // Matching ", pn" guarantees that a comma exists, so this IndexOf
                            // cannot be -1. The name is the text before the first comma.
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                pos = pos - 14;
                                len = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(pos, len - pos).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // Skips the capacity table and status calculation for this supply.
                                continue;
                            }
                            else
                            {
                                // The same start and length rules as the "p/n" branch apply here,
                                // but the part number is set directly instead of through the
                                // empty-check step.
                                len = supply.Description.IndexOf("(") - pos;
                                supply.PartNumber = supply.Description.Substring(pos, len).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // Example: "Toner, Reorder Number ABC" gives "ABC" and "Toner(ABC)", with
                        // no space before the parenthesis, unlike the other branches.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // This works only when the last space comes before the last comma:
                            // "Toner, reorder numbers (Standard Capacity) A,B" gives "A". Text
                            // ending in ", B" makes the length negative, so Substring throws and
                            // the catch leaves no part number.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");   
                        }
                        else
                        {
                            // Example: "Toner, reorder numbers A, B" keeps "B".
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                }
                catch
                {
                    // The catch also overwrites any part number that a branch had already set
                    // before it threw.
                    supply.PartNumber = "";
                }

                // Example: "ABC;" becomes "ABC", so it can match a switch key exactly.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                if (supply.PartNumber.Length > 0)
                {
                    // Unlike the other model, only imaging units on the "workcentre 6400x" model
                    // string are excluded from the table.
                    if (!(Printer.Model.ToLower() == "workcentre 6400x" && supply.Type == SupplyType.ImagingUnit))
                    {
                        // Lowercasing makes the lookup case-insensitive against the lowercase
                        // keys, so "108R00672" matches and sets 6000. Numbers that are not listed
                        // keep the capacity from the walk.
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
                else
                {
                    // This is a substring test, unlike the exact model comparison above. "toner"
                    // is tested before "drum", so a description naming both gets 12000.
                    if (Printer.Model.ToLower().Contains("workcentre 5020"))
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
                }

                // Unit 19 rows and rows whose capacity was set to -2 during the walk skip this
                // step unless the part-number table gave them a capacity. A row with level 4500
                // and capacity 9000 still has 9000 here, so it is recomputed.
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

            // Runs after capacities are set, so when the normalised description contains "PN",
            // PartNumber is overwritten here with the text after it and does not affect the capacity lookup.
            foreach (var supply in Printer.SuppliesList)
            {
                // The test is case-sensitive and matches "PN" anywhere in the text, not only as a
                // separate word.
                if (supply.Description.IndexOf("PN") > -1)
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // A device-reported "unknown" serial is stored as empty.
                if (supply.SerialNumber.ToLower().Equals("unknown"))
                {
                    supply.SerialNumber = string.Empty;
                }

                // Waste-box rows that describe a belt or a bias transfer roller are reclassified
                // by their description.
                if ((supply.Type == SupplyType.WasteBox) && (supply.Description.ToLower().Contains("belt")))
                {
                    supply.Type = SupplyType.ImagingBeltCartridge;
                }
                else if ((supply.Type == SupplyType.WasteBox) && (supply.Description.ToLower().Contains("bias")))
                {
                    supply.Type = SupplyType.ImagingBiasTransferRollerCartridge;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters come from the AltaLink engine, not the base class. Only the system total's
            // mono and colour split is cleared afterwards.
            new XeroxAltaLinkEngine(Printer).LoadCountersList();

            // Only the first SystemTotalSheets counter is changed. Print and PrintColor counters
            // stay in the list, unlike in the other model.
            foreach (var counter in Printer.CountersList)
            {
                if(counter.Type == CounterType.SystemTotalSheets)
                {
                    // The assignment is chained: Mono is set to 0, and that value is then assigned
                    // to Color.
                    counter.Color = counter.Mono = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// The method is static and reads no device state; it only matches substrings of the
        /// lowercased name, and the first match in the order below wins.
        /// </summary>
        private static string GetColorantValueFromColorantIndex(string lexColorValue)
        {
            // Black is tested first, so a name such as "Black Cyan" returns "Black".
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

            // This is a plain substring test, so a name like "colored" returns "Red" when none of
            // the earlier words matched.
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

            // Any name that matches none of the words above, including an empty one, ends up here.
            return "NoApply";
        }

        /// <summary>
        /// Returns the text from three characters after the first "PN", skipping "PN" and one
        /// separator, trimmed. For example, "Drum, PN 013R00662" gives "013R00662". With no "PN",
        /// IndexOf gives -1, so pos is 2 and the first two characters are dropped. A description
        /// shorter than two characters, or a null one, gives an empty string.
        /// </summary>
        public static string GetPartNumberFromDescription(string description)
        {
            try
            {
                var pos = description.IndexOf("PN") + 3;
                var len = description.Length - pos;
                // Substring runs to the end of the text. For "Toner PN", "PN" is at 6, so pos is
                // 9, past the length of 8; Substring throws and the catch returns an empty string.
                return description.Substring(pos, len).Trim();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
