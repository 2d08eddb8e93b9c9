/*
 * Reads supply and counter data from a printer over SNMP and stores it on the PrinterDevice held
 * in printer. LoadSuppliesList first walks the supply description column with GetNext, reading
 * each row's sibling values by the row index and passing one Supply per row to
 * Statistic.AddSupply. A second pass over printer.SuppliesList parses each description for part
 * and serial numbers, swaps in fixed capacities for listed part numbers and settles the
 * remaining-status value. GetColorantValue turns colorant text into a colour name during the first
 * pass, and LoadCountersList adjusts the counters after the base class has run.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Diagnostics;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxPhaser4600 : XeroxStatistics
    {
        public XeroxPhaser4600(PrinterDevice printerDevice)
        {
            // printer is the device every method here queries and writes to, so it must be set
            // before any Load or Get call.
            this.printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            // The walk starts from this prefix, which has no trailing dot; the other prefixes end
            // in a dot so a row index can be appended, e.g. supplyLevelOID + "3".
            var supplyDescriptionOID = ".1.3.6.1.2.1.43.11.1.1.6.1"; // OID do item 1 do suprimento na impressora
            var supplyMaxCapacityOID = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var supplyLevelOID = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var supplyTypeOID = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var supplyMedidaOID = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // Unlike the others, this prefix is completed with the supply's ColorantIndex rather
            // than with the row index.
            var supplyColorOID = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var supplyColorIndexOID = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // The loop exits only when the walk leaves the description column, an SNMP call throws
            // or a description comes back empty.
            do
            {
                var supply = new dalvaLin.Monitor.Business.Supplies.Supply();
                try
                {
                    // The OID is passed by ref and the code relies on it coming back as the OID
                    // that answered, so each pass moves one row down the column.
                    supply.Description = SnmpHelper.GetNextResponse(ref supplyDescriptionOID, printer).ToString();
                    // A returned OID outside the description column is how the end of the table is
                    // detected.
                    if (!supplyDescriptionOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }
                    else
                    {
                        if (supply.Description != null)
                        {
                            // Characters in the device text are swapped for ç and ã before any
                            // parsing; because '?' is included, every question mark in a
                            // description becomes ç.
                            supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                            // The last OID segment is the row index, e.g. an OID ending in 6.1.3
                            // gives 3, and it keys every sibling read below.
                            var id = Convert.ToInt32(supplyDescriptionOID.Substring(supplyDescriptionOID.LastIndexOf(".") + 1));
                            supply.ClientControlID = id.ToString();

                            // An exception from any of these reads goes to the outer catch and
                            // ends the walk, so the current row and all later rows are not added.
                            supply.Type = (dalvaLin.Monitor.Business.Supplies.SupplyType)SnmpHelper.GetResponseInt32(supplyTypeOID + id.ToString(), printer);
                            supply.ColorantIndex = (SnmpHelper.GetResponseInt32(supplyColorIndexOID + id.ToString(), printer));
                            // Two-step lookup: the row's colorant index selects a row of the
                            // colorant table, whose text is mapped to a name, e.g. index 2 reads
                            // supplyColorOID + "2".
                            supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(supplyColorOID + supply.ColorantIndex.ToString(), printer).ToString());
                            supply.Level = SnmpHelper.GetResponseInt32(supplyLevelOID + id.ToString(), printer);
                            supply.Unit = SnmpHelper.GetResponseInt32(supplyMedidaOID + id.ToString(), printer);
                            supply.MaxCapacity = SnmpHelper.GetResponseInt32(supplyMaxCapacityOID + id.ToString(), printer);
                            try
                            {
                                // A negative level other than -3 is replaced by one value read
                                // from a fixed vendor OID, which also becomes StatusRemain.
                                if (supply.Level < 0 && supply.Level != -3)
                                {
                                    supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printer);
                                    supply.StatusRemain = supply.Level;
                                }
                                // A level above 100 can't be a percentage; with no positive
                                // capacity to divide by, both level and status get the -3
                                // sentinel.
                                if (supply.Level > 100 && supply.MaxCapacity <= 0)
                                {
                                    supply.Level = -3;
                                    supply.StatusRemain = -3;
                                }
                                else if (supply.Level > 100 && supply.MaxCapacity > 100)
                                {
                                    // With both values above 100 the remaining percentage is level
                                    // over capacity, e.g. 2400 of 6000 gives 40. A level above 100
                                    // with a capacity of 1 to 100 matches neither branch and stays
                                    // as read.
                                    supply.StatusRemain = Convert.ToInt32(((double)supply.Level / (double)supply.MaxCapacity) * (double)100);
                                }
                                if (supply.Unit == 19)// Percentage
                                {
                                    // The -2 capacity stays unless the part-number table later
                                    // replaces it; the second pass checks Unit 19 and skips
                                    // CalcStatusSupply for these supplies either way.
                                    supply.MaxCapacity = -2;
                                }
                            }
                            catch
                            {
                                // -999 marks a failure in the level adjustments; the supply is
                                // still added.
                                supply.Level = -999;
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure on the walk ends collection silently, and supplies already added
                    // stay in the list.
                    break;
                }
                if (supply.Description.Length == 0)
                {
                    break;
                }
                Statistic.AddSupply(printer, supply);
            } while (true);

            // Second pass over every stored supply, parsing Description. The branches are tested
            // in order and only the first match runs, so "s/n:crum" has to be tested before the
            // plain "s/n" it contains.
            foreach (var supply in printer.SuppliesList)
            {
                try
                {
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // lenPart is the start of the last word, which is the part number when
                        // there is no parenthesis, e.g. "Toner, P/N 106R01294" gives part
                        // 106R01294 and description "Toner (106R01294)".
                        int lenPart = supply.Description.LastIndexOf(" ");
                        int LenghtPart = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            LenghtPart = supply.Description.Length - lenPart;
                            var partNumber = supply.Description.Substring(lenPart, LenghtPart).Trim();
                            supply.PartNumber = partNumber;
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // The start moves 14 characters before the last space and the end
                                // is the last '(', so the part number is the text between;
                                // continue then skips the separator cleanup, capacity table and
                                // status step for this supply.
                                lenPart = lenPart - 14;
                                LenghtPart = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(lenPart, LenghtPart - lenPart).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }
                            // With a parenthesis, the part number runs from the last space to the
                            // first '('; if that '(' comes before the last space the length is
                            // negative, Substring throws and the catch clears the part number.
                            LenghtPart = supply.Description.IndexOf("(") - lenPart;
                        }
                        // Only the parenthesis path reaches here without a part number; rebuilding
                        // the description needs a comma, since IndexOf(",") of -1 makes Substring
                        // throw into the catch.
                        if (supply.PartNumber.Length == 0)
                        {
                            var partNumber = supply.Description.Substring(lenPart, LenghtPart).Trim();
                            supply.PartNumber = partNumber;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            // Unless the description holds one of the listed part numbers, a
                            // "genuine xerox" prefix is cut off, keeping the text that starts one
                            // character after it.
                            if (supply.Description.ToLower().IndexOf("108r00723") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00724") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00725") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00727") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00676") == -1 &&
                                supply.Description.ToLower().IndexOf("109r00754") == -1 &&
                                supply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {

                                lenPart = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                LenghtPart = supply.Description.Length - lenPart;
                                supply.Description = supply.Description.Substring(lenPart, LenghtPart).Trim();
                            }
                        }
                    }
                    else
                        if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // The serial is everything after "sn" and the description everything
                        // before it, with ';' turned into spaces.
                        var pos = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(pos + 2);
                        supply.Description = supply.Description.Substring(0, pos);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else
                    if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        var pos = supply.Description.ToLower().IndexOf("s/n:crum");
                        // Skips the eight characters of "s/n:crum" and one more before taking the
                        // serial.
                        supply.SerialNumber = supply.Description.Substring(pos + 9);
                        supply.Description = supply.Description.Substring(0, pos);
                    }
                    else
                        if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        var pos = supply.Description.ToLower().IndexOf("s/n");
                        // Unlike the other serial branches, the serial here keeps its "s/n"
                        // prefix.
                        supply.SerialNumber = supply.Description.Substring(pos);
                        supply.Description = supply.Description.Substring(0, pos);
                    }
                    else
                        if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // Parsed like the "p/n" branch, except the description is always rebuilt
                        // and the parenthesis case sets the part number directly.
                        int lenPart = supply.Description.LastIndexOf(" ");
                        int LenghtPart = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            LenghtPart = supply.Description.Length - lenPart;
                            var partNumber = supply.Description.Substring(lenPart, LenghtPart).Trim();
                            supply.PartNumber = partNumber;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                lenPart = lenPart - 14;
                                LenghtPart = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(lenPart, LenghtPart - lenPart).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }
                            LenghtPart = supply.Description.IndexOf("(") - lenPart;
                            supply.PartNumber = supply.Description.Substring(lenPart, LenghtPart).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                    }
                    else
                        if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // The part number is the last word; the description becomes the text
                        // before the first comma with the part number in parentheses and no space
                        // before them.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else
                        if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // With several reorder numbers, the standard-capacity one is the word
                        // between the last space and the last comma; otherwise the trimmed text
                        // after the last comma is taken.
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
                    // Any parse failure clears the part number; a serial or description change
                    // made before the throw is kept.
                    supply.PartNumber = string.Empty;
                }

                // Separators are stripped so the case labels below can match.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");
                if (supply.PartNumber.Length > 0)
                {
                    // Listed part numbers replace the device-reported capacity with a fixed one,
                    // compared in lowercase; unlisted ones keep the reported value. The table is
                    // skipped for model "workcentre 6400x" and for ink cartridges.
                    if (printer.Model.ToLower() != "workcentre 6400x" && supply.Type != Monitor.Business.Supplies.SupplyType.inkCartridge)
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
                else if (printer.Model.ToLower().Contains("workcentre 5020"))
                {
                    //Esta impressora não retorna ao Level máxima””. No driver estão definidos em 12.000 laser
                    //e 22.000 imagem ----
                    if (supply.Description.ToLower().Contains("toner")) supply.MaxCapacity = 12000;
                    else if (supply.Description.ToLower().Contains("drum")) supply.MaxCapacity = 22000;
                }
                // Percentage-unit supplies never reach CalcStatusSupply, even with a capacity from
                // the table. A zero capacity with a level over 100 and unit 7 gets -3, and any
                // other supply with no positive StatusRemain falls back to its raw level.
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
        }

        private string GetColorantValue(string lexColorValue)
        {
            // Case-insensitive substring tests in a fixed order where the first hit wins; black,
            // cyan and yellow also match Spanish or Portuguese words, and text with none of the
            // words returns "NoApply".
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
                return "NoApply";
        }

        public override void LoadCountersList()
        {
            // The base implementation runs first; the loop below only adjusts counters already in
            // printer.CountersList.
            base.LoadCountersList();

            foreach (var counter in this.printer.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.printerPages)
                {
                    // Printer-pages counters get mono and colour set to zero, leaving their Total
                    // as the base set it.
                    counter.Mono = 0;
                    counter.Color = 0;
                }

                if (counter.Type == Monitor.Business.Counters.CounterType.deviceImpressions)
                {
                    // The device-impressions total is replaced by a read from a fixed vendor OID,
                    // and the whole total is counted as mono.
                    counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printer);
                    counter.Mono = counter.Total;
                }
            }
        }
    }
}
