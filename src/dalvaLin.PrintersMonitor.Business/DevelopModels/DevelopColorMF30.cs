using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels;

/// <summary>
/// Takes the Develop default engine counters and swaps its Print counter for a value read from the
/// OID below.
/// </summary>
public class DevelopColorMF30 : DevelopStatistics
{
    public DevelopColorMF30(PrinterDevice printerDevice)
    {
        bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var engine = new Engines.DevelopDefaultEngine(this.bx);
        engine.LoadCountersList();

        // Removing while iterating is allowed only because break leaves the loop right after; only
        // the first Print entry is removed.
        foreach (var item in this.bx.CountersList)
        {
            if (item.Type == CounterType.Print)
            {
                this.bx.CountersList.Remove(item);
                break;
            }
        }

        var counter = new Counter(CounterType.Print);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", this.bx);
        Statistic.AddCounter(this.bx, counter);
    }
}
