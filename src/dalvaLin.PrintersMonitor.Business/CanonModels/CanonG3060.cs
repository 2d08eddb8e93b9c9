/*
 * Describes the G3060 with fixed capability flags instead of querying the device: the GetIs
 * methods write constants onto the shared PrinterDevice, turning colour, scan and copier on and
 * duplex and fax off. Firmware is read over SNMP from one OID, and any exception there gives an
 * empty string instead of reaching the caller.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonG3060 : CanonStatistics
{
    public CanonG3060(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = false;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // ToString is applied to whatever GetResponse returns, and that raw text is returned
            // without trimming or parsing.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", _printerDevice).ToString();
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }
}
