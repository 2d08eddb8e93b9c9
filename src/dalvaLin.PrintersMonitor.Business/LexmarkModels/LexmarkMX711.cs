/*
 * Reads counters and supplies from a Lexmark device over SNMP and stores them on the device held
 * in printerDevice. LoadCountersList works through three indexed vendor tables: paper usage by
 * count type, paper usage by paper size, and general counters. It turns matching rows into Counter
 * objects, merges counters of the same type, adds scan counters from LexmarkScan, and then drops a
 * fixed set of counter types. LoadSuppliesList walks the supply table with GET-NEXT and afterwards
 * reclassifies kits by their description text. Duplex and fax support are fixed values, not
 * queried.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Every method reads from and writes into printerDevice, which only the constructor sets, so the
/// constructor must run before any load method.
/// </summary>
public class LexmarkMX711 : LexmarkStatistics
{
    #region Enums Lexmark

    /// <summary>
    /// Numeric codes for the type column of the paper count table read in LoadCountersList; members
    /// are compared by numeric value, e.g. PrintMono is 0x11 = 17 and CopyMono is 0x21 = 33.
    /// </summary>
    private enum PaperGeneralCountType
    {
        TotalPicked = 1,
        TotalSafe,
        TotalMonoSafe,
        TotalColorSafe,
        PrintNHold = 5,
        UsbDirect,
        PrintTotal = 0x10,
        PrintMono,
        PrintColor,
        CopyTotal = 0x20,
        CopyMono,
        CopyColor,
        FaxTotal = 0x30,
        FaxMono,
        FaxColor,
        BlankTotal = 0x40,
        BlankPrint,
        BlankCopy,
        BlankFax,
        PrinterPageCount = 0x50,
        ModularPageCount
    }

    /// <summary>
    /// Unit codes for the unit column of the same table; only Sides (4) and Sheets (5) are tested.
    /// </summary>
    private enum PaperGeneralCountUnits
    {
        Unknown = 1,
        Other,
        Items,
        Sides,
        Sheets,
        Millimeters = 0x10,
        Centimeters,
        Meters,
        Inches,
        Feet = 0x13,
        Grams = 21,
        Ounces = 22,
        Nanoseconds = 0x20,
        Microseconds = 33,
        Miliseconds = 34,
        Seconds = 35,
        Minutes = 36,
        Hours = 37,
        Days = 38,
        Weeks = 39,
        Months = 40,
        Years = 0x29
    }

    /// <summary>
    /// Type codes for the general counter table; only FaxesSent (0x60 = 96) is matched, in the loop
    /// that fills TotalPrinterScanned.
    /// </summary>
    private enum GeneralCountersType
    {
        PorCount = 1,
        SleepCount,
        HibernateCount,
        PrintCalibrateCount,
        PowerOnTime = 0x20,
        PowerActiveTime,
        PowerIdleTime,
        PowerSleepTime,
        PowerHibernateTime,
        PowerOffTime,
        WarmUpTotalTime,
        LifeTimeBlackCoverage = 0x40,
        LifeTimeCyanCoverage,
        LifeTimeYellowCoverage,
        LifeTimeMagentaCoverage,
        FaxesSent = 0x60,
        PaperJams,
        ScannerJams,
        LoadPaperPrompts,
        ChangePaperPrompts,
        CoverOpens,
        UsbInsertions = 0x80
    }

    private enum ScanCountType
    {
        CopyADF = 1,
        FaxADF,
        ScanToMailADF,
        ScanToNetAdf,
        ScanToLocalHost,
        CopyFlatbed = 0x101,
        FaxFlatbed,
        ScanToMailFlatbed,
        ScanToNetFlatbed,
        ScanToLocalHostFlatbed,
        CopyDuplex = 0x301,
        FaxDuplex,
        ScanToMailDuplex,
        ScanToNetDuplex,
        ScanToLocalHostDuplex
    }

    #endregion

    /// <summary>
    /// Stores the device that every other method uses and logs which device is being read.
    /// </summary>
    public LexmarkMX711(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Builds the counter list in ordered passes. The merge pass only sees counters added before
    /// it, so TotalPrinterScanned and the LexmarkScan results are not merged. The final removal
    /// runs after LexmarkScan, so it also applies to anything LexmarkScan added.
    /// </summary>
    public override void LoadCountersList()
    {
        // counter, counter2 and counter3 collect print, copy and fax sides; counter4 holds the
        // derived scanned total and counter5 the picked total.
        Counter counter = new Counter(CounterType.TotalPrinterMono);
        Counter counter2 = new Counter(CounterType.TotalCopiesMono);
        Counter counter3 = new Counter(CounterType.TotalFax);
        Counter counter4 = new Counter(CounterType.TotalScanned);
        Counter counter5 = new Counter(CounterType.TotalPicked);
        counter5.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        // Covers rows 1..99 of the paper count table; the loop stops at the first row whose type
        // column does not parse as an integer, treating that row as the end of the table.
        for (int i = 1; i < 100; i++)
        {
            string s = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.1.1.2.1." + i.ToString(), printerDevice).ToString();
            int result = 0;
            if (!int.TryParse(s, out result))
            {
                break;
            }

            // Reads the unit of the row; a row counts only when both its type and unit match one
            // of the cases below, otherwise it falls through every test to the continue at the
            // BlankFax check.
            int responseInt = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.3.1." + i.ToString(), printerDevice);
            int num = result;
            PaperGeneralCountType paperGeneralCountType = PaperGeneralCountType.TotalPicked;
            // GetHashCode on an int-backed enum yields its numeric value, so this compares the raw
            // type code with 1.
            if (num == paperGeneralCountType.GetHashCode())
            {
                int num2 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sheets;
                if (num2 == paperGeneralCountUnits.GetHashCode())
                {
                    // The scanned total is twice the difference between the picked total and this
                    // row's sheet count, or 0 when the row holds 0 or less; e.g. picked 1000 and
                    // row 600 give (1000 - 600) * 2 = 800.
                    int responseInt2 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    if (responseInt2 > 0)
                    {
                        counter4.Total = (counter5.Total - responseInt2) * 2;
                    }
                    else
                    {
                        counter4.Total = 0;
                    }

                    continue;
                }
            }

            int num3 = result;
            paperGeneralCountType = PaperGeneralCountType.PrintMono;
            if (num3 == paperGeneralCountType.GetHashCode())
            {
                int num4 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num4 == paperGeneralCountUnits.GetHashCode())
                {
                    // Mono values are summed with += because the blank-page rows below feed the
                    // same mono fields, while color values are assigned with =, so the last
                    // matching color row wins.
                    counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num5 = result;
            paperGeneralCountType = PaperGeneralCountType.PrintColor;
            if (num5 == paperGeneralCountType.GetHashCode())
            {
                int num6 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num6 == paperGeneralCountUnits.GetHashCode())
                {
                    counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num7 = result;
            paperGeneralCountType = PaperGeneralCountType.CopyMono;
            if (num7 == paperGeneralCountType.GetHashCode())
            {
                int num8 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num8 == paperGeneralCountUnits.GetHashCode())
                {
                    counter2.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num9 = result;
            paperGeneralCountType = PaperGeneralCountType.CopyColor;
            if (num9 == paperGeneralCountType.GetHashCode())
            {
                int num10 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num10 == paperGeneralCountUnits.GetHashCode())
                {
                    counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num11 = result;
            paperGeneralCountType = PaperGeneralCountType.FaxMono;
            if (num11 == paperGeneralCountType.GetHashCode())
            {
                int num12 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num12 == paperGeneralCountUnits.GetHashCode())
                {
                    counter3.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num13 = result;
            paperGeneralCountType = PaperGeneralCountType.FaxColor;
            if (num13 == paperGeneralCountType.GetHashCode())
            {
                int num14 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num14 == paperGeneralCountUnits.GetHashCode())
                {
                    counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num15 = result;
            paperGeneralCountType = PaperGeneralCountType.BlankPrint;
            if (num15 == paperGeneralCountType.GetHashCode())
            {
                int num16 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num16 == paperGeneralCountUnits.GetHashCode())
                {
                    // Blank printed sides are added to print mono, e.g. PrintMono 500 plus
                    // BlankPrint 20 gives Mono 520.
                    counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num17 = result;
            paperGeneralCountType = PaperGeneralCountType.BlankCopy;
            if (num17 == paperGeneralCountType.GetHashCode())
            {
                int num18 = responseInt;
                PaperGeneralCountUnits paperGeneralCountUnits = PaperGeneralCountUnits.Sides;
                if (num18 == paperGeneralCountUnits.GetHashCode())
                {
                    // Blank copied sides are added to copy mono in the same way.
                    counter2.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                    continue;
                }
            }

            int num19 = result;
            paperGeneralCountType = PaperGeneralCountType.BlankFax;
            // This is the last case, so any type code not handled above skips the row here.
            if (num19 != paperGeneralCountType.GetHashCode())
            {
                continue;
            }

            int num20 = responseInt;
            PaperGeneralCountUnits paperGeneralCountUnits2 = PaperGeneralCountUnits.Sides;
            if (num20 == paperGeneralCountUnits2.GetHashCode())
            {
                // Blank fax sides are added to fax mono.
                counter3.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
            }
        }

        // Totals are derived only after the loop, so the rows can come in any order.
        counter.Total = counter.Mono + counter.Color;
        counter2.Total = counter2.Mono + counter2.Color;
        counter3.Total = counter3.Mono + counter3.Color;
        Statistic.AddCounter(printerDevice, counter);
        Statistic.AddCounter(printerDevice, counter2);
        Statistic.AddCounter(printerDevice, counter3);
        Statistic.AddCounter(printerDevice, counter4);
        Statistic.AddCounter(printerDevice, counter5);
        // Covers paper-size table rows 1..199; unlike the first loop, an unparseable row is
        // skipped rather than ending the scan, so every index is tried.
        for (int j = 1; j < 200; j++)
        {
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.2.1.2.1." + j.ToString(), printerDevice).ToString(), out var result2))
            {
                // The row's size code picks the counter type; several codes share a type, so one
                // type can be added more than once here.
                Counter counter6 = new Counter(GetCounterTypeFromIDLexmark(result2));
                counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1." + j.ToString(), printerDevice);
                if (printerDevice.IsColor)
                {
                    // The color column is read only when the device is color.
                    counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.7.1." + j.ToString(), printerDevice);
                }

                counter6.Total = counter6.Mono + counter6.Color;
                Statistic.AddCounter(printerDevice, counter6);
            }
        }

        // Merge pass: for each counter, sums Mono, Color and Total over every counter of the same
        // Type; e.g. two A4 entries with Mono 10 and 5 each become Mono 15, giving one merged copy
        // per original entry.
        List<Counter> list = new List<Counter>();
        foreach (Counter counters in printerDevice.CountersList)
        {
            Counter counter7 = new Counter();
            foreach (Counter counters2 in printerDevice.CountersList)
            {
                if (counters.Type == counters2.Type)
                {
                    counter7.Type = counters.Type;
                    counter7.Mono += counters2.Mono;
                    counter7.Color += counters2.Color;
                    counter7.Total += counters2.Total;
                }
            }

            list.Add(counter7);
        }

        // Rebuilds the list keeping only the first merged copy of each type; the copies of one
        // type carry identical sums.
        printerDevice.CountersList = new List<Counter>();
        foreach (Counter counter02 in list)
        {
            if (!printerDevice.CountersList.Exists((Counter e) => e.Type == counter02.Type))
            {
                printerDevice.CountersList.Add(counter02);
            }
        }

        // Filled from the FaxesSent row (code 96) of the general counter table by scanning rows
        // 1..29 and stopping at the first match; the counter is added even when no row matches.
        Counter counter8 = new Counter(CounterType.TotalPrinterScanned);
        for (int k = 1; k < 30; k++)
        {
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.1.1.1.2.1." + k.ToString(), printerDevice).ToString(), out var result3))
            {
                int num21 = result3;
                GeneralCountersType generalCountersType = GeneralCountersType.FaxesSent;
                if (num21 == generalCountersType.GetHashCode())
                {
                    counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.1.1.1.4.1." + k.ToString(), printerDevice);
                    break;
                }
            }
        }

        Statistic.AddCounter(printerDevice, counter8);
        // Runs against the same printerDevice after the merge pass.
        LexmarkScan lexmarkScan = new LexmarkScan(printerDevice);
        lexmarkScan.LoadCountersList();
        // Iterates over a copy because removing from a List<T> while enumerating it directly
        // throws.
        foreach (Counter counters3 in new List<Counter>(printerDevice.CountersList))
        {
            if ((int)counters3.Type == 2327 || (int)counters3.Type == 2329 || (int)counters3.Type == 2328 || (int)counters3.Type == 134)
            {
                printerDevice.CountersList.Remove(counters3);
            }
        }
    }

    /// <summary>
    /// Replaces the supply list, then walks the supply table by GET-NEXT from the description
    /// column. result is updated by reference to the OID just returned, and its last component is
    /// the row index used to read the other columns of the same row.
    /// </summary>
    public override void LoadSuppliesList()
    {
        printerDevice.SuppliesList = new List<Supply>();
        string result = ".1.3.6.1.4.1.641.6.4.4.1.1.5.1";
        while (true)
        {
            Supply supply = new Supply();
            // The description is read before the prefix check, so the Supply created on the final
            // pass, whose OID has already left the column, is dropped.
            supply.Description = SnmpHelper.GetNextResponse(ref result, printerDevice).ToString();
            if (!result.Contains("1.3.6.1.4.1.641.6.4.4.1.1.5.1."))
            {
                break;
            }

            // The row index is the last OID component, e.g. an OID ending in ...5.1.3 gives index
            // 3.
            int num = Convert.ToInt32(result.Substring(result.LastIndexOf(".") + 1));
            supply.ClientControlID = num.ToString();
            supply.Type = ConvertSupplyType(SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.3.1." + num.ToString(), printerDevice));
            supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.4.1." + num.ToString(), printerDevice).ToString());
            supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1." + num.ToString(), printerDevice).ToString();
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1." + num.ToString(), printerDevice);
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1." + num.ToString(), printerDevice);
            supply.CalcStatusSupply();
            if (supply.SerialNumber.Equals("0"))
            {
                supply.SerialNumber = string.Empty;
            }

            Statistic.AddSupply(printerDevice, supply);
        }

        // Description text overrides the type read from the table, matched by lower-cased
        // substring. The ADF/roller test runs second, so a description matching both groups ends
        // as ADFMaintenanceKit.
        foreach (Supply supply in printerDevice.SuppliesList)
        {
            if (supply.Description.ToLower().Contains("maintenance") || supply.Description.ToLower().Contains("manutenção"))
            {
                supply.Type = SupplyType.MaintenanceKit;
            }

            if (supply.Description.ToLower().Contains("adf") || supply.Description.ToLower().Contains("roller"))
            {
                supply.Type = SupplyType.ADFMaintenanceKit;
            }
        }
    }

    /// <summary>
    /// Fixed for this model; no SNMP query is made.
    /// </summary>
    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    /// <summary>
    /// Fixed: reports no fax without querying the device.
    /// </summary>
    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
    }

    /// <summary>
    /// Maps a colorant description to a color name by lower-cased substring search, also accepting
    /// some non-English color words. The first matching test wins, so text containing both "black"
    /// and "cyan" gives "Black", and "NoApply" is returned when nothing matches. The argument must
    /// not be null, since ToLower is called on it.
    /// </summary>
    private string GetColorantValue(string lexColorValue)
    {
        if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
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
        if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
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
        if (lexColorValue.ToLower().IndexOf("blue") > -1)
        {
            return "Blue";
        }
        return "NoApply";
    }

    /// <summary>
    /// Maps the supply type code read from the table; codes 2, 5 and 12 all give PhotoDrum, and any
    /// unlisted code falls back to Toner.
    /// </summary>
    private SupplyType ConvertSupplyType(int lexmarkSupplyTypeID)
    {
        return lexmarkSupplyTypeID switch
        {
            1 => SupplyType.Toner,
            2 => SupplyType.PhotoDrum,
            3 => SupplyType.DevelopingOrTransferUnit,
            4 => SupplyType.FuserKit,
            5 => SupplyType.PhotoDrum,
            6 => SupplyType.Collection,
            7 => SupplyType.ImagingUnit,
            8 => SupplyType.TransferModule,
            9 => SupplyType.CleaningKit,
            10 => SupplyType.Staple,
            11 => SupplyType.Scanner,
            12 => SupplyType.PhotoDrum,
            _ => SupplyType.Toner,
        };
    }

    /// <summary>
    /// Maps a paper size or type code to a counter type. Several codes share one type: 9 and 13
    /// give A4, and the ranges 64-70/96-102, 72-78/104-110/136-142 and 80-86/112-118 repeat the
    /// same types, so LoadCountersList's merge pass sums such counters. Unlisted codes give
    /// PaperUnknown.
    /// </summary>
    private static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID)
    {
        return lemarkPaperSizeID switch
        {
            3 => CounterType.PaperOther,
            4 => CounterType.PaperSpecial,
            8 => CounterType.A5,
            9 => CounterType.A4,
            10 => CounterType.A4Long,
            11 => CounterType.A6,
            12 => CounterType.A6Long,
            13 => CounterType.A4,
            14 => CounterType.PaperCustom,
            15 => CounterType.PaperEnvS,
            16 => CounterType.PaperEnvYou4,
            17 => CounterType.A7,
            18 => CounterType.PaperLabel,
            19 => CounterType.PaperEnvelope,
            20 => CounterType.PaperEnvYou7,
            64 => CounterType.B4,
            65 => CounterType.B5,
            66 => CounterType.B6,
            67 => CounterType.B7,
            68 => CounterType.B71l,
            69 => CounterType.B8,
            70 => CounterType.B8L,
            72 => CounterType.PaperBond,
            73 => CounterType.PaperEcology,
            74 => CounterType.PaperFineQuality,
            75 => CounterType.PaperFullColor,
            76 => CounterType.PaperGlossy,
            77 => CounterType.PaperGloss,
            78 => CounterType.PaperOHP,
            80 => CounterType.PaperLetterS,
            81 => CounterType.PaperMemo,
            82 => CounterType.PaperNegA7,
            83 => CounterType.PaperPhotograph,
            84 => CounterType.PaperPostCarS,
            85 => CounterType.PaperThickPaper,
            86 => CounterType.PaperVelum,
            96 => CounterType.B4,
            97 => CounterType.B5,
            98 => CounterType.B6,
            99 => CounterType.B7,
            100 => CounterType.B71l,
            101 => CounterType.B8,
            102 => CounterType.B8L,
            104 => CounterType.PaperBond,
            105 => CounterType.PaperEcology,
            106 => CounterType.PaperFineQuality,
            107 => CounterType.PaperFullColor,
            108 => CounterType.PaperGlossy,
            109 => CounterType.PaperGloss,
            110 => CounterType.PaperOHP,
            112 => CounterType.PaperLetterS,
            113 => CounterType.PaperMemo,
            114 => CounterType.PaperNegA7,
            115 => CounterType.PaperPhotograph,
            116 => CounterType.PaperPostCarS,
            117 => CounterType.PaperThickPaper,
            118 => CounterType.PaperVelum,
            136 => CounterType.PaperBond,
            137 => CounterType.PaperEcology,
            138 => CounterType.PaperFineQuality,
            139 => CounterType.PaperFullColor,
            140 => CounterType.PaperGlossy,
            141 => CounterType.PaperGloss,
            142 => CounterType.PaperOHP,
            _ => CounterType.PaperUnknown,
        };
    }
}
