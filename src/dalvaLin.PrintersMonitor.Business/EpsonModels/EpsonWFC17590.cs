using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using PrinterDevice = dalvaLin.Monitor.Business.PrinterDevice;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

/// <summary>
/// Model with copy, fax, scan, color and duplex, built on the first-generation default engine.
/// </summary>
public class EpsonWFC17590 : EpsonStatistics
{
    private EpsonDefaultEngine _epsonDefaultEngine;

    public EpsonWFC17590(PrinterDevice printerDevice)
    {
        this.bx = printerDevice;
        _epsonDefaultEngine = new EpsonDefaultEngine(this.bx);
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.bx.Manufacturer}, {this.bx.Model}, {this.bx.IpAddressResolved}");

    }

    public override void GetIsCopier()
    {
        this.bx.IsCopier = true;
    }

    public override void GetIsFax()
    {
        this.bx.IsFax = true;
    }

    public override void GetIsColor()
    {
        this.bx.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        this.bx.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        this.bx.IsScan = true;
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
        // Fills SuppliesList before the black inks are tagged below.
        _epsonDefaultEngine.LoadSuppliesList();

        var count = 0;
        foreach (var supply in this.bx.SuppliesList)
        {
            // A null ColorantValue would throw here. The colorant check is case-insensitive.
            if (supply.Type.Equals(SupplyType.Ink) && supply.ColorantValue.ToLower().Contains("black"))
            {
                supply.PartNumber = string.Empty;

                // Pre-increment numbers the black inks from 1 in list order, giving " [K1]", "
                // [K2]" to tell the cartridges apart.
                supply.Description += " [K" + ++count + "]";
            }
        }
    }
}
