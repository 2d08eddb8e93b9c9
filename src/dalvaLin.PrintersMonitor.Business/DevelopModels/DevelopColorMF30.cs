/*
 * Runs the default Develop engine to fill the device's counter list, then swaps its Print counter
 * for one read directly over SNMP, so the swap has to come after the engine run.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels;

public class DevelopColorMF30 : DevelopStatistics
{
    public DevelopColorMF30(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var engine = new Engines.DevelopDefaultEngine(this.printerDevice);
        engine.LoadCountersList();

        // Only the first Print counter is removed, and breaking right after Remove stops the loop
        // from enumerating the changed list.
        foreach (var item in this.printerDevice.CountersList)
        {
            if (item.Type == CounterType.Print)
            {
                this.printerDevice.CountersList.Remove(item);
                break;
            }
        }

        // The replacement Print counter's Total comes from a single Int32 SNMP read.
        var counter = new Counter(CounterType.Print);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.4", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter);
    }
}
