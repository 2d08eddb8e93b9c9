/*
 * Reads one device's capabilities, identity, supplies and counters over SNMP. All five capability
 * flags are set to true in code, without querying the device. The serial number and firmware come
 * from vendor OIDs. Supplies and the base counters come from a new EpsonDefaultEngine created on
 * each call. A Copy counter summed from two vendor rows is then added to the statistics.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC879R : EpsonStatistics
{
    public EpsonWFC879R(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
    }

    public override string GetFirmwareVersion()
    {
        // The firmware string joins two vendor values with one space, so values A and B give "A
        // B".
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
    }

    public override void LoadSuppliesList()
    {
        var defaultEngine = new EpsonDefaultEngine(printerDevice);
        defaultEngine.LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        // The engine's counters load first, so the Copy counter built below is added after them.
        var defaultEngine = new EpsonDefaultEngine(printerDevice);
        defaultEngine.LoadCountersList();

        var counter = new Counter();
        counter.Type = CounterType.Copy;
        // Each reply is parsed with Convert.ToInt32, and nothing here catches a non-numeric reply.
        // Rows .4.3.1 and .4.3.2 are summed for Total and rows .7.3.1 and .7.3.2 for Color. For
        // example, totals 1000 and 200 with colors 300 and 100 give Total 1200, Color 400 and Mono
        // 800.
        counter.Total = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice).ToString()) +
                        Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice).ToString());
        counter.Color = Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice).ToString()) +
                        Convert.ToInt32(SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice).ToString());
        counter.Mono = counter.Total - counter.Color;

        Statistic.AddCounter(printerDevice, counter);
    }
}
