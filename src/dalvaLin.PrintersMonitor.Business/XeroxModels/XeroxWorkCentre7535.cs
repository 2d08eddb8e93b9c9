/*
 * Reads a printer's supplies through SnmpHelper, cleans them up, and adjusts the counters the base
 * class loads. LoadSuppliesList runs in two passes. The first walks the description OID with
 * GetNextResponse. For each returned OID it reads type, colorant, level, unit and maximum by the
 * index at the end of that OID, then hands the supply to AddSupply. The second pass goes over
 * printerDevice.SuppliesList: it splits part and serial numbers out of descriptions, fills
 * capacities from a part-number table and settles StatusRemain. GetColorantValue turns colorant
 * text into a colour name, and LoadCountersList post-processes the base counters.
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

public class XeroxWorkCentre7535 : XeroxStatistics
{
    /// <summary>
    /// Stores the device in the inherited printerDevice field that both load methods below read,
    /// and logs its manufacturer, model and resolved address at debug level.
    /// </summary>
    public XeroxWorkCentre7535(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug(
            $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #region Supplies

    /// <summary>
    /// Does not call base.LoadSuppliesList and builds the supplies itself. The second pass rewrites
    /// whatever printerDevice.SuppliesList holds, so it depends on AddSupply having stored the
    /// supplies found in the first pass.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The description OID is the walk cursor and has no trailing dot. The other OIDs end in a
        // dot so a supply id, or for the colorant OID a colorant index, can be appended.
        var lstrSupplyDescOID = ".1.3.6.1.2.1.43.11.1.1.6.1";
        var lstrSupplyMaxLevelOID = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        var lstrSupplyLevelOID = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        var lstrSupplyTypeOID = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        var lstrSupplyUnitOID = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        var lstrSupplyColorantOID = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        var lstrSupplyColorantIndexOID = ".1.3.6.1.2.1.43.11.1.1.3.1.";

        // Leaves only through break: when the walk moves past the description OID, when a
        // description is empty, or when a query in the outer try throws.
        while (true)
        {
            var lobjSupply = new Supply();
            try
            {
                // lstrSupplyDescOID is passed by ref, and the loop relies on it coming back as the
                // OID just answered. Once that OID no longer contains the starting prefix, the
                // column is done and the walk stops.
                lobjSupply.Description = SnmpHelper.GetNextResponse(ref lstrSupplyDescOID, printerDevice).ToString();
                if (!lstrSupplyDescOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) break;

                if (lobjSupply.Description != null)
                {
                    // Maps three characters as they arrive from the device to ç or ã. A literal
                    // question mark in a description becomes ç too.
                    lobjSupply.Description = lobjSupply.Description
                        .Replace("?", "ç")
                        .Replace("‡", "ç")
                        .Replace("Æ", "ã")
                        ;

                    // The supply id is the last dotted segment of the returned OID. For example,
                    // ".1.3.6.1.2.1.43.11.1.1.6.1.3" gives 3, so the type is then read from
                    // ".1.3.6.1.2.1.43.11.1.1.5.1.3".
                    var lintSupplyId = Convert.ToInt32(
                        lstrSupplyDescOID.Substring(lstrSupplyDescOID.LastIndexOf(".") + 1));

                    lobjSupply.ClientControlID = lintSupplyId.ToString();
                    lobjSupply.Type =
                        (SupplyType)SnmpHelper.GetResponseInt32(lstrSupplyTypeOID + lintSupplyId, printerDevice);
                    lobjSupply.ColorantIndex =
                        SnmpHelper.GetResponseInt32(lstrSupplyColorantIndexOID + lintSupplyId, printerDevice);
                    // The colorant OID is suffixed with the ColorantIndex read just above, not
                    // with the supply id.
                    lobjSupply.ColorantValue = GetColorantValue(
                        SnmpHelper.GetResponse(lstrSupplyColorantOID + lobjSupply.ColorantIndex, printerDevice)
                            .ToString());
                    lobjSupply.Level =
                        SnmpHelper.GetResponseInt32(lstrSupplyLevelOID + lintSupplyId, printerDevice);
                    lobjSupply.Unit =
                        SnmpHelper.GetResponseInt32(lstrSupplyUnitOID + lintSupplyId, printerDevice);
                    lobjSupply.MaxCapacity =
                        SnmpHelper.GetResponseInt32(lstrSupplyMaxLevelOID + lintSupplyId, printerDevice);
                    // For Unit 19 the device maximum is replaced by -2. The final step of the
                    // second pass also skips CalcStatusSupply for this unit, whatever capacity the
                    // table sets.
                    if (lobjSupply.Unit == 19) lobjSupply.MaxCapacity = -2;

                    // A failure inside this level-fixing block only sets Level to -999, and the
                    // supply is still added. A failure earlier in the outer try ends the whole
                    // walk instead.
                    try
                    {
                        // A negative level other than -3 is replaced by the value at one fixed
                        // enterprise OID, the same OID for every such supply, and StatusRemain
                        // copies it.
                        if (lobjSupply.Level < 0 && lobjSupply.Level != -3)
                        {
                            lobjSupply.Level = SnmpHelper.GetResponseInt32(
                                ".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                            lobjSupply.StatusRemain = lobjSupply.Level;
                        }

                        // Levels above 100 are treated as absolute amounts. With no positive
                        // capacity, both fields become -3. With a capacity between 1 and 100,
                        // nothing changes here.
                        if (lobjSupply.Level > 100)
                            if (lobjSupply.MaxCapacity <= 0)
                            {
                                lobjSupply.Level = -3;
                                lobjSupply.StatusRemain = -3;
                            }
                            else if (lobjSupply.MaxCapacity > 100)
                            {
                                // For example, Level 4500 with MaxCapacity 6000 gives 0.75 × 100 =
                                // 75. Convert.ToInt32 rounds half to even, so 62.5 becomes 62.
                                // MaxCapacity then becomes -2, which later keeps this StatusRemain
                                // unless the part-number table sets a capacity.
                                lobjSupply.StatusRemain = Convert.ToInt32(
                                    (lobjSupply.Level / (double)lobjSupply.MaxCapacity) * 100);
                                lobjSupply.MaxCapacity = -2;
                            }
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
                // Drops the supply being read and stops reading further ones; supplies already
                // added stay in the list.
                break;
            }

            // An empty description also ends the walk rather than skipping that one entry.
            if (lobjSupply.Description.Length == 0) break;
            AddSupply(printerDevice, lobjSupply);
        }

        // Each supply takes at most one description branch, chosen by the first marker found in
        // this order: p/n, sn, s/n:crum, s/n, ", pn", reorder number, reorder numbers. Every test
        // lowers the text first, so matching ignores case.
        foreach (var LobjSupply in printerDevice.SuppliesList)
        {
            // An exception in any branch, such as Substring getting -1 when the text has no comma,
            // leaves PartNumber empty. Any Description change made before the throw stays.
            try
            {
                if (LobjSupply.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // lintSubPartNumber is the last space in the original text; each part number
                    // in this branch is cut starting there.
                    var lintSubPartNumber = LobjSupply.Description.LastIndexOf(" ");
                    var lintSize = LobjSupply.Description.Length;

                    if (LobjSupply.Description.IndexOf("(") == -1)
                    {
                        // For example, "Black Toner, P/N ABC123" has its last space at 16 and
                        // length 23. The size is 7, the trimmed cut is "ABC123", and the
                        // description becomes "Black Toner (ABC123)".
                        lintSize = LobjSupply.Description.Length - lintSubPartNumber;
                        var PN = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.PartNumber = PN;
                        // Without a comma the description is left as it was, while PartNumber is
                        // already set, so the later empty-PartNumber block does not run.
                        if (LobjSupply.Description.IndexOf(",") > -1)
                            LobjSupply.Description = LobjSupply.Description
                                .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                     ")";
                    }
                    else if (LobjSupply.Description.ToLower().IndexOf("110 v") > -1)
                    {
                        // The part number runs from 14 characters before the last space up to the
                        // last "(". It is trimmed, so it depends on that fixed width in the
                        // device's text.
                        lintSubPartNumber = lintSubPartNumber - 14;
                        lintSize = LobjSupply.Description.LastIndexOf("(");
                        LobjSupply.PartNumber = LobjSupply.Description.Substring(lintSubPartNumber, lintSize - lintSubPartNumber)
                            .Trim();
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";
                        // This continue moves on to the next supply, as the ", pn" branch does.
                        continue;
                    }
                    else
                    {
                        // Only the length is set here: from the last space to the first "(". If
                        // that "(" comes before the last space, the length is negative and
                        // Substring throws into the catch.
                        lintSize = LobjSupply.Description.IndexOf("(") - lintSubPartNumber;
                    }

                    // Fills the part number when the earlier steps left it empty, as the "(" case
                    // without "110 v" does.
                    if (LobjSupply.PartNumber.Length == 0)
                    {
                        var PN = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.PartNumber = PN;
                        // With no comma in the text, Substring(0, -1) throws and the catch clears
                        // the part number just assigned.
                        LobjSupply.Description = LobjSupply.Description
                            .Substring(0, LobjSupply.Description.IndexOf(",")) + " (" + LobjSupply.PartNumber +
                                                 ")";

                        // For descriptions naming "genuine xerox" and none of the listed part
                        // numbers, the text after that phrase plus the part number becomes the
                        // description. The phrase is matched without regard to case.
                        if (LobjSupply.Description.ToLower().IndexOf("108r00723") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00724") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00725") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00727") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("108r00676") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("109r00754") == -1 &&
                            LobjSupply.Description.ToLower().IndexOf("genuine xerox") > -1)
                        {
                            // The start sits just past the matched phrase plus one more character.
                            // The trimmed rest, which already ends with the appended part number,
                            // replaces the description.
                            lintSubPartNumber = LobjSupply.Description.ToLower().IndexOf("genuine xerox") +
                                                ("genuine xerox").Length + 1;
                            lintSize = LobjSupply.Description.Length - lintSubPartNumber;

                            LobjSupply.Description =
                                LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        }
                    }
                }
                else if (LobjSupply.Description.ToLower().IndexOf("sn") > -1)
                {
                    // Matches the first "sn" anywhere in the lowered text, even inside a word. The
                    // serial number is everything after those two letters, untrimmed. The
                    // description keeps the text before them, with semicolons turned into spaces.
                    var lintSNIndex = LobjSupply.Description.ToLower().IndexOf("sn");
                    LobjSupply.SerialNumber = LobjSupply.Description.Substring(lintSNIndex + 2);
                    LobjSupply.Description = LobjSupply.Description.Substring(0, lintSNIndex);
                    LobjSupply.Description = LobjSupply.Description.Replace(";", " ");
                }
                else if (LobjSupply.Description.ToLower().IndexOf("s/n:crum") > -1)
                {
                    // The offset of 9 skips the 8-character marker and one more character. For
                    // example, "Drum S/N:CRUM 12345" gives the serial number "12345" and the
                    // description "Drum ".
                    var lintSNIndex = LobjSupply.Description.ToLower().IndexOf("s/n:crum");
                    LobjSupply.SerialNumber = LobjSupply.Description.Substring(lintSNIndex + 9);
                    LobjSupply.Description = LobjSupply.Description.Substring(0, lintSNIndex);
                }
                else if (LobjSupply.Description.ToLower().IndexOf("s/n") > -1)
                {
                    // The cut starts at the marker, so the serial number here keeps the "s/n" text
                    // itself.
                    var lintSNIndex = LobjSupply.Description.ToLower().IndexOf("s/n");
                    LobjSupply.SerialNumber = LobjSupply.Description.Substring(lintSNIndex);
                    LobjSupply.Description = LobjSupply.Description.Substring(0, lintSNIndex);
                }
                else if (LobjSupply.Description.ToLower().IndexOf(", pn") > -1)
                {
                    // Uses the same cutting rules as the "p/n" branch. The difference is that the
                    // no-"(" case rewrites the description without first checking for a comma, and
                    // the "(" case sets the part number directly.
                    var lintSubPartNumber = LobjSupply.Description.LastIndexOf(" ");
                    var lintSize = LobjSupply.Description.Length;

                    if (LobjSupply.Description.IndexOf("(") == -1)
                    {
                        lintSize = LobjSupply.Description.Length - lintSubPartNumber;
                        var PN = LobjSupply.Description.Substring(lintSubPartNumber, lintSize).Trim();
                        LobjSupply.PartNumber = PN;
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
                        // Skips the part-number cleanup, the capacity table and the status step
                        // below for this supply.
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
                    // The part number is the trimmed text after the last space. For example,
                    // "Fuser, reorder number XY12" gives "XY12" and the description "Fuser(XY12)",
                    // with no space before "(" in this branch or the next.
                    LobjSupply.PartNumber = LobjSupply.Description
                        .Substring(LobjSupply.Description.LastIndexOf(" ")).Trim();
                    LobjSupply.Description = LobjSupply.Description.Substring(0, LobjSupply.Description.IndexOf(",")) +
                                             "(" +
                                             LobjSupply.PartNumber + ")";
                }
                else if (LobjSupply.Description.ToLower().IndexOf("reorder numbers") > -1)
                {
                    // For "(standard capacity)" text, the part number is the token between the
                    // last space and the last comma. Otherwise it is the trimmed text after the
                    // last comma.
                    if (LobjSupply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        LobjSupply.PartNumber = LobjSupply.Description
                            .Substring(LobjSupply.Description.LastIndexOf(" "),
                                LobjSupply.Description.LastIndexOf(",") -
                                LobjSupply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                    else
                        LobjSupply.PartNumber =
                            LobjSupply.Description.Substring(LobjSupply.Description.LastIndexOf(",") + 1).Trim();
                    // A description without a comma throws here, and the catch clears the part
                    // number while the description stays unchanged.
                    LobjSupply.Description = LobjSupply.Description.Substring(0, LobjSupply.Description.IndexOf(",")) +
                                             "(" +
                                             LobjSupply.PartNumber + ")";
                }
            }
            catch
            {
                LobjSupply.PartNumber = string.Empty;
            }

            // Runs for every supply that did not take a continue, removing commas and semicolons
            // left inside the cut token.
            LobjSupply.PartNumber = LobjSupply.PartNumber.Replace(",", "").Replace(";", "");

            if (LobjSupply.PartNumber.Length > 0)
            {
                // The table is skipped for one excluded model string and for supplies of type
                // otherSupply. A part number that is not listed keeps the capacity read or derived
                // earlier.
                if (printerDevice.Model.ToLower() != "workcentre 6400x" && LobjSupply.Type != SupplyType.otherSupply)
                    switch (LobjSupply.PartNumber.ToLower())
                    {
                        // Keys are lower case because the part number is lowered before matching.
                        // A matched value replaces any earlier MaxCapacity, including -2.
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
                if (LobjSupply.Description.ToLower().Contains("toner"))
                    LobjSupply.MaxCapacity = 12000;
                else if (LobjSupply.Description.ToLower().Contains("drum"))
                    LobjSupply.MaxCapacity = 22000;
            }

            // CalcStatusSupply runs when capacity is positive and Unit is not 19. With capacity 0,
            // Level above 100 and Unit 7, both fields become -3. Otherwise a StatusRemain of 0 or
            // below is replaced by Level. For example, StatusRemain 75 with capacity -2 from the
            // first pass stays 75.
            if (LobjSupply.Unit != 19 && LobjSupply.MaxCapacity > 0)
            {
                LobjSupply.CalcStatusSupply();
            }
            else if (LobjSupply.MaxCapacity == 0 && LobjSupply.Level > 100 && LobjSupply.Unit == 7)
            {
                LobjSupply.StatusRemain = -3;
                LobjSupply.Level = -3;
            }
            else if (LobjSupply.StatusRemain <= 0)
            {
                LobjSupply.StatusRemain = LobjSupply.Level;
            }
        }
    }

    /// <summary>
    /// Tests the lowered text for colour words in a fixed order and returns the first match, so
    /// "cyan yellow" yields Cyan. It also accepts the listed Spanish and Portuguese words, and
    /// anything unmatched yields NoApply.
    /// </summary>
    private string GetColorantValue(string lexColorValue)
    {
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

        if (lexColorValue.ToLower().IndexOf("red") > -1) return "Red";

        if (lexColorValue.ToLower().IndexOf("green") > -1) return "Green";

        if (lexColorValue.ToLower().IndexOf("blue") > -1) return "Blue";

        return "NoApply";
    }

    #endregion

    #region Counters

    /// <summary>
    /// After the base fills the counters, the return inside the loop means only the first counter
    /// of type total gets Mono and Color set to 0. Every other counter keeps its values.
    /// </summary>
    public override void LoadCountersList()
    {
        base.LoadCountersList();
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
