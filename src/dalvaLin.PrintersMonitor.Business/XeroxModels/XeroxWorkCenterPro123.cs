/*
 * Reuses XeroxWorkCentre5230's supply logic and the base counter loader. It then zeroes the input
 * counter's split and adds a copies counter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCenterPro123 : XeroxStatistics
{
    public XeroxWorkCenterPro123(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        // Supplies are delegated wholly to XeroxWorkCentre5230 for the same device; the base
        // supply loader is not called here.
        new XeroxWorkCentre5230(printerDevice).LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        foreach (var counter in printerDevice.CountersList)
        {
            if (counter.Type == CounterType.MachineInput)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }
        }

        var counter1 = new Counter(CounterType.MachineCopies);
        // The chained assignment stores one reading in both Total and Mono. Color keeps whatever
        // value Counter starts with.
        counter1.Total = counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter1);
    }
}
