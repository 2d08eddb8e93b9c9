/*
 * Reads a Xerox device's supplies and counters over SNMP and corrects them for this model family.
 * LoadSuppliesList walks the Printer-MIB marker supplies table row by row, adds each row to the
 * device through Statistic.AddSupply, then makes a second pass over Printer.SuppliesList to split
 * part or serial numbers out of descriptions, apply a table of known capacities and compute
 * remaining status. A last pass forces every capacity to -2 and turns Toner supplies into Tank.
 * LoadCountersList runs the base counter load and then zeroes or removes selected counters.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Specialization of XeroxStatistics; every method works on the shared Printer device, whose
    /// SuppliesList and CountersList it fills and edits in place.
    /// </summary>
    public class XeroxWorkCentre7220 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP call targets, then logs which manufacturer,
        /// model and resolved address is being read.
        /// </summary>
        public XeroxWorkCentre7220(PrinterDevice printerDevice)
        {
            Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
        }

        /// <summary>
        /// Builds Printer.SuppliesList from SNMP and normalizes it; an SNMP failure or an empty
        /// description ends the walk, keeping the supplies already added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Walk cursor without a trailing dot; GetNextResponse takes it by ref and replaces it
            // with each returned OID, so it always holds the last row read.
            var nextResult   = ".1.3.6.1.2.1.43.11.1.1.6.1";
            // The remaining column prefixes end in a dot so the row index can be appended, e.g.
            // level + 3 reads row 3.
            var maxCapacity  = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var level        = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var type         = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var unit         = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // Indexed by the colorant index read from the supplies row, not by the supply row
            // number.
            var oidNameColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var oidColorant  = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            while (true)
            {
                var suppAux = new Supply();

                try
                {
                    suppAux.Description = SnmpHelper.GetNextResponse(ref nextResult, Printer).ToString();
                    // Once get-next moves past the description column the table walk is over.
                    if (!nextResult.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }

                    if (suppAux.Description != null)
                    {
                        suppAux.Description = suppAux.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                        // Row index is the last OID component, e.g. ".1.3.6.1.2.1.43.11.1.1.6.1.3"
                        // gives 3; it keys every column read below.
                        var numSupply = Convert.ToInt32(nextResult.Substring(nextResult.LastIndexOf(".") + 1));

                        suppAux.ClientControlID = numSupply.ToString();
                        suppAux.Type = (SupplyType)SnmpHelper.GetResponseInt32(type + numSupply, Printer);
                        suppAux.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorant + numSupply, Printer);
                        suppAux.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(oidNameColor + suppAux.ColorantIndex, Printer).ToString());
                        suppAux.Level = SnmpHelper.GetResponseInt32(level + numSupply, Printer);
                        suppAux.Unit = SnmpHelper.GetResponseInt32(unit + numSupply, Printer);
                        suppAux.MaxCapacity = SnmpHelper.GetResponseInt32(maxCapacity + numSupply, Printer);

                        try
                        {
                            // Printer-MIB level -3 means at least some remains and is kept; any
                            // other negative level is replaced by a reading from an enterprise
                            // OID, which also becomes StatusRemain.
                            if ((suppAux.Level < 0) && (suppAux.Level != -3))
                            {
                                suppAux.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", Printer);
                                suppAux.StatusRemain = suppAux.Level;
                            }
                            // A level above 100 with no usable capacity cannot be turned into a
                            // percentage, so it is reported as -3.
                            if ((suppAux.Level > 100) && (suppAux.MaxCapacity <= 0))
                            {
                                suppAux.Level = -3;
                                suppAux.StatusRemain = -3;
                            }
                            // Turns a raw level into a percentage, e.g. Level 1500 and MaxCapacity
                            // 3000 give StatusRemain 50; capacity is then set to -2, which
                            // Printer-MIB uses for unknown.
                            if ((suppAux.Level > 100) && (suppAux.MaxCapacity > 100))
                            {
                                suppAux.StatusRemain = Convert.ToInt32((suppAux.Level / (double)suppAux.MaxCapacity) * 100);
                                suppAux.MaxCapacity = -2;
                            }
                            // Printer-MIB unit 19 is percent, so the level already is the
                            // percentage and no capacity applies.
                            if (suppAux.Unit == 19)
                            {
                                suppAux.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // Any failure while adjusting marks the level -999 but the supply is
                            // still added.
                            suppAux.Level = -999;
                        }
                    }
                }
                catch
                {
                    break;
                }

                if (suppAux.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(Printer, suppAux);
            }

            // Second pass: extracts part or serial numbers from description text; the first
            // matching marker wins, and only text before the first comma is kept as the new
            // description.
            foreach (var supp in Printer.SuppliesList)
            {
                try
                {
                    // Example: "Black Toner, P/N 106R01218" takes the last word as part number and
                    // becomes "Black Toner (106R01218)".
                    if (supp.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        var pos = supp.Description.LastIndexOf(" ");
                        var len = supp.Description.Length;

                        if (supp.Description.IndexOf("(") == -1)
                        {
                            len = supp.Description.Length - pos;
                            var auxpos = supp.Description.Substring(pos, len).Trim();
                            supp.PartNumber = auxpos;
                            if (supp.Description.IndexOf(",") > -1)
                                supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + " (" + supp.PartNumber + ")";
                        }
                        else if (supp.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            // Steps back 14 characters from the last space and takes the part
                            // number up to the last "("; continue skips normalization, capacity
                            // lookup and status for this supply.
                            pos = pos - 14;
                            len = supp.Description.LastIndexOf("(");
                            supp.PartNumber = supp.Description.Substring(pos, len - pos).Trim();
                            supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + " (" + supp.PartNumber + ")";
                            continue;
                        }
                        else
                        {
                            len = supp.Description.IndexOf("(") - pos;
                        }

                        // Reached from the no-"(" path only when the last word was empty, or from
                        // the "(" path, where the part number is the text between the last space
                        // and the first "(".
                        if (supp.PartNumber.Length == 0)
                        {
                            var auxpos = supp.Description.Substring(pos, len).Trim();
                            supp.PartNumber = auxpos;
                            supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + " (" + supp.PartNumber + ")";

                            // Apart from the listed part numbers, a description containing
                            // "genuine xerox" in any case is cut back to the text after that phrase.
                            if ((supp.Description.ToLower().IndexOf("108r00723") == -1) &&
                                (supp.Description.ToLower().IndexOf("108r00724") == -1) &&
                                (supp.Description.ToLower().IndexOf("108r00725") == -1) &&
                                (supp.Description.ToLower().IndexOf("108r00727") == -1) &&
                                (supp.Description.ToLower().IndexOf("108r00676") == -1) &&
                                (supp.Description.ToLower().IndexOf("109r00754") == -1) &&
                                (supp.Description.ToLower().IndexOf("genuine xerox") > -1))
                            {
                                // The extra 1 skips the space that follows the phrase.
                                pos = supp.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                len = supp.Description.Length - pos;
                                supp.Description = supp.Description.Substring(pos, len).Trim();
                            }
                        }
                    }
                    else if (supp.Description.ToLower().IndexOf("sn") > -1)
                    {
                        var pos = supp.Description.ToLower().IndexOf("sn");
                        supp.SerialNumber = supp.Description.Substring(pos + 2);
                        supp.Description = supp.Description.Substring(0, pos);
                        supp.Description = supp.Description.Replace(";", " ");
                    }
                    else if (supp.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        var pos = supp.Description.ToLower().IndexOf("s/n:crum");
                        supp.SerialNumber = supp.Description.Substring(pos + 9);
                        supp.Description = supp.Description.Substring(0, pos);
                    }
                    else if (supp.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        var pos = supp.Description.ToLower().IndexOf("s/n");
                        // Unlike the other branches, the serial keeps the "s/n" marker itself.
                        supp.SerialNumber = supp.Description.Substring(pos);
                        supp.Description = supp.Description.Substring(0, pos);
                    }
                    else if (supp.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        var pos = supp.Description.LastIndexOf(" ");
                        var len = supp.Description.Length;

                        if (supp.Description.IndexOf("(") == -1)
                        {
                            len = supp.Description.Length - pos;
                            var auxpos = supp.Description.Substring(pos, len).Trim();
                            supp.PartNumber = auxpos;
                            supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + " (" + supp.PartNumber + ")";
                        }
                        else if (supp.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            pos = pos - 14;
                            len = supp.Description.LastIndexOf("(");
                            supp.PartNumber = supp.Description.Substring(pos, len - pos).Trim();
                            supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + " (" + supp.PartNumber + ")";
                            continue;
                        }
                        else
                        {
                            len = supp.Description.IndexOf("(") - pos;
                            supp.PartNumber = supp.Description.Substring(pos, len).Trim();
                            supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + " (" + supp.PartNumber + ")";
                        }
                    }
                    else if ((supp.Description.ToLower().IndexOf("reorder number") > -1) && (supp.Description.ToLower().IndexOf("reorder numbers") == -1))
                    {
                        supp.PartNumber = supp.Description.Substring(supp.Description.LastIndexOf(" ")).Trim();
                        supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + "(" + supp.PartNumber + ")";
                    }
                    else if (supp.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (supp.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // Takes the text between the last space and the last comma, with
                            // commas removed.
                            supp.PartNumber = supp.Description.Substring(supp.Description.LastIndexOf(" "), supp.Description.LastIndexOf(",") - supp.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            // Keeps the trimmed text after the last comma.
                            supp.PartNumber = supp.Description.Substring(supp.Description.LastIndexOf(",") + 1).Trim();
                        }

                        supp.Description = supp.Description.Substring(0, supp.Description.IndexOf(",")) + "(" + supp.PartNumber + ")";
                    }
                }
                catch
                {
                    // Any parsing failure leaves the supply with no part number.
                    supp.PartNumber = string.Empty;
                }

                // Strips separators left over from the description so the lookup below compares
                // bare part numbers.
                supp.PartNumber = supp.PartNumber.Replace(",", "").Replace(";", "");

                if (supp.PartNumber.Length > 0)
                {
                    // The capacity table is skipped for the WorkCentre 6400X model and for imaging
                    // units; part numbers not listed keep their current capacity.
                    if (Printer.Model.ToLower() != "workcentre 6400x" && supp.Type != SupplyType.ImagingUnit)
                    {
                        // Matched in lower case, so "106R01218" and "106r01218" both hit.
                        switch (supp.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                supp.MaxCapacity = 3000;
                                break;
                            case "108r00672":
                                supp.MaxCapacity = 6000;
                                break;
                            case "108r00688":
                                supp.MaxCapacity = 1000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                supp.MaxCapacity = 3400;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                supp.MaxCapacity = 10000;
                                break;
                            case "113r00712":
                                supp.MaxCapacity = 19000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                supp.MaxCapacity = 200000;
                                break;
                            case "006r01275":
                                supp.MaxCapacity = 20000;
                                break;
                            case "106r01294":
                                supp.MaxCapacity = 35000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                supp.MaxCapacity = 14000;
                                break;
                            case "113r00736":
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                supp.MaxCapacity = 30000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316":
                                supp.MaxCapacity = 12000;
                                break;
                            case "106r01221":
                                supp.MaxCapacity = 18000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                supp.MaxCapacity = 100000;
                                break;
                            case "115r00059":
                                supp.MaxCapacity = 150000;
                                break;
                            case "106r01368":
                                supp.MaxCapacity = 22000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                supp.MaxCapacity = 120000;
                                break;
                            case "604k62200":
                            case "604k62210":
                                supp.MaxCapacity = 600000;
                                break;
                        }
                    }
                }
                else
                {
                    // With no part number, WorkCentre 5020 models get capacities by keyword, toner
                    // checked before drum.
                    if (Printer.Model.ToLower().Contains("workcentre 5020"))
                    {
                        if (supp.Description.ToLower().Contains("toner"))
                        {
                            supp.MaxCapacity = 12000;
                        }
                        else if (supp.Description.ToLower().Contains("drum"))
                        {
                            supp.MaxCapacity = 22000;
                        }
                    }
                }

                // Capacity-based status only applies to non-percent units with a positive
                // capacity.
                if (supp.Unit != 19 && supp.MaxCapacity > 0)
                {
                    supp.CalcStatusSupply();
                }
                else if (supp.MaxCapacity == 0 && supp.Level > 100 && supp.Unit == 7)
                {
                    supp.StatusRemain = -3;
                    supp.Level = -3;
                }
                else if (supp.StatusRemain <= 0)
                {
                    supp.StatusRemain = supp.Level;
                }
            }

            // Runs after every status above is computed: each supply's capacity becomes -2 and
            // Toner is reported as Tank, overwriting the table values.
            foreach (var oSupply in Printer.SuppliesList)
            {
                oSupply.MaxCapacity = -2;

                if (oSupply.Type == SupplyType.Toner)
                {
                    oSupply.Type = SupplyType.Tank;
                }
            }
        }

        /// <summary>
        /// Maps a colorant name to a fixed color label by case-insensitive substring match, checked
        /// in the order below, with several spellings for black, cyan and yellow; anything
        /// unmatched returns "NoApply". Because "red" is tested late, any name already matched by
        /// an earlier color never reaches it.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
            {
                return "Black";
            }
            else if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
            {
                return "Cyan";
            }
            else if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            {
                return "Magenta";
            }
            else if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
            {
                return "Yellow";
            }
            else if (lexColorValue.ToLower().IndexOf("white") > -1)
            {
                return "White";
            }
            else if (lexColorValue.ToLower().IndexOf("red") > -1)
            {
                return "Red";
            }
            else if (lexColorValue.ToLower().IndexOf("green") > -1)
            {
                return "Green";
            }
            else if (lexColorValue.ToLower().IndexOf("blue") > -1)
            {
                return "Blue";
            }
            else
            {
                return "NoApply";
            }
        }

        /// <summary>
        /// Loads counters through the base class, then zeroes the mono and color values of the
        /// first SystemTotalSheets counter and removes the first Print and first PrintColor
        /// counters.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in Printer.CountersList)
            {
                if (counter.Type == CounterType.SystemTotalSheets)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    break;
                }
            }
            foreach (var counter in Printer.CountersList)
            {
                if (counter.Type == CounterType.Print)
                {
                    // The break leaves the loop right after Remove, so enumeration does not
                    // continue over the changed list; only the first matching counter is removed.
                    Printer.CountersList.Remove(counter);
                    break;
                }
            }
            foreach (var counter in Printer.CountersList)
            {
                if (counter.Type == CounterType.PrintColor)
                {
                    // Same pattern: a second PrintColor counter, if present, stays in the list.
                    Printer.CountersList.Remove(counter);
                    break;
                }
            }
        }
    }
}
