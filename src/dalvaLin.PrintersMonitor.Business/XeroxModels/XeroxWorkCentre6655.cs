/*
 * Reads supply and counter data for one printer model over SNMP into the PrinterDevice held in the
 * printerDevice field, which the constructor sets and every later call reads and writes.
 * LoadSuppliesList has two passes. The first walks the Printer MIB supply table and adds one
 * Supply per row to the device's SuppliesList through Statistic.AddSupply. The second pass goes
 * over that list and parses part numbers and serials out of the descriptions. It then fills
 * capacities from a fixed part-number table and settles StatusRemain. LoadCountersList lets the
 * base class build the counters and then zeroes the clear counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// WorkCentre 6655 Difference
    /// </summary>
    public class XeroxWorkCentre6655 : XeroxStatistics
    {
        /// <summary>
        /// Reader for the WorkCentre 6655. It walks the supply table with GETNEXT, then fixes part
        /// numbers, capacities and status.
        /// </summary>
        public XeroxWorkCentre6655(PrinterDevice printerDevice)
        {
            // The base class reads this field in LoadCountersList, so it must be set before either
            // Load method runs.
            this.printerDevice = printerDevice;
            Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Does not call the base supply load. Each supply is built here and appended, and the
        /// second pass below only sees what this walk added to base.printerDevice.SuppliesList.
        /// </summary>
        public override void LoadSuppliesList()

        {
            // The base OID has no trailing dot so GETNEXT can return the first row. oidObject is
            // advanced by ref on each call.
            string oidObject = ".1.3.6.1.2.1.43.11.1.1.6.1";
            // Column prefixes for the same table row end in a dot, so appending the row index read
            // from the walk gives a full OID, for example index 3 gives
            // ".1.3.6.1.2.1.43.11.1.1.9.1.3" for the level.
            string oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oidDescriptionSupplieType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            string oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            // The loop has no counter. It ends only through a break: a failed read, leaving the
            // description subtree, or an empty description.
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    supply.Description = SnmpHelper.GetNextResponse(ref oidObject, printerDevice).ToString();

                    // Leaving the description subtree means the walk is finished.
                    if (!oidObject.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    {
                        break;
                    }

                    // The row's other columns are read only when the description response is not
                    // null.
                    if (supply.Description != null)
                    {
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                        // The last OID component is the supply index, used for every related
                        // column of the same row.
                        int poscont = Convert.ToInt32(oidObject.Substring(oidObject.LastIndexOf(".") + 1));
                        // The row index is kept as text. For example, a returned OID ending in
                        // ".4" gives ClientControlID "4".
                        supply.ClientControlID = poscont.ToString();
                        // The raw type integer is cast without a range check. This read and the
                        // colorant index read sit outside the inner try, so a failure here reaches
                        // the outer catch, the walk stops and this supply is never added.
                        supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidDescriptionSupplieType + poscont.ToString(), printerDevice);
                        supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + poscont.ToString(), printerDevice);

                        try
                        {
                            // Index 0 means there is no colorant row to read. The colour is then
                            // guessed from the description, and the first match wins in the order
                            // black, cyan, magenta, yellow.
                            if (supply.ColorantIndex == 0)
                            {
                                if (supply.Description.ToLower().IndexOf("black") > -1)
                                {
                                    supply.ColorantValue = "black";
                                }
                                else if (supply.Description.ToLower().IndexOf("cyan") > -1)
                                {
                                    supply.ColorantValue = "cyan";
                                }
                                else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                                {
                                    supply.ColorantValue = "magenta";
                                }
                                else if (supply.Description.ToLower().IndexOf("yellow") > -1)
                                {
                                    supply.ColorantValue = "yellow";
                                }
                                else
                                {
                                    supply.ColorantValue = "NoApply";
                                }
                            }
                            else
                            {
                                // The colorant table is indexed by the colorant index, not by the
                                // supply row index, so several supplies can share one colour row.
                                supply.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + (supply.ColorantIndex).ToString(), printerDevice).ToString();
                            }
                        }
                        catch
                        {
                            // A failed colour read only affects the colour. The walk goes on with
                            // the level and capacity reads for the same row.
                            supply.ColorantValue = "NoApply";
                        }

                        // These three reads are unguarded, so any failure here ends the whole walk
                        // through the outer catch and drops this row and all later ones.
                        supply.Level = SnmpHelper.GetResponseInt32(oidLevel + poscont.ToString(), printerDevice);
                        supply.Unit = SnmpHelper.GetResponseInt32(oidUnit + poscont.ToString(), printerDevice);
                        supply.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + poscont.ToString(), printerDevice);
                        // With unit 19 (percent), the level is already a percentage, so capacity
                        // is marked -2 (unknown).
                        if (supply.Unit == 19)
                        {
                            supply.MaxCapacity = -2;
                        }

                        // The three checks run in sequence on the values the earlier ones may have
                        // changed. For example, a fallback level of 150 with capacity 0 is first
                        // copied into StatusRemain and then reset to -3 by the second check. A
                        // level of 150 with capacity 50 matches neither of the later checks and
                        // stays 150.
                        try
                        {
                            // Negative levels other than -3 are replaced by a private fallback OID
                            // that is shared by all supplies.
                            if (supply.Level < 0 && supply.Level != -3)
                            {
                                //Secondary OID Use
                                supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                                // StatusRemain is filled here directly, so the status step at the
                                // end of the second pass keeps it unless CalcStatusSupply runs.
                                supply.StatusRemain = supply.Level;
                            }
                            // A level over 100 with no capacity can't be turned into a percentage,
                            // so it is marked unreadable (-3).
                            if (supply.Level > 100 && supply.MaxCapacity <= 0)
                            {
                                supply.Level = -3;
                                supply.StatusRemain = -3;
                            }
                            // Raw counts are turned into a percentage. For example, level 1500
                            // with capacity 3000 gives 50. Capacity is then marked -2.
                            if (supply.Level > 100 && supply.MaxCapacity > 100)
                            {
                                // Convert.ToInt32 rounds the double to the nearest integer. For
                                // example, level 1000 with capacity 3000 gives 33.33, which
                                // becomes 33.
                                supply.StatusRemain = Convert.ToInt32((Convert.ToDouble(supply.Level) / Convert.ToDouble(supply.MaxCapacity)) * 100);
                                // Setting -2 keeps the final status step from recalculating,
                                // unless the part-number table below assigns a positive capacity
                                // again.
                                supply.MaxCapacity = -2;
                            }
                        }
                        catch
                        {
                            // -999 flags a failure during level correction.
                            supply.Level = -999;
                        }
                    }
                }
                catch
                {
                    // Any exception in the row, including the unguarded reads, ends the walk
                    // rather than skipping the row.
                    break;
                }
                // An empty description ends the walk, the same as leaving the subtree.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                // Only rows that got past every break are added. The second pass depends on this
                // list being filled.
                Statistic.AddSupply(printerDevice, supply);
            }

            // Branch order matters: "p/n" is checked before "sn", and "sn" before "s/n:crum". The
            // "sn" branch therefore catches any text containing "sn", and the s/n branches below
            // it are reached only when "sn" is absent.
            foreach (Supply supply in base.printerDevice.SuppliesList)
            {
                // --> Busca part number via verificação de p/n

                try
                {
                    // Takes the last word as the part number and rewrites the description as "text
                    // before first comma (PN)".
                    if (supply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // Example of the no-parenthesis case: "Black Toner, P/N 106R01316" gives
                        // PartNumber "106R01316", and the description becomes "Black Toner
                        // (106R01316)".
                        int posIni = supply.Description.LastIndexOf(" ");
                        int posFim = supply.Description.Length;

                        // In the parenthesis case the length becomes the first "(" minus the last
                        // space. If the "(" comes before the last space, the length is negative,
                        // Substring throws, and the catch leaves an empty part number.
                        if (supply.Description.IndexOf("(") == -1)
                        {
                            posFim = supply.Description.Length - posIni;
                            string resultado = supply.Description.Substring(posIni, posFim).Trim();
                            supply.PartNumber = resultado;
                            if (supply.Description.IndexOf(",") > -1)
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            // Fuser descriptions with "110 v" keep the part number 14 characters
                            // before the last space, ending at the last "(". Continue skips the
                            // capacity and status steps for this supply.
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                posIni -= 14;
                                posFim = supply.Description.LastIndexOf("(");
                                // The part number spans from 14 characters before the last space
                                // up to the last "(". Because of the continue, the separator
                                // cleanup below is skipped too, so commas or semicolons inside it
                                // stay.
                                supply.PartNumber = supply.Description.Substring(posIni, posFim - posIni).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                continue;
                            }
                            posFim = supply.Description.IndexOf("(") - posIni;
                        }

                        // A part number parsed in the no-parenthesis branch is kept. Otherwise it
                        // is taken from the last space up to the first "(".
                        if (supply.PartNumber.Length == 0)
                        {
                            string resultado = supply.Description.Substring(posIni, posFim).Trim();
                            supply.PartNumber = resultado;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                            // Except for the listed drum part numbers, a description containing
                            // "genuine xerox" in any case has that prefix dropped.
                            if (supply.Description.ToLower().IndexOf("108r00723") == -1 && supply.Description.ToLower().IndexOf("108r00724") == -1 && supply.Description.ToLower().IndexOf("108r00725") == -1 && supply.Description.ToLower().IndexOf("108r00727") == -1 && supply.Description.ToLower().IndexOf("108r00676") == -1 && supply.Description.ToLower().IndexOf("109r00754") == -1 && supply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                // The start skips the 13 letters of "genuine xerox" plus one
                                // following character. For example, "Genuine Xerox Drum
                                // (108R00688)" becomes "Drum (108R00688)". The check runs on the
                                // rebuilt description, so the part number in parentheses is what
                                // the exclusion list matches.
                                posIni = supply.Description.ToLower().IndexOf("genuine xerox") + ("genuine xerox".Length + 1);
                                posFim = supply.Description.Length - posIni;
                                supply.Description = supply.Description.Substring(posIni, posFim).Trim();
                            }
                        }
                    }
                    else if (supply.Description.ToLower().IndexOf("sn") > -1)
                    {
                        // Example: "Fuser;SN 12345" gives SerialNumber " 12345", which is not
                        // trimmed, and the description becomes "Fuser;" and then "Fuser " once the
                        // semicolon is replaced. PartNumber is left unchanged in this branch.
                        int posSn = supply.Description.ToLower().IndexOf("sn");
                        // The serial is everything after "sn", and the description is cut there
                        // with semicolons turned into spaces.
                        supply.SerialNumber = supply.Description.Substring(posSn + 2);
                        supply.Description = supply.Description.Substring(0, posSn);
                        supply.Description = supply.Description.Replace(";", " ");
                        // --> Busca part number via verificação de sn
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        // --> Busca part number via verificação de s/n
                        int posSn = supply.Description.ToLower().IndexOf("s/n:crum");
                        // Skips the 9 characters that follow "s/n:crum" in the text.
                        supply.SerialNumber = supply.Description.Substring(posSn + 9);
                        supply.Description = supply.Description.Substring(0, posSn);
                    }
                    else if (supply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int posSn = supply.Description.ToLower().IndexOf("s/n");
                        // The serial keeps its "s/n" prefix, because the substring starts at the
                        // match.
                        supply.SerialNumber = supply.Description.Substring(posSn);
                        supply.Description = supply.Description.Substring(0, posSn);
                    }
                    else if (supply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // Same parsing as the p/n branch, but without the "genuine xerox"
                        // trimming. The description rewrite needs no comma guard, because ", pn"
                        // itself contains a comma.
                        int posIni = supply.Description.LastIndexOf(" ");
                        int posFim = supply.Description.Length;

                        if (supply.Description.IndexOf("(") == -1)
                        {
                            posFim = supply.Description.Length - posIni;
                            string resultado = supply.Description.Substring(posIni, posFim).Trim();
                            supply.PartNumber = resultado;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                        else
                        {
                            if (supply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                posIni -= 14;
                                posFim = supply.Description.LastIndexOf("(");
                                supply.PartNumber = supply.Description.Substring(posIni, posFim - posIni).Trim();
                                supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                                // Skips the capacity table and status calculation for this supply,
                                // as in the p/n branch.
                                continue;
                            }
                            posFim = supply.Description.IndexOf("(") - posIni;
                        }

                        if (supply.PartNumber.Length == 0)
                        {
                            string resultado = supply.Description.Substring(posIni, posFim).Trim();
                            supply.PartNumber = resultado;
                            supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + " (" + supply.PartNumber + ")";
                        }
                    }
                    // XEROX 6400x FIX
                    else if (supply.Description.ToLower().IndexOf("reorder number") > -1 && supply.Description.ToLower().IndexOf("reorder numbers") == -1)
                    {
                        // Unlike the 6400X reader, this branch also rewrites the description, with
                        // no space before "(".
                        supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" ")).Trim();
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                    else if (supply.Description.ToLower().IndexOf("reorder numbers") > -1)
                    {
                        if (supply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // The part number is taken from the last space up to the last comma.
                            // If the last comma comes before the last space, the length is
                            // negative, Substring throws, and the catch empties the part number.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(" "), supply.Description.LastIndexOf(",") - supply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                        }
                        else
                        {
                            // Without "(standard capacity)", only the text after the last comma is
                            // kept, so a list of several numbers yields just the last one.
                            supply.PartNumber = supply.Description.Substring(supply.Description.LastIndexOf(",") + 1).Trim();
                        }
                        supply.Description = supply.Description.Substring(0, supply.Description.IndexOf(",")) + "(" + supply.PartNumber + ")";
                    }
                }
                catch
                {
                    // The catch covers every branch above. A supply whose parsing throws keeps
                    // whatever description it had at that point.
                    supply.PartNumber = string.Empty;
                }
                // Separators left over from the parsing are removed before the capacity lookup.
                supply.PartNumber = supply.PartNumber.Replace(",", "").Replace(";", "");

                // The capacity table is consulted only when a part number was found. Supplies with
                // an empty part number fall through to the model-wide 5020 check.
                if (supply.PartNumber.Length > 0)
                {
                    //CORREÇÃO PARA O WC 6400X
                    if (base.printerDevice.Model.ToLower() != "workcentre 6400x" && supply.Type != SupplyType.TonerCartridge)
                    {
                        //Drum -> 3000
                        switch (supply.PartNumber.ToLower())
                        {
                            // The keys are lowercase because the part number is lowercased in the
                            // switch. Part numbers that are not listed keep the capacity read or
                            // set during the walk, including -2.
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                supply.MaxCapacity = 3000;
                                break;

                            //Drum -> 6000
                            case "108r00672":
                                supply.MaxCapacity = 6000;
                                break;

                            //Drum -> 1000
                            case "108r00688":
                                supply.MaxCapacity = 1000;
                                break;

                            //Drum -> 3400
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                supply.MaxCapacity = 3400;
                                break;

                            //Drum -> 30000
                            case "108r00676":
                                supply.MaxCapacity = 30000;
                                break;

                            //Drum -> 10000
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                supply.MaxCapacity = 10000;
                                break;

                            //Drum -> 19000
                            case "113r00712":
                                supply.MaxCapacity = 19000;
                                break;

                            //Drum -> 200000
                            case "108r00717":
                            case "108r00718":
                                supply.MaxCapacity = 200000;
                                break;

                            //Drum -> 20000
                            case "006r01275":
                                supply.MaxCapacity = 20000;
                                break;

                            //Drum -> 35000
                            case "106r01294":
                                supply.MaxCapacity = 35000;
                                break;

                            //Drum -> 14000
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                                supply.MaxCapacity = 14000;
                                break;

                            //Drum -> 30000
                            case "113r00736":
                                supply.MaxCapacity = 30000;
                                break;

                            //CIANOS 3655
                            //Ciano -> 12000
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                                supply.MaxCapacity = 12000;
                                break;

                            //Ciano -> 18000
                            case "106r01221":
                                supply.MaxCapacity = 18000;
                                break;

                            //Drum -> 100000
                            case "115r00055":
                            case "115r00056":
                                supply.MaxCapacity = 100000;
                                break;

                            // WC 6515
                            //Ciano -> 12000
                            case "106r01316":
                                supply.MaxCapacity = 12000;
                                break;

                            //Ciano -> 14000
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                supply.MaxCapacity = 14000;
                                break;

                            //Drum -> 30000
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                supply.MaxCapacity = 30000;
                                break;

                            //Drum-> 150000
                            case "115r00059":
                                supply.MaxCapacity = 150000;
                                break;
                            //Ciano -> 22000
                            case "106r01368":
                                supply.MaxCapacity = 22000;
                                break;
                            //Transfer Unit ->120000
                            case "108r00815":
                            case "108r00816":
                                supply.MaxCapacity = 120000;
                                break;
                            //FUser(Fixing Unit) - > 600000
                            case "604k62200":
                            case "604k62210":
                                supply.MaxCapacity = 600000;
                                break;

                        }
                    }
                }
                else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
                {
                    // Toner is tested before drum, so a description containing both words gets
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


                //Calcula nivel do suprimento
                if (supply.Unit != 19 && supply.MaxCapacity > 0)
                {
                    // A capacity set by the table above can bring a supply back here even after
                    // the walk had marked it -2. Percent-based supplies (unit 19) never reach
                    // CalcStatusSupply.
                    supply.CalcStatusSupply();
                }
                else if (supply.MaxCapacity == 0 && supply.Level > 100 && supply.Unit == 7)
                {
                    // Capacity 0 means no capacity was reported or found. A raw impression count
                    // over 100 (unit 7) can't be turned into a percentage, so both values are
                    // marked -3.
                    supply.StatusRemain = -3;
                    supply.Level = -3;
                }
                else if (supply.StatusRemain <= 0)
                {
                    // A positive StatusRemain from the walk is kept. Otherwise the level is used
                    // as is, for example unit 19 with level 60 gives 60.
                    supply.StatusRemain = supply.Level;
                }
            }
        }

        /// <summary>
        /// Clear counters are always reported as zero on this model.
        /// </summary>
        public override void LoadCountersList()
        {
            // The base load must run first, because the loop below only edits counters that are
            // already in the list.
            base.LoadCountersList();

            // Every ClearCounters entry is zeroed, including duplicates. Total is not touched, so
            // it keeps the base value.
            foreach (Counter counter in base.printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ClearCounters)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
    }
}
