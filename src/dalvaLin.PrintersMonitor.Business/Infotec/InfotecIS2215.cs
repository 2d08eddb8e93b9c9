/*
 * Describes one Infotec multifunction model with fixed capability flags instead of queried ones:
 * copier, fax, duplex and scan are on, and colour is off. Firmware and serial number are read over
 * SNMP. Supplies come from the Infotec base class. Counters are loaded by a Ricoh engine built on
 * the same device object.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.Infotec;

public class InfotecIS2215 : InfotecStatistics
{
    public InfotecIS2215(PrinterDevice printerDevice)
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
        // The two replies are joined with '¬' as separator, e.g. "1.10" and "2.03" give
        // "1.10¬2.03"; nothing is caught here, so any failure of either query goes to the caller.
        return versionWebInterface + "¬" + versionControlBoard;
    }

    public override string GetSerialNumber()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.1.4.0", printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        // The Infotec base counter loader is not called; the Ricoh default engine does all of the
        // work against this same printerDevice instance.
        new RicohDefaultEngine(printerDevice).LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
