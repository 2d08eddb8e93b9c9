/*
 * Adapts a mono multifunction model by reusing XeroxDefaultModel for supplies and counters and
 * then correcting the results in place on the shared printerDevice. The capability flags are
 * constants. Supplies get capacities from supply rows 1 and 2, and drum entries are retyped.
 * Counters are cleaned up first: the input split is zeroed and the duplex counter removed. Five
 * more counters are then read from vendor OIDs and added.
 */
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxWorkCenter3225 : XeroxStatistics
{
    public XeroxWorkCenter3225(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override void LoadSuppliesList()
    {
        // Supplies come from XeroxDefaultModel rather than the base class. The loop then patches
        // whatever printerDevice.SuppliesList holds afterwards.
        new XeroxDefaultModel(printerDevice).LoadSuppliesList();

        foreach (var supply in printerDevice.SuppliesList)
        {
            // Every toner entry takes its capacity from supply row 1.
            if (supply.Type == SupplyType.Toner)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
            }
            // This check is independent of the toner one. Any entry whose description mentions a
            // drum, even one typed Toner, is retyped and its capacity overwritten from row 2.
            if (supply.Description.ToLower().Contains("drum"))
            {
                supply.Type = SupplyType.PhotoconductorUnit;
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
                supply.ColorantValue = "Black";
            }
        }
    }

    public override void LoadCountersList()
    {
        new XeroxDefaultModel(printerDevice).LoadCountersList();

        // Enumerating a ToList copy lets the loop remove MachineDuplexes entries from CountersList
        // without changing the collection being iterated.
        foreach (var counter in printerDevice.CountersList.ToList())
        {
            // Only the input counter's total is kept; its mono and colour parts are zeroed.
            if (counter.Type == CounterType.MachineInput)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }

            if (counter.Type == CounterType.MachineDuplexes)
            {
                printerDevice.CountersList.Remove(counter);
            }
        }

        // Each of the five extra counters takes a single Total reading. They are added after the
        // cleanup loop, so that loop never touches them.
        var counter4 = new Counter(CounterType.MachineOutput);
        counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.7.20.23", printerDevice);
        Statistic.AddCounter(printerDevice, counter4);

        var counter9 = new Counter(CounterType.TColorScannedImpressions);
        counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.7.20.11", printerDevice);
        Statistic.AddCounter(printerDevice, counter9);

        var counter7 = new Counter(CounterType.Faxes);
        counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.7.20.12 ", printerDevice);
        Statistic.AddCounter(printerDevice, counter7);

        var counter10 = new Counter(CounterType.AssetTotalCopierCount);
        counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.8.20.13", printerDevice);
        Statistic.AddCounter(printerDevice, counter10);

        var counter11 = new Counter(CounterType.AssetTotalCancelledCopierCount);
        counter11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.8.20.14", printerDevice);
        Statistic.AddCounter(printerDevice, counter11);
    }
}
