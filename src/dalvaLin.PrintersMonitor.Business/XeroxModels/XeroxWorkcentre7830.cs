/*
 * Reads a printer's supplies by walking the standard printer MIB supplies table (prefix
 * 1.3.6.1.2.1.43.11) over SNMP, then parses each description into part number, serial number and
 * capacity. LoadSuppliesList works in two passes. The first walks the description column row by
 * row, reads the other columns for the same row index, adjusts unusual levels and hands each
 * supply to Statistic.AddSupply. The second goes through the device's SuppliesList, splits
 * description markers, assigns fixed capacities by part number and settles the remaining status.
 * GetColorantValue turns colorant names into fixed labels, and LoadCountersList adjusts counters
 * after the base class has filled them.
 */
using dalvaLin.Monitor.Business;
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Model-specific statistics that override only supply loading and counter post-processing on
    /// top of XeroxStatistics.
    /// </summary>
    public class XeroxWorkCentre7830 : XeroxStatistics
    {
        /// <summary>
        /// Stores the device on the inherited _printerDevice field, which every method below reads
        /// and writes, and logs which device is being read.
        /// </summary>
        public XeroxWorkCentre7830(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug(
                $"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each supply costs one next-value read plus six direct reads: type, colorant index,
        /// colorant name, level, unit and capacity.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Base OID of the description column with no trailing dot. It is the walk cursor,
            // passed by ref to GetNextResponse, while the other prefixes end in a dot so a row
            // index can be appended.
            var responseNumber = ".1.3.6.1.2.1.43.11.1.1.6.1";
            var responseMax = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var responseStatus = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var responseType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var responseUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // Unlike the other columns, the colorant name sits in a separate table and is indexed
            // by the supply's ColorantIndex, not by its own row index.
            var responseColor = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            var responseColorIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            #region Column

            // The walk continues until the cursor leaves the description column, an empty
            // description is read or any exception is thrown; supplies added before the stop are
            // kept.
            while (true)
            {
                var supply = new Supply();

                try
                {
                    // responseNumber is passed by ref; the prefix check and the index parse below
                    // read it as the OID of the value just returned.
                    supply.Description = SnmpHelper.GetNextResponse(ref responseNumber, _printerDevice).ToString();

                    // Once the returned OID no longer lies under the description column, the table
                    // is finished and the walk stops before that foreign value is stored.
                    if (!responseNumber.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;

                    if (supply.Description != null)
                    {
                        // Every '?' becomes 'ç', including real question marks, before any marker
                        // parsing in the second pass sees the text.
                        supply.Description = supply.Description
                            .Replace("?", "ç")
                            .Replace("‡", "ç")
                            .Replace("Æ", "ã");

                        // The row index is the last OID arc: for .1.3.6.1.2.1.43.11.1.1.6.1.3 it
                        // is 3, and each column read below appends that 3 to its prefix. A
                        // non-numeric arc throws and ends the walk.
                        var clientControlId = Convert.ToInt32(responseNumber[(responseNumber.LastIndexOf(".") + 1)..]);
                        supply.ClientControlID = clientControlId.ToString();
                        // The integer is cast straight to SupplyType, so values outside the enum
                        // are kept as plain numbers.
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(responseType + clientControlId, _printerDevice);

                        supply.ColorantIndex =
                            SnmpHelper.GetResponseInt32(responseColorIndex + clientControlId, _printerDevice);

                        // Uses the colorant index from the previous read to fetch the colorant
                        // name, which GetColorantValue reduces to a fixed label.
                        supply.ColorantValue = GetColorantValue(SnmpHelper
                            .GetResponse(responseColor + supply.ColorantIndex, _printerDevice)
                            .ToString());

                        supply.Level =
                            SnmpHelper.GetResponseInt32(responseStatus + clientControlId, _printerDevice);

                        supply.Unit = SnmpHelper.GetResponseInt32(responseUnit + clientControlId, _printerDevice);

                        supply.MaxCapacity =
                            SnmpHelper.GetResponseInt32(responseMax + clientControlId, _printerDevice);

                        // Level adjustments. An exception here only marks Level as -999, and the
                        // supply is still added.
                        try
                        {
                            // A negative level other than -3 is replaced by a value read from a
                            // fixed device-specific OID, and that value is copied into
                            // StatusRemain.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                supply.Level =
                                    SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", _printerDevice);

                                supply.StatusRemain = supply.Level;
                            }

                            // A level above 100 with a capacity of zero or below cannot be turned
                            // into a share, so Level and StatusRemain both become -3.
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }


                            // Turns a level above 100 into a percentage: Level 4500 with
                            // MaxCapacity 6000 gives 4500/6000*100 = 75 in StatusRemain. Setting
                            // MaxCapacity to -2 later routes the supply past CalcStatusSupply, so
                            // 75 is kept unless the part-number table assigns a capacity. A
                            // capacity from 1 to 100 matches neither branch and leaves Level
                            // untouched.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                supply.StatusRemain = Convert.ToInt32((double)supply.Level / supply.MaxCapacity * 100);
                                supply.MaxCapacity = -2;
                            }

                            // Unit 19 gets MaxCapacity -2 here, and at the end a Unit 19 supply
                            // skips CalcStatusSupply whatever its capacity.
                            if (supply.Unit == 19)
                            {
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // -999 marks a failure in the adjustments only; the values already
                            // read stay on the supply.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // A failure reading any row ends the whole walk rather than skipping that row.
                    break;
                }

                // An empty description also ends the walk, and that supply is not added.
                if (supply.Description.Length == 0) break;

                Statistic.AddSupply(_printerDevice, supply);
            }

            // Second pass over every supply on the device. The first matching marker decides the
            // parsing, tested in the order p/n, sn, s/n:crum, s/n, ', pn', reorder number, reorder
            // numbers.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                #region PartNumberRegion

                // Any parse exception, such as a marker with no comma to cut the rewritten
                // description at, lands in the catch; Description may already be changed by then.
                try
                {
                    // For 'p/n' descriptions the part number starts after the last space, and
                    // where it ends depends on whether a '(' is present.
                    if (supply.Description.ToLower().IndexOf("p/n", StringComparison.Ordinal) > -1)
                    {
                        var indexOfBegin = supply.Description.LastIndexOf(" ", StringComparison.Ordinal);
                        var partNumberLength = supply.Description.Length;

                        // Example: 'Item, P/N AB123' gives PartNumber 'AB123' and, because a comma
                        // exists, Description 'Item (AB123)'.
                        if (supply.Description.IndexOf("(", StringComparison.Ordinal) == -1)
                        {
                            partNumberLength = supply.Description.Length - indexOfBegin;
                            var temPartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.PartNumber = temPartNumber;

                            // The description is shortened only when it contains a comma;
                            // otherwise it keeps its full text while PartNumber is still set.
                            if (supply.Description.IndexOf(",", StringComparison.Ordinal) > -1)
                                supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                        }
                        else
                        {
                            // With '110 v' present, the part number starts 14 characters before
                            // the last space and ends at the last '('. A start below 0 throws and
                            // is caught.
                            if (supply.Description.ToLower().IndexOf("110 v", StringComparison.Ordinal) > -1)
                            {
                                indexOfBegin -= 14;
                                partNumberLength = supply.Description.LastIndexOf("(", StringComparison.Ordinal);
                                supply.PartNumber = supply.Description.Substring(indexOfBegin, partNumberLength - indexOfBegin).Trim();
                                supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                                // continue skips the rest of this iteration, so separator
                                // stripping, the capacity table and the status calculation are not
                                // applied to this supply.
                                continue;
                            }

                            // Only the length is set here, and the cut happens below: 'Item, P/N
                            // AB123(x)' yields 'AB123' and Description 'Item (AB123)'. The last
                            // space must come before the first '(', or the length is negative and
                            // Substring throws.
                            partNumberLength = supply.Description.IndexOf("(", StringComparison.Ordinal) - indexOfBegin;
                        }

                        // Runs only when no part number is set yet, so the no-'(' case above,
                        // having set a non-empty one, skips this block and its 'genuine xerox'
                        // trimming.
                        if (supply.PartNumber.Length == 0)
                        {
                            var temPartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.PartNumber = temPartNumber;
                            supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";

                            // Except for the listed part numbers, when "genuine xerox" appears the
                            // description is cut to the text after that phrase and its following
                            // character, which ends with the part number.
                            if (supply.Description.ToLower().IndexOf("108r00723", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00724", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00725", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00727", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("108r00676", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("109r00754", StringComparison.Ordinal) == -1 &&
                                supply.Description.ToLower().IndexOf("genuine xerox", StringComparison.Ordinal) > -1)
                            {
                                indexOfBegin = supply.Description.ToLower().IndexOf("genuine xerox", StringComparison.Ordinal) +
                                               "genuine xerox".Length + 1;
                                
                                partNumberLength = supply.Description.Length - indexOfBegin;
                                supply.Description = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn", StringComparison.Ordinal) > -1)
                    {
                        // 'sn' matches anywhere in the lowercased text, so any word containing
                        // those letters splits the description there: 'Drum SN12345' gives
                        // SerialNumber '12345' and Description 'Drum '. Semicolons left in the
                        // description become spaces.
                        int indexOfBegin = supply.Description.ToLower().IndexOf("sn", StringComparison.Ordinal);
                        supply.SerialNumber = supply.Description[(indexOfBegin + 2)..];
                        supply.Description = supply.Description[..indexOfBegin];
                        supply.Description = supply.Description.Replace(";", " ");
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum", StringComparison.Ordinal) > -1)
                    {
                        int indexOfBegin = supply.Description.ToLower().IndexOf("s/n:crum", StringComparison.Ordinal);
                        // Skips nine characters from the marker start, the eight of 's/n:crum'
                        // plus the one after it, so 'S/N:CRUM-1234' gives '1234'.
                        supply.SerialNumber = supply.Description[(indexOfBegin + 9)..];
                        supply.Description = supply.Description[..indexOfBegin];
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n", StringComparison.Ordinal) > -1)
                    {
                        int indexOfBegin = supply.Description.ToLower().IndexOf("s/n", StringComparison.Ordinal);
                        // Unlike the branch above, the serial number keeps the 's/n' marker
                        // itself, and Description becomes everything before it.
                        supply.SerialNumber = supply.Description.Substring(indexOfBegin);
                        supply.Description = supply.Description[..indexOfBegin];
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn", StringComparison.Ordinal) > -1)
                    {
                        // This mirrors the "p/n" parsing above, without the "genuine xerox"
                        // trimming.
                        var indexOfBegin = supply.Description.LastIndexOf(" ", StringComparison.Ordinal);
                        var partNumberLength = supply.Description.Length;

                        if (supply.Description.IndexOf("(", StringComparison.Ordinal) == -1)
                        {
                            partNumberLength = supply.Description.Length - indexOfBegin;
                            string tempPartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.PartNumber = tempPartNumber;
                            supply.Description =
                                $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v", StringComparison.Ordinal) > -1)
                            {
                                // Same '110 v' rule as the p/n branch: the part number runs from
                                // 14 characters before the last space to the last '(', and
                                // continue skips every step after the parsing region.
                                indexOfBegin -= 14;
                                partNumberLength = supply.Description.LastIndexOf("(", StringComparison.Ordinal);
                                supply.PartNumber = supply.Description.Substring(indexOfBegin, partNumberLength - indexOfBegin).Trim();
                                supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                                continue;
                            }

                            // Unlike the p/n branch, the part number is always cut here, with no
                            // check on what PartNumber held before.
                            partNumberLength = supply.Description.IndexOf("(", StringComparison.Ordinal) - indexOfBegin;
                            supply.PartNumber = supply.Description.Substring(indexOfBegin, partNumberLength).Trim();
                            supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]} ({supply.PartNumber})";
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder number", StringComparison.Ordinal) > -1 &&
                             supply.Description.ToLower().IndexOf("reorder numbers", StringComparison.Ordinal) == -1)
                    {
                        // The part number is the last space-separated word, and the rewritten
                        // description has no space before the parenthesis: 'Toner, Reorder Number
                        // AB123' gives 'Toner(AB123)'.
                        supply.PartNumber = supply.Description[supply.Description.LastIndexOf(" ", StringComparison.Ordinal)..].Trim();
                        supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]}({supply.PartNumber})";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers", StringComparison.Ordinal) > -1)
                    {
                        // The part number spans from the last space to the last comma, so a comma
                        // must follow the last space: '... (Standard Capacity) AB1,CD2' gives
                        // 'AB1'.
                        if (supply.Description.ToLower().IndexOf("(standard capacity)", StringComparison.Ordinal) > -1)
                        {
                            supply.PartNumber = supply.Description
                                .Substring(supply.Description.LastIndexOf(" ", StringComparison.Ordinal),
                                    supply.Description.LastIndexOf(",", StringComparison.Ordinal) -
                                    supply.Description.LastIndexOf(" ", StringComparison.Ordinal)).Trim().Replace(",", "");
                        }
                        else
                        {
                            // The part number is the trimmed text after the last comma.
                            supply.PartNumber = supply.Description[(supply.Description.LastIndexOf(",", StringComparison.Ordinal) + 1)..].Trim();
                        }

                        supply.Description = $"{supply.Description[..supply.Description.IndexOf(",", StringComparison.Ordinal)]}({supply.PartNumber})";
                    }
                }
                catch
                {
                    // A failed parse leaves an empty part number, which also keeps the supply out
                    // of the capacity table below.
                    supply.PartNumber = string.Empty;
                }

                // Strips separators the cuts above may leave, before the part number is compared
                // against the capacity table.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                #endregion

                // Sets fixed capacities by part number, compared case-insensitively, for non-toner
                // supplies on any model except workcentre 6400x. The negated groups are lookups
                // too: a member falls through to that group's else branch further down, so
                // 106r01317 reaches the else that sets 14000. A part number in no group keeps the
                // capacity read from the device.
                if (supply.PartNumber.Length > 0 && _printerDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.Toner)
                {
                    // 108r00668 to 108r00671 take the else at the end of this chain and get 3000.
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
                                // 108r00723, 108r00724, 108r00725 and 108r00727 take the matching
                                // else and get 3400.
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
                                                    if (!(supply.PartNumber.ToLower() == "108r00746" ||
                                                          supply.PartNumber.ToLower() == "108r00747" ||
                                                          supply.PartNumber.ToLower() == "108r00748" ||
                                                          supply.PartNumber.ToLower() == "108r00749" ||
                                                          supply.PartNumber.ToLower() == "106r01317" ||
                                                          supply.PartNumber.ToLower() == "106r01318" ||
                                                          supply.PartNumber.ToLower() == "106r01319"))
                                                    {
                                                        if (!(supply.PartNumber.ToLower() == "113r00736" ||
                                                              supply.PartNumber.ToLower() == "108r00676" ||
                                                              supply.PartNumber.ToLower() == "108r00774" ||
                                                              supply.PartNumber.ToLower() == "108r00775" ||
                                                              supply.PartNumber.ToLower() == "108r00776" ||
                                                              supply.PartNumber.ToLower() == "108r00777"))
                                                        {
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
                                                                                // 108r00815 and 108r00816 get 120000, 604k62200 and
                                                                                // 604k62210 get 600000, and any other part number
                                                                                // leaves MaxCapacity as it was.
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

                // Without a parsed part number, WorkCentre 5020 models take capacities from the
                // description text, with 'toner' checked before 'drum'.
                if (supply.PartNumber.Length == 0 && _printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    if (supply.Description.ToLower().Contains("toner"))
                    {
                        supply.MaxCapacity = 12000;
                    }
                    else
                    {
                        if (supply.Description.ToLower().Contains("drum"))
                            supply.MaxCapacity = 22000;
                    }
                }

                // Positive capacities go through CalcStatusSupply unless Unit is 19; otherwise the
                // status is settled here.
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    // Unit 7 with zero capacity and a level above 100 gets the same -3 flag in
                    // both fields as the first pass uses.
                    if (supply is {MaxCapacity: 0, Level: > 100, Unit: 7 })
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

            #endregion
        }

        /// <summary>
        /// Maps a colorant name to a fixed label by lowercase substring tests, checked in order,
        /// and returns the first match or 'NoApply'. Alternative spellings are accepted for black,
        /// cyan and yellow. A name containing several color words gets the earliest in this order,
        /// so 'black/red' gives Black.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().IndexOf("black", StringComparison.Ordinal) > -1 || lexColorValue.ToLower().Contains("negro") ||
                lexColorValue.ToLower().Contains("preto"))
                return "Black";

            if (lexColorValue.ToLower().IndexOf("cyan", StringComparison.Ordinal) > -1 || lexColorValue.ToLower().Contains("ciano"))
                return "Cyan";

            if (lexColorValue.ToLower().IndexOf("magenta", StringComparison.Ordinal) > -1) 
                return "Magenta";

            if (lexColorValue.ToLower().IndexOf("yellow", StringComparison.Ordinal) > -1 ||
                lexColorValue.ToLower().Contains("amarillo") ||
                lexColorValue.ToLower().Contains("amarelo"))
                return "Yellow";

            if (lexColorValue.ToLower().IndexOf("white", StringComparison.Ordinal) > -1) 
                return "White";

            // 'red' also matches inside longer words, so any name containing those letters that
            // missed the earlier colors becomes Red.
            if (lexColorValue.ToLower().IndexOf("red", StringComparison.Ordinal) > -1) 
                return "Red";

            if (lexColorValue.ToLower().IndexOf("green", StringComparison.Ordinal) > -1) 
                return "Green";

            return lexColorValue.ToLower().IndexOf("blue", StringComparison.Ordinal) > -1 ? "Blue" : "NoApply";
        }

        /// <summary>
        /// Fills counters through the base class, then zeroes Mono and Color on every
        /// TotalPrintedPage counter; other counter types stay as read.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPrintedPage)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
    }
}
