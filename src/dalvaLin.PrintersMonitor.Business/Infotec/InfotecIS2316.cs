/*
 * Describes a second Infotec multifunction model with fixed capability flags: copier, fax, duplex
 * and scan are on, and colour is off. Firmware is two SNMP replies joined by '¬', and the serial
 * number is one SNMP reply. Supplies come from the Infotec base class. Counters are handed to a
 * Ricoh default engine that shares this device object.
 */
#pragma warning disable CS0108

using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.Infotec;

public class InfotecIs2316 : InfotecStatistics
{
    public InfotecIs2316(PrinterDevice printerDevice)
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
        var versionWebInterface = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
        var versionControlBoard = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
        // Joins the two replies with '¬', e.g. "A" and "B" give "A¬B"; no exception is caught, so
        // a failed query goes to the caller.
        return versionWebInterface + "¬" + versionControlBoard;
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.1.4.0", printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        // Bypasses the Infotec base counter loader entirely and lets the Ricoh engine fill
        // counters on the shared printerDevice.
        new RicohDefaultEngine(printerDevice).LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
