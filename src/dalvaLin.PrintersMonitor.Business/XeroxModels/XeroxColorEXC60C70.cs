/*
 * Reads counters and supply data over SNMP for one printer model and stores them on the shared
 * PrinterDevice. Counter loading runs the base reading first, then adds a color-page counter,
 * drops the first TotalSheetsPrinted counter and zeroes the mono and color parts of the first
 * TotalCopiesPrinted counter. Supply loading has two passes. A walk builds one Supply per table
 * row with its level, type, colorant, unit and capacity. A pass over PrinterDevice.SuppliesList
 * then splits descriptions into part and serial numbers, applies fixed capacities and sets the
 * status values, with GetColorantValue mapping colorant text to a color name during the walk.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// All reads go through the PrinterDevice set by the constructor, and results are written back
    /// onto that same object.
    /// </summary>
    public class XeroxColorEXC60C70 : XeroxStatistics
    {
        /// <summary>
        /// The device is stored before logging because the log line reads its manufacturer, model
        /// and resolved address through the PrinterDevice property.
        /// </summary>
        public XeroxColorEXC60C70(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The two loops below only act on counters already in PrinterDevice.CountersList when they
        /// run, so the base call comes first; if no counter of a type is there, its loop changes
        /// nothing.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only Total is read for this counter, from a single OID; Mono and Color are not
            // assigned here.
            Counter counter = new Counter(Monitor.Business.Counters.CounterType.TotalColorPagesPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            // Only the first TotalSheetsPrinted counter is removed; leaving the loop right after
            // Remove keeps the foreach from moving on over a list it just changed, which List
            // enumerators reject with an exception.
            foreach (Counter counter1 in PrinterDevice.CountersList)
            {
                if (counter1.Type == CounterType.TotalSheetsPrinted)
                {
                    PrinterDevice.CountersList.Remove(counter1);
                    break;
                }
            }

            // The first TotalCopiesPrinted counter stays in the list with its Total untouched, but
            // its Mono and Color parts become 0.
            foreach (Counter counter2 in PrinterDevice.CountersList)
            {
                if (counter2.Type == CounterType.TotalCopiesPrinted)
                {
                    counter2.Mono = 0;
                    counter2.Color = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Each pass of the walk reads one table row; the row's last OID segment is the index that
        /// every other per-supply OID below is built from by appending it.
        /// </summary>
        public override void LoadSuppliesList()
        {
            #region OIDs...

            #region BaseOids

            // Passed by ref to GetNextResponse and read back after each call as the OID that
            // answered, so it is both the walk position and the source of the row index.
            string getNextOid = ".1.3.6.1.2.1.43.11.1.1.6.1";
            // The remaining bases end with a dot so the index can be appended directly, e.g. index
            // 3 turns this base into .1.3.6.1.2.1.43.11.1.1.8.1.3.
            string getMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string getValue = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string getType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string getUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // This base is indexed by the colorant index read from the supply row, not by the
            // supply index itself.
            string getColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string getColorantIdex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            #endregion

            #endregion

            // The loop has three exits: the answered OID leaving the walked column, any exception
            // in the outer try, or an empty description.
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    // If GetNextResponse returns null, ToString throws and the outer catch ends
                    // the walk.
                    supply.Description = SnmpHelper.GetNextResponse(ref getNextOid, PrinterDevice).ToString();

                    // Compared as a substring without the leading dot; once the next-OID step
                    // moves past the column's last row, the OID no longer contains this prefix and
                    // the loop stops before that row is used.
                    if (!getNextOid.Contains("1.3.6.1.2.1.43.11.1.1.6.1") == true)
                        break;

                    if (supply.Description != null)
                    {
                        #region Suply Name/Description...

                        // Replaces three characters in the device text with ç and ã; each Replace
                        // works on the result of the one before.
                        supply.Description = supply.Description.Replace("?", "ç");
                        supply.Description = supply.Description.Replace("‡", "ç");
                        supply.Description = supply.Description.Replace("Æ", "ã");

                        // Example: if the walk answered .1.3.6.1.2.1.43.11.1.1.6.1.3, the text
                        // after the last dot is "3", so i is 3 and ClientControlID is "3". A
                        // non-numeric last segment makes Convert.ToInt32 throw, which ends the
                        // walk through the outer catch.
                        int i = Convert.ToInt32(getNextOid.Substring(getNextOid.LastIndexOf(".") + 1));
                        supply.ClientControlID = i.ToString();

                        #endregion

                        #region Supply Type...

                        // The device's integer is cast straight to SupplyType, so a value with no
                        // matching enum member is kept as a bare number.
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(getType + i.ToString(), PrinterDevice);

                        #endregion

                        #region Supply Colorant (Color)...

                        // Two-step lookup: the supply row gives a colorant index, and that index
                        // selects the row of the colorant table whose text GetColorantValue turns
                        // into a color name.
                        supply.ColorantIndex = SnmpHelper.GetResponseInt32(getColorantIdex + i.ToString(), PrinterDevice);
                        supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(getColorantValue + supply.ColorantIndex.ToString(), PrinterDevice).ToString());

                        #endregion

                        #region Supply Level...

                        supply.Level = SnmpHelper.GetResponseInt32(getValue + i.ToString(), PrinterDevice);

                        #endregion

                        #region Supply Unit and Max Capacity...

                        // Unit and MaxCapacity are read before the adjustments below because each
                        // adjustment tests them.
                        supply.Unit = SnmpHelper.GetResponseInt32(getUnit + i.ToString(), PrinterDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(getMaxCapacity + i.ToString(), PrinterDevice);

                        // A failure in these adjustments only sets the level to -999; the supply
                        // is still added and the walk goes on.
                        try
                        {
                            // A negative level other than -3 is replaced by one fixed OID read,
                            // and StatusRemain is copied from that new level.
                            if ((supply.Level < 0) && (supply.Level != -3))
                            {
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", PrinterDevice);
                                supply.StatusRemain = supply.Level;
                            }

                            // A level above 100 with no positive maximum becomes -3 in both
                            // fields; since this runs first, the next check no longer matches for
                            // that supply.
                            if ((supply.Level > 100) && (supply.MaxCapacity <= 0))
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }

                            // Example: Level 1500 and MaxCapacity 6000 give StatusRemain = 1500 /
                            // 6000 * 100 = 25, and MaxCapacity then becomes -2. The double casts
                            // keep the division from truncating to 0.
                            if ((supply.Level > 100) && (supply.MaxCapacity > 100))
                            {
                                supply.StatusRemain = Convert.ToInt32(((double)supply.Level / (double)supply.MaxCapacity) * 100);
                                supply.MaxCapacity = -2;
                            }

                            // Unit 19 forces MaxCapacity to -2 whatever the checks above set.
                            if (supply.Unit == 19)
                            {
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            supply.Level = -999;
                        }

                        #endregion
                    }
                }
                catch
                {
                    // Any exception outside the inner try, from the SNMP reads or the index parse,
                    // stops the whole walk; supplies added in earlier passes stay, and this one is
                    // dropped.
                    break;
                }

                // An empty description ends the walk without adding this supply.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                // Only supplies that got past every exit check above reach this call.
                Statistic.AddSupply(PrinterDevice, supply);
            }

            // On the lower-cased text, the first marker found picks how part and serial numbers
            // are split out, in this order: "p/n", "sn", "s/n:crum", "s/n", ", pn", "reorder
            // number", "reorder numbers". So any description with "sn" in it and no "p/n" takes
            // the "sn" branch before the later ones.
            foreach (Supply supply in PrinterDevice.SuppliesList)
            {
                try
                {
                    // i is the last space. With no "(" the part number is the last word, e.g.
                    // "Black Toner, P/N 106R01294" gives PartNumber "106R01294" and Description
                    // "Black Toner (106R01294)".
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        int i = supply.Description.LastIndexOf(" ");
                        int li = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            li = supply.Description.Length - i;
                            string pn = supply.Description.Substring(i, li).Trim();
                            supply.PartNumber = pn;
                            // Every rebuild cuts at the first comma; a description without a comma
                            // is kept as it was.
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            // The "110 v" case takes the part number from 14 characters before the
                            // last space up to the last "("; the continue skips the comma
                            // stripping, capacity lookup and status update at the end of the loop
                            // for this supply.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                i = i - 14;
                                li = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(i, li - i).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }

                            // Length from the last space to the first "("; if that "(" comes
                            // before the last space the length is negative, Substring throws and
                            // the catch clears PartNumber.
                            li = supply.Description.IndexOf("(") - i;
                        }

                        // In the "(" case PartNumber was not set above, so this fills it only if
                        // it is still empty; in the no-"(" case it runs only when the last word
                        // trimmed to nothing.
                        if (supply.PartNumber.Length == 0)
                        {
                            string pn = supply.Description.Substring(i, li).Trim();
                            supply.PartNumber = pn;
                            // This rebuild has no comma check, so a description without a comma
                            // makes Substring(0, -1) throw and the catch clears PartNumber.
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";

                            // Except for the listed part numbers, descriptions containing "genuine
                            // xerox" keep only the text after that phrase, which ends with the part number.
                            if ((supply.Description.ToLower().IndexOf("108r00723") == -1) && (supply.Description.ToLower().IndexOf("108r00724") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00725") == -1) && (supply.Description.ToLower().IndexOf("108r00727") == -1) &&
                                (supply.Description.ToLower().IndexOf("108r00676") == -1) && (supply.Description.ToLower().IndexOf("109r00754") == -1) &&
                                (supply.Description.ToLower().IndexOf("genuine xerox") > -1))
                            {
                                // This search is on the lower-cased text, like the test above.
                                i = supply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                li = supply.Description.Length - i;
                                // Keeps the text from just past the phrase to the end, e.g.
                                // "Genuine Xerox Toner (106R01294)" becomes "Toner (106R01294)";
                                // the + 1 above skips one character and Trim removes any further
                                // spaces.
                                supply.Description = supply.Description.Substring(i, li).Trim();
                            }
                        }
                    }
                    else
                    if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // Example: "Toner;SN12345" gives SerialNumber "12345" and Description
                        // "Toner ", with the semicolon before the marker turned into a space.
                        int i = supply.Description.ToLower().IndexOf("sn");
                        supply.SerialNumber = supply.Description.Substring(i + 2);
                        supply.Description = supply.Description.Substring(0, i);
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else
                    if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int i = supply.Description.ToLower().IndexOf("s/n:crum");
                        // The + 9 skips the eight marker characters and one more after them.
                        supply.SerialNumber = supply.Description.Substring(i + 9);
                        supply.Description = supply.Description.Substring(0, i);
                    }
                    else
                    if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int i = supply.Description.ToLower().IndexOf("s/n");
                        // Here the serial number starts at i, so it keeps the "s/n" marker itself,
                        // while the description keeps only the text before it.
                        supply.SerialNumber = supply.Description.Substring(i);
                        supply.Description = supply.Description.Substring(0, i);
                    }
                    else
                    if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // Without a "(" the part number is the last word; with a "(" it runs
                        // from the last space to the first "(".
                        int i = supply.Description.LastIndexOf(" ");
                        int li = supply.Description.Length;
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            li = supply.Description.Length - i;
                            string pn = supply.Description.Substring(i, li).Trim();
                            supply.PartNumber = pn;
                            // No comma check is needed here because this branch is only entered
                            // when ", pn" is present, so the text always has a comma.
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // Same "110 v" handling as in the "p/n" branch, including the
                                // continue that skips the end-of-loop steps.
                                i = i - 14;
                                li = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(i, li - i).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }

                            // A negative length here throws, and the catch clears PartNumber.
                            li = supply.Description.IndexOf("(") - i;
                            supply.PartNumber = supply.Description.Substring(i, li).Trim();
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                    }
                    else
                    if ((supply.Description.ToLower().IndexOf("reorder number") > -1) && (supply.Description.ToLower().IndexOf("reorder numbers") == -1))
                    {
                        // Only the singular phrase reaches here because the test excludes "reorder
                        // numbers". The part number is the last word, and the rebuilt description
                        // has no space before "(". Without a comma, Substring(0, -1) throws after
                        // PartNumber is set, so the catch clears it and the description stays
                        // unchanged.
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else
                    if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        // With "(standard capacity)" the part number lies between the last space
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
                    // Any parsing failure leaves the supply in the list with an empty PartNumber;
                    // changes made before the throw, such as a set serial number, stay.
                    supply.PartNumber = string.Empty;
                }

                // Commas and semicolons are removed so the lookup below sees a bare part number.
                supply.PartNumber = supply.PartNumber.Replace(",", "");
                supply.PartNumber = supply.PartNumber.Replace(";", "");
                if (supply.PartNumber.Length > 0)
                {
                    // The fixed capacity table applies only to non-toner supplies on models whose
                    // lower-cased name is not exactly "workcentre 6400x"; a part number not listed
                    // leaves MaxCapacity unchanged.
                    if ((PrinterDevice.Model.ToLower() != "workcentre 6400x") && (supply.Type != SupplyType.Toner))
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
                else if (PrinterDevice.Model.ToLower().Contains("workcentre 5020"))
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

                // A positive MaxCapacity, including one set by the table above, lets
                // CalcStatusSupply compute the status unless the unit is 19. The walk set
                // MaxCapacity to -2 for levels above 100 with a larger maximum, so those supplies
                // reach CalcStatusSupply only if the table restored a capacity.
                if ((supply.Unit != 19) && (supply.MaxCapacity > 0))
                {
                    supply.CalcStatusSupply();
                }
                else if ((supply.MaxCapacity == 0) && (supply.Level > 100) && (supply.Unit == 7))
                {
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else if ((supply.StatusRemain <= 0))
                {
                    supply.StatusRemain = supply.Level;
                    supply.MaxCapacity = -2;
                }

                // Every supply that reaches this point leaves with MaxCapacity -2, so capacities
                // set above only matter for the CalcStatusSupply call; supplies that took a "110
                // v" continue keep theirs.
                supply.MaxCapacity = -2;
            }
        }

        /// <summary>
        /// Matches by case-insensitive substring in a fixed order and returns the first hit, so
        /// text containing both "cyan" and "black" gives "Black", and short words such as "red"
        /// also match inside longer words. Text that matches nothing returns "NoApply".
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            #region System string colant value

            if ((lexColorValue.ToLower().IndexOf("black") > -1) ||
                 (lexColorValue.ToLower().Contains("negro")) ||
                 (lexColorValue.ToLower().Contains("preto"))) return "Black";

            if ((lexColorValue.ToLower().IndexOf("cyan") > -1) ||
                 (lexColorValue.ToLower().Contains("ciano"))) return "Cyan";

            if (lexColorValue.ToLower().IndexOf("magenta") > -1) return "Magenta";

            if ((lexColorValue.ToLower().IndexOf("yellow") > -1) ||
                 (lexColorValue.ToLower().Contains("amarillo")) ||
                 (lexColorValue.ToLower().Contains("amarelo"))) return "Yellow";

            if (lexColorValue.ToLower().IndexOf("white") > -1) return "White";

            if (lexColorValue.ToLower().IndexOf("red") > -1) return "Red";

            if (lexColorValue.ToLower().IndexOf("green") > -1) return "Green";

            if (lexColorValue.ToLower().IndexOf("blue") > -1) return "Blue";

            return "NoApply";

            #endregion
        }
    }
}
