/*
 * Reads supplies and counters for one printer over SNMP and stores them on the PrinterDevice
 * passed to the constructor. LoadSuppliesList first walks the supply description column with
 * get-next, reading type, colorant, level, unit and capacity for each row and passing it to
 * AddSupply. A second pass parses part and serial numbers out of each description, applies known
 * capacities by part number and sets the remaining status. A last loop then sets MaxCapacity to -2
 * on every supply. LoadCountersList lets the base reader fill the counters and then zeroes the
 * mono and colour split of the first total counter.
 */
#region

using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using HtmlAgilityPack;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

#endregion

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

/// <summary>
/// Reader for the WorkCentre 7556. Same supply logic as the 7535, except that every supply's
/// MaxCapacity ends as -2.
/// </summary>
public class XeroxWorkCentre7556 : XeroxStatistics
{
    /// <summary>
    /// Both load methods use the printerDevice stored here, so the constructor must run first. The
    /// debug line records manufacturer, model and resolved address before any reading starts.
    /// </summary>
    public XeroxWorkCentre7556(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug(
            $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #region Supplies

    /// <summary>
    /// Same two-pass walk as the 7535 reader. The unit 19 override runs inside the try, after the
    /// level handling.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Starts at the column root with no row index, so the first get-next returns the first row
        // that exists. GetNextResponse writes the answered OID back through ref, and that is how
        // each later get-next moves one row forward.
        var lstrSupplyDescOID = ".1.3.6.1.2.1.43.11.1.1.6.1";
        // These OIDs end with a dot so the supply index can be appended.
        var lstrSupplyMaxLevelOID = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        var lstrSupplyLevelOID = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        var lstrSupplyTypeOID = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        var lstrSupplyUnitOID = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        var lstrSupplyColorantOID = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        var lstrSupplyColorantIndexOID = ".1.3.6.1.2.1.43.11.1.1.3.1.";

        // Each pass reads one row. The loop leaves through the column check, through an exception
        // in the outer read, or through an empty description.
        while (true)
        {
            // A new Supply is made for each row. When a read fails partway, the outer catch breaks
            // before AddSupply, so the partial row is not added.
            var lobjSupply = new Supply();
            try
            {
                // Calling ToString on a null reply throws, and the outer catch then ends the walk.
                lobjSupply.Description = SnmpHelper.GetNextResponse(ref lstrSupplyDescOID, printerDevice).ToString();
                // Stops the walk once get-next leaves the supply description column.
                if (!lstrSupplyDescOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;

                if (lobjSupply.Description != null)
                {
                    // The mapping runs before the second pass, so the marker searches there see ç
                    // and ã. A literal "?" in a description also turns into ç.
                    lobjSupply.Description = lobjSupply.Description
                        .Replace("?", "ç")
                        .Replace("‡", "ç")
                        .Replace("Æ", "ã")
                        ;

                    // The last OID arc is the supply index. For example,
                    // ".1.3.6.1.2.1.43.11.1.1.6.1.2" gives 2.
                    var lintSupplyId = Convert.ToInt32(
                        lstrSupplyDescOID.Substring(lstrSupplyDescOID.LastIndexOf(".") + 1));

                    lobjSupply.ClientControlID = lintSupplyId.ToString();
                    // The raw integer is cast straight to SupplyType. The second pass compares it
                    // with SupplyType.otherSupply to skip the capacity table.
                    lobjSupply.Type =
                        (SupplyType)SnmpHelper.GetResponseInt32(lstrSupplyTypeOID + lintSupplyId, printerDevice);
                    // The colorant index is read before the name because the colorant table is
                    // keyed by this index, not by the supply index. For example, supply 4 with
                    // colorant index 2 reads its name from ".1.3.6.1.2.1.43.12.1.1.4.1.2".
                    lobjSupply.ColorantIndex =
                        SnmpHelper.GetResponseInt32(lstrSupplyColorantIndexOID + lintSupplyId, printerDevice);
                    lobjSupply.ColorantValue = GetColorantValue(
                        SnmpHelper.GetResponse(lstrSupplyColorantOID + lobjSupply.ColorantIndex, printerDevice)
                            .ToString());
                    lobjSupply.Level =
                        SnmpHelper.GetResponseInt32(lstrSupplyLevelOID + lintSupplyId, printerDevice);
                    lobjSupply.Unit =
                        SnmpHelper.GetResponseInt32(lstrSupplyUnitOID + lintSupplyId, printerDevice);
                    // This is the capacity the printer reports. The steps below may change it, the
                    // part-number table may replace it, and the final loop overwrites it for every
                    // supply.
                    lobjSupply.MaxCapacity =
                        SnmpHelper.GetResponseInt32(lstrSupplyMaxLevelOID + lintSupplyId, printerDevice);

                    // The inner try guards only the fallback read and the percentage conversion.
                    // On a failure there, Level becomes -999 and the row is still added, unlike a
                    // failure in the outer reads.
                    try
                    {
                        // Negative levels other than -3 are replaced by one shared vendor scalar
                        // value.
                        if (lobjSupply.Level < 0 && lobjSupply.Level != -3)
                        {
                            lobjSupply.Level = SnmpHelper.GetResponseInt32(
                                ".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                            // StatusRemain is set here as well, so the last else branch of the
                            // second pass keeps this value unless it is 0 or below.
                            lobjSupply.StatusRemain = lobjSupply.Level;
                        }

                        // Turns a raw level into a percentage when a capacity exists. For example,
                        // 1500 of 3000 gives 50.
                        if (lobjSupply.Level > 100)
                            if (lobjSupply.MaxCapacity <= 0)
                            {
                                // With no usable capacity, both values become -3. The later unit 7
                                // branch needs a Level above 100, so it no longer matches this
                                // supply.
                                lobjSupply.Level = -3;
                                lobjSupply.StatusRemain = -3;
                            }
                            else if (lobjSupply.MaxCapacity > 100)
                            {
                                // The division is done in double so it does not truncate to 0.
                                // Convert.ToInt32 rounds to nearest with ties to even, so a level
                                // of 1 out of 200 gives 0.5 and then 0. When the capacity is
                                // between 1 and 100, neither branch runs and the level stays above
                                // 100.
                                lobjSupply.StatusRemain = Convert.ToInt32(
                                    (lobjSupply.Level / (double)lobjSupply.MaxCapacity) * 100);
                                // With MaxCapacity at -2, the second pass does not call
                                // CalcStatusSupply for this supply, unless the part-number table
                                // assigns it a new positive capacity.
                                lobjSupply.MaxCapacity = -2;
                            }

                        // Placed here, this is skipped if the level read above throws. In that
                        // case the level becomes -999 and the reported capacity is kept.
                        if (lobjSupply.Unit == 19) lobjSupply.MaxCapacity = -2;
                    }
                    catch
                    {
                        /*
                         Incluido porque na impressora WorkCentre 5334 
                            e Fuji Xerox 2200 estava dando erro e fechando a coleta. 
                        */
                        lobjSupply.Level = -999;
                    }
                }
            }
            catch
            {
                // Supplies added before the failure are kept, and the second pass still runs over
                // them.
                break;
            }

            // This point is reached only when no exception was thrown. An empty description ends
            // the walk and is not added.
            if (lobjSupply.Description.Length == 0) break;
            AddSupply(printerDevice, lobjSupply);
        }

        // The second pass parses the markers, strips separators from the part number, applies
        // known capacities and then sets the status. The try covers one supply, so a description
        // that fails to parse does not stop the others.
        foreach (var LobjSupply in printerDevice.SuppliesList)
        {
            try
            {
                // See the 7535 reader: marker order decides the branch, and plain "sn" shadows the
                // "s/n" forms.
                if (LobjSupply.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // The part number is taken to be after the last space. With no space,
                    // LastIndexOf gives -1, Substring throws and the catch clears the part number.
                    var lintSubPartNumber = LobjSupply.Description.LastIndexOf(" ");
                    var lintSize = LobjSupply.Description.Length;

                    if (LobjSupply.Description.IndexOf("(") == -1)
                    {
                        // For example, "Toner, P/N 106R01218" has its last space at 10 and length
                        // 20, so lintSize is 10. The trimmed token is "106R01218" and the
                        // description becomes "Toner (106R01218)".
                        lintSize = LobjSupply.Description.Length - lintSubPartNumber;
                        var PN = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.PartNumber = PN;
                        // Without a comma the description is left as it is, and only the part
                        // number is set.
                        if (LobjSupply.Description.IndexOf(",") > -1)
                            LobjSupply.Description = LobjSupply.Description
                                .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                     ")";
                    }
                    else if (LobjSupply.Description.ToLower().IndexOf("110 v") > -1)
                    {
                        // Part number taken as the text from 14 characters before the last space
                        // up to the last "(".
                        lintSubPartNumber = lintSubPartNumber - 14;
                        // If the last space lies less than 14 characters from the start, the start
                        // index goes negative. Substring then throws into the catch.
                        lintSize = LobjSupply.Description.LastIndexOf("(");
                        LobjSupply.PartNumber = LobjSupply.Description.Substring(lintSubPartNumber, lintSize - lintSubPartNumber)
                            .Trim();
                        // A description with no comma makes this cut throw, and the catch then
                        // clears the part number just set.
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";
                        // The part number is now set, so the parsing block below is skipped.
                    }
                    else
                    {
                        // This is the length from the last space to the first "(". If the "("
                        // comes before the last space, the length is negative and the Substring
                        // below throws.
                        lintSize = LobjSupply.Description.IndexOf("(") - lintSubPartNumber;
                    }

                    if (LobjSupply.PartNumber.Length == 0)
                    {
                        var PN = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.PartNumber = PN;
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";

                        // Descriptions holding one of these listed part numbers keep the rebuilt
                        // "text (PN)" form. Only other descriptions that contain the phrase are
                        // cut further.
                        if (LobjSupply.Description.ToLower().IndexOf("108r00723") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00724") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00725") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00727") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00676") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("109r00754") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("genuine xerox") > -1)
                        {
                            // When the phrase is at index 0, the start is 14: the 13 characters of
                            // the phrase plus one separator.
                            lintSubPartNumber = LobjSupply.Description.ToLower().IndexOf("genuine xerox") +
                                                ("genuine xerox").Length + 1;
                            lintSize = LobjSupply.Description.Length - lintSubPartNumber;

                            // The check runs on the rebuilt text, so the phrase must come before
                            // the first comma. "genuine xerox Cyan Toner (PN)" becomes "Cyan Toner
                            // (PN)".
                            LobjSupply.Description =
                                LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        }
                    }
                }
                else if (LobjSupply.Description.ToLower().IndexOf("sn") > -1)
                {
                    var lintSNIndex = LobjSupply.Description.ToLower().IndexOf("sn");
                    // Everything after "sn" becomes the serial number.
                    LobjSupply.SerialNumber = LobjSupply.Description.Substring(lintSNIndex + 2);
                    // For example, "Drum;SN 12345" finds "sn" at 5. The serial becomes " 12345"
                    // with its leading space, and the description becomes "Drum " once the
                    // semicolon is replaced.
                    LobjSupply.Description = LobjSupply.Description.Substring(0, lintSNIndex);
                    LobjSupply.Description = LobjSupply.Description.Replace(";", " ");
                }
                else if (LobjSupply.Description.ToLower().IndexOf("s/n:crum") > -1)
                {
                    var lintSNIndex = LobjSupply.Description.ToLower().IndexOf("s/n:crum");
                    // Skips the 8-character "s/n:crum" marker and one more character.
                    LobjSupply.SerialNumber = LobjSupply.Description.Substring(lintSNIndex + 9);
                    LobjSupply.Description = LobjSupply.Description.Substring(0, lintSNIndex);
                }
                else if (LobjSupply.Description.ToLower().IndexOf("s/n") > -1)
                {
                    var lintSNIndex = LobjSupply.Description.ToLower().IndexOf("s/n");
                    // Unlike the other serial branches, this one keeps the marker. "Fuser s/n ABC"
                    // gives the serial "s/n ABC" and the description "Fuser ".
                    LobjSupply.SerialNumber = LobjSupply.Description.Substring(lintSNIndex);
                    LobjSupply.Description = LobjSupply.Description.Substring(0, lintSNIndex);
                }
                else if (LobjSupply.Description.ToLower().IndexOf(", pn") > -1)
                {
                    // This branch has the same shape as the "p/n" branch but sets the part number
                    // directly in every case and skips the phrase trimming.
                    var lintSubPartNumber = LobjSupply.Description.LastIndexOf(" ");
                    var lintSize = LobjSupply.Description.Length;

                    if (LobjSupply.Description.IndexOf("(") == -1)
                    {
                        lintSize = LobjSupply.Description.Length - lintSubPartNumber;
                        var PN = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.PartNumber = PN;
                        // A comma always exists here because ", pn" matched, so this cut finds it.
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";
                    }
                    else if (LobjSupply.Description.ToLower().IndexOf("110 v") > -1)
                    {
                        lintSubPartNumber = lintSubPartNumber - 14;
                        lintSize = LobjSupply.Description.LastIndexOf("(");
                        LobjSupply.PartNumber = LobjSupply.Description.Substring(lintSubPartNumber, lintSize - lintSubPartNumber)
                            .Trim();
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";
                        // This continue skips separator stripping, the capacity table and the
                        // status step for this supply. The final -2 loop still reaches it.
                        continue;
                    }
                    else
                    {
                        lintSize = LobjSupply.Description.IndexOf("(") - lintSubPartNumber;
                        LobjSupply.PartNumber = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";
                    }
                }
                else if (LobjSupply.Description.ToLower().IndexOf("reorder number") > -1 &&
                         LobjSupply.Description.ToLower().IndexOf("reorder numbers") == -1)
                {
                    // The part number is the last space-separated token. The cut at the first
                    // comma throws when there is no comma, and the catch then clears the part
                    // number.
                    LobjSupply.PartNumber = LobjSupply.Description
                        .Substring(LobjSupply.Description.LastIndexOf(" ")).Trim();
                    LobjSupply.Description = LobjSupply.Description.Substring(0, LobjSupply.Description.IndexOf(",")) +
                                             "(" +
                                             LobjSupply.PartNumber + ")";
                }
                else if (LobjSupply.Description.ToLower().IndexOf("reorder numbers") > -1)
                {
                    // When the last comma comes before the last space, the computed length is
                    // negative and Substring throws into the catch.
                    if (LobjSupply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        LobjSupply.PartNumber = LobjSupply.Description
                            .Substring(LobjSupply.Description.LastIndexOf(" "),
                                LobjSupply.Description.LastIndexOf(",") -
                                LobjSupply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                    else
                        LobjSupply.PartNumber =
                            LobjSupply.Description.Substring(LobjSupply.Description.LastIndexOf(",") + 1).Trim();
                    LobjSupply.Description = LobjSupply.Description.Substring(0, LobjSupply.Description.IndexOf(",")) +
                                             "(" +
                                             LobjSupply.PartNumber + ")";
                }
            }
            catch
            {
                // A failed parse leaves an empty part number. Changes already made to the
                // description stay.
                LobjSupply.PartNumber = string.Empty;
            }

            // Strips separators that the slicing leaves behind, so the switch compares bare part
            // numbers. Supplies skipped by continue never reach this point.
            LobjSupply.PartNumber = LobjSupply.PartNumber.Replace(",", "").Replace(";", "");

            // An empty part number falls through to the description-based fallback, which applies
            // only to models whose name contains the 5020 string.
            if (LobjSupply.PartNumber.Length > 0)
            {
                // Known capacities in pages, except on WorkCentre 6400X and for otherSupply rows.
                if (printerDevice.Model.ToLower() != "workcentre 6400x" && LobjSupply.Type != SupplyType.otherSupply)
                    switch (LobjSupply.PartNumber.ToLower())
                    {
                        // The labels are lower case because the part number is lowered before the
                        // switch. "106R01218" matches and sets 12000. A part number that matches
                        // no label keeps its capacity.
                        case "108r00668":
                        case "108r00669":
                        case "108r00670":
                        case "108r00671":
                            LobjSupply.MaxCapacity = 3000;
                            break;
                        case "108r00672":
                            LobjSupply.MaxCapacity = 6000;
                            break;
                        case "108r00688":
                            LobjSupply.MaxCapacity = 1000;
                            break;
                        case "108r00723":
                        case "108r00724":
                        case "108r00725":
                        case "108r00727":
                            LobjSupply.MaxCapacity = 3400;
                            break;
                        case "113r00711":
                        case "108r00796":
                        case "108r00675":
                            LobjSupply.MaxCapacity = 10000;
                            break;
                        case "113r00712":
                            LobjSupply.MaxCapacity = 19000;
                            break;
                        case "108r00717":
                        case "108r00718":
                            LobjSupply.MaxCapacity = 200000;
                            break;
                        case "006r01275":
                            LobjSupply.MaxCapacity = 20000;
                            break;
                        case "106r01294":
                            LobjSupply.MaxCapacity = 35000;
                            break;
                        case "108r00746":
                        case "108r00747":
                        case "108r00748":
                        case "108r00749":
                        case "106r01317":
                        case "106r01318":
                        case "106r01319":
                            LobjSupply.MaxCapacity = 14000;
                            break;
                        case "113r00736":
                        case "108r00676":
                        case "108r00774":
                        case "108r00775":
                        case "108r00776":
                        case "108r00777":
                            LobjSupply.MaxCapacity = 30000;
                            break;
                        case "106r01218":
                        case "106r01219":
                        case "106r01220":
                        case "106r01316":
                            LobjSupply.MaxCapacity = 12000;
                            break;
                        case "106r01221":
                            LobjSupply.MaxCapacity = 18000;
                            break;
                        case "115r00055":
                        case "115r00056":
                            LobjSupply.MaxCapacity = 100000;
                            break;
                        case "115r00059":
                            LobjSupply.MaxCapacity = 150000;
                            break;
                        case "106r01368":
                            LobjSupply.MaxCapacity = 22000;
                            break;
                        case "108r00815":
                        case "108r00816":
                            LobjSupply.MaxCapacity = 120000;
                            break;
                        case "604k62200":
                        case "604k62210":
                            LobjSupply.MaxCapacity = 600000;
                            break;
                    }
            }
            else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
            {
                // "toner" is tested first, so a description that names both toner and drum gets
                // 12000.
                if (LobjSupply.Description.ToLower().Contains("toner"))
                    LobjSupply.MaxCapacity = 12000;
                else if (LobjSupply.Description.ToLower().Contains("drum"))
                    LobjSupply.MaxCapacity = 22000;
            }

            // Recalculates status only where a positive capacity remains.
            if (LobjSupply.Unit != 19 && LobjSupply.MaxCapacity > 0)
            {
                // Only a positive capacity reaches this branch. That capacity comes from SNMP or
                // from the table after any -2 was set earlier.
                LobjSupply.CalcStatusSupply();
            }
            else if (LobjSupply.MaxCapacity == 0 && LobjSupply.Level > 100 && LobjSupply.Unit == 7)
            {
                // Only an exact capacity of 0 in unit 7 gets here. A negative capacity with the
                // same level falls to the next branch.
                LobjSupply.StatusRemain = -3;
                LobjSupply.Level = -3;
            }
            else if (LobjSupply.StatusRemain <= 0)
            {
                // The raw level is copied only when no positive status was set earlier. For
                // example, level 40 with capacity -2 gives StatusRemain 40.
                LobjSupply.StatusRemain = LobjSupply.Level;
            }

        }

        // Runs once after every supply has been processed, setting MaxCapacity to -2 on every
        // supply.
        foreach (var lobjSupply2 in printerDevice.SuppliesList) lobjSupply2.MaxCapacity = -2;
    }

    /// <summary>
    /// The first match wins, so "black" is tested before "blue". Unmatched names give "NoApply".
    /// </summary>
    private string GetColorantValue(string lexColorValue)
    {
        // Called once per row with the colorant table reply. Each test lowers the text, so case
        // does not matter, and "Preto" or "Amarelo" map to Black and Yellow.
        if (lexColorValue.ToLower().IndexOf("black") > -1
            || lexColorValue.ToLower().Contains("negro")
            || lexColorValue.ToLower().Contains("preto")) return "Black";

        if (lexColorValue.ToLower().IndexOf("cyan") > -1
            || lexColorValue.ToLower().Contains("ciano")) return "Cyan";

        if (lexColorValue.ToLower().IndexOf("magenta") > -1) return "Magenta";

        if (lexColorValue.ToLower().IndexOf("yellow") > -1
            || lexColorValue.ToLower().Contains("amarillo")
            || lexColorValue.ToLower().Contains("amarelo")
        ) return "Yellow";

        if (lexColorValue.ToLower().IndexOf("white") > -1) return "White";

        // Any name that contains "red" and matched none of the tests above returns Red before
        // green and blue are tried.
        if (lexColorValue.ToLower().IndexOf("red") > -1) return "Red";

        if (lexColorValue.ToLower().IndexOf("green") > -1) return "Green";

        if (lexColorValue.ToLower().IndexOf("blue") > -1) return "Blue";

        // An empty name also gets here, since every test fails on it.
        return "NoApply";
    }

    #endregion

    #region Counters

    /// <summary>
    /// Zeroes mono and colour on the first total counter only.
    /// </summary>
    public override void LoadCountersList()
    {
        // The base reader fills CountersList first, and this method only edits what it produced.
        base.LoadCountersList();
        // The return after the first match limits the change to one total counter. Any later total
        // counters keep their mono and colour values.
        foreach (var counter in printerDevice.CountersList)
            if (counter.Type == CounterType.total)
            {
                counter.Mono = 0;
                counter.Color = 0;
                return;
            }
    }

    #endregion
}
