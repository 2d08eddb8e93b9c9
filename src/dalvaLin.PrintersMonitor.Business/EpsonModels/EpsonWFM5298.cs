/*
 * Hands serial, firmware, supplies and counters to one EpsonDefaultEngine created in the
 * constructor, and does not override the capability methods. After the engine loads counters,
 * their types are adjusted.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFM5298 : EpsonStatistics
{
    private EpsonDefaultEngine _epsonDefaultEngine;

    public EpsonWFM5298(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _epsonDefaultEngine = new EpsonDefaultEngine(this.printerDevice);
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override string GetSerialNumber() => _epsonDefaultEngine.GetSerialNumber();

    public override string GetFirmwareVersion() => _epsonDefaultEngine.GetFirmwareVersion();

    public override void LoadSuppliesList() => _epsonDefaultEngine.LoadSuppliesList();

    public override void LoadCountersList()
    {
        _epsonDefaultEngine.LoadCountersList();

        // Every counter the engine reported as Print is retyped to DocDuplex. No counter is added
        // or removed.
        foreach (var counter in printerDevice.CountersList)
        {
            if (counter.Type == CounterType.Print) counter.Type = CounterType.DocDuplex;
        }
    }
}
