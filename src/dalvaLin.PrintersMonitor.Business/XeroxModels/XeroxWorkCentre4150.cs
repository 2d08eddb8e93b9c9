/*
 * Reads this model's page counters over SNMP and registers each one on the printer device, leaving
 * supply reading to the shared Xerox handling. Each counter is read from one fixed OID, except the
 * copy history counter, which adds two readings together.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

/// <summary>
/// Per-model reader that supplies its own counter set and uses the base supply handling.
/// </summary>
public class XeroxWorkCentre4150 : XeroxStatistics
{
    public XeroxWorkCentre4150(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Does not call the base load, so this method adds only the six counters built here.
    /// </summary>
    public override void LoadCountersList()
    {
        // The copy count comes from OidGeneral, while every other counter here reads a fixed OID
        // written inline.
        var counter = new Counter(CounterType.CopyImpressions);
        // Single-function counters store the same value as total and mono.
        counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        var counter2 = new Counter(CounterType.ScanImpressions);
        counter2.Total = counter2.Mono =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
        Statistic.AddCounter(printerDevice, counter2);

        var counter3 = new Counter(CounterType.FaxImpressions);
        counter3.Total = counter3.Mono =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.6.20.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter3);

        var counter4 = new Counter(CounterType.PrintImpressions);
        counter4.Total = counter4.Mono =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.14", printerDevice);
        Statistic.AddCounter(printerDevice, counter4);

        var counter5 = new Counter(CounterType.ProcessedImpressions);
        counter5.Total = counter5.Mono =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.13", printerDevice);
        Statistic.AddCounter(printerDevice, counter5);

        // This counter is the sum of two device counters, with mono set equal to the total.
        var counterCopyHst = new Counter(CounterType.CopyImpressionsHst);
        // For example, 120 from the first OID and 30 from the second give a Total and Mono of 150.
        counterCopyHst.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printerDevice);
        counterCopyHst.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.6.20.5", printerDevice);
        counterCopyHst.Mono = counterCopyHst.Total;
        Statistic.AddCounter(printerDevice, counterCopyHst);
    }

    public override void LoadSuppliesList()
    {
        // The inherited supply walk runs unchanged, and this override adds nothing to it.
        base.LoadSuppliesList();
    }
}
