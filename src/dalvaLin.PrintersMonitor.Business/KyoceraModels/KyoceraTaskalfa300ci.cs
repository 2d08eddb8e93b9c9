/*
 * Reads page counters from a color-capable Kyocera device over SNMP and adds them to the device
 * statistics. LoadCountersList builds Counter objects in a fixed order and passes each to
 * Statistic.AddCounter. Most counters use one mono OID and sum two color OIDs. Totals are either
 * read directly or computed as Mono + Color. The Copy counter falls back to one alternate OID when
 * its computed total is zero. LoadSuppliesList runs the base loading first and then copies
 * descriptions into missing part numbers. Every method reads the `device` field set by the
 * constructor.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static FensaTra.SDK.Setup.AgentSDK;

/// <inheritdoc />
public class KyoceraTaskalfa300ci : KyoceraStatistics
{
    /// <inheritdoc />
    public KyoceraTaskalfa300ci(PrinterDevice printerDevice)
    {
        // `device` must be set before the log line reads Manufacturer, Model and IpAddressResolved
        // through it; a null printerDevice throws at that access.
        device = printerDevice;
        Log.Debug($"Reading => {device!.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    /// <inheritdoc />
    public override void LoadCountersList()
    {
        // General
        // DualCopy PrintUnitCount Copy Duplex DualCopy Total
        // LORDETEC Metering.V_Counter.CopyCounter.Total
        var c = new Counter(CounterType.General);

        // General sets only Total; Mono and Color keep the values the Counter constructor gives
        // them.
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, device!);
        Statistic.AddCounter(device!, c);

        // PrintTotal PrintTotal.Meter_Mono PrintTotal.Meter_Color
        // LORDETEC Metering.V_Counter.CopyCounter.Mono
        // LORDETEC Metering.V_Counter.CopyCounter.Color
        c = new Counter(CounterType.PrintTotal);
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", device!);
        // color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", device!);
        // Color sums two OIDs, ending in 2.3 and 2.2. For example, 300 + 50 gives Color 350, and
        // with Mono 1000 the computed Total is 1350.
        c.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", device!);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(device!, c);

        // Copy Copy.Copy_Meter Copy.Meter_Mono Copy.Meter_Col
        // LORDETEC Metering.V_Counter.PrintCounter.Total
        // LORDETEC Metering.V_Counter.PrintCounter.Mono
        // LORDETEC Metering.V_Counter.PrintCounter.Color
        c = new Counter(CounterType.Copy);
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", device!);
        // color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", device!);
        c.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", device!);

        c.Total = c.Mono + c.Color;
        // If the three per-color reads sum to zero, a single value from a different OID branch
        // becomes both Total and Mono. Color is left as it was read.
        if (c.Total == 0)
        {
            c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", device!);
            c.Mono = c.Total;
        }

        Statistic.AddCounter(device!, c);

        // Print Print.Print_Meter Print.Meter_Mono Print.Meter_Col
        // LORDETEC Metering.V_Counter.PrintCounter.Total
        // LORDETEC Metering.V_Counter.PrintCounter.Mono
        // LORDETEC Metering.V_Counter.PrintCounter.Color
        c = new Counter(CounterType.Print);
        // Print uses the same layout of one mono OID and two color OIDs, and its stored Total ends
        // up as Mono + Color.
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", device!);
        // color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", device!);
        c.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", device!);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", device!);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(device!, c);

        // Printer Printer.Printer_Meter Printer.Meter_Mono Printer.Meter_Col
        // LORDETEC Metering.V_Counter.PrintCounter.Total
        // LORDETEC Metering.V_Counter.PrintCounter.Mono
        // LORDETEC Metering.V_Counter.PrintCounter.Color
        c = new Counter(CounterType.Printer);
        // Printer, Fax and Scan each set only Total from a single OID.
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", device!);
        Statistic.AddCounter(device!, c);

        // Fax FAX_Print.FAXPrint_Meter FAX_Print.Meter_Cnt
        // total de tosdos los fax y si imprime fax esta en print direct_*
        c = new Counter(CounterType.Fax);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", device!);
        Statistic.AddCounter(device!, c);

        // ScanCounter Scan_Tranth.Acc Scan_Tranth.Meter_Mono
        c = new Counter(CounterType.Scan);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32("1.3.6.1.4.1.1347.42.3.1.3.1.1.3", device!);
        Statistic.AddCounter(device!, c);

        // DIGITIZERCOLOUR Color_Convert.acc Color_Convert.Meter_Mono
        // LORDETEC  Metering.V_Counter.CopyCounter.Color
        c = new Counter(CounterType.ScannerColor);
        // For this and the following counters, Total comes from branch 6.1.n, Mono from 7.1.n and
        // Color from 8.1.n, all with the same final index n. Total is stored as read and not
        // recomputed from Mono + Color. Mono ends up holding the branch 7 value.
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", device!);
        c.Mono = c.Total;
        // Scanner Analisis PrinterFunction.Letter.???.Scan
        // LORDETEC Metering.V_Counter.AdditionalCounter.Analysis_Scan_Count
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", device!);
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", device!);
        Statistic.AddCounter(device!, c);

        // Copia en blanco y negro PAGE_Counter.B_Lose
        // LORDETEC Metering.V_Counter.PrintCounter.PageMono
        c = new Counter(CounterType.PageCounterBlank);
        // Index 2 across the three branches; index 3 follows for PageCounterColor.
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", device!);
        Statistic.AddCounter(device!, c);

        // Copia a color PAGE_Counter.C_Lose
        // LORDETEC Metering.V_Counter.PrintCounter.PageColor
        c = new Counter(CounterType.PageCounterColor);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", device!);
        Statistic.AddCounter(device!, c);

        // The per-type indices here (4 through 11) are the same ones the monochrome 3010i class
        // reads under branch 6.1.
        c = new Counter(CounterType.SearchNAndN);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchHxH);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchNandLX11);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearchHxHOver);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.SearoNandLX14);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.ProcessDfinish);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.TransmissionSFK);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", device!);
        Statistic.AddCounter(device!, c);

        c = new Counter(CounterType.CopySizeMetric);
        c.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", device!);
        // CopySizeMetric is the only counter that adds two indices, 11 and 12, in all three
        // branches. For example, Total 40 + 10 gives 50, Mono 30 + 8 gives 38 and Color 10 + 2
        // gives 12.
        c.Total += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", device!);
        c.Mono = c.Total;
        // PageCounter_Black- Mono
        c.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", device!);
        // PageCounter_Color-Color
        c.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", device!);
        // These += steps must come after the index 11 assignments to Mono and Color; placed
        // earlier, those assignments would overwrite the index 12 values.
        c.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", device!);
        c.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", device!);
        Statistic.AddCounter(device!, c);
        return;
    }

    public override void LoadSuppliesList()
    {
        // The base call fills SuppliesList first; the loop below only adjusts the entries it
        // produced.
        base.LoadSuppliesList();

        // A supply whose description contains "tk" in any letter case and whose PartNumber is null
        // or empty gets the whole description as its part number. Entries that already have a part
        // number are not changed.
        foreach (var sup in device!.SuppliesList)
            if (sup.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(sup.PartNumber))
                sup.PartNumber = sup.Description;


    }
}
