/*
 * Describes one Katun mono multifunction model with fixed capabilities: colour is off, and copier,
 * fax, duplex and scan are on. Firmware comes from SNMP with "; " turned into '¬'. After the base
 * supply load, every toner is marked black and every drum is retyped as an image unit. After the
 * base counter load, device prints, copies and scans are added as single SNMP values.
 */
#pragma warning disable CS0108, CS0114

using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KatunModel;

public class KatunAriviaM3135 : KatunStatistics
{
    public KatunAriviaM3135(PrinterDevice printerDevice)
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
        printerDevice.IsColor = false;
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

        // Every toner entry is labelled black, not only the first one.
        foreach (var item in printerDevice.SuppliesList.Where(w => w.Type.Equals(SupplyType.Toner)))
            item.ColorantValue = "Black";

        // Changes the type of the existing drum entries in place, so later readers of the list see
        // them as ImageUnit.
        foreach (var item in printerDevice.SuppliesList.Where(w => w.Type.Equals(SupplyType.Drum)))
            item.Type = SupplyType.ImageUnit;
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        var bkecounter = new Counter(CounterType.BlackWhiteAtDevice);
        // On a mono device, one SNMP value fills both Mono and Total; Color is not set.
        bkecounter.Total = bkecounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.8", printerDevice);
        Statistic.AddCounter(printerDevice, bkecounter);

        var copyCounter = new Counter(CounterType.BWAndColorACopierArtight);
        // Copies are counted in the same way, from their own single query.
        copyCounter.Total = copyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.29", printerDevice);
        Statistic.AddCounter(printerDevice, copyCounter);

        // Scans get only a Total, read from a separate query.
        var scanCounter = new Counter(CounterType.ScanImpression);
        scanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.297.1.111.1.43.1.1.2.21", printerDevice);
        Statistic.AddCounter(printerDevice, scanCounter);
    }
}
