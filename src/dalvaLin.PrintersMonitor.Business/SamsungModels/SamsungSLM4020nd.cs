/*
 * Specialises the Samsung statistics base for one model. The capability overrides write fixed
 * flags into the shared printerDevice instead of querying it, and firmware comes from a single
 * SNMP value. Supplies are first loaded by the base and then adjusted in place, while counter
 * loading is handed to a separate engine.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;

/// <summary>
/// Fixed capabilities: mono duplex printer, no copy, fax or scan. Counters come from the default
/// engine.
/// </summary>
public class SamsungSLM4020nd : SamsungStatistics
{
    public SamsungSLM4020nd(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    public override string GetFirmwareVersion()
    {
        // Only the main firmware OID is read, and interpolation turns the SNMP response into plain
        // text.
        return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.2.0", printerDevice)}";
    }
    /// <summary>
    /// Each of these capability overrides assigns a constant and makes no network call.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }
    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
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
        printerDevice.IsScan = false;
    }

    public override void LoadSuppliesList()
    {
        // The base call must come first, because the loop below edits the entries it places in
        // SuppliesList.
        base.LoadSuppliesList();
        foreach (Supply supply in printerDevice.SuppliesList)
        {
            // Every black toner entry receives the same SNMP part number.
            if (supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.Toner)
            {
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", printerDevice).ToString();
            }

            // Transfer rollers are retyped first, so the next check sends only the remaining
            // rollers to FuserKit.
            if (supply.Description.ToLower().Contains("transfer roller") && supply.Type == SupplyType.Roller)
            {
                supply.Type = SupplyType.Transfer;//105
            }
            if (supply.Type == SupplyType.Roller)
            {
                supply.Type = SupplyType.FuserKit; 
            }
        }
    }
    public override void LoadCountersList()
    {
        // A new engine is built on every call for the same device, and it adds all the counters;
        // this class adds none itself.
        new SamsungDefaultEngine(printerDevice).LoadCountersList();
    }
}
