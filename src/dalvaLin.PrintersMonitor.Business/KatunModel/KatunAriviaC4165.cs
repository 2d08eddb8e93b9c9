/*
 * Describes one Katun colour multifunction model. All five capability flags are fixed to on, and
 * the firmware string is read over SNMP. Toner entries from the base supply list get a colorant
 * name from their description. After the base counters load, device prints and copies are each
 * added as colour plus mono, together with a scan total. Every counter and supply step adds to or
 * edits lists that the base loaders have filled first.
 */
#pragma warning disable CS0108, CS0114

using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel;

public class KatunAriviaC4165 : KatunStatistics
{
    public KatunAriviaC4165(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Replaces each "; " in the reply with '¬', e.g. "A; B" gives "A¬B"; any exception
            // returns an empty string instead.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.297.1.111.1.31.10.0", printerDevice).ToString().Replace("; ", "¬");
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Checks the colours in order, black, yellow, magenta, cyan, on the lowercased
        // description, and the first match wins; unmatched toners keep their current colorant.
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
        // Reads the colour and mono print counts separately and sums them, e.g. 500 colour and
        // 2000 mono give a Total of 4500?
        var bkecounter = new Counter(CounterType.BlackWhiteAtDevice);
        bkecounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.7", printerDevice);
        bkecounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
        bkecounter.Total = bkecounter.Mono + bkecounter.Color;
        Statistic.AddCounter(printerDevice, bkecounter);

        // Copy counter built the same way from its own colour and mono queries.
        var copyCounter = new Counter(CounterType.BWAndColorACopierArtight);
        copyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.28", printerDevice);
        copyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
        copyCounter.Total = copyCounter.Mono + copyCounter.Color;
        Statistic.AddCounter(printerDevice, copyCounter);

        // Only a total is recorded for scans.
        var scanCounter = new Counter(CounterType.ScanImpression);
        scanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
        Statistic.AddCounter(printerDevice, scanCounter);
    }
}
