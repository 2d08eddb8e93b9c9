/*
 * Treats the GM2000 as a duplex printer with copier, colour, fax and scan all off. Firmware comes
 * from one SNMP OID, and any exception gives an empty string. Counters are loaded by
 * CanonLBPNewEngine. After that, one ColorImpression counter is added whose Total alone is read
 * from the inherited OidGeneral.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonGM2000 : CanonStatistics
{
    public CanonGM2000(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = false;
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
        
        // The counter type is ColorImpression even though the local is named mono. Only Total is
        // filled, so Mono and Color stay at whatever the Counter constructor leaves.
        var mono = new Counter(CounterType.ColorImpression);
        mono.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        Statistic.AddCounter(_printerDevice, mono);
    }
}
