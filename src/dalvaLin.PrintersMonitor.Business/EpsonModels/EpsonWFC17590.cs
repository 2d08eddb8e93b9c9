/*
 * Collects statistics for one printer model through one EpsonDefaultEngine kept for the object's
 * lifetime, and reports all five capability flags as true. Serial number, firmware and counters
 * are passed straight through to the engine. Supplies are loaded by the engine, then black ink
 * entries are relabelled so that several of them can be told apart.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFC17590 : EpsonStatistics
{
    private EpsonDefaultEngine _epsonDefaultEngine;

    public EpsonWFC17590(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _epsonDefaultEngine = new EpsonDefaultEngine(this.printerDevice);
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

    }

    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        this.printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = true;
    }

    public override string GetSerialNumber()
    {
        return _epsonDefaultEngine.GetSerialNumber();
    }

    public override string GetFirmwareVersion()
    {
        return _epsonDefaultEngine.GetFirmwareVersion();
    }

    public override void LoadCountersList()
    {
        _epsonDefaultEngine.LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        _epsonDefaultEngine.LoadSuppliesList();

        // Only black inks are counted, and the pre-increment makes the first one [K1]. With
        // supplies black, cyan, black, the two black entries become [K1] and [K2].
        var count = 0;
        foreach (var supply in this.printerDevice.SuppliesList)
        {
            // The match is a case-insensitive check that ColorantValue contains "black". Matching
            // entries also have their part numbers cleared.
            if (supply.Type.Equals(SupplyType.Ink) && supply.ColorantValue.ToLower().Contains("black"))
            {
                supply.PartNumber = string.Empty;

                supply.Description += " [K" + ++count + "]";
            }
        }
    }
}
