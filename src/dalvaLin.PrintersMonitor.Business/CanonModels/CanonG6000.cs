/*
 * Reads the G6000 as a colour device with copier, duplex, fax and scan all fixed to true. Firmware
 * comes from one SNMP OID, and any error there becomes an empty string. Supplies come unchanged
 * from the base loader. Counters are loaded first by CanonLBPNewEngine; then a ColorImpression
 * counter is built from four more SNMP integers and passed to Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonG6000 : CanonStatistics
{
    public CanonG6000(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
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

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }

    public override void LoadCountersList()
    {
        new CanonLBPNewEngine(_printerDevice).LoadCountersList();
        
        var color = new Counter(CounterType.ColorImpression);

        // Mono and Color are each the sum of two OIDs. For example, mono readings of 100 and 20
        // with colour readings of 300 and 5 give Mono 120 and Color 305.
        color.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.8", _printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.9", _printerDevice);
        color.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.12", _printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.13", _printerDevice);
        // Total is derived here, not read from the device, so with the numbers above it is 425.
        color.Total = color.Mono + color.Color;

        Statistic.AddCounter(_printerDevice, color);
    }

    public override void LoadSuppliesList()
    {
        // The override only calls the base, so supply handling is the same as in CanonStatistics.
        base.LoadSuppliesList();
    }
}
