/*
 * Reads page, copy, fax, blank, paper-size, scan and fax-sent counters and supply levels from a
 * device over SNMP by walking indexed table rows. LoadCountersList builds Counter objects and
 * hands them to Statistic.AddCounter. It then rebuilds printerDevice.CountersList so each
 * CounterType appears once, and only after that adds the scan and fax-sent counters.
 * LoadSuppliesList walks the supply description column with GetNextResponse and reads the other
 * columns of each row by the index it finds. Both methods query the printerDevice field set by the
 * constructor, and the private helpers and enums turn raw table codes into CounterType, SupplyType
 * and colour names.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels;

/// <summary>
/// Model-specific reader that overrides both load methods of ToshibaStatistics.
/// </summary>
public class ToshibaeStudio385s : ToshibaStatistics
{
    /// <summary>
    /// Stores the device that every later SNMP query targets and logs which device is being read;
    /// both load methods rely on this field being set first.
    /// </summary>
    public ToshibaeStudio385s(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        Counter counterMainList = new Counter(CounterType.PageCount);
        Counter counterCopyList = new Counter(CounterType.Copy);
        Counter counterFaxList = new Counter(CounterType.Fax);
        Counter counterBlankList = new Counter(CounterType.Blank);
        Counter counterPrintList = new Counter(CounterType.Print);


        // The Print total comes from OidGeneral, which is not declared in this class. It is read
        // before the loop because the blank count below is derived from it.
        counterPrintList.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

        // Walks rows 1 to 99 of the paper counter table, where column 2 holds a type code, column
        // 3 a unit code and column 4 the value. The loop ends at the first row whose type cannot
        // be parsed, which marks the end of the table.
        for (int iPaperCounter = 1; iPaperCounter < 100; iPaperCounter++)
        {
            int paperGeneralCountType;
            if (!int.TryParse(SnmpHelper.GetResponse($".{GeneralCountersPaperOidTable}.1.1.2.1.{iPaperCounter}", this.printerDevice).ToString(), out paperGeneralCountType)) break;

            int paperGeneralCountUnits = SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.3.1.{iPaperCounter}", this.printerDevice);

            // Blank sides = (print total - sheets picked) * 2. For example, a print total of 1000
            // and 700 sheets picked give (1000 - 700) * 2 = 600.
            if (paperGeneralCountType == (int)PaperGeneralCountType.TotalPicked && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sheets)
            {
                counterBlankList.Total = (counterPrintList.Total - SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice)) * 2; // acha o total de páginas em branco
                continue;
            }

            // Mono values are summed across matching rows. Color values are assigned, so a later
            // matching colour row replaces an earlier one.
            if (paperGeneralCountType == (int)PaperGeneralCountType.PrintMono && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterMainList.Mono = counterMainList.Mono
                    + SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice); ;
                continue;
            }
            if (paperGeneralCountType == (int)PaperGeneralCountType.PrintColor && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterMainList.Color = SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }

            if (paperGeneralCountType == (int)PaperGeneralCountType.CopyMono && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterCopyList.Mono = counterCopyList.Mono +
                                   SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }
            if (paperGeneralCountType == (int)PaperGeneralCountType.CopyColor && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterCopyList.Color = SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }

            if (paperGeneralCountType == (int)PaperGeneralCountType.FaxMono && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterFaxList.Mono = counterFaxList.Mono +
                                   SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }
            if (paperGeneralCountType == (int)PaperGeneralCountType.FaxColor && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterFaxList.Color = SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }

            // Blank print, copy and fax sides are added to the Mono figure of the page, copy and
            // fax counters, not to the Blank counter.
            if (paperGeneralCountType == (int)PaperGeneralCountType.BlankPrint && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterMainList.Mono = counterMainList.Mono +
                                   SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }
            if (paperGeneralCountType == (int)PaperGeneralCountType.BlankCopy && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterCopyList.Mono = counterCopyList.Mono +
                                   SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;

            }
            if (paperGeneralCountType == (int)PaperGeneralCountType.BlankFax && paperGeneralCountUnits == (int)PaperGeneralCountUnits.Sides)
            {
                counterFaxList.Mono = counterFaxList.Mono +
                                   SnmpHelper.GetResponseInt32($".{GeneralCountersPaperOidTable}.1.1.4.1.{iPaperCounter}", this.printerDevice);
                continue;
            }

        }

        // Each Total is Mono + Color, computed after the loop so that every summed row is
        // included.
        counterMainList.Total = counterMainList.Mono + counterMainList.Color;
        counterCopyList.Total = counterCopyList.Mono + counterCopyList.Color;
        counterFaxList.Total = counterFaxList.Mono + counterFaxList.Color;

        Statistic.AddCounter(printerDevice, counterMainList);
        Statistic.AddCounter(printerDevice, counterCopyList);
        Statistic.AddCounter(printerDevice, counterFaxList);
        Statistic.AddCounter(printerDevice, counterBlankList);
        Statistic.AddCounter(printerDevice, counterPrintList);

        // Walks rows 1 to 199 of the paper-size table: .1.2.1 holds a size code, .1.2.6 the mono
        // count and .1.2.7 the colour count. Unparsable rows are skipped rather than ending the
        // loop, so all 199 indexes are queried.
        for (int i = 1; i < 200; i++)
        {
            if (int.TryParse(SnmpHelper.GetResponse($".{PaperSizeOidTable}.1.2.1.{i}", printerDevice).ToString(),
                    out int paperIdLexmark))
            {
                // Several size codes map to the same CounterType (9 and 13 both give A4), so one
                // type can be added more than once here; the merge below combines these entries.
                Counter counterSizePage = new(GetCounterTypeFromIDLexmark(paperIdLexmark))
                {
                    Mono = SnmpHelper.GetResponseInt32($".{PaperSizeOidTable}.1.2.6.1.{i}", printerDevice)
                };

                // Colour is queried only on colour devices; on other devices Color keeps the
                // Counter default.
                if (printerDevice.IsColor)
                {
                    counterSizePage.Color = SnmpHelper.GetResponseInt32($".{PaperSizeOidTable}.1.2.7.1.{i}",
                        printerDevice);
                }

                counterSizePage.Total = counterSizePage.Mono + counterSizePage.Color;
                Statistic.AddCounter(printerDevice, counterSizePage);
            }
        }

        // Merges printerDevice.CountersList by Type. For each entry, every entry of the same Type
        // is summed into a new Counter, so a type listed twice yields two identical sums. Example:
        // A4 entries with Mono 10 and 5 each produce a merged A4 with Mono 15.
        List<Counter> countersListTemp = new List<Counter>();

        foreach (var counter in printerDevice.CountersList)
        {
            var counterTemp = new Counter();

            foreach (var listedCounter in printerDevice.CountersList)

            {
                if (counter.Type == listedCounter.Type)
                {
                    counterTemp.Type = counter.Type;
                    counterTemp.Mono += listedCounter.Mono;
                    counterTemp.Color += listedCounter.Color;
                    counterTemp.Total += listedCounter.Total;
                }
            }

            countersListTemp.Add(counterTemp);
        }

        // The list is replaced and refilled with only the first merged Counter per Type, which
        // drops the identical duplicates. Counters added after this point are not merged.
        printerDevice.CountersList = new List<Counter>();

        foreach (var counter01 in countersListTemp)
        {
            if (printerDevice.CountersList.Exists(e => e.Type == counter01.Type))
            {
                continue;
            }

            printerDevice.CountersList.Add(counter01);
        }

        // The scan counters accumulate Total only. Copy, fax and send-type scans go to three
        // separate counters.
        Counter counterScanCopyList = new Counter(CounterType.ScanCopy);
        Counter counterScanFaxList = new Counter(CounterType.ScanFax);
        Counter counterScanTotalCounter = new Counter(CounterType.ScanConfirmation);

        for (int i = 1; i < 200; i++)
        {
            // Each row of the life-count table holds the scan type in .1.2.1 and its count in
            // .1.4.1.
            if (int.TryParse(SnmpHelper.GetResponse($".{LifeCountOidTable}.1.2.1.{i}", printerDevice).ToString(), out int paperGeneralCountType))
            {
                if (paperGeneralCountType == (int)ScanCountType.CopyADF ||
                    paperGeneralCountType == (int)ScanCountType.CopyDuplex ||
                    paperGeneralCountType == (int)ScanCountType.CopyFlatbed)
                {
                    counterScanCopyList.Total += SnmpHelper.GetResponseInt32($".{LifeCountOidTable}.1.4.1.{i}",
                        printerDevice);
                    continue;
                }

                if (paperGeneralCountType == (int)ScanCountType.FaxADF ||
                    paperGeneralCountType == (int)ScanCountType.FaxDuplex ||
                    paperGeneralCountType == (int)ScanCountType.FaxFlatbed)
                {
                    counterScanFaxList.Total += SnmpHelper.GetResponseInt32($".{LifeCountOidTable}.1.4.1.{i}",
                        printerDevice);
                    continue;
                }


                // Local-host, mail and network scans all add to the same ScanConfirmation total.
                if (paperGeneralCountType == (int)ScanCountType.ScanToLocalHost ||
                    paperGeneralCountType == (int)ScanCountType.ScanToLocalHostDuplex ||
                    paperGeneralCountType == (int)ScanCountType.ScanToLocalHostFlatbed)
                {
                    counterScanTotalCounter.Total += SnmpHelper.GetResponseInt32($".{LifeCountOidTable}.1.4.1.{i}",
                        printerDevice);
                    continue;
                }

                if (paperGeneralCountType == (int)ScanCountType.ScanToMailADF ||
                    paperGeneralCountType == (int)ScanCountType.ScanToMailDuplex ||
                    paperGeneralCountType == (int)ScanCountType.ScanToMailFlatbed)
                {
                    counterScanTotalCounter.Total += SnmpHelper.GetResponseInt32($".{LifeCountOidTable}.1.4.1.{i}",
                        printerDevice);
                    continue;
                }

                if (paperGeneralCountType == (int)ScanCountType.ScanToNetAdf ||
                    paperGeneralCountType == (int)ScanCountType.ScanToNetDuplex ||
                    paperGeneralCountType == (int)ScanCountType.ScanToNetFlatbed)
                {
                    counterScanTotalCounter.Total += SnmpHelper.GetResponseInt32($".{LifeCountOidTable}.1.4.1.{i}",
                        printerDevice);
                    continue;
                }
            }
            else
            {
                // Reached at the first row whose type does not parse, and the break below ends the
                // loop. If row 1 already fails, a single Scan counter is built instead from the
                // sum of three scalar OIDs.
                if (i == 1)
                {
                    var scancounter = new Counter(CounterType.Scan);
                    scancounter.Total =
                        SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.2.1.5.11.0", printerDevice);
                    scancounter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.2.1.5.12.0", printerDevice);
                    scancounter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.2.1.5.13.0", printerDevice);
                    Statistic.AddCounter(printerDevice, scancounter);
                }
                else
                {
                    // The accumulated scan totals reach the device only through this branch, when
                    // an unparsable row follows at least one parsed row.
                    Statistic.AddCounter(printerDevice, counterScanTotalCounter);
                    Statistic.AddCounter(printerDevice, counterScanFaxList);
                    Statistic.AddCounter(printerDevice, counterScanCopyList);
                }

                break;
            }
        }

        Counter counterFaxSendList = new Counter(CounterType.FaxSentTotal);

        // Searches rows 1 to 29 of the general counters table, skipping unparsable rows. The first
        // row typed FaxesSent supplies the total and ends the search. The counter is added even
        // when no such row exists, with Total left at the Counter default.
        for (int i = 1; i < 30; i++)
        {
            if (int.TryParse(SnmpHelper.GetResponse($".{GeneralCountersFaxOidTable}.1.1.2.1.{i}", printerDevice).ToString(), out int generalCountersType))
            {
                if (generalCountersType == (int)GeneralCountersType.FaxesSent)
                {
                    counterFaxSendList.Total = SnmpHelper.GetResponseInt32($".{GeneralCountersFaxOidTable}.1.1.4.1.{i}", printerDevice);
                    break;
                }
            }
        }

        Statistic.AddCounter(printerDevice, counterFaxSendList);
    }

    /// <summary>
    /// Rebuilds the supply list from scratch by walking the description column of the supply table.
    /// Each GetNextResponse call moves snmpOID, passed by reference, to the OID it actually
    /// returned.
    /// </summary>
    public override void LoadSuppliesList()
    {

        printerDevice.SuppliesList = new List<Supply>();
        // The walk starts at SuppliesOIDTable + .1.1.5.1, the description column, so the first
        // get-next returns the first row under it.
        string snmpOID = ".1.3.6.1.4.1.641.6.4.4.1.1.5.1";

        while (true)
        {
            Supply supplyLocal = new Supply();

            supplyLocal.Description = SnmpHelper.GetNextResponse(ref snmpOID, printerDevice).ToString();

            // The walk ends when the returned OID is no longer under the column prefix; the
            // description read on that last step is discarded along with supplyLocal. The trailing
            // dot requires at least one more arc after the prefix.
            if (!snmpOID.Contains("1.3.6.1.4.1.641.6.4.4.1.1.5.1.")) break;
            // The last arc of the returned OID is the row index used to read the other columns of
            // that row; for example, an OID ending in .3 gives index 3. Convert.ToInt32 throws if
            // that arc is not numeric.
            var indexOid2 = Convert.ToInt32(snmpOID.Substring(snmpOID.LastIndexOf(".") + 1));

            supplyLocal.ClientControlID = indexOid2.ToString();

            // For that row, the code reads column 3 for the type code, 4 for the colorant text, 6
            // for the serial, 14 for the max capacity and 16 for the level.
            supplyLocal.Type = ConvertSupplyType(SnmpHelper.GetResponseInt32(
                $".{SuppliesOIDTable}.1.1.3.1.{indexOid2}",
                printerDevice));
            supplyLocal.ColorantValue =
                GetColorantValue(SnmpHelper
                    .GetResponse($".{SuppliesOIDTable}.1.1.4.1.{indexOid2}", printerDevice).ToString());
            supplyLocal.SerialNumber = SnmpHelper
                .GetResponse($".{SuppliesOIDTable}.1.1.6.1.{indexOid2}", printerDevice).ToString();

            supplyLocal.MaxCapacity = SnmpHelper.GetResponseInt32($".{SuppliesOIDTable}.1.1.14.1.{indexOid2}",
                printerDevice);
            supplyLocal.Level = SnmpHelper.GetResponseInt32($".{SuppliesOIDTable}.1.1.16.1.{indexOid2}", printerDevice);
            // Called only after MaxCapacity and Level have been set for this supply.
            supplyLocal.CalcStatusSupply();

            // A serial reported as "0" is stored as empty.
            if (supplyLocal.SerialNumber.Equals("0"))
            {
                supplyLocal.SerialNumber = string.Empty;
            }

            Statistic.AddSupply(printerDevice, supplyLocal);
        }
    }

    /// <summary>
    /// Compares the lower-cased text against colour words, English plus a few non-English ones, in
    /// a fixed order and returns the first hit. Text naming two colours therefore gets the one
    /// checked first. Example: "Toner Ciano" gives Cyan, and text with no listed word gives
    /// "NoApply".
    /// </summary>
    private string GetColorantValue(string lexColorValue)
    {

        if (lexColorValue.ToLower().IndexOf("black") > -1 ||
            lexColorValue.ToLower().Contains("negro") ||
            lexColorValue.ToLower().Contains("preto"))
        {
            return "Black";
        }

        if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
        {
            return "Cyan";
        }

        if (lexColorValue.ToLower().IndexOf("magenta") > -1)
        {
            return "Magenta";
        }

        if (lexColorValue.ToLower().IndexOf("yellow") > -1
            || lexColorValue.ToLower().Contains("amarillo")
            || lexColorValue.ToLower().Contains("amarelo"))
        {
            return "Yellow";
        }

        if (lexColorValue.ToLower().IndexOf("white") > -1)
        {
            return "White";
        }

        if (lexColorValue.ToLower().IndexOf("red") > -1)
        {
            return "Red";
        }

        if (lexColorValue.ToLower().IndexOf("green") > -1)
        {
            return "Green";
        }

        return lexColorValue.ToLower().IndexOf("blue") > -1 ? "Blue" : "NoApply";
    }

    /// <summary>
    /// Maps the type code from supply column 3. Codes 2, 5 and 12 all give Ink, and any code
    /// outside 1 to 12 falls back to Toner.
    /// </summary>
    private SupplyType ConvertSupplyType(int lexmarkSupplyTypeID)
    {
        switch (lexmarkSupplyTypeID)
        {
            case 1:
                return SupplyType.Toner;
            case 2:
                return SupplyType.Ink;
            case 3:
                return SupplyType.Fuser;
            case 4:
                return SupplyType.Drum;
            case 5:
                return SupplyType.Ink;
            case 6:
                return SupplyType.PrintRoll;
            case 7:
                return SupplyType.TransferRoll;
            case 8:
                return SupplyType.Dev;
            case 9:
                return SupplyType.MaintenanceKit;
            case 10:
                return SupplyType.DeveloperUnit;
            case 11:
                return SupplyType.Pages;
            case 12:
                return SupplyType.Ink;
            default:
                return SupplyType.Toner;
        }
    }

    /// <summary>
    /// Maps the size code from paper-size column .1.2.1, and unlisted codes give Unknown. Codes in
    /// the 64, 96 and 136 ranges repeat the same types: 64 and 96 both give Oversize1, and 72, 104
    /// and 136 all give WPostcard.
    /// </summary>
    private static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID)
    {
        switch (lemarkPaperSizeID)
        {
            case 3: return CounterType.JISB6;
            case 4: return CounterType.JISB6Rotated;
            case 8: return CounterType.A3;
            case 9: return CounterType.A4;
            case 10: return CounterType.A5;
            case 11: return CounterType.Letter;
            case 12: return CounterType.LetterR;
            case 13: return CounterType.A4;
            case 14: return CounterType.JISB5;
            case 15: return CounterType.Postcard;
            case 16: return CounterType.DoublePostcard;
            case 17: return CounterType.Envelope9;
            case 18: return CounterType.Envelope10;
            case 19: return CounterType.Envelope68;
            case 20: return CounterType.ExecutiveL;
            case 64: return CounterType.Oversize1;
            case 65: return CounterType.Oversize2;
            case 66: return CounterType.Oversize3;
            case 67: return CounterType.Env9;
            case 68: return CounterType.Env10;
            case 69: return CounterType.EnvJClass;
            case 70: return CounterType.AnyCustom;
            case 72: return CounterType.WPostcard;
            case 73: return CounterType.A6;
            case 74: return CounterType.A6R;
            case 75: return CounterType.Kai32;
            case 76: return CounterType.Ledger;
            case 77: return CounterType.Legal;
            case 78: return CounterType.Foolscap;
            case 80: return CounterType.NCard;
            case 81: return CounterType.NEvelope6;
            case 82: return CounterType.Executive;
            case 83: return CounterType.EnvJClassRotated;
            case 84: return CounterType.A4Rotated;
            case 85: return CounterType.JISB5Rotated;
            case 86: return CounterType.JISB6Rotated2;
            case 96: return CounterType.Oversize1;
            case 97: return CounterType.Oversize2;
            case 98: return CounterType.Oversize3;
            case 99: return CounterType.Env9;
            case 100: return CounterType.Env10;
            case 101: return CounterType.EnvJClass;
            case 102: return CounterType.AnyCustom;
            case 104: return CounterType.WPostcard;
            case 105: return CounterType.A6;
            case 106: return CounterType.A6R;
            case 107: return CounterType.Kai32;
            case 108: return CounterType.Ledger;
            case 109: return CounterType.Legal;
            case 110: return CounterType.Foolscap;
            case 112: return CounterType.NCard;
            case 113: return CounterType.NEvelope6;
            case 114: return CounterType.Executive;
            case 115: return CounterType.EnvJClassRotated;
            case 116: return CounterType.A4Rotated;
            case 117: return CounterType.JISB5Rotated;
            case 118: return CounterType.JISB6Rotated2;
            case 136: return CounterType.WPostcard;
            case 137: return CounterType.A6;
            case 138: return CounterType.A6R;
            case 139: return CounterType.Kai32;
            case 140: return CounterType.Ledger;
            case 141: return CounterType.Legal;
            case 142: return CounterType.Foolscap;
            default:
                return CounterType.Unknown;
        }
    }

    /// <summary>
    /// Type codes of the general counters table; only FaxesSent is used in this class.
    /// </summary>
    private enum GeneralCountersType
    {
        PorCount = 1,

        SleepCount = 2,

        HibernateCount = 3,

        PrintCalibrateCount = 4,

        PowerOnTime = 32,

        PowerActiveTime = 33,

        PowerIdleTime = 34,

        PowerSleepTime = 35,

        PowerHibernateTime = 36,

        PowerOffTime = 37,

        WarmUpTotalTime = 38,

        LifeTimeBlackCoverage = 64,

        LifeTimeCyanCoverage = 65,

        LifeTimeYellowCoverage = 66,

        LifeTimeMagentaCoverage = 67,

        FaxesSent = 96,

        PaperJams = 97,

        ScannerJams = 98,

        LoadPaperPrompts = 99,

        ChangePaperPrompts = 100,

        CoverOpens = 101,

        UsbInsertions = 128,



    }

    /// <summary>
    /// Type codes of the paper counter table; each is matched together with a
    /// PaperGeneralCountUnits code from the same row.
    /// </summary>
    private enum PaperGeneralCountType
    {
        TotalPicked = 1,

        TotalSafe = 2,

        TotalMonoSafe = 3,

        TotalColorSafe = 4,

        PrintNHold = 5,

        UsbDirect = 6,

        PrintTotal = 16,

        PrintMono = 17,

        PrintColor = 18,

        CopyTotal = 32,

        CopyMono = 33,

        CopyColor = 34,

        FaxTotal = 48,

        FaxMono = 49,

        FaxColor = 50,

        BlankTotal = 64,

        BlankPrint = 65,

        BlankCopy = 66,

        BlankFax = 67,

        PrinterPageCount = 80,

        ModularPageCount = 81,
    }

    /// <summary>
    /// Unit codes of the paper counter table; only Sides and Sheets are checked in this class.
    /// </summary>
    private enum PaperGeneralCountUnits
    {
        Unknown = 1,

        Other = 2,

        Items = 3,

        Sides = 4,

        Sheets = 5,

        Millimeters = 16,

        Centimeters = 17,

        Meters = 18,

        Inches = 19,

        Feet = 19,

        Grams = 21,

        Ounces = 22,

        Nanoseconds = 32,

        Microseconds = 33,

        Miliseconds = 34,

        Seconds = 35,

        Minutes = 36,

        Hours = 37,

        Days = 38,

        Weeks = 39,

        Months = 40,

        Years = 41,
    }

    /// <summary>
    /// Scan type codes of the life-count table come in three bands: ADF 1 to 5, flatbed 257 to 261
    /// (ADF + 256) and duplex 769 to 773 (ADF + 768). Each band keeps the order copy, fax, mail,
    /// network, local host.
    /// </summary>
    private enum ScanCountType
    {
        CopyADF = 1,

        FaxADF = 2,

        ScanToMailADF = 3,

        ScanToNetAdf = 4,

        ScanToLocalHost = 5,

        CopyFlatbed = 257,

        FaxFlatbed = 258,

        ScanToMailFlatbed = 259,

        ScanToNetFlatbed = 260,

        ScanToLocalHostFlatbed = 261,

        CopyDuplex = 769,

        FaxDuplex = 770,

        ScanToMailDuplex = 771,

        ScanToNetDuplex = 772,

        ScanToLocalHostDuplex = 773,



    }

    /// <summary>
    /// Roots of the SNMP tables read above. PaperSizeOidTable lies under
    /// GeneralCountersPaperOidTable, and the supply walk's start OID lies under SuppliesOIDTable.
    /// </summary>
    private const string GeneralCountersPaperOidTable = "1.3.6.1.4.1.641.6.4.2";
    private const string GeneralCountersFaxOidTable = "1.3.6.1.4.1.641.6.4.1";
    private const string PaperSizeOidTable = "1.3.6.1.4.1.641.6.4.2.2";
    private const string LifeCountOidTable = "1.3.6.1.4.1.641.6.4.3.1";
    private const string SuppliesOIDTable = "1.3.6.1.4.1.641.6.4.4";
}
