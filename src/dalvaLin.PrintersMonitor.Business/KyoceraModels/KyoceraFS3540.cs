/*
 * Reads another printer model's counters over SNMP and records each one through
 * Statistic.AddCounter, using the inherited printerDevice field set in the constructor. The first
 * seven counters go through ApplyMonoAndAdd, whose flag decides whether Total is also copied into
 * Mono. The remaining counters copy Total into Mono directly and are then added. Supplies are left
 * exactly as the base loader produces them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
public class KyoceraFS3540 : KyoceraStatistics
{
    public KyoceraFS3540(PrinterDevice printerDevice)
    {
        // This is the same inherited field as in the other readers, and it must be assigned before
        // the log line and before any Load call.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }


    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.TotalPrintsCount);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        // Passing true copies Total into Mono, so the general count, the prints and the scans are
        // all recorded as monochrome.
        ApplyMonoAndAdd(counter, true);

        counter = new Counter(CounterType.Prints);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        ApplyMonoAndAdd(counter, true);

        counter = new Counter(CounterType.ScanTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        ApplyMonoAndAdd(counter, true);

        counter = new Counter(CounterType.CopiesTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        // Passing false leaves Mono unset for copies, the fax counters and the dispatch count, so
        // only Total carries their readings.
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.FaxesPrintedTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.DispatchReportsTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
        ApplyMonoAndAdd(counter, false);

        counter = new Counter(CounterType.FaxesSentTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        ApplyMonoAndAdd(counter, false);

        // For this table only the Total column (segment 6 after 42.2.1.1.1) is read, for rows 1 to
        // 7 and then 9. No Mono or Color OID is queried for these counters.
        counter = new Counter(CounterType.PrintTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
        counter.Mono = counter.Total; //Quando a impressora não possui contador mono e color, soma o total de impressões no MONO
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.LargeTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.EmailTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.StarTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PcTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.BookTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.GrayscaleIJCatchTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.LostUsedTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
    }


    /// <summary>
    /// This override only delegates to the base loader; unlike the FS3140MFP and FS3640 readers, no
    /// part-number fill-in follows.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }


    /// <summary>
    /// The apply flag lets one helper serve two kinds of counter: those whose Total should also be
    /// their Mono, and those that leave Mono untouched. The counter is added in both cases.
    /// </summary>
    private void ApplyMonoAndAdd(Counter counter, bool apply)
    {
        if (apply)
        {
            counter.Mono = counter.Total;
        }

        Statistic.AddCounter(printerDevice, counter);
    }
}
