/*
 * Treats the GX5000 as a colour duplex printer with no copier, fax or scan. Counters come only
 * from CanonLBPNewEngine. Supplies are loaded by the base, and then every DeveloperCartridge entry
 * is retyped as Ink in place. The firmware read has no try/catch, so any exception from the SNMP
 * call or from ToString reaches the caller.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonGX5000 : CanonStatistics
{
    public CanonGX5000(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", _printerDevice).ToString();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        
        // This loop runs after the base has filled SuppliesList and changes only Type;
        // descriptions and levels are left as the base set them.
        foreach (var supply in _printerDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.DeveloperCartridge)
            {
                supply.Type = SupplyType.Ink;
            }
        }
    }

    public override void LoadCountersList()
    {
        new CanonLBPNewEngine(_printerDevice).LoadCountersList();
    }
}
