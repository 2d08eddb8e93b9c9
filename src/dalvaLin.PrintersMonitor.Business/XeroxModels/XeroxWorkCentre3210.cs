/*
 * Builds the supply list for a Xerox WorkCentre 3210 by walking the Printer MIB supply description
 * column over SNMP. For each row the walk reaches, the row index from the returned OID is reused
 * to read the type, colorant, level, unit and maximum capacity, and odd level values are
 * normalised before the row is added. A second pass over printer.SuppliesList parses part and
 * serial numbers out of the description text, fills known capacities from a part-number table and
 * settles the remaining-status value. A last pass renames toner entries, and fax print counters
 * are zeroed after the inherited counter load.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre3210 : XeroxStatistics
    {
        /// <summary>
        /// Initiates an instance of this class.  Assignes a <see cref="dalvaLin.Monitor.Business.PrinterDevice"/> to this class.
        /// </summary>
        /// <param name="printerDevice">A <see cref="dalvaLin.Monitor.Business.PrinterDevice"/> object loaded with data.</param>
        public XeroxWorkCentre3210(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// Runs the inherited counter load first, then zeroes both the mono and color values of
        /// every FaxPrintedMono counter it produced.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (Counter counter in printer.CountersList)
            {
                if (counter.Type == CounterType.FaxPrintedMono)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }

        /// <summary>
        /// Maps colorant text from the printer to a fixed English color name using case-insensitive
        /// substring tests, and also accepts the listed Spanish and Portuguese words for black,
        /// cyan and yellow. The tests run in order and the first hit wins, so "Black/Red" gives
        /// "Black"; text that matches none gives "NoApply".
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
        /// Replaces the base supply load entirely, without calling it. Rows are found by a GetNext
        /// walk of the supply description column, and the other columns are then read directly by
        /// row index.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Column prefixes from the standard Printer MIB marker supplies and colorant tables.
            // Each ends in device index 1 and a trailing dot, so a row index can be appended.
            string MaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string RemainingCapacity = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string SupplyTypeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string UnitType = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string ColorAndSerial = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            

            // Walk cursor. GetNextResponse takes it by ref and moves it to the OID of each
            // returned row, so it starts at the column root and ends up outside the column once
            // the column is exhausted.
            string firstOid = ".1.3.6.1.2.1.43.11.1.1.6.1";

            while (true)
            {
                // A fresh Supply is created for each row and is added only if its description is
                // non-empty.
                Supply supply = new Supply();
                try
                {
                    supply.Description = SnmpHelper.GetNextResponse(ref firstOid, printer).ToString();
                    // Leaving the description column ends the walk; without this check the GetNext
                    // walk would carry on into the following column.
                    if (!firstOid.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }

                    if (supply.Description != null)
                    {
                        // Replaces the listed stray characters with ç and ã before any parsing of
                        // the description text.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // The row index is the last OID arc: ".1.3.6.1.2.1.43.11.1.1.6.1.3" gives
                        // 3, so the level is then read from ".1.3.6.1.2.1.43.11.1.1.9.1.3".
                        int id = Convert.ToInt32(firstOid.Substring(firstOid.LastIndexOf(".") + 1));
                        supply.ClientControlID = id.ToString();
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(SupplyTypeOid + id.ToString(), printer);
                        supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(ColorAndSerial + id.ToString(), printer).ToString());
                        supply.Level = SnmpHelper.GetResponseInt32(RemainingCapacity + id.ToString(), printer);
                        supply.Unit = SnmpHelper.GetResponseInt32(UnitType + id.ToString(), printer);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(MaxCapacity + id.ToString(), printer);

                        // Unit code 19 forces MaxCapacity to -2, and such rows later skip
                        // CalcStatusSupply because that call also requires a unit other than 19.
                        if (supply.Unit == 19) // Sleep Mode
                        {
                            supply.MaxCapacity = -2;
                        }
                        /*
                            Converte percentagem em Capacidade máxima de Folhas,
                            as impressoras de Large Format entregam o level
                            de percentagem na posição de máximo de folhas.
                        */
                        try
                        {
                            // A negative level other than -3 is replaced by one vendor-OID read,
                            // which is the same OID for every row, and that value also becomes the
                            // remaining status.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                //Gell By Precentual
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printer);
                                supply.StatusRemain = supply.Level;
                            }

                            // A level above 100 with no positive maximum is set to -3 for both
                            // level and status, which also keeps the next test from firing.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }

                            // A level above 100 against a maximum above 100 becomes a percentage:
                            // level 1500 with maximum 3000 gives status 50, and the maximum
                            // becomes -2. A maximum from 1 to 100 with a larger level matches
                            // neither test and is left as read.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                supply.StatusRemain = Convert.ToInt32(((Double)supply.Level / (Double)supply.MaxCapacity) * 100);
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // Any failure in the fallback read or the arithmetic marks the level
                            // -999, but the row is still kept.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // Any error in the row reads above, including the description read itself,
                    // stops the whole walk; rows already added stay in the list.
                    break;
                }

                // No more description to get
                if (supply.Description.Length == 0)
                {

                    break;
                }
                else
                {

                    // Rows reach the list only here, after all level normalisation has run.
                    Statistic.AddSupply(printer, supply);
                }
            }

            // Second pass: parses each description for part and serial numbers using marker
            // substrings tested in a fixed order, then applies the capacity and status rules. An
            // exception while parsing leaves the part number empty, and the rest of the pass still
            // runs for that supply.
            foreach (Supply supply in printer.SuppliesList)
            {
                try
                {
                    // For "P/N" descriptions the part number is normally the last space-separated
                    // word.
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        int idx = supply.Description.LastIndexOf(" ");
                        int hasLength = supply.Description.Length;

                        // Without parentheses, the last word is the part number candidate and may
                        // carry an appended ";SNCRUM" serial.
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            hasLength = supply.Description.Length - idx;
                            string findPN = supply.Description.Substring(idx, hasLength).Trim();

                            //To Get Serial Number
                            if (findPN.ToLower().IndexOf(";sncrum") > -1)
                            {
                                int idxP = findPN.ToLower().IndexOf(";sncrum");
                                // The +8 skips the seven-character ";sncrum" marker plus one
                                // separator character. For example, the last word
                                // "106R01294;SNCRUM-ABC" yields serial "ABC" and part number
                                // "106R01294".
                                supply.SerialNumber = findPN.Substring(idxP + 8);
                                findPN = findPN.Substring(0, idxP);
                            }
                            supply.PartNumber = findPN;
                            // When there is a comma, the description is cut to the text before the
                            // first comma plus the part number in parentheses, so "Black Toner,
                            // P/N 106R01294" becomes "Black Toner (106R01294)".
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // For "110 V" descriptions the part number starts 14 characters
                                // before the last space and ends at the last "("; if that start
                                // index goes negative, Substring throws and the catch below clears
                                // the part number.
                                idx = idx - 14;
                                hasLength = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(idx, hasLength - idx).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // The part number is now set, so this supply goes on to the
                                // capacity handling below.
                            }
                            else
                            {
                                // Here only the length up to the first "(" is computed; the
                                // extraction happens in the block below when the part number is
                                // still empty.
                                hasLength = supply.Description.IndexOf("(") - idx;
                            }
                        }

                        if (supply.PartNumber.Length == 0)
                        {
                            // Takes hasLength characters starting at the last space; a negative
                            // length throws, and the catch clears the part number.
                            string findPN = supply.Description.Substring(idx, hasLength).Trim();
                            supply.PartNumber = findPN;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";

                            // Unless the description names one of the listed part numbers, the
                            // "Genuine Xerox" phrase and everything before it are dropped. The +1
                            // skips the space after the 13-character phrase.
                            if (supply.Description.ToLower().IndexOf("108r00723") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00724") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00725") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00727") == -1 &&
                                supply.Description.ToLower().IndexOf("108r00676") == -1 &&
                                supply.Description.ToLower().IndexOf("109r00754") == -1 &&
                                supply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                idx = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                hasLength = supply.Description.Length - idx;
                                supply.Description = supply.Description.Substring(idx, hasLength).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        int idx = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(idx + 2);
                        supply.Description = supply.Description.Substring(0, idx);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {

                        // "s/n:crum" must be tested before plain "s/n", which would also match it.
                        // The idx + 9 skips the eight-character marker and one more character.
                        int idx = supply.Description.ToLower().IndexOf("s/n:crum");
                        supply.SerialNumber = supply.Description.Substring(idx + 9);
                        supply.Description = supply.Description.Substring(0, idx);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int idx = supply.Description.ToLower().IndexOf("s/n");
                        // The serial here keeps the "S/N" marker itself, because it starts at the
                        // match index.
                        supply.SerialNumber = supply.Description.Substring(idx);
                        supply.Description = supply.Description.Substring(0, idx);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // ", PN" descriptions follow the same last-word rules as the "P/N" branch,
                        // but without the serial split, and the part number is set directly in the
                        // parenthesised case.
                        int idx = supply.Description.LastIndexOf(" ");
                        int hasLength = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            hasLength = supply.Description.Length - idx;
                            string findPN = supply.Description.Substring(idx, hasLength).Trim();
                            supply.PartNumber = findPN;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";

                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                idx = idx - 14;
                                hasLength = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(idx, hasLength - idx).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // Unlike the matching "p/n" branch, continue skips the remaining
                                // steps for this supply, including the capacity and status
                                // handling.
                                continue;
                            }
                            else
                            {
                                hasLength = supply.Description.IndexOf("(") - idx;
                                supply.PartNumber = supply.Description.Substring(idx, hasLength).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // The last word is the part number. The description keeps only the text
                        // before the first comma, with the part number appended in parentheses and
                        // no space.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";



                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // With "(standard capacity)", the part number lies between the last space
                        // and the last comma; otherwise it is everything after the last comma.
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
                    // A failed parse, such as Substring(0, -1) on a description without a comma,
                    // clears the part number, so the capacity table below is skipped.
                    supply.PartNumber = String.Empty;
                }

                // Commas and semicolons are stripped so the part number compares against the table
                // keys.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");
                if (supply.PartNumber.Length > 0)
                {
                    // Table capacities apply only to non-toner supplies on models other than
                    // WorkCentre 6400X. A part number that is not in the table keeps the capacity
                    // the printer reported.
                    if (printer.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.Toner)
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
                else
                {
                    // Without a part number, WorkCentre 5020 models get fixed capacities, chosen
                    // by whether the description mentions toner or drum.
                    if (printer.Model.ToLower().Contains("workcentre 5020"))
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

                // Check if units of supply is not sleep mode and suppply max capacity greater then zero
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    // Status is computed from capacity only when the unit is not 19 and a positive
                    // maximum exists.
                    supply.CalcStatusSupply();
                }
                else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
                {
                    // Unit 7 rows that still show a maximum of 0 and a level above 100 get the
                    // same -3 marking that the walk applies.
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else if (supply.StatusRemain <= 0)
                {
                    // Otherwise, a status that is not yet positive falls back to the raw level.
                    supply.StatusRemain = supply.Level;
                }

            }

            // Runs after parsing, so toner part and serial numbers taken from the original
            // description are kept while the description itself is replaced by a fixed name.
            foreach (Supply supply in printer.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.Description = "Xerox Black High Print Cartridge";
                }
            }
        }

    }

}
