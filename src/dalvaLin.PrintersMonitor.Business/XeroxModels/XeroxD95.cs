/*
 * Reads supply and counter data over SNMP for one printer model, built on its base statistics
 * class. LoadSuppliesList walks the supply description column with get-next and reads the other
 * columns for each row index it finds. It normalises the levels and hands each supply to
 * Statistic.AddSupply. A second pass over printerDevice.SuppliesList parses part or serial numbers
 * out of the descriptions, fills capacities from a part-number table and sets the remaining
 * status, and a third pass retypes waste toner. LoadCountersList runs the base counter load and
 * then corrects two counter types in place.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxD95 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP call in this class targets, so the loads only
        /// work after construction has set it.
        /// </summary>
        public XeroxD95(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Maps a free-text colorant name to a fixed colour label by case-insensitive substring
        /// tests, including Spanish and Portuguese words for some colours. The first match wins, so
        /// "Black Toner" gives "Black" before the red, green or blue tests are reached. Any text
        /// matching none of them gives "NoApply".
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if ((lexColorValue.ToLower().IndexOf("black") > -1) || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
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
        /// Only the description OID lacks a trailing dot; the other column prefixes end in "." so
        /// that appending the row index gives a full instance OID.
        /// </summary>
        public override void LoadSuppliesList()
        {
            string _OID_DESCRIPTION_ = ".1.3.6.1.2.1.43.11.1.1.6.1";
            string _OID_MAX_CAPACITY_ = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string _OID_SUPPLY_LEVEL_ = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string _OID_SUPPLY_TYPE_ = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string _OID_SUPPLY_UNIT_ = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string _OID_COLORANT_VALUE_ = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            // Each pass reads one table row; the loop ends when get-next leaves the description
            // column, when any SNMP read in the outer try throws, or when a description comes back
            // empty.
            while (true)
            {
                Supply supply = new();
                try
                {
                    // GetNextResponse takes the OID by ref and advances it to the OID it answered,
                    // which drives the walk from row to row.
                    supply.Description = SnmpHelpers.SnmpHelper.GetNextResponse(ref _OID_DESCRIPTION_, printerDevice).ToString();

                    // Stops as soon as the advanced OID no longer lies under the description
                    // column, so rows of the next column are never read as supplies.
                    if (!_OID_DESCRIPTION_.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) { break; };

                    if (supply.Description != null)
                    {
                        // Swaps a few specific characters in the description for "ç" or "ã" before
                        // the description is parsed below.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // The row index is the last dotted component of the returned OID; for
                        // example "...43.11.1.1.6.1.3" gives 3, and the other columns are then
                        // read at "...8.1.3", "...9.1.3" and so on.
                        int supplyIndex = Convert.ToInt32(_OID_DESCRIPTION_.Substring(_OID_DESCRIPTION_.LastIndexOf(".") + 1));
                        supply.ClientControlID = supplyIndex.ToString();
                        supply.Type = (SupplyType)SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_SUPPLY_TYPE_ + supplyIndex, printerDevice);
                        supply.ColorantValue = GetColorantValue(SnmpHelpers.SnmpHelper.GetResponse(_OID_COLORANT_VALUE_ + supplyIndex, printerDevice).ToString());
                        supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_SUPPLY_LEVEL_ + supplyIndex, printerDevice);
                        supply.Unit = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_SUPPLY_UNIT_ + supplyIndex, printerDevice);
                        supply.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_MAX_CAPACITY_ + supplyIndex, printerDevice);

                        if (supply.Unit == 19) // Units they can not be calculated
                        {
                            // Marks the capacity as -2, which the status logic in the second pass
                            // treats as not usable.
                            supply.MaxCapacity = -2;
                        }

                        try
                        {
                            // Negative levels other than -3 are replaced by a single fixed OID
                            // read, which is the same OID for every supply row.
                            if ((supply.Level < 0) && (supply.Level != -3))
                            {
                                supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                supply.StatusRemain = supply.Level;
                            }
                            // A level above 100 with no positive capacity cannot be turned into a
                            // percentage, so both the level and the status become -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }
                            // Raw units are turned into a percent; for example Level 2500 and
                            // MaxCapacity 5000 give StatusRemain 50, and the capacity is then set
                            // to -2 so it is not used again.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                supply.StatusRemain = Convert.ToInt32((double)supply.Level / (double)supply.MaxCapacity * 100);
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch (Exception)
                        {
                            // A failure in this level fix-up keeps the supply but marks its level
                            // -999.
                            supply.Level = -999;
                        }
                    }

                }
                catch (Exception)
                {
                    break;
                }

                // An empty description ends the walk without adding that supply.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
            }

            // Second pass: the first branch whose marker appears in the description decides how
            // the part or serial number is cut out. Any exception clears PartNumber and keeps the
            // description as far as it had been changed.
            foreach (var supply in printerDevice.SuppliesList)
            {
                try
                {
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // The part number is taken to start at the last space in the description.
                        int PartNumberStartPos = supply.Description.LastIndexOf(" ");
                        int PartNumberEndPos = supply.Description.Length;

                        if (supply.Description.IndexOf("(") == -1) // on models without parenthesis, the part number is at the end of the string
                        {
                            // Length runs to the end of the text; for example "Toner Cartridge,
                            // P/N 106R01218" gives PartNumber "106R01218" and the description
                            // "Toner Cartridge (106R01218)".
                            PartNumberEndPos = supply.Description.Length - PartNumberStartPos;
                            string PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            supply.PartNumber = PartNumber;
                            // Keeps the text before the first comma and appends the part number.
                            // Without a comma, the description is kept as it was.
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // Moves the start 14 characters before the last space and ends the
                                // part number at the last "(".
                                PartNumberStartPos -= 14;
                                PartNumberEndPos = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos - PartNumberStartPos).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // This moves on to the next supply and skips the capacity lookup
                                // and status calculation for this one.
                                continue;
                            }
                            else
                            {
                                // Length runs from the last space to the first "("; if that "("
                                // comes before the last space the length is negative, Substring
                                // throws, and the catch clears PartNumber.
                                PartNumberEndPos = supply.Description.IndexOf("(") - PartNumberStartPos;
                            }
                        }

                        // Reached with PartNumber still empty, either because the "(" path did not
                        // set it or because the extracted text was blank after trimming.
                        if (supply.PartNumber.Length == 0)
                        {
                            string PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            supply.PartNumber = PartNumber;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            // For Genuine Xerox descriptions not in this part list, the
                            // description is the text after "genuine xerox", which already ends
                            // with the part number.
                            if (supply.Description.ToLower().IndexOf("108r00723") == -1 && supply.Description.ToLower().IndexOf("108r00724") == -1 &&
                                                           supply.Description.ToLower().IndexOf("108r00725") == -1 && supply.Description.ToLower().IndexOf("108r00727") == -1 &&
                                                           supply.Description.ToLower().IndexOf("108r00676") == -1 && supply.Description.ToLower().IndexOf("109r00754") == -1 &&
                                                           supply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                // The lower-cased Description is searched for "genuine xerox", as
                                // in the check above.
                                PartNumberStartPos = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                // Length to the end of the text, so the description becomes
                                // everything after the "genuine xerox" marker and one further
                                // character.
                                PartNumberEndPos = (supply.Description.Length) - PartNumberStartPos;
                                supply.Description = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // Matches "sn" anywhere in the lowered text. The serial is what follows
                        // those two letters, the description keeps what precedes them, and
                        // semicolons in the description become spaces.
                        int SerialNumberPosition = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(SerialNumberPosition + 2);
                        supply.Description = supply.Description.Substring(0, SerialNumberPosition);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int SerialNumberPosition = supply.Description.ToLower().IndexOf("s/n:crum");
                        // Skips the eight-character marker plus one further character.
                        supply.SerialNumber = supply.Description.Substring(SerialNumberPosition + 9);
                        supply.Description = supply.Description.Substring(0, SerialNumberPosition);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int SerialNumberPosition = supply.Description.ToLower().IndexOf("s/n");
                        // Here the serial keeps the "s/n" marker itself, because the cut starts at
                        // its position.
                        supply.SerialNumber = supply.Description.Substring(SerialNumberPosition);
                        supply.Description = supply.Description.Substring(0, SerialNumberPosition);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // Computes positions as in the "p/n" branch and assigns PartNumber on
                        // each path.
                        int PartNumberStartPos = supply.Description.LastIndexOf(" ");
                        int PartNumberEndPos = supply.Description.Length;

                        if (supply.Description.IndexOf("(") == -1) // on models without parenthesis, the part number is at the end of the string
                        {
                            PartNumberEndPos = supply.Description.Length - PartNumberStartPos;
                            string PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            supply.PartNumber = PartNumber;
                            // Without a comma in the description, IndexOf returns -1, Substring
                            // throws and the catch clears PartNumber.
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                PartNumberStartPos -= 14;
                                PartNumberEndPos = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos - PartNumberStartPos).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // As in the "p/n" branch, this moves on to the next supply and
                                // skips the capacity lookup and status calculation for this one.
                                continue;
                            }
                            else
                            {
                                PartNumberEndPos = supply.Description.IndexOf("(") - PartNumberStartPos;
                                supply.PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // The part number is the last word. The description is the text before the
                        // first comma with the number in parentheses, with no space before "(".
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // For standard capacity, takes the text between the last space and the
                            // last comma; the other branch takes what follows the last comma.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            // This takes the trimmed text after the last comma.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                }
                catch (Exception)
                {
                    // PartNumber is reset to empty here, so the code after the catch can run the
                    // Replace calls on it and test its length.
                    supply.PartNumber = String.Empty;
                }

                // Strips commas and semicolons that the cuts above can leave in the part number.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                if (supply.PartNumber.Length > 0)
                {
                    // The table is skipped for the model string "workcentre 6400x" and for
                    // supplies typed supplyUsed. Keys are lowered, so part numbers match
                    // case-insensitively, and unknown numbers keep the capacity read over SNMP.
                    if (printerDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.supplyUsed)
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

                            default:
                                break;
                        }
                }
                else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    // Fallback used only when no part number was found: for the "workcentre 5020"
                    // model string, the capacity is chosen from words in the description.
                    if (supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else if (supply.Description.ToLower().Contains("drum"))
                    {
                        supply.MaxCapacity = 22000;
                    }
                }


                // Status is computed from level and capacity only when the unit is not 19 and a
                // positive capacity is known, whether it came from SNMP or from the table.
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    supply.CalcStatusSupply();
                }
                else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
                {
                    // A zero capacity with a level above 100 in unit 7 gets the same -3 marker as
                    // in the first pass.
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else if (supply.StatusRemain <= 0)
                {
                    // With no status set yet, the raw level is used as the remaining status.
                    supply.StatusRemain = supply.Level;
                }
            }

            // Third pass, run after the status work: every wasteToner supply becomes
            // binWasteToner, and its capacity is re-read from row 6 of the capacity column,
            // whatever the supply's own row index.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.wasteToner)
                {
                    supply.Type = SupplyType.binWasteToner;
                    supply.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
                }
            }
        }

        /// <summary>
        /// The base class fills the counter list first; this loop then changes matching counters in
        /// place.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.serverThreeColor)
                {
                    // serverThreeColor counters keep their total but have mono and color set to
                    // zero.
                    counter.Mono = 0;
                    counter.Color = 0;
                }

                if (counter.Type == CounterType.unknown)
                {
                    // Unknown counters take mono from a fixed OID read, and total is set equal to
                    // it, so color is not set here.
                    counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.39", printerDevice);
                    counter.Total = counter.Mono;
                }
            }
        }

    }
}
