/*
 * Reads usage counters and supply status for one copier model over SNMP and stores them on the
 * shared printerDevice through Statistic.AddCounter and Statistic.AddSupply. LoadCountersList
 * sends fixed GET requests to vendor OIDs and builds one counter per category, with some totals
 * summed from several readings. LoadSuppliesList first walks the supplies description column with
 * GET-NEXT and reads type, colour, level, unit and maximum for each index. It then makes a second
 * pass over printerDevice.SuppliesList that parses part and serial numbers, applies a table of
 * known capacities and settles the remaining value. The constructor has to set printerDevice
 * first, because every SNMP call below passes it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

/// <summary>
/// Counter and supply reader for another model. It reads vendor-specific usage counters and the
/// same supplies table as the other model.
/// </summary>
public class XeroxWorkCentre7132 : XeroxStatistics
{
    /// <summary>
    /// Stores the device on the inherited printerDevice field, which both load methods and every
    /// SNMP helper call read, then logs which device is being read at debug level.
    /// </summary>
    public XeroxWorkCentre7132(PrinterDevice printerDevice)
    { 
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each counter reads fixed vendor OIDs and is added through Statistic.AddCounter.
    /// </summary>
    public override void LoadCountersList()
    {
        #region SOFTWARE_VERSION

        // Reported under OutputTray1 as a software-version value held only in Total.
        Counter lxVersion = new((CounterType.OutputTray1));
        // GetResponseInt32 is used, so only an integer form of the version reading is kept, and
        // Mono and Color are not set for this counter.
        lxVersion.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", printerDevice);
        // Counters are passed to Statistic.AddCounter in a fixed order: version, copy, print, fax,
        // scan, scanner, email.
        Statistic.AddCounter(printerDevice, lxVersion);

        #endregion

        #region COPY

        // Copy mono and colour are two columns of the same vendor sub-tree (.1.20.7 and .1.20.29).
        Counter lxCopies = new((CounterType.Copy));
        lxCopies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
        lxCopies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", printerDevice);
        // Total is derived, e.g. Mono 1200 and Color 300 give 1500.
        lxCopies.Total = (lxCopies.Mono + lxCopies.Color);
        Statistic.AddCounter(printerDevice, lxCopies);

        #endregion

        #region PRINT 

        Counter lxPrints = new((CounterType.Print));
        // Print counters come from the .103 sub-tree rather than .1, so their OIDs differ from the
        // copy ones only in that component and the last number.
        lxPrints.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
        lxPrints.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", printerDevice);
        // Same derivation as for copies, e.g. Mono 4000 and Color 250 give Total 4250.
        lxPrints.Total = (lxPrints.Mono + lxPrints.Color);
        Statistic.AddCounter(printerDevice, lxPrints);

        #endregion

        #region FAX

        // Only received faxes are counted, and the value goes to Total with no mono or colour
        // split.
        Counter lxFax = new((CounterType.FaxReceived));
        lxFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", printerDevice);
        Statistic.AddCounter(printerDevice, lxFax);

        #endregion

        #region SCAN

        Counter lxScan = new((CounterType.ScanSent));
        // The scan-sent total is read from the .104 sub-tree.
        lxScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);
        Statistic.AddCounter(printerDevice, lxScan);

        #endregion

        #region SCANNER

        // Total is the sum of the .44 and .43 readings, and Mono and Color hold the same two
        // readings. The device is queried twice for each value.
        Counter lxScanner = new((CounterType.Scanner));
        lxScanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", printerDevice);
        lxScanner.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", printerDevice);
        // Mono and Color come from fresh requests, not from the values summed into Total, so Mono
        // + Color equals Total only when neither counter moves between the requests.
        lxScanner.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", printerDevice);
        lxScanner.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", printerDevice);
        Statistic.AddCounter(printerDevice, lxScanner);

        #endregion

        #region EMAIL 

        // The email total adds three separate counters from different device sub-trees.
        Counter lxEmail = new((CounterType.EmailSent));
        // The three parts come from the .1, .103 and .104 sub-trees, e.g. 10 + 5 + 2 gives Total
        // 17.
        lxEmail.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.8", printerDevice);
        lxEmail.Total = lxEmail.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.4", printerDevice);
        lxEmail.Total = lxEmail.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.15", printerDevice);
        Statistic.AddCounter(printerDevice, lxEmail);
        #endregion
    }

    /// <summary>
    /// Same mapping as the other model's helper. Tests run in order, and "NoApply" is returned when
    /// nothing matches.
    /// </summary>
    private string GetColorantValue(string lexColorValue)
    {
        // The input is lower-cased for each test and must be non-null, since ToLower is called on
        // it. For example "Preto" becomes "preto" and returns "Black", and "Amarelo" returns
        // "Yellow".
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
            // Only the English word is tested for magenta, so it is the same in all three
            // languages.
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
            // Only the English "red" is tested, so a name such as "Vermelho" falls through to
            // "NoApply".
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
            // Also reached for an empty string, because no substring test can match it.
            return "NoApply";
        }
    }

    /// <summary>
    /// Same two passes as the other model. Here the colorant row is read at the supply index
    /// itself, and the unit code that sets MaxCapacity to -2 is 13.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The walk seed has no trailing dot, because GetNextResponse replaces it with each
        // returned OID. The other prefixes end in a dot so the supply index can be appended to
        // them.
        string xlSupplyDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";
        string xlSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        string xlSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        string xlSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        string xlSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        // Column 4 of the colorant table. This method has no prefix for the supplies
        // colorant-index column.
        string xlColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

        // The loop ends only through a break: the walk leaves the column, an exception occurs, or
        // a description is empty.
        while (true)
        {
            // A new Supply is made on each pass, so every entry handed to AddSupply is a separate
            // object.
            Supply xoSupply = new();

            // This try covers the whole read of one supply, and any exception inside it ends the
            // walk at the catch below.
            try
            {
                // GetNextResponse updates xlSupplyDescription by ref to the OID returned, and the
                // rest of the loop depends on that new value.
                xoSupply.Description = SnmpHelper.GetNextResponse(ref xlSupplyDescription, printerDevice).ToString();

                // Ends the walk once the returned OID leaves the description column.
                if (!xlSupplyDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1")) { break; }

                if (xoSupply.Description != null)
                {
                    // Every literal "?" is turned into "ç" as well, along with the two other
                    // substituted characters.
                    xoSupply.Description = xoSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");

                    // The supply index is the last OID component, e.g. a tail of ".7" gives 7.
                    int xnId = Convert.ToInt32(xlSupplyDescription.Substring(xlSupplyDescription.LastIndexOf(".") + 1));

                    // ClientControlID keeps the table index as text, e.g. "7".
                    xoSupply.ClientControlID = xnId.ToString();
                    // The raw integer is cast to SupplyType. A value with no matching enum member
                    // is still stored and simply matches no named case later.
                    xoSupply.Type = (SupplyType) SnmpHelper.GetResponseInt32(xlSupplyType + xnId.ToString(), printerDevice);
                    // The colorant table is indexed by the supply index itself, not by a colorant
                    // index column.
                    xoSupply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(xlColorantValue + xnId.ToString(), printerDevice).ToString());
                    // The raw level can be negative. -3 is kept as it is, and other negatives are
                    // replaced below.
                    xoSupply.Level = SnmpHelper.GetResponseInt32(xlSupplyLevel + xnId.ToString(), printerDevice);
                    // The unit code is tested against 13 below, and against 19 and 7 in the second
                    // pass.
                    xoSupply.Unit = SnmpHelper.GetResponseInt32(xlSupplyUnit + xnId.ToString(), printerDevice);
                    // The reported maximum can be zero or negative, which decides which level
                    // branch below applies.
                    xoSupply.MaxCapacity = SnmpHelper.GetResponseInt32(xlSupplyMaxCapacity + xnId.ToString(), printerDevice);
                    // Failures in this block mark the level but do not end the walk, unlike
                    // failures in the outer try.
                    try
                    {
                        // Negative levels other than -3 are replaced by a vendor-specific reading,
                        // which is also stored as StatusRemain.
                        if (xoSupply.Level < 0 && xoSupply.Level != -3)
                        {
                            // This OID does not depend on xnId, so every supply that reaches this
                            // line gets the same scalar reading.
                            xoSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", printerDevice);
                            xoSupply.StatusRemain = xoSupply.Level;
                        }
                        // Example: Level 500 with MaxCapacity -2 sets both values to -3, and that
                        // also keeps the percentage step below from running.
                        if (xoSupply.Level > 100 && xoSupply.MaxCapacity <= 0)
                        {
                            xoSupply.Level = -3;
                            xoSupply.StatusRemain = -3;
                        }
                        // Level is scaled to a percentage of the maximum, e.g. 3000 of 12000 gives
                        // 25.
                        if (xoSupply.Level > 100 && xoSupply.MaxCapacity > 100)
                        {
                            // The division is done in double, and Convert.ToInt32 rounds to the
                            // nearest integer, e.g. 1234 / 5000 * 100 = 24.68 gives 25. A maximum
                            // from 1 to 100 skips this step, and StatusRemain is left unchanged.
                            xoSupply.StatusRemain = (Convert.ToInt32((double)xoSupply.Level / xoSupply.MaxCapacity * 100));
                        }
                        // Unit 13 clears MaxCapacity to -2 after the percentage step, so the
                        // second pass skips CalcStatusSupply for these supplies.
                        if (xoSupply.Unit == 13)
                        {
                            xoSupply.MaxCapacity = -2;
                        }
                    }
                    catch
                    {
                        // Adjustment failures mark the supply with -999, but it is still added.
                        xoSupply.Level = -999;
                    }

                }

            }
            catch
            {
                // The failing supply is not added, but supplies already passed to AddSupply stay
                // in the list.
                break;
            }

            // An empty description stops the walk without adding that supply.
            if (xoSupply.Description.Length == 0) { break; }

            // The second pass reads printerDevice.SuppliesList, so every entry there, including
            // the ones added here, is parsed.
            Statistic.AddSupply(printerDevice, xoSupply);
        }
        
        // Parsing pass over every stored supply. The first pattern that matches wins.
        foreach (Supply lxSupply in printerDevice.SuppliesList)
        {
            // Any exception in the parsing below, such as a Substring with a negative start or
            // length, sends control to the catch, which empties PartNumber.
            try
            {
                // "p/n" is tested before the serial-number patterns, so a description holding both
                // is treated as a part number.
                if (lxSupply.Description.ToLower().IndexOf("p/n") > -1)
                {
                    // If there is no space, xlStart is -1 and the later Substring throws into the
                    // catch.
                    int xlStart = lxSupply.Description.LastIndexOf(" ");
                    int xlSize = lxSupply.Description.Length;                    

                    if (lxSupply.Description.IndexOf("(") == -1)
                    {
                        // Example: "Toner, P/N 006R01275" has its last space at 10, so xlSize is
                        // 10 and the part number is "006R01275". The description becomes "Toner
                        // (006R01275)".
                        xlSize = lxSupply.Description.Length - xlStart;

                        string lPN = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        lxSupply.PartNumber = lPN;
                        // Without a comma the description is left unchanged and only PartNumber is
                        // set.
                        if (lxSupply.Description.IndexOf(",") > -1)
                            lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";
                    }
                    else
                    {
                        // The test runs on the lower-cased text, so "110 V" is found in any case.
                        if (lxSupply.Description.ToLower().IndexOf("110 v") > -1)
                        {
                            // In the "110 V" case the part number is read from 14 characters
                            // before the last space up to the last "(".
                            xlStart = xlStart - 14;
                            // Here xlSize holds an end index, not a length, which is why the next
                            // line subtracts xlStart.
                            xlSize = lxSupply.Description.LastIndexOf("(");
                            // If there are fewer than 14 characters before the last space, xlStart
                            // is negative and this throws into the catch.
                            lxSupply.PartNumber = lxSupply.Description.Substring(xlStart, xlSize - xlStart).Trim();
                            lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";
                            // continue, as in the ", pn" branch below, so only this supply skips
                            // the capacity lookup.
                            continue;
                        }
                        else
                        {                            
                            // xlSize becomes the length from the last space to the first "(".
                            // Example: "Drum, P/N 013R00662(CRU)" gives start 9 and length 10, so
                            // the part number is "013R00662".
                            xlSize = lxSupply.Description.IndexOf("(") - xlStart;
                        }
                    }

                    // On the "(" path PartNumber has not been set in this pass, so it is filled
                    // here. On the no-"(" path it was usually set above, and this block is
                    // skipped. A null PartNumber would throw here and end in the catch.
                    if (lxSupply.PartNumber.Length == 0)
                    {
                        string lPN = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        lxSupply.PartNumber = lPN;
                        // Without a comma, Substring(0, -1) throws. PartNumber was already set on
                        // the line above, but the catch clears it again.
                        lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + " (" + lxSupply.PartNumber + ")";

                        // Shortens the description to the text after "genuine xerox" in any case,
                        // unless one of the listed part numbers is present.
                        if (    lxSupply.Description.ToLower().IndexOf("108r00723") == -1 
                            &&  lxSupply.Description.ToLower().IndexOf("108r00724") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("108r00725") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("108r00727") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("108r00676") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("109r00754") == -1
                            &&  lxSupply.Description.ToLower().IndexOf("genuine xerox") > -1)
                        {
                            // The + 1 skips the one character after the phrase, and Trim removes
                            // any further spaces.
                            xlStart = lxSupply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                            xlSize = lxSupply.Description.Length - xlStart;
                            lxSupply.Description = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        }
                    }
                }
                else if (lxSupply.Description.ToLower().IndexOf("sn") > -1)
                {
                    // "sn" is matched anywhere in the lower-cased text. Example: "Drum;SN12345"
                    // gives serial "12345", and the description becomes "Drum " once the ";" is
                    // replaced.
                    int lnStart = lxSupply.Description.ToLower().IndexOf("sn");
                    lxSupply.SerialNumber = lxSupply.Description.Substring(lnStart + 2);
                    lxSupply.Description = lxSupply.Description.Substring(0, lnStart);
                    lxSupply.Description = lxSupply.Description.Replace(";", " ");
                }
                else if (lxSupply.Description.ToLower().IndexOf("s/n:crum") > -1)
                {
                    int lnStart = lxSupply.Description.ToLower().IndexOf("s/n:crum");
                    // The skip of 9 is the 8-character marker plus one separator character.
                    lxSupply.SerialNumber = lxSupply.Description.Substring(lnStart + 9);
                    lxSupply.Description = lxSupply.Description.Substring(0, lnStart);
                }
                else if (lxSupply.Description.ToLower().IndexOf("s/n") > -1)
                {
                    // Unlike the other serial branches, the serial keeps the marker. "Fuser
                    // S/N:AB1" gives serial "S/N:AB1" and description "Fuser ".
                    int lnStart = lxSupply.Description.ToLower().IndexOf("s/n");
                    lxSupply.SerialNumber = lxSupply.Description.Substring(lnStart);
                    lxSupply.Description = lxSupply.Description.Substring(0, lnStart);
                }
                else if (lxSupply.Description.ToLower().IndexOf(", pn") > -1)
                {
                    // Mirrors the "p/n" branch, but in the "(" case it sets PartNumber directly
                    // instead of through a later empty check.
                    int xlStart = lxSupply.Description.LastIndexOf(" ");
                    int xlSize = lxSupply.Description.Length;

                    if (lxSupply.Description.IndexOf("(") == -1)
                    {
                        xlSize = lxSupply.Description.Length - xlStart;

                        string lPN = lxSupply.Description.Substring(xlStart, xlSize).Trim();
                        lxSupply.PartNumber = lPN;
                        // No comma check is needed here, because matching ", pn" guarantees that a
                        // comma exists.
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
                            // Skips the stripping, capacity table and status steps for this supply
                            // only.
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
                    // The last word is the part number. "Toner, Reorder Number 106R01294" gives
                    // "106R01294" and the description "Toner(106R01294)", with no space before the
                    // parenthesis.
                    lxSupply.PartNumber = lxSupply.Description.Substring(lxSupply.Description.LastIndexOf(" "), lxSupply.Description.Length - lxSupply.Description.LastIndexOf(" ")).Trim();
                    lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + "(" + lxSupply.PartNumber + ")";
                }
                else if (lxSupply.Description.ToLower().IndexOf("reorder numbers") > -1)
                {
                    // For standard-capacity descriptions the part number sits between the last
                    // space and the last comma.
                    if (lxSupply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                    {
                        // If the last comma comes before the last space, the length is negative
                        // and the call throws into the catch.
                        lxSupply.PartNumber = lxSupply.Description.Substring(lxSupply.Description.LastIndexOf(" "), lxSupply.Description.LastIndexOf(",") - lxSupply.Description.LastIndexOf(" ")).Trim().Replace(",", "");
                    }
                    else
                    {
                        // Otherwise the part number is everything after the last comma.
                        lxSupply.PartNumber = lxSupply.Description.Substring(lxSupply.Description.LastIndexOf(",") + 1).Trim();
                    }
                    // The description is cut at the first comma, so any other part numbers listed
                    // after it are dropped from the description.
                    lxSupply.Description = lxSupply.Description.Substring(0, lxSupply.Description.IndexOf(",")) + "(" + lxSupply.PartNumber + ")";
                }
            }
            catch
            {
                // An empty part number means the capacity table is skipped, and only the 5020
                // fallback below can set a maximum.
                lxSupply.PartNumber = "";
            }

            // Commas and semicolons are stripped from every part number, including an empty one
            // set by the catch.
            lxSupply.PartNumber = lxSupply.PartNumber.Replace(",", "");
            lxSupply.PartNumber = lxSupply.PartNumber.Replace(";", "");

            // Only a non-empty part number reaches the capacity table. An empty one can fall
            // through to the model fallback.
            if (lxSupply.PartNumber.Length > 0)
            {
                // Known capacities are not applied to "workcentre 6400x" or to substrate supplies.
                // Unlisted part numbers keep the reported maximum.
                if (printerDevice.Model.ToLower() != "workcentre 6400x" && (SupplyType)lxSupply.Type != SupplyType.SubstrateAmount)
                {
                    // The part number is lower-cased, so "108R00668" matches the lower-case cases.
                    switch (lxSupply.PartNumber.ToLower())
                    {
                        // A match replaces whatever maximum the walk left, including a -2 set for
                        // unit 13, e.g. "106r01294" sets 35000 before the status step below.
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
                            lxSupply.MaxCapacity = 600000;
                            break;
                    }
                }
            }
            else if (printerDevice.Model.ToLower().Contains("workcentre 5020"))
            {
                // "toner" is tested first, so a description containing both words gets 12000.
                if (lxSupply.Description.ToLower().Contains("toner"))
                {
                    lxSupply.MaxCapacity = 12000;
                }
                else if (lxSupply.Description.ToLower().Contains("drum"))
                {
                    lxSupply.MaxCapacity = 22000;
                }
            }

            // CalcStatusSupply runs only for a positive maximum and a unit other than 19.
            // Otherwise the supply is marked -3 or its level is used as the remaining value.
            if (lxSupply.Unit != 19 && lxSupply.MaxCapacity > 0)
            {
                // Uses the MaxCapacity set by the table or the fallback above when one applied,
                // otherwise the reported one.
                lxSupply.CalcStatusSupply();
            }
            else if(lxSupply.MaxCapacity == 0 && lxSupply.Level > 100 && lxSupply.Unit == 7)
            {
                // Example: Level 800, MaxCapacity 0 and Unit 7 set both values to -3.
                lxSupply.StatusRemain = -3;
                lxSupply.Level = -3;
            }
            else if (lxSupply.StatusRemain <= 0)
            {
                // Applies only when StatusRemain is not positive, so a percentage computed during
                // the walk is kept. StatusRemain 0 with Level 60 gives 60.
                lxSupply.StatusRemain = lxSupply.Level;
            }
        }

    }

}
