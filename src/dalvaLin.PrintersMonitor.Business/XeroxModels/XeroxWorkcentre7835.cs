/*
 * Reads one printer's supplies and counters over SNMP and normalises them into Supply and counter
 * objects on the stored device. LoadSuppliesList works in two passes. The first walks the supply
 * description column row by row and reads the other columns for each row's index, while the second
 * parses each stored description into part or serial numbers, applies a fixed capacity table and
 * settles the remaining status. LoadCountersList takes the base counters and adjusts them. Both
 * Load methods depend on the device handed to the constructor.
 */
using dalvaLin.Monitor.Business;
using System;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Supply and counter reader for this model. Its supply parsing matches the 7830 reader, except
    /// that every toner's MaxCapacity is also forced to -2.
    /// </summary>
    public class XeroxWorkCentre7835 : XeroxStatistics
    {
        public XeroxWorkCentre7835(PrinterDevice printerDevice)
        {
            // Every Load method reads this field, so it must hold the device before either is
            // called.
            _printerDevice = printerDevice;
            
            // Only logs which device is being read. No state besides the field above is set here.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug(
                $"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Zeroes the mono and colour split on the first TotalPrintedPage counter, then removes the
        /// first TotalHandlePage counter.
        /// </summary>
        public override void LoadCountersList()
        {
            // The base call fills CountersList first, and both loops below only adjust what it
            // produced.
            base.LoadCountersList();

            // Because of the break, only the first TotalPrintedPage counter is zeroed. Any later
            // counter of that type keeps its values.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.TotalPrintedPage)
                {
                    // The chained assignment sets Color to 0 and then Mono to the same 0.
                    counter.Mono = counter.Color = 0;
                    break;
                }
            }

            // A separate pass is needed because the list is modified here. Only the first
            // TotalHandlePage counter is removed, and any further ones stay in the list.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == Monitor.Business.Counters.CounterType.TotalHandlePage)
                {
                    // The loop breaks right after Remove, because continuing to enumerate a List
                    // after modifying it throws.
                    _printerDevice.CountersList.Remove(counter);
                    break;
                }
            }
        }

        /// <summary>
        /// Same two-pass walk and parsing as the 7830 reader. See the notes there for the separator
        /// rules and the markers: -3 means no usable level, -2 means capacity not applicable, and
        /// -999 means the read failed.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // This cursor is passed by ref to GetNextResponse, so after each call it holds the OID
            // of the row just returned, not the column prefix.
            var responseNumber = ".1.3.6.1.2.1.43.11.1.1.6.1";
            // The walk never advances these prefixes. Each one gets the current row index
            // appended, so responseUnit + 5 becomes ".1.3.6.1.2.1.43.11.1.1.7.1.5".
            var responseMax = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var responseStatus = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var responseType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var responseUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // This column sits in a different table from the others. It is keyed by the colorant
            // index read for the row, not by the row index itself.
            var responseColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var responseColorIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            #region Column

            // The loop has no counter. It stops when the cursor leaves the description column,
            // when any read in the outer try throws, or when a description comes back empty.
            while (true)
            {
                // A new Supply is made for every row, but it is only handed on after the checks at
                // the bottom of the iteration pass.
                var supply = new Supply();

                try
                {
                    // The returned value is turned to text with ToString. The ref argument moves
                    // the cursor on to the next row's OID.
                    supply.Description = SnmpHelper.GetNextResponse(ref responseNumber, _printerDevice).ToString();

                    // The walk ends when the returned OID leaves the supply description column.
                    if (!responseNumber.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;

                    // When the description is null, no other column is read, and the supply keeps
                    // its default field values.
                    if (supply.Description != null)
                    {
                        // These replacements happen before any parsing. A description that really
                        // contains "?" therefore ends up with "ç" in its place, and the later
                        // separator searches see the replaced text.
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");

                        // The index is the text after the last dot. A cursor ending in ".6.1.4"
                        // gives 4. Text that is not a number makes Convert throw, and the outer
                        // catch then ends the walk.
                        var clientControlId = Convert.ToInt32(responseNumber[(responseNumber.LastIndexOf(".") + 1)..]);
                        supply.ClientControlID = clientControlId.ToString();

                        // The raw integer is cast to SupplyType with no range check. A value that
                        // no enum member defines is kept as it is.
                        supply.Type =
                            (SupplyType)SnmpHelper.GetResponseInt32(responseType + clientControlId, _printerDevice);

                        // This value is stored on the supply so that the next step can build the
                        // colorant OID from it.
                        supply.ColorantIndex =
                            SnmpHelper.GetResponseInt32(responseColorIndex + clientControlId, _printerDevice);

                        // The text read from the colorant table is reduced to one fixed label by
                        // GetColorantValue.
                        supply.ColorantValue =
                            GetColorantValue(
                                SnmpHelper.GetResponse(responseColor + supply.ColorantIndex, _printerDevice)
                                    .ToString());

                        // Level, Unit and MaxCapacity are read raw here. The block below may
                        // rewrite them before the second pass reads them.
                        supply.Level =
                            SnmpHelper.GetResponseInt32(responseStatus + clientControlId, _printerDevice);

                        supply.Unit = SnmpHelper.GetResponseInt32(responseUnit + clientControlId, _printerDevice);

                        supply.MaxCapacity =
                            SnmpHelper.GetResponseInt32(responseMax + clientControlId, _printerDevice);

                        // Only the adjustments are guarded here. A throw inside this block keeps
                        // the row but marks it through Level.
                        try
                        {
                            // A negative level other than -3 is replaced by one device-wide value,
                            // shared by every such row.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                // The OID ends in ".0", so it names a single value rather than a
                                // per-row column.
                                supply.Level =
                                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", _printerDevice);

                                // StatusRemain is copied here so that the final fallback, which
                                // only fills StatusRemain when it is zero or negative, leaves a
                                // positive replacement alone.
                                supply.StatusRemain = supply.Level;
                            }

                            // This runs after the replacement above, so a replaced level over 100
                            // with no positive maximum is also marked -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }


                            // When MaxCapacity is between 1 and 100 and Level is over 100, neither
                            // this branch nor the one above applies. For example, Level 500 with
                            // MaxCapacity 100 stays as read and goes on to CalcStatusSupply.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                // Example: Level 4500 with MaxCapacity 9000 gives StatusRemain 50.
                                // MaxCapacity then becomes -2 so that CalcStatusSupply is skipped
                                // later.
                                supply.StatusRemain = Convert.ToInt32((double)supply.Level / supply.MaxCapacity * 100);
                                supply.MaxCapacity = -2;
                            }

                            // This runs last, so it overrides any maximum set above. Such rows
                            // never reach CalcStatusSupply.
                            if (supply.Unit == 19)
                            {
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // The supply is still added after this, with -999 as its level.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // Any read failure ends the walk. Supplies already added are kept.
                    break;
                }

                // This check sits outside the try. It is reached only when the row read finished
                // without a throw or an early break.
                if (supply.Description.Length == 0) break;

                // A row is handed to Statistic.AddSupply only once it has passed every exit check
                // in this iteration.
                Statistic.AddSupply(_printerDevice, supply);
            }

            // The second pass changes Supply objects in place but never adds to or removes from
            // the list, so enumerating it here and again in the nested loop below does not
            // invalidate either enumerator.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                #region PartNumberRegion

                // The branches are tried in order and at most one runs per supply. A description
                // matching none of them keeps its current PartNumber.
                try
                {
                    // The markers are matched on lower-cased text, so "P/N" and "p/n" are treated
                    // the same.
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // Example: for "Drum, P/N ABC123" the last space is at index 9. The token
                        // after it is "ABC123", and the text before the first comma gives the
                        // description "Drum (ABC123)".
                        var indexOfBegin = supply.Description.LastIndexOf(" ", StringComparison.Ordinal);
                        var partNumberLength = supply.Description.Length;

                        if (supply.Description.IndexOf("(", StringComparison.Ordinal) == -1)
                        {
                            partNumberLength = supply.Description.Length - indexOfBegin;
                            string tempPartNumber =
                                supply.Description.Substring(indexOfBegin, partNumberLength).Trim();

                            supply.PartNumber = tempPartNumber;

                            // The description is rewritten only when it contains a comma. Without
                            // one, only PartNumber changes.
                            if (supply.Description.IndexOf(",", StringComparison.Ordinal) > -1)
                                supply.Description =
                                    $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v", StringComparison.Ordinal) > -1)
                            {
                                // If the last space is less than 14 characters from the start,
                                // this offset is negative. Substring then throws, and the catch
                                // leaves PartNumber empty.
                                indexOfBegin -= 14;
                                // This variable now holds a position, the last "(", not a length.
                                // The length is worked out on the next line as the difference.
                                partNumberLength = supply.Description.LastIndexOf("(", StringComparison.Ordinal);
                                supply.PartNumber =
                                    supply.Description.Substring(indexOfBegin, partNumberLength - indexOfBegin)
                                        .Trim();

                                supply.Description =
                                    $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                                // Skips the capacity and status steps for this supply, including
                                // the toner reset at the end of the loop body.
                                continue;
                            }

                            // The part number runs from the last space to the first "(". If that
                            // "(" comes before the last space, the length is negative, Substring
                            // throws, and PartNumber ends up empty.
                            partNumberLength = supply.Description.IndexOf("(", StringComparison.Ordinal) - indexOfBegin;
                        }

                        // In the "(" path nothing has set PartNumber yet in this branch. Example:
                        // "Fuser, P/N AB12(x)" has its last space at 10 and "(" at 15, which gives
                        // "AB12" and the description "Fuser (AB12)".
                        if (supply.PartNumber.Length == 0)
                        {
                            var tempPartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.PartNumber = tempPartNumber;

                            supply.Description =
                                $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";

                            // These checks run on the rewritten description, which ends with the
                            // part number in parentheses. The exclusion list therefore matches
                            // against the parsed part number.
                            if (supply.Description.ToLower().IndexOf("108r00723", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00724", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00725", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00727", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00676", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("109r00754", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("genuine xerox", StringComparison.Ordinal) > -1)
                            {
                                // The rewritten description keeps only the text before the first
                                // comma plus the part number. The phrase must appear in that part
                                // for this cut to happen.
                                indexOfBegin = supply.Description.ToLower().IndexOf("genuine xerox", StringComparison.Ordinal) +
                                               "genuine xerox".Length + 1;
                                
                                partNumberLength = supply.Description.Length - indexOfBegin;
                                supply.Description = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn", StringComparison.Ordinal) > -1)
                    {
                        // The match is on the lower-cased text and can occur inside any word.
                        // Example: "Drum;SN12345" gives the serial "12345" and the description
                        // "Drum ", with the semicolon turned into a space.
                        var indexOfBegin = supply.Description.ToLower().IndexOf("sn", StringComparison.Ordinal);
                        supply.SerialNumber = supply.Description[(indexOfBegin + 2)..];
                        supply.Description = supply.Description[..indexOfBegin];
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum", StringComparison.Ordinal) > -1)
                    {
                        // This branch is reachable because "s/n:crum" does not contain the two
                        // letters "sn" next to each other, so the branch above did not take it.
                        var indexOfBegin = supply.Description.ToLower().IndexOf("s/n:crum", StringComparison.Ordinal);
                        supply.SerialNumber = supply.Description[(indexOfBegin + 9)..];
                        supply.Description = supply.Description[..indexOfBegin];
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n", StringComparison.Ordinal) > -1)
                    {
                        var indexOfBegin = supply.Description.ToLower().IndexOf("s/n", StringComparison.Ordinal);
                        // Unlike the other serial branches, the serial keeps the marker itself.
                        // "Waste S/N 77" gives the serial "S/N 77" and the description "Waste ".
                        supply.SerialNumber = supply.Description.Substring(indexOfBegin);
                        supply.Description = supply.Description[..indexOfBegin];
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn", StringComparison.Ordinal) > -1)
                    {
                        // The ", pn" marker guarantees a comma, so the description rewrite below
                        // always finds one in this branch.
                        var indexOfBegin = supply.Description.LastIndexOf(" ");
                        var partNumberLength = supply.Description.Length;

                        if (supply.Description.IndexOf("(", StringComparison.Ordinal) == -1)
                        {
                            partNumberLength = supply.Description.Length - indexOfBegin;
                            string temPartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.PartNumber = temPartNumber;
                            supply.Description =
                                $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v", StringComparison.Ordinal) > -1)
                            {
                                indexOfBegin -= 14;
                                partNumberLength = supply.Description.LastIndexOf("(", StringComparison.Ordinal);
                                supply.PartNumber =
                                    supply.Description.Substring(indexOfBegin, partNumberLength - indexOfBegin)
                                        .Trim();

                                supply.Description =
                                    $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                                // Skips the capacity and status steps for this supply, including
                                // the toner reset at the end of the loop body.
                                continue;
                            }

                            partNumberLength = supply.Description.IndexOf("(", StringComparison.Ordinal) - indexOfBegin;
                            // Here the part number is set directly, so there is no empty-check
                            // fallback and no phrase trimming.
                            supply.PartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.Description =
                                $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number", StringComparison.Ordinal) > -1 &&
                             supply.Description.ToLower().IndexOf("reorder numbers", StringComparison.Ordinal) == -1)
                    {
                        // If the description has no comma, the range in the next statement throws.
                        // The catch then clears the PartNumber that was just set here.
                        supply.PartNumber = supply.Description[supply.Description.LastIndexOf(" ")..].Trim();
                        supply.Description =
                            $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]}({supply.PartNumber})";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers", StringComparison.Ordinal) > -1)
                    {
                        // The part number lies between the last space and the last comma. If the
                        // last comma comes before the last space, the length is negative, and the
                        // catch leaves PartNumber empty.
                        if (supply.Description.ToLower().IndexOf("(standard capacity)", StringComparison.Ordinal) > -1)
                        {
                            supply.PartNumber = supply.Description
                                .Substring(supply.Description.LastIndexOf(" ", StringComparison.Ordinal),
                                    supply.Description.LastIndexOf(",", StringComparison.Ordinal) -
                                    supply.Description.LastIndexOf(" ", StringComparison.Ordinal)).Trim()
                                .Replace(",", "");
                        }
                        else
                        {
                            // Example: "Toner, Reorder Numbers AB1, CD2" gives "CD2". The
                            // description then becomes "Toner(CD2)".
                            supply.PartNumber =
                                supply.Description.Substring(
                                    supply.Description.LastIndexOf(",", StringComparison.Ordinal) + 1).Trim();
                        }

                        // Unlike the "p/n" and ", pn" branches, no space is placed before the
                        // parenthesis.
                        supply.Description =
                            $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]}({supply.PartNumber})";
                    }
                }
                catch
                {
                    // Any assignment made before the throw stays. A description may already have
                    // been rewritten even though PartNumber is cleared.
                    supply.PartNumber = string.Empty;
                }

                // This runs after the catch, so it also covers part numbers from branches that did
                // not strip these characters.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                #endregion

                // Known non-toner part numbers override MaxCapacity with a fixed rated yield. Part
                // numbers not listed keep the device value.
                if (supply.PartNumber.Length > 0 && _printerDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.Toner)
                {
                    // Matching is exact after lower-casing, so a part number with extra characters
                    // gets no fixed value. The negated groups receive the value in their matching
                    // else. For example, "108r00670" gets 3000.
                    if (!(supply.PartNumber.ToLower() == "108r00668" ||
                          supply.PartNumber.ToLower() == "108r00669" ||
                          supply.PartNumber.ToLower() == "108r00670" ||
                          supply.PartNumber.ToLower() == "108r00671"))
                    {
                        if (supply.PartNumber.ToLower() == "108r00672")
                        {
                            supply.MaxCapacity = 6000;
                        }
                        else
                        {
                            if (supply.PartNumber.ToLower() == "108r00688")
                            {
                                supply.MaxCapacity = 1000;
                            }
                            else
                            {
                                // For example, "108r00724" fails this test and gets 3400 from the
                                // else at the bottom.
                                if (!(supply.PartNumber.ToLower() == "108r00723" ||
                                      supply.PartNumber.ToLower() == "108r00724" ||
                                      supply.PartNumber.ToLower() == "108r00725" ||
                                      supply.PartNumber.ToLower() == "108r00727"))
                                {
                                    if (supply.PartNumber.ToLower() == "113r00711" ||
                                        supply.PartNumber.ToLower() == "108r00796" ||
                                        supply.PartNumber.ToLower() == "108r00675")
                                    {
                                        supply.MaxCapacity = 10000;
                                    }
                                    else
                                    {
                                        if (supply.PartNumber.ToLower() == "113r00712")
                                        {
                                            supply.MaxCapacity = 19000;
                                        }
                                        else if (supply.PartNumber.ToLower() == "108r00717" ||
                                                 supply.PartNumber.ToLower() == "108r00718")
                                        {
                                            supply.MaxCapacity = 200000;
                                        }
                                        else
                                        {
                                            if (supply.PartNumber.ToLower() == "006r01275")
                                            {
                                                supply.MaxCapacity = 20000;
                                            }
                                            else
                                            {
                                                if (supply.PartNumber.ToLower() == "106r01294")
                                                {
                                                    supply.MaxCapacity = 35000;
                                                }
                                                else
                                                {
                                                    // For example, "106r01318" lands in this group and
                                                    // gets 14000.
                                                    if (!(supply.PartNumber.ToLower() == "108r00746" ||
                                                          supply.PartNumber.ToLower() == "108r00747" ||
                                                          supply.PartNumber.ToLower() == "108r00748" ||
                                                          supply.PartNumber.ToLower() == "108r00749" ||
                                                          supply.PartNumber.ToLower() == "106r01317" ||
                                                          supply.PartNumber.ToLower() == "106r01318" ||
                                                          supply.PartNumber.ToLower() == "106r01319"))
                                                    {
                                                        // The part numbers in this group get 30000.
                                                        if (!(supply.PartNumber.ToLower() == "113r00736" ||
                                                              supply.PartNumber.ToLower() == "108r00676" ||
                                                              supply.PartNumber.ToLower() == "108r00774" ||
                                                              supply.PartNumber.ToLower() == "108r00775" ||
                                                              supply.PartNumber.ToLower() == "108r00776" ||
                                                              supply.PartNumber.ToLower() == "108r00777"))
                                                        {
                                                            // The part numbers in this group get 12000.
                                                            if (!(supply.PartNumber.ToLower() == "106r01218" ||
                                                                  supply.PartNumber.ToLower() == "106r01219" ||
                                                                  supply.PartNumber.ToLower() == "106r01220" ||
                                                                  supply.PartNumber.ToLower() == "106r01316"))
                                                            {
                                                                if (supply.PartNumber.ToLower() == "106r01221")
                                                                {
                                                                    supply.MaxCapacity = 18000;
                                                                }
                                                                else
                                                                {
                                                                    // "115r00055" and "115r00056" take the else and get
                                                                    // 100000.
                                                                    if (!(supply.PartNumber.ToLower() == "115r00055" ||
                                                                          supply.PartNumber.ToLower() == "115r00056"))
                                                                    {
                                                                        if (supply.PartNumber.ToLower() == "115r00059")
                                                                        {
                                                                            supply.MaxCapacity = 150000;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (supply.PartNumber.ToLower() == "106r01368")
                                                                            {
                                                                                supply.MaxCapacity = 22000;
                                                                            }
                                                                            else
                                                                            {
                                                                                // "108r00815" and "108r00816" get 120000. A part
                                                                                // number that falls past every test here keeps the
                                                                                // MaxCapacity it already has.
                                                                                if (!(supply.PartNumber.ToLower() == "108r00815" ||
                                                                                      supply.PartNumber.ToLower() == "108r00816"))
                                                                                {
                                                                                    if (supply.PartNumber.ToLower() == "604k62200" ||
                                                                                        supply.PartNumber.ToLower() == "604k62210")
                                                                                    {
                                                                                        supply.MaxCapacity = 600000;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    supply.MaxCapacity = 120000;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        supply.MaxCapacity = 100000;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                supply.MaxCapacity = 12000;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            supply.MaxCapacity = 30000;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        supply.MaxCapacity = 14000;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    supply.MaxCapacity = 3400;
                                }
                            }
                        }
                    }
                    else
                    {
                        supply.MaxCapacity = 3000;
                    }
                }

                // This model test is a substring match, while the exclusion in the table above
                // compares the whole model name.
                if (supply.PartNumber.Length == 0 && _printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else
                    {
                        // A description with neither word keeps its current MaxCapacity.
                        if (supply.Description.ToLower().Contains("drum"))
                            supply.MaxCapacity = 22000;
                    }
                }

                // The -2 marker fails the positive check here, so those supplies fall through to
                // the raw-level fallback.
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    // Only reached with a positive maximum and a unit other than 19, so the -2 and
                    // -3 markers never get here.
                    supply.CalcStatusSupply();
                }
                else
                {
                    // The pattern needs all three conditions at once. A zero maximum with any
                    // other unit falls through to the next test.
                    if (supply is {MaxCapacity: 0, Level: > 100, Unit: 7 })
                    {
                        supply.StatusRemain = -3;
                        supply.Level = -3;
                    }
                    else if (supply.StatusRemain <= 0)
                    {
                        // A StatusRemain still at zero or below takes the level. A -3 or -999
                        // level is then copied into the status as well.
                        supply.StatusRemain = supply.Level;
                    }
                }

                // This inner loop runs once per outer supply and sets MaxCapacity to -2 on every
                // toner each time. Toners therefore end with -2 regardless of earlier steps.
                foreach (var supply1 in _printerDevice.SuppliesList)
                {
                    // The status settled above for a toner is kept, and only its MaxCapacity
                    // changes. If the list is empty, or every iteration ends at a continue, no
                    // toner is reset.
                    if (supply1.Type == SupplyType.Toner)
                        supply1.MaxCapacity = -2;
                }
            }
            #endregion
        }

        /// <summary>
        /// Maps a colorant name to a colour label by ordered substring checks. "NoApply" is
        /// returned when nothing matches.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            // The checks run in this order and the first match wins. A name containing both "blue"
            // and "black" returns "Black".
            if (lexColorValue.ToLower().IndexOf("black", StringComparison.Ordinal) > -1 || lexColorValue.ToLower().Contains("negro") ||
                lexColorValue.ToLower().Contains("preto"))
                return "Black";

            // "Cyan" is tested before "Magenta" and "Yellow", so a name containing more than one
            // of these colours returns the first label that matches.
            if (lexColorValue.ToLower().IndexOf("cyan", StringComparison.Ordinal) > -1 || lexColorValue.ToLower().Contains("ciano"))
                return "Cyan";

            if (lexColorValue.ToLower().IndexOf("magenta", StringComparison.Ordinal) > -1)
                return "Magenta";

            if (lexColorValue.ToLower().IndexOf("yellow", StringComparison.Ordinal) > -1 ||
                lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
                return "Yellow";

            if (lexColorValue.ToLower().IndexOf("white", StringComparison.Ordinal) > -1)
                return "White";

            // Because "red" is tested before "green" and "blue", any name that matched none of the
            // earlier colours but contains these letters returns "Red".
            if (lexColorValue.ToLower().IndexOf("red", StringComparison.Ordinal) > -1)
                return "Red";

            if (lexColorValue.ToLower().IndexOf("green", StringComparison.Ordinal) > -1)
                return "Green";

            // Any name that matched none of the checks above returns "NoApply".
            return lexColorValue.ToLower().IndexOf("blue", StringComparison.Ordinal) > -1 ? "Blue" : "NoApply";
        }
    }
}
