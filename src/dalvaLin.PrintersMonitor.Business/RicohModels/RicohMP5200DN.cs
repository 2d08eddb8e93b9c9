/*
 * Reads counters for a model by replacing the base counter logic with four single-value SNMP
 * reads. No color split is read, so each value is stored as both Mono and Total. Supplies stay
 * with the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;
public class RicohMP5200DN : RicohStatistics
{
    public RicohMP5200DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        // OidGeneral is inherited from the base class. The variable c is reused for every counter,
        // so each Counter must be passed to AddCounter before c is given a new instance.
        Counter c = new(CounterType.TotalSize);
        c.Mono = c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Copy);
        c.Mono = c.Total = SnmpHelper.GetResponseInt32(@"1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.FaxSend);
        c.Mono = c.Total = SnmpHelper.GetResponseInt32(@"1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printerDevice);
        Statistic.AddCounter(printerDevice, c);

        c = new(CounterType.Scan);
        c.Mono = c.Total = SnmpHelper.GetResponseInt32(@"1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
        Statistic.AddCounter(printerDevice, c);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
