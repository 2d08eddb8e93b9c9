/*
 * Reads one device's supplies, serial number and counters over SNMP, using the inherited
 * printerDevice field that the constructor sets and every method reads. LoadSuppliesList works in
 * two stages. First it walks the Printer MIB supply table and hands each row, once typed, coloured
 * and levelled, to Statistic.AddSupply. Then it loops over printerDevice.SuppliesList to pull part
 * or serial numbers out of each description, set capacities from a part-number table and work out
 * the status. LoadCountersList lets the base class build the counters before it edits them.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Like XeroxD95, but the colour is read through the colorant index, the serial number comes
    /// from a fixed OID, and capacity is set to -2 after the percentage calculation.
    /// </summary>
    public class XeroxDocuColor252 : XeroxStatistics
    {
        /// <summary>
        /// The device stored here is never replaced, so every SNMP read in this class targets it.
        /// </summary>
        public XeroxDocuColor252(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads the serial number from a fixed Printer MIB cell for device 1, entry 1.
        /// </summary>
        public override string GetSerialNumber()
        {
            return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.43.9.2.1.11.1.1", printerDevice).ToString();
        }

        /// <summary>
        /// Walks the supply table as XeroxD95 does, then runs the same description parsing and
        /// capacity table.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // This is the walk cursor and is advanced in place by GetNextResponse, so it has no
            // trailing dot.
            string _OID_DESCRIPTION_ = ".1.3.6.1.2.1.43.11.1.1.6.1";
            // Each column prefix ends in a dot so the row index can be appended. For example, the
            // level prefix plus index 4 gives ".1.3.6.1.2.1.43.11.1.1.9.1.4".
            string _OID_MAX_CAPACITY_ = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string _OID_SUPPLY_LEVEL_ = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string _OID_SUPPLY_TYPE_ = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string _OID_SUPPLY_UNIT_ = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string _OID_COLORANT_VALUE_ = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            // Column 3 of the supply table gives the colorant-table row used by the colour lookup
            // below.
            string _OID_COLORANT_INDEX_ = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            // The loop has no counter or row limit, so it stops only through one of its breaks.
            while (true)
            {
                // A new Supply per pass means a row that fails partway is dropped with the break
                // and never reaches AddSupply.
                Supply supply = new();
                try
                {
                    // The cursor goes in by ref and comes back as the OID of the row just
                    // returned, so the next pass continues from there.
                    supply.Description = SnmpHelpers.SnmpHelper.GetNextResponse(ref _OID_DESCRIPTION_, printerDevice).ToString();

                    // A cursor outside the description column means the walk has passed the last
                    // supply row.
                    if (!_OID_DESCRIPTION_.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) { break; };

                    // With a null description nothing is read for the row, and the Length check
                    // after the try then throws outside any catch.
                    if (supply.Description != null)
                    {
                        // Every "?" becomes "ç", whatever the text around it, and this happens
                        // before any of the substring searches below.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // The supply row index is the last arc of the OID just returned.
                        int supplyIndex = Convert.ToInt32(_OID_DESCRIPTION_.Substring(_OID_DESCRIPTION_.LastIndexOf(".") + 1));
                        // The row index is kept as text, for example "4", so the supply can be
                        // matched to its table row.
                        supply.ClientControlID = supplyIndex.ToString();
                        // The raw integer is cast straight to SupplyType. C# does not check the
                        // value, so a number with no named member is still stored.
                        supply.Type = (SupplyType)SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_SUPPLY_TYPE_ + supplyIndex, printerDevice);

                        // The colorant table is indexed by colorant index, not supply index, so
                        // this read has to come before the colorant value read.
                        supply.ColorantIndex = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_COLORANT_INDEX_ + supplyIndex, printerDevice);
                        // This reads the colorant table at ColorantIndex, not at the row index.
                        // For example, supply row 4 with colorant index 2 reads
                        // ".1.3.6.1.2.1.43.12.1.1.4.1.2".
                        supply.ColorantValue = GetColorantValue(SnmpHelpers.SnmpHelper.GetResponse(_OID_COLORANT_VALUE_ + supply.ColorantIndex, printerDevice).ToString());
                        // These three reads are outside the inner try. If any of them throws, the
                        // outer catch ends the whole walk, not just this row.
                        supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_SUPPLY_LEVEL_ + supplyIndex, printerDevice);
                        supply.Unit = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_SUPPLY_UNIT_ + supplyIndex, printerDevice);
                        supply.MaxCapacity = SnmpHelpers.SnmpHelper.GetResponseInt32(_OID_MAX_CAPACITY_ + supplyIndex, printerDevice);


                        // Only the level clean-up below is guarded here. A failed vendor read
                        // marks the level, and the row is still added.
                        try
                        {
                            // Negative levels other than -3 are replaced by one shared vendor
                            // scalar.
                            if ((supply.Level < 0) && (supply.Level != -3))
                            {
                                // The vendor OID carries no row index, so every supply that
                                // reaches this line gets the same value.
                                supply.Level = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                supply.StatusRemain = supply.Level;
                            }
                            // For example, a level of 250 with a capacity of -1 cannot be scaled,
                            // so both fields become -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }
                            // The capacity is kept here, so the final pass calls CalcStatusSupply
                            // and may overwrite this percentage.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                // The division is done in double and Convert.ToInt32 rounds to the
                                // nearest integer. For example, level 333 with capacity 1000 gives
                                // 33.3, stored as 33.
                                supply.StatusRemain = Convert.ToInt32((double)supply.Level / (double)supply.MaxCapacity * 100);
                            }

                            // These -2 assignments come after the percentage step, so they only
                            // affect the final pass.
                            if (supply.Unit == 19) // Units they can not be calculated
                            {
                                supply.MaxCapacity = -2;
                            }

                            // "Supply used" rows get no capacity, so CalcStatusSupply is skipped
                            // for them.
                            if (supply.Type == SupplyType.supplyUsed)
                            {
                                supply.MaxCapacity = -2;
                            }

                        }
                        catch (Exception)
                        {
                            // -999 marks an unreadable level while the supply is still added.
                            supply.Level = -999;
                        }
                    }
                }
                catch (Exception)
                {
                    // Supplies added before the failing row stay in place. The failing row and any
                    // rows after it are not read.
                    break;
                }

                // An empty description ends the walk.
                if (supply.Description.Length == 0)
                {
                    // This test runs only when the try completes, so a null description fails here
                    // instead of at the cursor check.
                    break;
                }
                // Each row is handed over as soon as it is read, before any part numbers are
                // parsed.
                Statistic.AddSupply(printerDevice, supply);
            }

            // Same parsing as XeroxD95. The branch order and the Substring lengths carry the same
            // limits.
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Any exception in the description parsing lands in the catch below. One malformed
                // description therefore affects only its own supply.
                try
                {
                    // The branches are tested in order and only the first match runs. A
                    // description containing both "p/n" and "sn" goes down this path.
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // With no space in the description this is -1. The Substring calls below
                        // then throw, and the catch clears the part number.
                        int PartNumberStartPos = supply.Description.LastIndexOf(" ");
                        int PartNumberEndPos = supply.Description.Length;

                        // The parenthesis test picks the layout. Only descriptions without "("
                        // take the part number straight from the end of the string.
                        if (supply.Description.IndexOf("(") == -1) // on models without parenthesis, the part number is at the end of the string
                        {
                            // This is a length from the last space to the end of the string.
                            PartNumberEndPos = supply.Description.Length - PartNumberStartPos;
                            // Trim drops the leading space that the last-space position includes.
                            string PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            supply.PartNumber = PartNumber;
                            // Only this no-parenthesis path checks for a comma before cutting the
                            // description. The other paths that cut at the first comma throw
                            // without one.
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            // The description is lower-cased first, so "110 V" and "110 v" both
                            // match.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // For example, a last space at 30 gives a start of 16. A last
                                // space before position 14 makes the start negative, so Substring
                                // throws, the part number is cleared and the continue is never
                                // reached.
                                PartNumberStartPos -= 14;
                                PartNumberEndPos = supply.Description.LastIndexOf("(");
                                // The length is the distance from the shifted start to the last
                                // "(", so the part number is cut off just before the voltage
                                // bracket.
                                supply.PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos - PartNumberStartPos).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // This continue skips the capacity lookup and status for this
                                // supply.
                                continue;
                            }
                            else
                            {
                                // A last space after the first "(" makes this length negative, so
                                // the Substring below throws and the catch clears the part number.
                                PartNumberEndPos = supply.Description.IndexOf("(") - PartNumberStartPos;
                            }
                        }

                        // On the no-parenthesis path the part number was just set, so this block
                        // is skipped there unless the extracted number was empty.
                        if (supply.PartNumber.Length == 0)
                        {
                            // PartNumberEndPos is a length from the last space to the first "(",
                            // not an end index.
                            string PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            supply.PartNumber = PartNumber;
                            // At this point the description has been rebuilt as the text before
                            // the first comma plus the part number in brackets.
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            // This runs on the rebuilt description, so "genuine xerox" has to fall
                            // before the first comma to be found.
                            if (supply.Description.ToLower().IndexOf("108r00723") == -1 && supply.Description.ToLower().IndexOf("108r00724") == -1 &&
                                                           supply.Description.ToLower().IndexOf("108r00725") == -1 && supply.Description.ToLower().IndexOf("108r00727") == -1 &&
                                                           supply.Description.ToLower().IndexOf("108r00676") == -1 && supply.Description.ToLower().IndexOf("109r00754") == -1 &&
                                                           supply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                // The +1 skips the single character after "genuine xerox", so the
                                // kept text starts at the word that follows.
                                PartNumberStartPos = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                PartNumberEndPos = (supply.Description.Length) - PartNumberStartPos;
                                // Only the description changes. The part number found above is
                                // kept and still drives the capacity lookup.
                                supply.Description = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // For example, "Toner;SN12345" gives "12345" as the serial and "Toner " as
                        // the description once the ";" is swapped for a space.
                        int SerialNumberPosition = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(SerialNumberPosition + 2);
                        supply.Description = supply.Description.Substring(0, SerialNumberPosition);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int SerialNumberPosition = supply.Description.ToLower().IndexOf("s/n:crum");
                        // The +9 skips "s/n:crum" and one separator character. For example, "Drum
                        // s/n:crum-A1" gives "A1".
                        supply.SerialNumber = supply.Description.Substring(SerialNumberPosition + 9);
                        supply.Description = supply.Description.Substring(0, SerialNumberPosition);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int SerialNumberPosition = supply.Description.ToLower().IndexOf("s/n");
                        // The serial keeps its "s/n" prefix, and the description is cut just
                        // before it.
                        supply.SerialNumber = supply.Description.Substring(SerialNumberPosition);
                        supply.Description = supply.Description.Substring(0, SerialNumberPosition);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // The ", pn" match guarantees a comma, so cutting at the first comma on
                        // this path cannot fail because of a missing comma.
                        int PartNumberStartPos = supply.Description.LastIndexOf(" ");
                        int PartNumberEndPos = supply.Description.Length;

                        if (supply.Description.IndexOf("(") == -1) // on models without parenthesis, the part number is at the end of the string
                        {
                            PartNumberEndPos = supply.Description.Length - PartNumberStartPos;
                            // On a description whose only space is inside ", pn", the last space
                            // is the one after the comma. The part number then starts with "pn".
                            string PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                            supply.PartNumber = PartNumber;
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
                                // This continue skips the capacity lookup and status for this
                                // supply.
                                continue;
                            }
                            else
                            {
                                PartNumberEndPos = supply.Description.IndexOf("(") - PartNumberStartPos;
                                supply.PartNumber = supply.Description.Substring(PartNumberStartPos, PartNumberEndPos).Trim();
                                // Unlike the "p/n" branch, this path sets the part number itself
                                // and does not check for "genuine xerox".
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // For example, "Toner, Reorder Number 106R01218" gives the part number
                        // "106R01218" and the description "Toner(106R01218)", with no space before
                        // the bracket.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // The part number is taken between the last space and the last comma.
                            // If the last comma comes before the last space, the length is
                            // negative and the catch clears the part number.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            // Without the "(standard capacity)" text, everything after the last
                            // comma is taken as the part number.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                }
                catch (Exception)
                {
                    // A failed parse clears the part number, so the capacity is not taken from the
                    // table.
                    supply.PartNumber = String.Empty;
                }

                // Stray separators are removed so a value such as "106R01218;" can still match
                // "106r01218" in the table.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                // An empty part number skips the table, and only the model fallback below can then
                // set a capacity.
                if (supply.PartNumber.Length > 0)
                {
                    // The capacity table is not applied for this model or for "supply used" rows.
                    if (printerDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.supplyUsed)
                        switch (supply.PartNumber.ToLower())
                        {
                            // A matched case replaces any capacity set earlier, including -2 from
                            // unit 19. The final check still skips CalcStatusSupply for unit 19.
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

                            // An unmatched part number leaves the capacity the device reported, or
                            // the -2 set during the walk.
                            default:
                                break;
                        }
                }
                else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    // "toner" is tested before "drum", so a description containing both gets
                    // 12000.
                    if (supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else if (supply.Description.ToLower().Contains("drum"))
                    {
                        supply.MaxCapacity = 22000;
                    }
                }


                // The percentage is calculated only with a positive capacity and a unit other than
                // 19.
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    // Only this path calls CalcStatusSupply. The other two paths set StatusRemain
                    // directly.
                    supply.CalcStatusSupply();
                }
                else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
                {
                    // For example, capacity 0, level 500 and unit 7 all match, so the status and
                    // level both become -3.
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else if (supply.StatusRemain <= 0)
                {
                    // A status already above 0, such as a percentage from the walk, is kept.
                    // Otherwise the level is copied unchanged, so -999 or -3 carries over into the
                    // status.
                    supply.StatusRemain = supply.Level;
                }
            }
        }

        /// <summary>
        /// First match wins, and an unmatched name gives "NoApply".
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            // Each test lower-cases the whole name and looks for a substring. For example, "Cyan
            // Toner" gives "Cyan", and any name containing "red" that missed the earlier colours
            // gives "Red".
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
        /// Clears the first three-colour server counter; the break stops at the first one found.
        /// </summary>
        public override void LoadCountersList()
        {
            // The base walk has to run first so CountersList is filled before the loop edits it.
            base.LoadCountersList();
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.serverThreeColor)
                {
                    // Only Mono and Color are cleared, and Total keeps the value the base walk
                    // read.
                    counter.Mono = 0;
                    counter.Color = 0;
                    // Any later three-colour server counters keep the values they had.
                    break;
                }
            }
        }
    }
}
