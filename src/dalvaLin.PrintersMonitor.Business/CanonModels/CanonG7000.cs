/*
 * Reads the G7000 as a colour device with copier, duplex, fax and scan all fixed to true. Firmware
 * comes from one SNMP OID, and any exception becomes an empty string. Counters are loaded by
 * CanonLBPNewEngine; then a ColorImpression counter is built from four SNMP integers and added.
 * Supplies use the inherited loader, since it is not overridden here.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonG7000 : CanonStatistics
{
    public CanonG7000(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", _printerDevice).ToString();;
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        new CanonLBPNewEngine(_printerDevice).LoadCountersList();
        
        var color = new Counter(CounterType.ColorImpression);

        // Each side adds two OIDs. For example, mono readings of 40 and 10 with colour readings of
        // 70 and 30 give Mono 50 and Color 100.
        color.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.8", _printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.9", _printerDevice);
        color.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.12", _printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.13", _printerDevice);
        // Total is the sum of the two derived values, so 150 in the example above, not a separate
        // device reading.
        color.Total = color.Mono + color.Color;

        Statistic.AddCounter(_printerDevice, color);
    }
}
