/*
 * Reads only the general page count of one more printer model, through the inherited OidGeneral,
 * and records it as TotalPrintsCount with the whole count in Mono.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
public class KyoceraFS4000DN : KyoceraStatistics
{
    public KyoceraFS4000DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }


    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.TotalPrintsCount);
        // No per-function OIDs are read for this model, so this is the only counter this override
        // adds.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);
    }
}
