/*
 * Replaces the base counter loading for this model with SNMP reads. It adds a lifetime page count
 * from the shared general OID, then a Total counter whose mono and color parts come from two
 * model-specific OIDs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkC544 : LexmarkStatistics
{
    public LexmarkC544(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        Counter counter = new Counter(CounterType.PagesLifeTime);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Total);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.2.0", this.printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.3.0", this.printerDevice);
        // Total is the sum of the two reads, e.g. 800 mono plus 200 color gives 1000.
        counter.Total = counter.Mono + counter.Color;
        Statistic.AddCounter(this.printerDevice, counter);
    }
}
