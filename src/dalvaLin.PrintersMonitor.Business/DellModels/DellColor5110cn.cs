/*
 * Reads the 5110cn with the inherited capability behaviour and the base supply loader. Counters do
 * not come from the base; the method builds a single Replacements counter whose Total, Mono and
 * Color are each read from a separate SNMP OID.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels;

public class DellColor5110cn : DellStatistics
{
    public DellColor5110cn(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.Replacements);
        // Total is read directly instead of being summed, so it need not equal Mono plus Color.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", _printerDevice);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", _printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", _printerDevice);
        Statistic.AddCounter(_printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
