/*
 * Collects supply and counter data for one printer over SNMP and reshapes it for the monitor, with
 * every method working on the inherited printerDevice field set by the constructor.
 * LoadSuppliesList runs in two passes. The first walks the supply description column, reads type,
 * colorant, level, unit and capacity for each index, and hands each supply to Statistic.AddSupply.
 * The second works over printerDevice.SuppliesList: it splits descriptions into part or serial
 * numbers, sets capacities from a part-number table and settles the remaining value.
 * LoadCountersList runs the base logic and then zeroes one tray counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCentre7120: XeroxStatistics
{
    public XeroxWorkCentre7120(PrinterDevice printerDevice)
    {
        // Every method below reads this field. The log line dereferences it at once, so a null
        // device throws here.
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    /// <summary>
    /// Walks the supplies description column with GET-NEXT until the returned OID leaves that
    /// column. Then, in a second pass, it parses part numbers, fills in known capacities and works
    /// out the remaining percentage for each supply in printerDevice.SuppliesList.
    /// </summary>
    public override void LoadSuppliesList()
    {        
        // This is the only prefix without a trailing dot, because it is the walk cursor.
        // GetNextResponse takes it by ref and replaces it with the OID of each answer. The other
        // prefixes end in a dot so the supply index can be appended directly: xlSupplyLevel + "3"
        // gives ".1.3.6.1.2.1.43.11.1.1.9.1.3".
        string xlSupplyDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";
        string xlSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        string xlSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        string xlSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        string xlSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        // Unlike the other columns, this one is indexed by the colorant index read from the
        // supply, not by the supply index itself.
        string xlColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        string xlColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

        // The loop ends when the cursor leaves the description column, when any call in the outer
        // try throws, or when a description comes back empty.
        while (true)
        {
            Supply xoSupply = new();

            try
            {
                // Any failure in this read or in the per-index reads below ends the whole walk,
                // because the outer catch breaks. The supply being built is then never added.
                xoSupply.Description = SnmpHelper.GetNextResponse(ref xlSupplyDescription, printerDevice).ToString();

                // Once the walk passes the last row, GET-NEXT returns an OID from the next column.
                // The check stops there, before that value is treated as a supply.
                if (!xlSupplyDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) { break; }

                if (xoSupply.Description != null)
                {
                    xoSupply.Description = xoSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                    // The supply index is the last arc of the returned OID:
                    // ".1.3.6.1.2.1.43.11.1.1.6.1.4" yields 4. It is kept as ClientControlID and
                    // appended to every per-supply prefix.
                    int xnId = Convert.ToInt32(xlSupplyDescription.Substring(xlSupplyDescription.LastIndexOf(".") + 1));

                    xoSupply.ClientControlID = xnId.ToString();
                    xoSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(xlSupplyType + xnId.ToString(), printerDevice);
                    xoSupply.ColorantIndex = SnmpHelper.GetResponseInt32(xlColorantIndex + xnId.ToString(), printerDevice);
                    // The raw colorant string is reduced to one of the fixed labels returned by
                    // GetColorantValue.
                    xoSupply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(xlColorantValue + xoSupply.ColorantIndex.ToString(), printerDevice).ToString());
                    xoSupply.Level = SnmpHelper.GetResponseInt32(xlSupplyLevel + xnId.ToString(), printerDevice);
                    xoSupply.Unit = SnmpHelper.GetResponseInt32(xlSupplyUnit + xnId.ToString(), printerDevice);
                    xoSupply.MaxCapacity = SnmpHelper.GetResponseInt32(xlSupplyMaxCapacity + xnId.ToString(), printerDevice);
                    try
                    {
                        // A negative level other than -3 is replaced by one scalar OID that does
                        // not depend on the index. Every such supply gets the same value, used
                        // both as Level and as StatusRemain.
                        if (xoSupply.Level < 0 && xoSupply.Level != -3)
                        {
                            xoSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                            xoSupply.StatusRemain = xoSupply.Level;
                        }
                        // A level above 100 with no positive capacity cannot be turned into a
                        // percentage, so both fields are set to -3.
                        if (xoSupply.Level > 100 && xoSupply.MaxCapacity <= 0)
                        {
                            xoSupply.Level = -3;
                            xoSupply.StatusRemain = -3;
                        }
                        // The cast to double avoids integer division. Level 1500 and MaxCapacity
                        // 6000 give 1500/6000*100 = 25. A level above 100 with a capacity between
                        // 1 and 100 matches neither branch and is left as read.
                        if (xoSupply.Level > 100 && xoSupply.MaxCapacity > 100)
                        {
                            xoSupply.StatusRemain = (Convert.ToInt32((double)xoSupply.Level / xoSupply.MaxCapacity * 100));
                        }
                        // Unit 19 and substrate supplies get capacity -2. That keeps them out of
                        // the CalcStatusSupply branch at the end unless a later step sets a
                        // positive capacity. Unit 19 alone excludes them outright.
                        if (xoSupply.Unit == 19)
                        {
                            xoSupply.MaxCapacity = -2;
                        }
                        if (xoSupply.Type == SupplyType.SubstrateAmount)
                        {
                            xoSupply.MaxCapacity = -2;
                        }
                    }
                    catch
                    {
                        // A failure in these adjustments does not drop the supply: it is still
                        // added, with level -999.
                        xoSupply.Level = -999;
                    }

                }

            }
            catch
            {
                break;
            }

            // An empty description ends collection at that row, so later rows are not read.
            if (xoSupply.Description.Length == 0) { break; }

            Statistic.AddSupply(printerDevice, xoSupply);

        }

        // The branch is chosen by the first marker found in the lowercased description, checked in
        // this order: "p/n", "sn", "s/n:crum", "s/n", ", pn", "reorder number", "reorder numbers".
        // "s/n:crum" is tested before "s/n" because it contains it.
        foreach (Supply lxSupply in printerDevice.SuppliesList)
        {
            // If any Substring or index step throws, the catch clears PartNumber and the capacity
            // and status steps still run. The description may already be partly rewritten by then.
            try
            {
                if (lxSupply.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // Without a parenthesis, the part number is the last word. "Toner, P/N
                    // 106R01218" gives "106R01218", and because it has a comma the description
                    // becomes "Toner (106R01218)".
                    int xlStart = lxSupply.Description.LastIndexOf(" ");
                    int xlSize = lxSupply.Description.Length;

                    if (lxSupply.Description.IndexOf("(") == -1)
                    {
                        xlSize = lxSupply.Description.Length - xlStart;

                        string lPN = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        lxSupply.PartNumber = lPN;
                        if (lxSupply.Description.IndexOf(",") > -1)
                            lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";
                    }
                    else
                    {
                        if (lxSupply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            // Here the part number runs from 14 characters before the last space
                            // up to the last "(". If the last space is fewer than 14 characters
                            // from the start, Substring throws and the part number is cleared.
                            xlStart = xlStart - 14;
                            xlSize = lxSupply.Description.LastIndexOf("(");
                            lxSupply.PartNumber = lxSupply.Description.Substring(xlStart, xlSize - xlStart).Trim();
                            lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";                            
                            // continue, as in the ", pn" branch below, so only this supply skips
                            // the capacity lookup.
                            continue;
                        }
                        else
                        {                            
                            // The size is the distance from the last space to the first "(". If
                            // the "(" comes before that space, the size is negative, Substring
                            // throws and the catch clears the part number.
                            xlSize = lxSupply.Description.IndexOf("(") - xlStart;
                        }
                    }

                    // The parenthesis case always reaches this block, since PartNumber was not set
                    // there. The no-parenthesis case reaches it only if the trimmed last word was
                    // empty.
                    if (lxSupply.PartNumber.Length == 0)
                    {
                        string lPN = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        lxSupply.PartNumber = lPN;
                        // A description without a comma makes IndexOf return -1, so Substring(0,
                        // -1) throws and the part number is cleared.
                        lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";

                        // Unless one of the listed part numbers appears, the description is
                        // shortened to the text after "genuine xerox", found in any case.
                        if (    lxSupply.Description.ToLower().IndexOf("108r00723") == -1 
                            &&  lxSupply.Description.ToLower().IndexOf("108r00724") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("108r00725") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("108r00727") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("108r00676") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("109r00754") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("genuine xerox") > -1)
                        {
                            // The + 1 also skips the character after the phrase. The text taken is
                            // the already rebuilt "text (part number)" form, starting after
                            // "genuine xerox".
                            xlStart = lxSupply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                            xlSize = lxSupply.Description.Length - xlStart;
                            lxSupply.Description = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        }
                    }
                }
                else if (lxSupply.Description.ToLower().IndexOf("sn") > -1)
                {
                    // The serial is the text after the first "sn". The description keeps the text
                    // before it, with semicolons turned into spaces: "Drum;SN1234" gives serial
                    // "1234" and description "Drum ".
                    int lnStart = lxSupply.Description.ToLower().IndexOf("sn");
                    lxSupply.SerialNumber = lxSupply.Description.Substring(lnStart + 2);
                    lxSupply.Description = lxSupply.Description.Substring(0, lnStart);
                    lxSupply.Description = lxSupply.Description.Replace(";", " ");
                }
                else if (lxSupply.Description.ToLower().IndexOf("s/n:crum") > -1)
                {
                    // The + 9 skips the eight characters of "s/n:crum" plus one more: "Toner
                    // S/N:CRUM-ABC" gives serial "ABC".
                    int lnStart = lxSupply.Description.ToLower().IndexOf("s/n:crum");
                    lxSupply.SerialNumber = lxSupply.Description.Substring(lnStart + 9);
                    lxSupply.Description = lxSupply.Description.Substring(0, lnStart);
                }
                else if (lxSupply.Description.ToLower().IndexOf("s/n") > -1)
                {
                    int lnStart = lxSupply.Description.ToLower().IndexOf("s/n");
                    // Unlike the two branches above, the serial here starts at the marker itself,
                    // so it keeps "s/n".
                    lxSupply.SerialNumber = lxSupply.Description.Substring(lnStart);
                    lxSupply.Description = lxSupply.Description.Substring(0, lnStart);
                }
                else if (lxSupply.Description.ToLower().IndexOf(", pn") > -1)
                {
                    // This mirrors the "p/n" branch. In the parenthesis case it sets the part
                    // number directly and always rebuilds the description, with no "genuine xerox"
                    // shortening.
                    int xlStart = lxSupply.Description.LastIndexOf(" ");
                    int xlSize = lxSupply.Description.Length;

                    if (lxSupply.Description.IndexOf("(") == -1)
                    {
                        xlSize = lxSupply.Description.Length - xlStart;

                        string lPN = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        lxSupply.PartNumber = lPN;
                        lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";
                    }
                    else
                    {
                        if (lxSupply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            xlStart = xlStart - 14;
                            xlSize = lxSupply.Description.LastIndexOf("(");
                            lxSupply.PartNumber = lxSupply.Description.Substring(xlStart, xlSize - xlStart).Trim();
                            lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";                            
                            continue;
                        }
                        else
                        {
                            xlSize = lxSupply.Description.IndexOf("(") - xlStart;
                            lxSupply.PartNumber = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                            lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";
                        }
                    }
                }
                else if (lxSupply.Description.ToLower().IndexOf("reorder number") > -1 && lxSupply.Description.ToLower().IndexOf("reorder numbers") == -1)
                {
                    // The part number is the last word, and the rebuilt description has no space
                    // before the parenthesis, unlike the other branches.
                    lxSupply.PartNumber = lxSupply.Description.Substring(lxSupply.Description.LastIndexOf(" "), lxSupply.Description.Length - lxSupply.Description.LastIndexOf(" ")).Trim();
                    lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + "(" + lxSupply.PartNumber + ")";
                }
                else if (lxSupply.Description.ToLower().IndexOf("reorder numbers") > -1)
                {
                    if (lxSupply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                    {
                        // With "(standard capacity)", the part number is the text between the last
                        // space and the last comma. If the last comma comes before the last space,
                        // the length is negative and the catch clears it.
                        lxSupply.PartNumber = lxSupply.Description.Substring(lxSupply.Description.LastIndexOf(" "), lxSupply.Description.LastIndexOf(",") - lxSupply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                    }
                    else
                    {
                        lxSupply.PartNumber = lxSupply.Description.Substring(lxSupply.Description.LastIndexOf(",") + 1).Trim();
                    }
                    lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + "(" + lxSupply.PartNumber + ")";
                }
            }
            catch
            {
                lxSupply.PartNumber = string.Empty;
            }

            // This runs after the catch too. A supply that matched no branch keeps whatever
            // PartNumber it already had.
            lxSupply.PartNumber = lxSupply.PartNumber.Replace(",", "");
            lxSupply.PartNumber = lxSupply.PartNumber.Replace(";", "");

            if (lxSupply.PartNumber.Length > 0)
            {
                // The table is skipped for model "workcentre 6400x" (compared case-insensitively)
                // and for substrate supplies. Part numbers not listed keep the capacity read from
                // the device.
                if (printerDevice.Model.ToLower() != "workcentre 6400x" && (SupplyType)lxSupply.Type != SupplyType.SubstrateAmount)
                {
                    // Matching is on the lowercased part number, so "106R01218" hits "106r01218"
                    // and gets 12000.
                    switch (lxSupply.PartNumber.ToLower())
                    {
                        case "108r00668":
                        case "108r00669":
                        case "108r00670":
                        case "108r00671":
                            lxSupply.MaxCapacity = 3000;
                            break;
                        case "108r00672":
                            lxSupply.MaxCapacity = 6000;
                            break;
						case "108r00688":
                            lxSupply.MaxCapacity = 1000;
                            break;
						case "108r00723":
                        case "108r00724":
                        case "108r00725":
                        case "108r00727":
                            lxSupply.MaxCapacity = 3400;
                            break;
						case "113r00711":
                        case "108r00796":
						case "108r00675":
							lxSupply.MaxCapacity = 10000;
                            break;
                        case "113r00712":
                            lxSupply.MaxCapacity = 19000;
                            break;
					    case "108r00717":
                        case "108r00718":
                            lxSupply.MaxCapacity = 200000;
                            break;
                        case "006r01275":
                            lxSupply.MaxCapacity = 20000;
                            break;
                        case "106r01294":
                            lxSupply.MaxCapacity = 35000;
                            break;
                        case "108r00746":
                        case "108r00747":
                        case "108r00748":
                        case "108r00749":
                        case "106r01317":
                        case "106r01318":
                        case "106r01319":
                            lxSupply.MaxCapacity = 14000;
                            break;
                        case "113r00736":
                        case "108r00676":
                        case "108r00774":
                        case "108r00775":
                        case "108r00776":
                        case "108r00777":
                            lxSupply.MaxCapacity = 30000;
                            break;
                        case "106r01218":
                        case "106r01219":
                        case "106r01220":
                        case "106r01316":
                            lxSupply.MaxCapacity = 12000;
                            break;
                        case "106r01221":
                            lxSupply.MaxCapacity = 18000;
                            break;
						case "115r00055":
						case "115r00056":
							lxSupply.MaxCapacity = 100000;
							break;
						case "115r00059":
							lxSupply.MaxCapacity = 150000;
							break;
						case "106r01368":
                            lxSupply.MaxCapacity = 22000;
                            break;
						case "108r00815":
						case "108r00816":
                            lxSupply.MaxCapacity = 120000;
                            break;
                        case "604k62200":
						case "604k62210":
                            lxSupply.MaxCapacity= 600000;
                            break;
                    }
                }
            }
            else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
            {
                if (lxSupply.Description.ToLower().Contains("toner"))
                {
                    lxSupply.MaxCapacity = 12000;
                }
                else if (lxSupply.Description.ToLower().Contains("drum"))
                {
                    lxSupply.MaxCapacity = 22000;
                }
            }

            // A positive capacity with a unit other than 19 goes to CalcStatusSupply. A zero
            // capacity with a level above 100 and unit 7 is marked -3. Otherwise a non-positive
            // StatusRemain copies Level: capacity -2 with level 40 ends with StatusRemain 40.
            if (lxSupply.Unit != 19 && lxSupply.MaxCapacity > 0)
            {
                lxSupply.CalcStatusSupply();
            }
            else if (lxSupply.MaxCapacity == 0 && lxSupply.Level > 100 && lxSupply.Unit == 7)
            {
                lxSupply.StatusRemain = -3;
                lxSupply.Level = -3;
            }
            else if (lxSupply.StatusRemain <= 0)
            {
                lxSupply.StatusRemain = lxSupply.Level;
            }
        }
    }

    /// <summary>
    /// The checks run in a fixed order and the first substring match wins, so a value containing
    /// both "black" and "cyan" returns "Black". Anything unmatched returns "NoApply".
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

    public override void LoadCountersList()
    {
        // Runs the base counter logic first. The loop below then adjusts entries in
        // printerDevice.CountersList.
        base.LoadCountersList();

        // Only the first OutputTray1 counter is zeroed: the method returns there, so any later
        // OutputTray1 entries keep their values.
        foreach (Counter lxCounter in printerDevice.CountersList)
        {
            if (lxCounter.Type == CounterType.OutputTray1)
            {
                lxCounter.Mono = 0;
                lxCounter.Color = 0;
                return;
            }
        }
    }
}
