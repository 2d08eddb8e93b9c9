/*
 * Reads counters and supplies from one printer over SNMP, building on the shared statistics base
 * class. LoadCountersList lets the base load counters, zeroes the mono and color copy-impression
 * values and adds a total read from a vendor OID. LoadSuppliesList walks the supply description
 * column with get-next and reads the matching columns for each row index. It adjusts levels and
 * capacities and adds each supply through Statistic. It then splits stored descriptions into
 * description, part number and serial, fills capacities from a part-number table and sets the
 * remaining status, and last re-reads five fixed rows to overwrite supplies matched by keyword.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

/// <summary>
/// Model-specific statistics reader; every method reads the device held in printerDevice, so the
/// constructor must run before either Load method.
/// </summary>
public class XeroxWorkCentre3655X : XeroxStatistics
{
    /// <summary>
    /// Stores the device that the overridden Load methods query and logs which device is being
    /// read.
    /// </summary>
    public XeroxWorkCentre3655X(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        // The base counters are loaded first so the copy-impression entries exist before the loop
        // below changes them.
        base.LoadCountersList();

        // Every CopyImpressions counter keeps its entry but has its mono and color split set to
        // zero; the copy figure is reported through the separate total counter added next.
        foreach (var cnt in printerDevice.CountersList)
            if (cnt.Type == CounterType.CopyImpressions)
            {
                cnt.Mono = 0;
                cnt.Color = 0;
            }

        // A single total copy-impression counter whose value comes from one vendor-specific OID
        // rather than from the base counter logic.
        var counter = new Counter(CounterType.CopyImpressionsTotal);
        counter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.13.20.14", printerDevice);

        Statistic.AddCounter(printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        // The three-part column prefixes end in a dot so the row index can be appended directly;
        // the description OID has no trailing dot because it is the starting point for the
        // get-next walk.
        var oidDesc = ".1.3.6.1.2.1.43.11.1.1.6.1";       //Description
        var oidMax = ".1.3.6.1.2.1.43.11.1.1.8.1.";       //Max capacity
        var oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";     //Level
        var oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";      //Type
        var oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";      //Unit
        var oidIndex = ".1.3.6.1.2.1.43.12.1.1.4.1.";     //Colorant value
        var oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";//Colorant index
        // Each pass reads one supply row; the loop ends when the walk leaves the description
        // column, when any SNMP or conversion error occurs, or when a row has an empty
        // description.
        while (true)
        {
            var sup = new Supply();
            try
            {
                // oidDesc is passed by ref, and the loop uses its updated value both for the
                // column check below and as the position for the next get-next call.
                sup.Description = SnmpHelper.GetNextResponse(ref oidDesc, printerDevice).ToString();
                // Once the returned OID no longer contains the description column prefix, the walk
                // has passed the last supply row.
                if (!oidDesc.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
                    break;

                if (sup.Description != null)
                {
                    // Replaces characters that arrive mis-encoded in the description with the
                    // intended accented letters.
                    sup.Description = sup.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                    // The row index is the last OID component, e.g. ".1.3.6.1.2.1.43.11.1.1.6.1.3"
                    // gives 3, and the type, colorant, level, unit and capacity columns are then
                    // read at that same index.
                    var id = Convert.ToInt32(oidDesc.Substring(oidDesc.LastIndexOf(".") + 1));

                    sup.ClientControlID = id.ToString();
                    sup.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + id.ToString(), printerDevice);
                    sup.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + id.ToString(), printerDevice);
                    // The colorant table is read at the supply's colorant index rather than at its
                    // row index, and its text is mapped to a color name.
                    sup.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(oidIndex+
                        sup.ColorantIndex.ToString(), printerDevice).ToString());
                    sup.Level = SnmpHelper.GetResponseInt32(oidLevel + id.ToString(), printerDevice);
                    sup.Unit = SnmpHelper.GetResponseInt32(oidUnit + id.ToString(), printerDevice);

                    sup.MaxCapacity = SnmpHelper.GetResponseInt32(oidMax + id.ToString(), printerDevice);

                    try
                    {
                        // A negative level other than -3 is replaced by a value from a vendor OID,
                        // which also becomes the remaining status.
                        if (sup.Level < 0 && sup.Level != -3)
                        {
                            sup.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                            sup.StatusRemain = sup.Level;
                        }

                        // These checks run after any replacement above, so they see the replaced
                        // level; a level over 100 with no positive capacity is marked -3.
                        if (sup.Level > 100 && sup.MaxCapacity <= 0)
                        {
                            sup.Level = -3;
                            sup.StatusRemain = -3;
                        }

                        if (sup.Level > 100 && sup.MaxCapacity > 100)
                        {
                            // Converts a raw level into a percentage of capacity, e.g. level 250
                            // and capacity 500 give 250 / 500 * 100 = 50, after which the capacity
                            // is set to -2.
                            sup.StatusRemain = Convert.ToInt32(((double)sup.Level / sup.MaxCapacity) * 100);
                            sup.MaxCapacity = -2;
                        }

                        // Supplies whose unit code is 19 always get capacity -2, overriding
                        // whatever the column returned.
                        if (sup.Unit == 19)
                            sup.MaxCapacity = -2;
                    }
                    catch
                    {
                        // Only a failure in the adjustments above lands here; the supply is still
                        // added with level -999.
                        sup.Level = -999;
                    }
                }
            }
            catch
            {
                // Any failure while reading the row stops the whole walk, and the partly read
                // supply is not added.
                break;
            }

            if (sup.Description.Length == 0)//Acabou a lista
                break;
            Statistic.AddSupply(printerDevice, sup);
        }

        #region DESCRIPTION
        // Second pass over the stored supplies. The branch order matters: a description containing
        // "p/n" never reaches the serial-number branches, and the "s/n" branches run only when the
        // text does not contain "sn".
        foreach (var oSuppply in printerDevice.SuppliesList)
        {
            try
            {
                if (oSuppply.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // The part number is taken from the last space onward; for "Drum, P/N ABC123"
                    // it is "ABC123" and the description becomes "Drum (ABC123)".
                    var startIndex = oSuppply.Description.LastIndexOf(" ");
                    var length = oSuppply.Description.Length;
                    if (oSuppply.Description.IndexOf("(") == -1)
                    {
                        length = oSuppply.Description.Length - startIndex;
                        var pn = oSuppply.Description.Substring(startIndex, length).Trim();
                        oSuppply.PartNumber = pn;
                        if (oSuppply.Description.IndexOf(",") > -1)
                            oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + " (" +
                                                   oSuppply.PartNumber + ")";
                    }
                    else
                    {
                        if (oSuppply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            // For descriptions with a parenthesis and "110 v", the part number
                            // starts 14 characters before the last space and ends at the last "(".
                            startIndex = startIndex - 14;
                            length = oSuppply.Description.LastIndexOf("(");
                            oSuppply.PartNumber = oSuppply.Description.Substring(startIndex, length - startIndex).Trim();
                            oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + " (" +
                                               oSuppply.PartNumber + ")";
                            // continue skips the comma cleanup, capacity table and status
                            // calculation below for this supply.
                            continue;
                        }
                        else
                        {
                            // The part number ends at the first "(", and it is taken in the block
                            // below because PartNumber is still empty on this path.
                            length = oSuppply.Description.IndexOf("(") - startIndex;
                        }
                    }

                    // This runs only when the branches above left PartNumber empty, which is the
                    // parenthesis path without "110 v".
                    if (oSuppply.PartNumber.Length == 0)
                    {
                        var pn = oSuppply.Description.Substring(startIndex, length).Trim();
                        oSuppply.PartNumber = pn;
                        oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + " (" +
                                               oSuppply.PartNumber + ")";

                        // Unless the description has one of the listed part numbers, text up to
                        // and including the checked vendor phrase plus the next character is
                        // removed, e.g. a phrase starting at index 0 with length 13 leaves text
                        // from index 14.
                        if (oSuppply.Description.ToLower().IndexOf("108r00723") == -1 &&
                            oSuppply.Description.ToLower().IndexOf("108r00724") == -1 &&
                            oSuppply.Description.ToLower().IndexOf("108r00725") == -1 &&
                            oSuppply.Description.ToLower().IndexOf("108r00727") == -1 &&
                            oSuppply.Description.ToLower().IndexOf("108r00676") == -1 &&
                            oSuppply.Description.ToLower().IndexOf("109r00754") == -1
                            && oSuppply.Description.ToLower().IndexOf("genuine xerox") > -1)
                        {
                            startIndex = oSuppply.Description.ToLower().IndexOf("genuine xerox") + ("genuine xerox".Length + 1);
                            length = oSuppply.Description.Length - startIndex;
                            oSuppply.Description = oSuppply.Description.Substring(startIndex, length).Trim();
                        }
                    }
                }
                else if (oSuppply.Description.ToLower().IndexOf("sn") > -1)
                {
                    var startIndex = oSuppply.Description.ToLower().IndexOf("sn");
                    // Everything after "sn" becomes the serial and everything before it the
                    // description, with semicolons turned into spaces.
                    oSuppply.SerialNumber = oSuppply.Description.Substring(startIndex + 2);
                    oSuppply.Description = oSuppply.Description.Substring(0, startIndex);
                    oSuppply.Description = oSuppply.Description.Replace(";", " ");
                }
                else if (oSuppply.Description.ToLower().IndexOf("s/n:crum") > -1)
                {
                    var startIndex = oSuppply.Description.ToLower().IndexOf("s/n:crum");
                    // Skips the 8 characters of "s/n:crum" plus one more before taking the serial.
                    oSuppply.SerialNumber = oSuppply.Description.Substring(startIndex + 9);
                    oSuppply.Description = oSuppply.Description.Substring(0, startIndex);
                }
                else if (oSuppply.Description.ToLower().IndexOf("s/n") > -1)
                {
                    var startIndex = oSuppply.Description.ToLower().IndexOf("s/n");
                    // Unlike the branches above, this serial keeps the "s/n" text because the
                    // substring starts at the match itself.
                    oSuppply.SerialNumber = oSuppply.Description.Substring(startIndex);
                    oSuppply.Description = oSuppply.Description.Substring(0, startIndex);
                }
                else if (oSuppply.Description.ToLower().IndexOf(", pn") > -1)
                {
                    // Same part-number rules as the "p/n" branch, but the description is always
                    // rebuilt as the text before the first comma plus the part number in
                    // parentheses.
                    var startIndex = oSuppply.Description.LastIndexOf(" ");
                    var length = oSuppply.Description.Length;
                    if (oSuppply.Description.IndexOf("(") == -1)
                    {
                        length = oSuppply.Description.Length - startIndex;
                        var pn = oSuppply.Description.Substring(startIndex, length).Trim();
                        oSuppply.PartNumber = pn;
                        oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + " (" +
                                               oSuppply.PartNumber + ")";
                    }
                    else
                    {
                        if (oSuppply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            startIndex = startIndex - 14;
                            length = oSuppply.Description.LastIndexOf("(");
                            oSuppply.PartNumber = oSuppply.Description.Substring(startIndex, length - startIndex).Trim();
                            oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + " (" +
                                               oSuppply.PartNumber + ")";
                            continue;
                        }
                        else
                        {
                            length = oSuppply.Description.IndexOf("(") - startIndex;
                            oSuppply.PartNumber = oSuppply.Description.Substring(startIndex, length).Trim();
                            oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + " (" +
                                               oSuppply.PartNumber + ")";
                        }
                    }
                }
                else if (oSuppply.Description.ToLower().IndexOf("reorder number") > -1 &&
                         oSuppply.Description.ToLower().IndexOf("reorder numbers") == -1)
                {
                    // A single reorder number is the last word; the rebuilt description has no
                    // space before the parenthesis.
                    oSuppply.PartNumber = oSuppply.Description.Substring(oSuppply.Description.LastIndexOf(" ")).Trim();
                    oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + "(" +
                                           oSuppply.PartNumber + ")";
                }
                else if (oSuppply.Description.ToLower().IndexOf("reorder numbers") > -1)
                {
                    // With "(standard capacity)" the part number lies between the last space and
                    // the last comma; otherwise it is everything after the last comma.
                    if (oSuppply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        oSuppply.PartNumber = oSuppply.Description.Substring(oSuppply.Description.LastIndexOf(" "),
                            oSuppply.Description.LastIndexOf(",") - oSuppply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                    else
                        oSuppply.PartNumber = oSuppply.Description.Substring(oSuppply.Description.LastIndexOf(",") + 1).Trim();

                    oSuppply.Description = oSuppply.Description.Substring(0, oSuppply.Description.IndexOf(",")) + "(" +
                                           oSuppply.PartNumber + ")";
                }
            }
            catch
            {
                // Any index or substring error in the parsing above leaves the supply without a
                // part number, but the description changes made before the error stay.
                oSuppply.PartNumber = string.Empty;
            }

            // Removes commas and semicolons so the part number can match the lowercase keys in the
            // table below.
            oSuppply.PartNumber = oSuppply.PartNumber.Replace(",", "").Replace(";", "");

            if (oSuppply.PartNumber.Length > 0)
            {
                // The capacity table is used only when the model is not the one excluded here and
                // the supply is not toner; unmatched part numbers keep their current capacity.
                if (printerDevice.Model.ToLower() != "workcentre 6400x" && oSuppply.Type != SupplyType.Toner)
                {
                    switch (oSuppply.PartNumber.ToLower())
                    {
                        case "108r00668":
                        case "108r00669":
                        case "108r00670":
                        case "108r00671":
                            oSuppply.MaxCapacity = 3000;
                            break;
                        case "108r00672":
                            oSuppply.MaxCapacity = 6000;
                            break;
                        case "108r00688":
                            oSuppply.MaxCapacity = 1000;
                            break;
                        case "108r00723":
                        case "108r00724":
                        case "108r00725":
                        case "108r00727":
                            oSuppply.MaxCapacity = 3400;
                            break;
                        case "113r00711":
                        case "108r00796":
                        case "108r00675":
                            oSuppply.MaxCapacity = 10000;
                            break;
                        case "113r00712":
                            oSuppply.MaxCapacity = 19000;
                            break;
                        case "108r00717":
                        case "108r00718":
                            oSuppply.MaxCapacity = 200000;
                            break;
                        case "006r01275":
                            oSuppply.MaxCapacity = 20000;
                            break;
                        case "106r01294":
                            oSuppply.MaxCapacity = 35000;
                            break;
                        case "108r00746":
                        case "108r00747":
                        case "108r00748":
                        case "108r00749":
                        case "106r01317":
                        case "106r01318":
                        case "106r01319":
                            oSuppply.MaxCapacity = 14000;
                            break;
                        case "113r00736":
                        case "108r00676":
                        case "108r00774":
                        case "108r00775":
                        case "108r00776":
                        case "108r00777":
                            oSuppply.MaxCapacity = 30000;
                            break;
                        case "106r01218":
                        case "106r01219":
                        case "106r01220":
                        case "106r01316":
                            oSuppply.MaxCapacity = 12000;
                            break;
                        case "106r01221":
                            oSuppply.MaxCapacity = 18000;
                            break;
                        case "115r00055":
                        case "115r00056":
                            oSuppply.MaxCapacity = 100000;
                            break;
                        case "115r00059":
                            oSuppply.MaxCapacity = 150000;
                            break;
                        case "106r01368":
                            oSuppply.MaxCapacity = 22000;
                            break;
                        case "108r00815":
                        case "108r00816":
                            oSuppply.MaxCapacity = 120000;
                            break;
                        case "604k62200":
                        case "604k62210":
                            oSuppply.MaxCapacity = 600000;
                            break;
                    }
                }
            }
            else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
            {
                // Without a part number, this model check gives fixed capacities by keyword, with
                // "toner" tested before "drum".
                if (oSuppply.Description.ToLower().Contains("toner"))
                    oSuppply.MaxCapacity = 12000;
                else if (oSuppply.Description.ToLower().Contains("drum"))
                    oSuppply.MaxCapacity = 22000;
            }

            // Status comes from CalcStatusSupply only with a positive capacity and a unit code
            // other than 19; unit 7 with capacity 0 and level over 100 is marked -3, and otherwise
            // a non-positive status falls back to the raw level.
            if (oSuppply.Unit != 19 && oSuppply.MaxCapacity > 0)
                oSuppply.CalcStatusSupply();
            else if (oSuppply.MaxCapacity == 0 && oSuppply.Level > 100 && oSuppply.Unit == 7)
            {
                oSuppply.StatusRemain = -3;
                oSuppply.Level = -3;
            }
            else if (oSuppply.StatusRemain <= 0)
                oSuppply.StatusRemain = oSuppply.Level;
        }
        #endregion

        // Each lookup matches the first supply whose already-rewritten description contains the
        // keyword, then overwrites its properties from the raw description at a fixed row index.
        var blackSupply = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("black"));
        var snmpResponseBlack = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
        // Find returns null when no description matches, and LoadSupplyProperties then skips
        // the null supply.
        LoadSupplyProperties(blackSupply, snmpResponseBlack);

        // Row 2 of the description column is paired with the first supply containing "drum".
        var drumSupply = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("drum"));
        var snmpResponseDrum = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
        LoadSupplyProperties(drumSupply, snmpResponseDrum);

        // Row 3 is paired with the first supply containing "fuser".
        var fuserSupply = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("fuser"));
        var snmpResponseFuser = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
        LoadSupplyProperties(fuserSupply, snmpResponseFuser);

        // Row 4 is paired with the first supply containing "bias".
        var biasSupply = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("bias"));
        var snmpResponseBias = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
        LoadSupplyProperties(biasSupply, snmpResponseBias);

        // Row 5 is paired with the first supply containing "maintenance".
        var maintenanceSupply = printerDevice.SuppliesList.Find(x => x.Description.ToLower().Contains("maintenance"));
        var snmpResponseMaintenance = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
        LoadSupplyProperties(maintenanceSupply, snmpResponseMaintenance);
    }

    /// <summary>
    /// Maps colorant text to a fixed color name by case-insensitive substring match, including
    /// Spanish and Portuguese names; the first match in the order shown wins, and text matching
    /// none gives "NoApply".
    /// </summary>
    private string GetColorantValue(string lexColorValue)
    {
        if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
            return "Black";
        if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
            return "Cyan";
        if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            return "Magenta";
        if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
            return "Yellow";
        if (lexColorValue.ToLower().IndexOf("white") > -1)
            return "White";
        if (lexColorValue.ToLower().IndexOf("red") > -1)
            return "Red";
        if (lexColorValue.ToLower().IndexOf("green") > -1)
            return "Green";
        if (lexColorValue.ToLower().IndexOf("blue") > -1)
            return "Blue";
        return "NoApply";
    }
    
    /// <summary>
    /// Expects "description, PN part; SN serial"; text without a comma is skipped.
    /// </summary>
    private void LoadSupplyProperties(Supply sup, string str)
    {
        // When this returns early, the supply keeps the values set during the earlier parsing.
        if (sup == null)
            return;
        // Only the first two comma-separated parts are used, e.g. "Black Toner, PN ABC; SN XYZ"
        // gives description "Black Toner", part number "ABC" and serial "XYZ"; further parts are
        // ignored.
        var str2 = str.Split(',');
        if (str2.Length < 2)
            return;
        sup.Description = str2[0];
        sup.PartNumber = str2[1].Split(';')[0].Replace("PN", string.Empty).Trim();

        // The serial is set only when a semicolon follows the part number; otherwise the existing
        // serial stays.
        if (str2[1].IndexOf(';') > -1)
            sup.SerialNumber = str2[1].Split(';')[1].Replace("SN", string.Empty).Trim();

        // A part number still holding the "Reorder Number" label is re-read from the same text
        // with that label removed instead of "PN".
        if (sup.PartNumber.ToLower().Contains("reorder number"))
            sup.PartNumber = str2[1].Split(';')[0].Replace("Reorder Number", string.Empty).Trim();

        // The literal value "unknown" is cleared for both serial and part number, in any letter
        // case.
        if (sup.SerialNumber.ToLower().Equals("unknown"))
            sup.SerialNumber = string.Empty;

        if (sup.PartNumber.ToLower().Equals("unknown"))
            sup.PartNumber = string.Empty;
    }
}
