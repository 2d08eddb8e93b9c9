/*
 * Builds statistics for one printer model on top of the inherited EpsonStatistics loading, then
 * reshapes the results. Every supply is forced to toner type with MaxCapacity -2. For counters,
 * the impressions counter has its mono and color parts zeroed, scan counters are relabelled as
 * network scans, and copies, sends and total-scan counters are added from separate SNMP reads.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWF6590 : EpsonStatistics
{
    public EpsonWF6590(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in this.printerDevice.SuppliesList)
        {
            // Applied to every supply the base load produced, whatever type it reported.
            supply.MaxCapacity = -2;
            supply.Type = SupplyType.Toner;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Only the first Impressions counter found is changed, and only its Mono and Color; its
        // Total stays as loaded.
        var removeCounter = this.printerDevice.CountersList.Find(counter => counter.Type == CounterType.Impressions);
        removeCounter.Mono = removeCounter.Color = 0;

        foreach (var counter in this.printerDevice.CountersList)
        {
            if (counter.Type == CounterType.Scans)
            {
                // The type is changed in place, so the counter keeps its values under the
                // NetworkScans label.
                counter.Type = CounterType.NetworkScans;
            }
        }

        Counter counter2 = new Counter(CounterType.Copies);
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", this.printerDevice);
        counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", this.printerDevice);
        // Mono is derived, not read: Total 500 and Color 120 give Mono 380. The sends counter
        // below uses the same rule.
        counter2.Mono = counter2.Total - counter2.Color;

        Statistic.AddCounter(this.printerDevice, counter2);

        Counter counter3 = new Counter(CounterType.Sends);
        counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", this.printerDevice);
        counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", this.printerDevice);
        counter3.Mono = counter3.Total - counter3.Color;

        Statistic.AddCounter(this.printerDevice, counter3);

        var counter4 = new dalvaLin.Monitor.Business.Counters.Counter(CounterType.TotalScans);
        // Total scans is the difference of two reads, e.g. 900 minus 150 gives 750.
        counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", this.printerDevice) - SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", this.printerDevice);

        Statistic.AddCounter(this.printerDevice, counter4);
    }
}
