/*
 * Treats the GM4000 as a non-colour duplex device with copier, fax and scan. Firmware is read from
 * one SNMP OID, and any exception gives an empty string. Counters are loaded by CanonLBPNewEngine;
 * then, instead of reading another OID, the Total of the first Replacements counter that the
 * engine left in CountersList is copied into a new ColorImpression counter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonGM4000 : CanonStatistics
{
    public CanonGM4000(Monitor.Business.PrinterDevice printerDevice)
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
        _printerDevice.IsColor = false;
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

        // This loop must run after the engine call because it reads the counters the engine
        // produced. If there is no Replacements counter, no ColorImpression counter is added.
        foreach (var counter in _printerDevice.CountersList)
        {
            if (counter.Type == CounterType.Replacements)
            {
                var counterV2 = new Counter(CounterType.ColorImpression);
                counterV2.Total = counter.Total;
                // Mono is set equal to Total, in line with GetIsColor reporting false, and Color
                // is left unset. For example, a Replacements Total of 5000 gives Total 5000 and
                // Mono 5000.
                counterV2.Mono = counter.Total;
                Statistic.AddCounter(_printerDevice, counterV2);
                // The break stops at the first match, so at most one ColorImpression counter is
                // added per call.
                break;
            }
        }
    }
}
