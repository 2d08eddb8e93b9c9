/*
 * Records two counters, TotalImpressions from the shared OidGeneral read and a Total counter read
 * from its own OID, with Mono set equal to Total; supplies come from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public sealed class Kyocera9130DN : KyoceraStatistics
{
    public Kyocera9130DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var c = new Counter(CounterType.TotalImpressions);// 20
        c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, c);

        // c is pointed at a new object after being added, so the TotalImpressions counter already
        // passed to AddCounter is not altered below.
        c = new Counter(CounterType.Total);// 1
        c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.8.1.1", printerDevice);
        c.Mono = c.Total;
        Statistic.AddCounter(printerDevice, c);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
