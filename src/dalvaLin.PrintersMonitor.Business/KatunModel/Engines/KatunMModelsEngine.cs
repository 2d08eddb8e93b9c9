/*
 * Adds three counters for a mono Katun device on top of the base counter load: device impressions
 * (.2.8), copies (.2.29) and scans (.2.21), each read from one vendor OID. The constructor only
 * stores the device and logs, and the readers such as the M4155 build a fresh engine for each
 * counter load.
 */
#pragma warning disable CS0108, CS0114

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel.Engines;

/// <summary>
/// Shared counter logic for mono Katun models. There is no colour reading, so Total equals Mono.
/// </summary>
public class KatunMModelsEngine : KatunStatistics
{
    public KatunMModelsEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log
            .Debug("Engine: Katun M requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }

    public override void LoadCountersList()
    {
        // The base list is loaded first, so these three counters are added after it.
        base.LoadCountersList();

        var bkecounter = new Counter(CounterType.BlackWhiteAtDevice);
        // One OID feeds both fields, so Total and Mono always match.
        bkecounter.Total = bkecounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
        Statistic.AddCounter(printerDevice, bkecounter);

        var copyCounter = new Counter(CounterType.BWAndColorACopierArtight);
        // Copies use the mono copy OID (.2.29) alone, with no colour read from .2.28.
        copyCounter.Total = copyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
        Statistic.AddCounter(printerDevice, copyCounter);

        var scanCounter = new Counter(CounterType.ScanImpression);
        // Scans set only Total, and Mono keeps its default.
        scanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
        Statistic.AddCounter(printerDevice, scanCounter);
    }
}
