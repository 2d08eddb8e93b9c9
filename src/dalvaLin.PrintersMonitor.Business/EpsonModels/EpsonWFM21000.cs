/*
 * Describes a monochrome device whose copy, duplex, fax and scan flags are fixed in code. One
 * EpsonDefaultEngine, built in the constructor, serves both the supply loader and the counter
 * loader. Firmware is rebuilt from the base value, and the serial is read from the standard
 * Printer MIB serial object. Both return an empty string on any exception. Black ink cartridges
 * from the engine are retyped and tagged, and a Copy counter is added after the engine's counters.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFM21000 : EpsonStatistics
{
    private readonly EpsonDefaultEngine _epsonNewEngine;

    public EpsonWFM21000(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        _epsonNewEngine = new EpsonDefaultEngine(this.printerDevice);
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
            // The base version is split on '.' and its third part moves to the front, so "1.2.3"
            // becomes "3 1.2". A value with fewer than three parts throws, and the catch turns
            // that into an empty string.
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

    public override void LoadSuppliesList()
    {
        _epsonNewEngine.LoadSuppliesList();

        // k is true only for the first black cartridge, so three black cartridges get " [K1]", "
        // [K2]" and " [K2]". Each match is also retyped to INK_CARTRIDGE_BLACK_2 and its part
        // number is cleared.
        var k = true;
        foreach (var supply in printerDevice.SuppliesList)
        {
            if (supply.Type != SupplyType.INK_CARTRIDGE_BLACK) continue;

            supply.Type = SupplyType.INK_CARTRIDGE_BLACK_2;
            supply.PartNumber = string.Empty;
            supply.Description += k ? " [K1]" : " [K2]";
            k = false;
        }
    }

    public override void LoadCountersList()
    {
        _epsonNewEngine.LoadCountersList();

        var counter = new Counter(CounterType.Copy);
        // Totals and colors are each summed from two rows, and Mono is what remains of Total after
        // Color.
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
        counter.Mono = counter.Total - counter.Color;

        Statistic.AddCounter(printerDevice, counter);
    }
}
