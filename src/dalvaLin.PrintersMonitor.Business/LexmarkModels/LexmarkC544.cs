using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkC544 : LexmarkStatistics
{
    public LexmarkC544(PrinterDevice printerDevice)
    {
        this.bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        Counter counter = new Counter(CounterType.PagesLifeTime);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
        this.Statistic.AddCounter(bx, counter);

        counter = new Counter(CounterType.Total);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.2.0", this.bx);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.3.0", this.bx);
        counter.Total = counter.Mono + counter.Color;
        this.Statistic.AddCounter(this.bx, counter);
    }
}
