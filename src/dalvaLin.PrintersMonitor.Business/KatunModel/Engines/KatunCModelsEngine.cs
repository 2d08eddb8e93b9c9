/*
 * Acts as the shared engine for Katun colour models. After the base supplies load, each toner gets
 * a colorant name taken from its description. After the base counters load, three counters are
 * added from SNMP: device prints and copies, each as colour plus mono, and a scan total. Each base
 * loader must run first, because these steps add to or relabel the lists it fills.
 */
#pragma warning disable CS0108, CS0114

using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel.Engines;

public class KatunCModelsEngine : KatunStatistics
{
    public KatunCModelsEngine(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log
            .Debug("Engine: Katun C requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // The colorant is chosen by the first match in the order black, yellow, magenta, cyan, on
        // a lowercased description; a toner matching none keeps its existing ColorantValue.
        foreach (var item in printerDevice.SuppliesList.Where(w => w.Type.Equals(SupplyType.Toner)))
        {
            var tonerid = item.Description.ToLower();
            if (tonerid.Contains("black"))
                item.ColorantValue = "Black";
            else if (tonerid.Contains("yellow"))
                item.ColorantValue = "Yellow";
            else if (tonerid.Contains("magenta"))
                item.ColorantValue = "Magenta";
            else if (tonerid.Contains("cyan"))
                item.ColorantValue = "Cyan";
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Colour and mono print counts are read separately and summed into Total, e.g. 1200 colour
        // and 3400 mono give 4600.
        var bkecounter = new Counter(CounterType.BlackWhiteAtDevice);
        bkecounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.7", printerDevice);
        bkecounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
        bkecounter.Total = bkecounter.Mono + bkecounter.Color;
        Statistic.AddCounter(printerDevice, bkecounter);

        // Copy counter built the same way, with its own pair of colour and mono queries summed
        // into Total.
        var copyCounter = new Counter(CounterType.BWAndColorACopierArtight);
        copyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.28", printerDevice);
        copyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
        copyCounter.Total = copyCounter.Mono + copyCounter.Color;
        Statistic.AddCounter(printerDevice, copyCounter);

        // Scans have only a total; Mono and Color are not set.
        var scanCounter = new Counter(CounterType.ScanImpression);
        scanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
        Statistic.AddCounter(printerDevice, scanCounter);
    }
}
