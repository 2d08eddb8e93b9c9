/*
 * Describes a monochrome device with fixed copy, duplex, fax and scan flags and one shared
 * EpsonDefaultEngine. Firmware is rearranged from the base value, and the serial comes from the
 * standard Printer MIB serial object. Each falls back to an empty string on any exception. Counter
 * loading replaces the engine's Copy counter with one built from vendor copy rows and color rows.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFM5899 : EpsonStatistics
{
    private readonly EpsonDefaultEngine _epsonDefaultEngine;

    public EpsonWFM5899(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _epsonDefaultEngine = new EpsonDefaultEngine(this.printerDevice);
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

    public override string GetFirmwareVersion()
    {
        try
        {
            // The parts of a dotted version are reordered with the third first, so "1.2.3" yields
            // "3 1.2". Fewer than three parts end in the catch.
            var result = base.GetFirmwareVersion().Split('.');
            return $"{result[2]} {result[0]}.{result[1]}";
        }
        catch
        {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        _epsonDefaultEngine.LoadCountersList();
        // Only the first Copy counter is removed. The loop stops right after Remove, so the
        // enumeration does not go on over the changed list.
        foreach (var c in printerDevice.CountersList)
        {
            if (!c.Type.Equals(CounterType.Copy)) continue;
            printerDevice.CountersList.Remove(c);
            break;
        }

        var counter = new Counter(CounterType.Copy);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
        // Mono is derived, not read: Total 900 and Color 250 leave Mono 650.
        counter.Mono = counter.Total - counter.Color;

        Statistic.AddCounter(printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        _epsonDefaultEngine.LoadSuppliesList();
    }
}
