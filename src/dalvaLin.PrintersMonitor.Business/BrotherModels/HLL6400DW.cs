/*
 * Reports a fixed set of capabilities for a monochrome duplex Brother model, and reads its page
 * counters and supplies over SNMP into the shared PrinterDevice held in the printerDevice field.
 * The constructor sets that field, and every method reads or writes it. LoadCountersList first
 * adds counters read from fixed OIDs, some of them summed across several entries. It then walks an
 * indexed table of id/count rows and maps each recognised id to a counter type, passing every
 * Counter to Statistic.AddCounter. LoadSuppliesList reuses the HL5340D supplies loader on the same
 * device, then drops some entries and retypes others. Many Mono values are copied from Total only
 * when printerDevice.IsColor is false, so results depend on IsColor as it stands when counters are
 * loaded.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class HLL6400DW: BrotherStatistics
{
    public HLL6400DW(PrinterDevice printerDevice)
    {
        // The inherited printerDevice field has to be set here before any override runs, because
        // each of them reads from or writes to it.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The capability overrides assign fixed values and send no SNMP request; IsDuplex is the only
    /// one set to true.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = false;
    }

    #region Counters

    public override void LoadCountersList()
    {
        // Total is read from the inherited OidGeneral, and only Total is set on this counter.
        var totalCounter = new Counter(CounterType.Total);
        totalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, totalCounter);

        //color
        var printedColorCounter = new Counter(CounterType.Color);
        // The Color counter is the sum of three adjacent entries ending .1, .2 and .3; readings of
        // 10, 20 and 5 give a Total of 35. Mono is never set on this counter.
        printedColorCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
        printedColorCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
        printedColorCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
        Statistic.AddCounter(printerDevice, printedColorCounter);

        // mono
        var printedMonoCounter = new Counter(CounterType.PrintedTotal);
        // The printed total prefers the .52.21 entry and falls back to the .52.31 entry when the
        // first reads zero or below.
        printedMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice); // Paper in
        if (printedMonoCounter.Total <= 0)
        {
            printedMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.31.1.3.1", printerDevice); // Paper in
        }
        // Mono mirrors Total only while IsColor is false, which GetIsColor in this class makes it
        // if it ran before this method.
        if (!printerDevice.IsColor)
        {
            printedMonoCounter.Mono = printedMonoCounter.Total;
        }

        // When the .52.21…5 entry reads above zero, Mono is recomputed as Total minus that value
        // and replaces the copy made above; a Total of 1000 and a Color of 150 give Mono 850. At
        // zero or below, Mono keeps its earlier value.
        printedMonoCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);

        if (printedMonoCounter.Color > 0)
        {
            printedMonoCounter.Mono = printedMonoCounter.Total - printedMonoCounter.Color;
        }
        Statistic.AddCounter(printerDevice, printedMonoCounter);

        // copy mono
        var copyMonoCounter = new Counter(CounterType.CopyPageMono);
        // The copy counter mirrors its single reading into Mono.
        copyMonoCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
        copyMonoCounter.Mono = copyMonoCounter.Total;
        Statistic.AddCounter(printerDevice, copyMonoCounter);

        // duplex
        var duplexCounter = new Counter(CounterType.DuplexPrinted);
        // The duplex total sums the two entries commented 1s and 2s and leaves Mono unset.
        duplexCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice); // Duplex - 1s
        duplexCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice); // Duplex - 2s
        Statistic.AddCounter(printerDevice, duplexCounter);

        // OID List
        var pageCount = 0;

        // Probes the id column .52.1.1.2.N for N = 1, 2, … until a response's string form is
        // empty, so pageCount stops on the first empty index. If entries 1 to 3 answer and 4 is
        // empty, pageCount ends at 4. Each probe is a separate SNMP request, and the loop below
        // fetches the same ids again.
        do
        {
            pageCount++;
        }
        while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + pageCount, printerDevice).ToString()));

        // Visits indexes 1 to pageCount - 1, the ones found non-empty above; if index 1 is already
        // empty, pageCount is 1 and no row is read.
        for (int i = 1; i < pageCount; i++)
        {
            var value = 0;

            // Each row's id is parsed from the .2 column at index i. Rows whose id is not an
            // integer are skipped, and ids not listed in the switch add nothing. A matched row's
            // count is read from the same index in the .3 column.
            if (Int32.TryParse(SnmpHelper.GetResponse($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2.{i}", printerDevice).ToString(), out value))
            {
                // Several ids share one branch, so one device can add several counters of the same
                // type; rows with ids 26 and 893 each add a K counter.
                switch (value)
                {
                    case 999: // Printer - Color Total
                    {
                        var m_color = new Counter(CounterType.PrintedColor);
                        m_color.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        // Every branch below follows this same pattern: Mono copies Total only
                        // when IsColor is false, and the counter is then passed to
                        // Statistic.AddCounter.
                        if (!printerDevice.IsColor)
                        {
                            m_color.Mono = m_color.Total;
                        }

                        Statistic.AddCounter(printerDevice, m_color);
                    }
                        break;
                    case 26: // Black
                    case 893: // Bottle 2/4
                    case 894: // Bottle 3/4
                    {
                        var bkCounter = new Counter(CounterType.K);
                        bkCounter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            bkCounter.Mono = bkCounter.Total;
                        }

                        Statistic.AddCounter(printerDevice, bkCounter);
                    }
                        break;
                    case 898: // Printer - Mono Total
                    {
                        var mono = new Counter(CounterType.TotalMono);
                        mono.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            mono.Mono = mono.Total;
                        }

                        Statistic.AddCounter(printerDevice, mono);
                    }
                        break;
                    case 27: // Yellow
                    {
                        var c_yellow = new Counter(CounterType.Yellow);
                        c_yellow.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_yellow.Mono = c_yellow.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_yellow);
                    }
                        break;
                    case 25: // Cyan
                    case 910:
                    {
                        var c_cyan = new Counter(CounterType.Cyan);
                        c_cyan.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_cyan.Mono = c_cyan.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_cyan);
                    }
                        break;
                    case 46: // Waste Toner
                    {
                        var c_wt = new Counter(CounterType.WasteToner);
                        c_wt.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_wt.Mono = c_wt.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_wt);
                    }
                        break;
                    case 45:
                    case 100:
                    case 899:
                    {
                        var c_wtb = new Counter(CounterType.WasteTonerBottle);
                        c_wtb.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_wtb.Mono = c_wtb.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_wtb);
                    }
                        break;
                    case 890:
                    {
                        var c_blackdrum = new Counter(CounterType.BlackDrumUnit);
                        c_blackdrum.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_blackdrum.Mono = c_blackdrum.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_blackdrum);
                    }
                        break;
                    case 891:
                    {
                        var c_yellowunit = new Counter(CounterType.YellowUnit);
                        c_yellowunit.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_yellowunit.Mono = c_yellowunit.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_yellowunit);
                    }
                        break;
                    case 2:
                    case 892:
                    {
                        var magenta = new Counter(CounterType.MagentaUnit);
                        magenta.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            magenta.Mono = magenta.Total;
                        }

                        Statistic.AddCounter(printerDevice, magenta);
                    }
                        break;
                    case 3:
                    case 909:
                    {
                        var c_cyanunit = new Counter(CounterType.CyanUnit);
                        c_cyanunit.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_cyanunit.Mono = c_cyanunit.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_cyanunit);
                    }
                        break;
                    case 1:
                    case 895:
                    {
                        var c_units = new Counter(CounterType.BlackUnit);
                        c_units.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            c_units.Mono = c_units.Total;
                        }

                        Statistic.AddCounter(printerDevice, c_units);
                    }
                        break;
                    case 903: // PC
                    {
                        var pcCounter = new Counter(CounterType.Pc);
                        pcCounter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i}", printerDevice);

                        if (!printerDevice.IsColor)
                        {
                            pcCounter.Mono = pcCounter.Total;
                        }

                        Statistic.AddCounter(printerDevice, pcCounter);
                    }
                        break;
                }
            }
        }
    }

    #endregion

    #region Supplies

    public override void LoadSuppliesList()
    {
        // An HL5340D instance built on the same printerDevice fills printerDevice.SuppliesList
        // first, and the loop below trims whatever that loader leaves there.
        AgentSDK.Log.Debug($"{printerDevice.Model} using HL5340D's supplies loader");
        // This printer uses the same maintenance info as HL5340D
        var hl5340d = new HL5340D(printerDevice);

        hl5340d.LoadSuppliesList();

        // Iterates over a copy because items are removed from printerDevice.SuppliesList inside the loop.
        foreach (var s in printerDevice.SuppliesList.ToList())
        {
            // Drops OtherPartToReplace entries and any entry whose lower-cased description
            // contains laser unit or fuser unit; the two type checks below still run for an entry
            // removed here.
            if (s.Type == SupplyType.OtherPartToReplace || s.Description.ToLower().Contains("laser unit") || s.Description.ToLower().Contains("fuser unit"))
            {
                printerDevice.SuppliesList.Remove(s);
            }

            if (s.Description.ToLower().Contains("pf kit"))
            {
                s.Type = SupplyType.PickUpKit;
            }

            // This check comes after the pf kit one, so a description containing both pf kit and
            // laser ends up typed as Laser.
            if (s.Description.ToLower().Contains("laser"))
            {
                s.Type = SupplyType.Laser;
            }
        }
    }

    #endregion

}
