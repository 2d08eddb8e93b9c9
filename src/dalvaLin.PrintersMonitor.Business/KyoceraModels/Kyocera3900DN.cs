/*
 * Reads one count from the shared OidGeneral and records it twice: once as TotalImpressions and
 * once as a Total counter whose Mono equals that count; supplies come from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class Kyocera3900DN : KyoceraStatistics
{
    public Kyocera3900DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var c = new Counter(CounterType.TotalImpressions);// 20
        c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, c);

        // c2 copies c.Total, so a read of 12000 gives TotalImpressions 12000 and Total 12000 with
        // Mono 12000.
        var c2 = new Counter(CounterType.Total);// 1
        c2.Total = c.Total;
        c2.Mono = c.Total;
        Statistic.AddCounter(printerDevice, c2);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
