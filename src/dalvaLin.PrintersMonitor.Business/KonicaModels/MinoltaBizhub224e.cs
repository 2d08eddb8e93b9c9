/*
 * Reads a short, fixed list of counters over SNMP and adds each one to Statistic without checking
 * AddCounter's result. Sheet counts come from row 1 only, not from summed rows. Digitalization is
 * read directly from a fixed OID, with no scan flag and no greater-than-zero check. Size_A3 and
 * Prints_StandardApp come from fixed rows 3 and 10 of the size table's count column, with no check
 * of the size code in that row.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels;

public class MinoltaBizhub224e : KonicaStatistics
{
    public MinoltaBizhub224e(PrinterDevice printerDevice)
    {
        // Set before logging, because the log line reads printerDevice.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.PagesPrints)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.SheetsPrint)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.SheetsCopy)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ClicksAdf)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Total is added even when it is 0, unlike the parsed fallback in the Minolta282 and
        // MinoltaBizhub223 readers.
        counter = new Counter(CounterType.Digitalization)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice)
        };
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.PrintsNetMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Row 3 is read directly, with no check of the code in column 4 for that row.
        counter = new Counter(CounterType.Size_A3)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Prints_StandardApp)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.10", printerDevice)
        };
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
    }
}
