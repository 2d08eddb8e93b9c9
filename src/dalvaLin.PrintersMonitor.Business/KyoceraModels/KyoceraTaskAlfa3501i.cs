/*
 * Gathers one printer model's usage counters over SNMP and fills in missing supply part numbers.
 * The constructor stores the device that every later query targets. LoadCountersList reads raw
 * values through SnmpHelper, combines some of them into Total, Mono and Color, and passes each
 * finished Counter to Statistic.AddCounter in a fixed sequence. Which layout of the per-size copy
 * table it reads depends on one probe of that table. LoadSuppliesList lets the base class build
 * the supplies list first, then patches entries that lack a part number.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Model-specific subclass of KyoceraStatistics that overrides how counters and supplies are
/// loaded, while reusing the inherited printerDevice field and base supplies logic.
/// </summary>
public class KyoceraTaskAlfa3501i : KyoceraStatistics
{
    /// <summary>
    /// Stores the device in the inherited printerDevice field, which both load methods read for
    /// every SNMP query, so construction must happen before either is called.
    /// </summary>
    public KyoceraTaskAlfa3501i(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        // Overall image counter: Total comes from the inherited OidGeneral, and Mono and Color are
        // derived from it and the per-size mono column below.
        var counter = new Counter(CounterType.TOTAL_CNT_IMAGES);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        if (!printerDevice.IsColor)
        {
            counter.Mono = counter.Total;
        }

        // Mono is Total on a mono device and the per-size mono counts are not read. On a color
        // device it starts at zero and gains the per-size mono counts for indexes 1 to 9, so Mono
        // is just that sum.
        for (int i = 1; printerDevice.IsColor && i <= 9; i++)
        {
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + i.ToString(), printerDevice);
        }

        // Color is the remainder of Total over the summed mono counts. Example: Total 1000 with
        // mono counts summing to 700 gives Color 300. When the sum passes Total on a color
        // device, Mono is cleared to zero and Color keeps its default. A mono device keeps Mono
        // equal to Total.
        if (counter.Total >= counter.Mono)
        {
            counter.Color = counter.Total - counter.Mono;
        }
        else if (printerDevice.IsColor)
        {
            counter.Mono = 0;
        }


        // Every block below creates a fresh Counter before filling it, so assigning the next
        // values never alters an object already handed to AddCounter.
        Statistic.AddCounter(printerDevice, counter);

        // Single-value counters like this one set only Total, so Mono and Color keep the Counter
        // defaults.
        counter = new Counter(CounterType.TOTAL_PAGES_COPIER);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);

        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.TOTAL_PAGES_COPIED);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);

        Statistic.AddCounter(printerDevice, counter);

        // Mono reads index 1 of this column, and Color is the sum of indexes 3 and 2. Total is
        // their sum, and Mono is then set to that Total. Example: reads of 500, 100 and 50 give
        // Total 650, Mono 650 and Color 150.
        counter = new Counter(CounterType.TOTAL_PAGES_COPIED_PRINTED);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        counter.Mono = counter.Total;

        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.COPIER_COPY_MODE);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);

        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.COPIER_PRINTINGS_TOTAL);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);

        Statistic.AddCounter(printerDevice, counter);

        // Scanner
        counter = new Counter(CounterType.SCANNED_TOTAL);
        // The scanned total adds entries 4 and 1 of the same column that the preceding printings
        // counter reads at entry 3.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);

        Statistic.AddCounter(printerDevice, counter);

        int total;
        // Chooses between two layouts of the per-size copy table by checking whether the reply for
        // index 11 of column 6 parses as an Int32. If it parses, indexes 1 to 12 are read.
        // Otherwise only indexes 1 to 9 are read, and the same counter types sit at different
        // indexes. The parsed number itself only decides the branch.
        if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out total))
        {
            // In both layouts each counter reads one size index across three columns: column 6 for
            // Total, column 7 for Mono and column 8 for Color. Example: index 5 here reads entry 5
            // of all three columns for COPIES_A3.
            counter = new Counter(CounterType.COPIES_TOTAL);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_A2);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_TOTAL_MONO);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_TOTAL_A4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_A3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_LETTER);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_A1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_A4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_TABLOID);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_LEDGER);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_OTHERS);
            // COPIES_OTHERS merges indexes 11 and 12 in all three columns, so its Total, Mono and
            // Color are each the sum of two entries.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }
        else
        {
            // Shorter layout: index 1 is the mono total, 2 is A4 total, then A3, Letter, A4,
            // Tabloid and Ledger at 3 to 7. No COPIES_TOTAL, COPIES_A2 or COPIES_A1 counters are
            // produced in this case.
            counter = new Counter(CounterType.COPIES_TOTAL_MONO);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_TOTAL_A4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_A3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_LETTER);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_A4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_TABLOID);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_LEDGER);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.COPIES_OTHERS);
            // Here COPIES_OTHERS merges indexes 8 and 9, the last two rows of the shorter layout,
            // again in all three columns.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }
    }

    /// <summary>
    /// Builds the supplies list through the base class, then uses the description as the part
    /// number for any entry that looks like a toner kit but has none.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Runs first, so the loop below only sees and adjusts the entries this base load leaves in
        // printerDevice.SuppliesList.
        base.LoadSuppliesList();

        foreach (var item in printerDevice.SuppliesList)
        {
            // The match ignores case and finds "tk" anywhere in the description. For example,
            // "Toner TK-100" with an empty PartNumber gets PartNumber "Toner TK-100". Entries that
            // already have a part number keep it.
            if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
            {
                item.PartNumber = item.Description;
            }
        }
    }
}
