/*
 * Reads one printer model's usage counters over SNMP, records them, and tidies the part numbers of
 * its supplies. The constructor stores the device in the inherited printerDevice field, which
 * LoadCountersList and LoadSuppliesList read for every SNMP query and every Statistic.AddCounter
 * call. Each counter is a fresh Counter of one CounterType, filled from one or more OIDs and
 * handed to Statistic.AddCounter before the next is created. The variable counter is reused, but
 * no Counter object is added twice. Supplies are first loaded by the base reader and then adjusted
 * in place.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
public class KyoceraFS3140MFP : KyoceraStatistics
{
    /// <summary>
    /// printerDevice must be set before the log line because the message reads the manufacturer, model and
    /// resolved address from it.
    /// </summary>
    public KyoceraFS3140MFP(PrinterDevice printerDevice)
    {
        // printerDevice is not declared in this class, so this assigns the inherited field that
        // every SNMP read and AddCounter call below uses; the reader cannot read anything until
        // this assignment has run.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Counters are filled in a fixed order of CounterTypes, with one GetResponseInt32 call per OID
    /// read, 45 calls in one pass.
    /// </summary>
    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.TotalPrintsCount);
        // OidGeneral comes from the base class and is the only read here not given as a literal
        // OID; copying it into Mono records the whole count as monochrome.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ScanTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Prints);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.TwoSidedTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Mono is not assigned for the fax counters, unlike the print, scan and two-sided counters
        // above, so only Total carries the reading.
        counter = new Counter(CounterType.FaxesPrintedTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FaxesSentTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.SentTotalPages);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
        // SentTotalPages adds the readings of the OIDs ending in .4 and .1 under the same prefix;
        // for example, readings of 120 and 30 give a Total of 150.
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.DispatchReportsTotal);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // From here each counter reads three OIDs that share one final segment: the segment after
        // 42.2.1.1.1 is 6 for Total, 7 for Mono and 8 for Color, and the final segment picks the
        // counter, from 1 for this one up to 12. Mono ends up holding the column-7 reading,
        // because that value is assigned after the copy from Total.
        counter = new Counter(CounterType.PrintTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PrintStartCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.CopyTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.LargeTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.EmailTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.StarTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.TransmissionTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PcTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.BookTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.GrayscaleIJCatchTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // LostUsedTotalCounter merges rows 11 and 12: Total, Mono and Color each sum their own
        // column across both rows. For example, Mono readings of 40 and 5 with Color readings of
        // 10 and 0 give Mono 45 and Color 10.
        counter = new Counter(CounterType.LostUsedTotalCounter);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
        counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
        Statistic.AddCounter(printerDevice, counter);
    }


    /// <summary>
    /// The base loader runs first, and the loop then works on whatever printerDevice.SuppliesList
    /// holds. For example, a supply described as "TK-X toner" with no part number gets PartNumber
    /// "TK-X toner", while a supply that already has a part number keeps it.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // ToLower makes the match case-insensitive, and Contains is a plain substring test, so
            // "tk" anywhere in the description counts, not only as a prefix.
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))            
                supply.PartNumber = supply.Description;            
        }
    }
}
