/*
 * Reads page counters for one printer over SNMP and fills in part numbers in its supply list. The
 * constructor stores the device and logs it. LoadCountersList then makes one GetResponseInt32
 * query per value, builds eighteen Counter objects and passes each to Statistic.AddCounter with
 * the same PrinterDevice. Simple counters take only a Total and go through ApplyMonoAndAdd, while
 * the per-size and duplex counters also read Mono and Color from sibling OIDs. LoadSuppliesList
 * runs the base loader first, then copies descriptions into blank part numbers.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Model-specific subclass of KyoceraStatistics that supplies its own OID set for counters and
/// post-processes the supplies the base class loads.
/// </summary>
public class KyoceraTaskAlfa520i : KyoceraStatistics
{
    public KyoceraTaskAlfa520i(PrinterDevice printerDevice)
    {
        // Assigned before logging because the log message reads Manufacturer, Model and
        // IpAddressResolved through the PrinterDevice property.
        this.PrinterDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    /// <summary>
    /// When apply is true, Mono is copied from Total before the counter is registered, so a counter
    /// with Total 500 is added with Mono 500. When false, Mono is not touched here and keeps
    /// whatever value the Counter already had.
    /// </summary>
    private void ApplyMonoAndAdd(Counter counter, bool apply)
    {
        if (apply)
        {
            counter.Mono = counter.Total;
        }
        Statistic.AddCounter(this.PrinterDevice, counter);
    }

    /// <summary>
    /// Each counter is filled from its SNMP reads against PrinterDevice and then registered
    /// straight away. Statistic therefore receives the counters in the order they appear below.
    /// </summary>
    public override void LoadCountersList()
    {
        // Total comes from OidGeneral, which is inherited rather than written as a literal OID
        // like the others.
        var totalCounter = new Counter(CounterType.Total)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
        };
        this.ApplyMonoAndAdd(totalCounter, true);

        // The mono and color counters also pass apply as true, so each is registered with Mono
        // equal to its own Total.
        var monoCounter = new Counter(dalvaLin.Monitor.Business.Counters.CounterType.Mono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", PrinterDevice)
        };
        this.ApplyMonoAndAdd(monoCounter, true);

        var colorCounter = new Counter(CounterType.Color)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", PrinterDevice)
        };
        this.ApplyMonoAndAdd(colorCounter, true);

        // From here through the copy duplex counter, apply is false, so Mono is not copied from
        // Total for these scan and copy counters.
        var scanCounter = new Counter(CounterType.TotalScanSimplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", PrinterDevice)
        };
        this.ApplyMonoAndAdd(scanCounter, false);

        var totalScanDuplex = new Counter(CounterType.TotalScanDuplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice)
        };
        this.ApplyMonoAndAdd(totalScanDuplex, false);

        var totalCopySimplex = new Counter(CounterType.TotalCopySimplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", PrinterDevice)
        };
        this.ApplyMonoAndAdd(totalCopySimplex, false);

        var totalCopyDuplex = new Counter(CounterType.TotalCopyDuplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice)
        };
        this.ApplyMonoAndAdd(totalCopyDuplex, false);

        // Mono A4
        var totalCopyMonoA4 = new Counter(CounterType.TotalCopyMonoA4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice)
        };
        totalCopyMonoA4.Mono = totalCopyMonoA4.Total;
        // For each size counter, the Total, Mono and Color OIDs differ only in the third-from-last
        // number (6, 7 or 8) and share the final index, which is 1 here.
        totalCopyMonoA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", PrinterDevice);
        totalCopyMonoA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyMonoA4);

        // Color A4
        var totalCopyColorA4 = new Counter(CounterType.TotalCopyColorA4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice)
        };
        totalCopyColorA4.Mono = totalCopyColorA4.Total;
        // Same pattern with index 2. Across the size counters the final index runs from 1 to 10,
        // and the duplex counter uses 11 and 12.
        totalCopyColorA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", PrinterDevice);
        totalCopyColorA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyColorA4);

        // Mono A3
        var totalCopyMonoA3Paper = new Counter(CounterType.TotalCopyMonoA3)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice)
        };
        totalCopyMonoA3Paper.Mono = totalCopyMonoA3Paper.Total;
        totalCopyMonoA3Paper.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", PrinterDevice);
        totalCopyMonoA3Paper.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyMonoA3Paper);

        //COLOR A3
        var totalCopyColorA3 = new Counter(CounterType.TotalCopyColorA3)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", PrinterDevice)
        };
        totalCopyColorA3.Mono = totalCopyColorA3.Total;
        totalCopyColorA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", PrinterDevice);
        totalCopyColorA3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyColorA3);

        // Mono A5
        var totalCopyMonoA5 = new Counter(CounterType.TotalCopyMonoA5)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice)
        };
        totalCopyMonoA5.Mono = totalCopyMonoA5.Total;
        totalCopyMonoA5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", PrinterDevice);
        totalCopyMonoA5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyMonoA5);

        // Color A5
        var totalCopyColorA5 = new Counter(CounterType.TotalCopyColorA5)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice)
        };
        totalCopyColorA5.Mono = totalCopyColorA5.Total;
        totalCopyColorA5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", PrinterDevice);
        totalCopyColorA5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyColorA5);

        // Mono Other
        var totalCopyMonoOther = new Counter(CounterType.TotalCopyMonoOther)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", PrinterDevice)
        };
        totalCopyMonoOther.Mono = totalCopyMonoOther.Total;
        totalCopyMonoOther.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", PrinterDevice);
        totalCopyMonoOther.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyMonoOther);

        // Color Other
        var totalCopyColorOther = new Counter(CounterType.TotalCopyColorOther)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice)
        };
        totalCopyColorOther.Mono = totalCopyColorOther.Total;
        totalCopyColorOther.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", PrinterDevice);
        totalCopyColorOther.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, totalCopyColorOther);

        // Large Paper  A4 & A3
        var largePaper = new Counter(CounterType.TotalPrintLargePaper)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice)
        };
        largePaper.Mono = largePaper.Total;
        largePaper.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", PrinterDevice);
        largePaper.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, largePaper);

        // Small Paper A5 & Other
        var smallPaper = new Counter(CounterType.TotalPrintSmallPaper)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", PrinterDevice)
        };
        smallPaper.Mono = smallPaper.Total;
        smallPaper.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", PrinterDevice);
        smallPaper.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, smallPaper);

        //  Double Sided
        var duplex = new Counter(CounterType.TotalPrintDuplex)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", PrinterDevice) //Double Sided(2 pages -> 1 sheet)
        };
        // Duplex adds two indexes, as the inline notes describe. If .6.1.11 returns 300 and
        // .6.1.12 returns 40, Total becomes 340.
        duplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", PrinterDevice); //Double Sided Original(2 pages -> 1 sheet)
        duplex.Mono = duplex.Total;
        duplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", PrinterDevice);
        duplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", PrinterDevice);
        // Mono and Color are accumulated the same way, with the index-12 read added to the
        // index-11 read. For example, Mono values of 250 and 30 give 280.
        duplex.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", PrinterDevice);
        duplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", PrinterDevice);
        Statistic.AddCounter(this.PrinterDevice, duplex);
    }

    /// <summary>
    /// Lets the base class build the supply list, then fills part numbers for entries that have a
    /// description containing tk and no part number of their own.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Must come before the loop, which only walks the entries that SuppliesList holds after
        // the base call.
        base.LoadSuppliesList();

        foreach (var item in this.PrinterDevice.SuppliesList)
        {
            // The description is lowercased before matching, so 'TK', 'Tk' and 'tk' all match.
            // Entries that already have a non-empty PartNumber are left unchanged.
            if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
            {
                // The whole description, not only the matched letters, becomes the part number.
                item.PartNumber = item.Description;
            }
        }
    }
}
