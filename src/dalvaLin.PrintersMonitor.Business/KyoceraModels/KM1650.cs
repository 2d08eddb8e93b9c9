/*
 * Gathers this model's usage counters over SNMP and records each one for the device through
 * Statistic.AddCounter, while supply readings are left to the base class. LoadCountersList follows
 * a fixed sequence. It records impression, page, total and print counters from mono and color
 * reads, then a scan counter that extends one already in the device's counter list, then per-tray
 * counters. The single variable c is reused, and most steps point it at a new Counter before
 * filling it, so a counter already handed to AddCounter is not changed by later steps. The tray
 * section has two index layouts, chosen by whether the reply for tray index 11 parses as an
 * integer.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KM1650 : KyoceraStatistics
{
    /// <summary>
    /// Stores the device in the printerDevice field that every SNMP read in LoadCountersList
    /// targets; the debug line only names the device being read.
    /// </summary>
    public KM1650(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Order matters here: the Scan step searches printerDevice.CountersList only after
    /// GetSpecificScans has run, and everything before it is added in the sequence shown.
    /// </summary>
    public override void LoadCountersList()
    {
        // Total comes from the shared OidGeneral read; Mono starts at zero and then grows
        // by each tray's mono figure, so Color is Total minus that sum.
        var c = new Counter(CounterType.TotalImpressions);// 20
        c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice); ;
        c.Mono = 0;

        // Sums the mono counts of trays 1 to 9. With Total 1000 and tray sums of 300, Mono becomes
        // 300 and Color 700; Color here is not bounded below by zero.
        for (int i = 1; i <= 9; i++) //varrir as gavetas
        {
            // Column 7 at index i is the same OID the tray counters below use for a tray's Mono,
            // so Mono here equals the sum of those tray Mono reads for indices 1 to 9, whichever
            // tray layout is used later.
            c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + i, printerDevice);
        }
        c.Color = c.Total - c.Mono;
        Statistic.AddCounter(printerDevice, c);

        c = new Counter(CounterType.Page);// 2
        // Mono comes from index 1 and Color is the sum of indices 3 and 2, with Total derived:
        // Mono 500 and Color reads of 120 and 30 give Color 150 and Total 650.
        c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
        c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
        c.Color = c.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
        c.Total = c.Mono + c.Color;
        Statistic.AddCounter(printerDevice, c);

        c = new Counter(CounterType.Total);// 1
        // Built like Page but from column 1 of the same table instead of column 2.
        c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
        c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
        c.Color = c.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
        c.Total = c.Mono + c.Color;

        // When the mono and color reads sum to zero, a separate OID is read instead and booked
        // entirely as Mono: with reads of 0, 0, 0 and a fallback of 5000, Total and Mono become
        // 5000 and Color stays 0.
        if (c.Total == 0)
        {
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", printerDevice);
            c.Mono = c.Total;
        }
        Statistic.AddCounter(printerDevice, c);

        c = new Counter(CounterType.Print);// 3
        // Same table, column 3, but here Total also has an OID of its own, read after Mono and
        // Color.
        c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
        c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
        c.Color = c.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
        c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);

        // A positive Total read replaces Mono and leaves Color as read: Mono 400, Color 100 and a
        // Total read of 600 give Mono 600, Color 100, Total 600. A read of zero or less falls back
        // to Mono plus Color, giving 500 in the same example.
        if (c.Total > 0)
            c.Mono = c.Total;
        else
            c.Total = c.Mono + c.Color;

        Statistic.AddCounter(printerDevice, c);

        // Runs before the search below, so any Scan counter present in printerDevice.CountersList
        // at this point is the one extended rather than a new one.
        GetSpecificScans();

        c = new Counter(CounterType.Scan); // 35
        // Only the first list entry whose Type is Scan is taken; if there is none, the new Counter
        // created above is kept.
        foreach (var item in printerDevice.CountersList)
        {
            if (c.Type == item.Type)
            {
                c = item;
                break;
            }
        }
        // The OID value is added to the existing Total rather than replacing it, so a reused
        // counter keeps its earlier count and gains this read on top.
        c.Total = c.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        // Only whether this reply parses as an integer is used to pick the tray layout; the parsed
        // number is not read afterwards.
        string qtdDeBandejas = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString();
        int numerQtdBandejas;
        // In this layout indices 1 to 10 map in order to TrayTotal, Tray2Total and so on up to
        // Tray10Total, and indices 11 and 12 together form the extra feeder counter.
        if (Int32.TryParse(qtdDeBandejas, out numerQtdBandejas))
        {
            //Bandeja Padrao
            c = new Counter(CounterType.TrayTotal);// 5
            // For each tray index n, Total, Mono and Color come from columns 6, 7 and 8 of one
            // table at .1.n. Mono is first set from Total and then overwritten by the column 7
            // read, so the stored Mono is the column 7 value.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 2
            c = new Counter(CounterType.Tray2Total);// 30
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 3
            c = new Counter(CounterType.Tray3Total);// 6
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 4
            c = new Counter(CounterType.Tray4Total);// 27
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 5
            c = new Counter(CounterType.Tray5Total);// 7
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 6
            c = new Counter(CounterType.Tray6Total);// 28
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 7
            c = new Counter(CounterType.Tray7Total);// 31
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 8
            c = new Counter(CounterType.Tray8Total);// 8
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 9
            c = new Counter(CounterType.Tray9Total);// 11
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 10
            c = new Counter(CounterType.Tray10Total);// 29
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //AuxTray11+12
            c = new Counter(CounterType.TrayExtraFeederTotal); // 26
            // Total, Mono and Color each add index 12 to index 11: totals of 40 and 10 give 50.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            c.Total = c.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            c.Mono = c.Total;
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
            Statistic.AddCounter(printerDevice, c);
        }
        else
        {
            //Bandeja Padrao
            c = new Counter(CounterType.Tray3Total);// 6
            // Here indices 1 to 7 map to Tray3Total, Tray4Total, Tray5Total, Tray6Total,
            // Tray8Total, Tray9Total and Tray10Total. TrayTotal, Tray2Total and Tray7Total are not
            // recorded in this layout, and Mono is taken straight from column 7.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 2
            c = new Counter(CounterType.Tray4Total);// 27
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 3
            c = new Counter(CounterType.Tray5Total);// 7
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 4
            c = new Counter(CounterType.Tray6Total);// 28
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 5
            c = new Counter(CounterType.Tray8Total);// 8
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 6
            c = new Counter(CounterType.Tray9Total);// 11
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //Bandeja 7
            c = new Counter(CounterType.Tray10Total);// 29
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            //AuxTray8+9
            c = new Counter(CounterType.TrayExtraFeederTotal); // 26
            // The extra feeder combines indices 8 and 9, summing Total, Mono and Color separately.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            c.Total = c.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, c);
        }
    }

    /// <summary>
    /// Supply readings come entirely from the base class.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
