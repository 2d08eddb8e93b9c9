/*
 * Describes a monochrome device with fixed copy, duplex, fax and scan flags, and passes firmware,
 * serial and supplies to one EpsonDefaultEngine. Counter loading runs the engine first. It then
 * makes sure a Copy counter holds the total summed from two vendor rows.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFM5799 : EpsonStatistics
{
    private readonly EpsonDefaultEngine _epsonDefaultEngine;

    public EpsonWFM5799(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _epsonDefaultEngine = new EpsonDefaultEngine(this.printerDevice);
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetFirmwareVersion() => _epsonDefaultEngine.GetFirmwareVersion();

    public override string GetSerialNumber() => _epsonDefaultEngine.GetSerialNumber();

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
        _epsonDefaultEngine.LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        // counterValid records whether the engine produced any Copy counter. It decides between
        // updating counters in place and adding a new one below.
        var counterValid = false;

        _epsonDefaultEngine.LoadCountersList();

        foreach (var counter in printerDevice.CountersList)
        {
            if (!counter.Type.Equals(CounterType.Copy)) continue;

            counterValid = true;

            // Each Copy counter found gets its Total replaced by the sum of rows .4.3.1 and
            // .4.3.2, so 500 and 40 give 540. Its Color and Mono stay as the engine set them.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
        }

        // If the engine gave no Copy counter, a new one holding only Total is added through
        // Statistic.AddCounter.
        if (!counterValid)
        {
            var counter = new Counter(CounterType.Copy);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
