/*
 * Builds this model's counters directly from vendor counter reads instead of the base loader,
 * while supplies use the base behaviour unchanged.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCentre24 : XeroxStatistics
{
    public XeroxWorkCentre24(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        // The base counter loader is not called, so these two counters are all this method adds.
        var counter1 = new Counter(CounterType.MachineInput);
        counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.101.20.4", printerDevice);
        counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.101.20.1", printerDevice);
        // Colour is derived rather than read. With a total of 1500 and a mono of 1200, Color is
        // 300.
        counter1.Color = counter1.Total - counter1.Mono;
        Statistic.AddCounter(printerDevice, counter1);

        var counter2 = new Counter(CounterType.MachinePrints);
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.101.20.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter2);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
