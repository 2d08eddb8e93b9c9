/*
 * Treats the GX6000 as a colour device with copier, duplex, fax and scan all true, and reads
 * firmware from one SNMP OID with no exception handling. Counters are loaded by CanonLBPNewEngine.
 * Then a mono value and a colour value are read over SNMP and either written into the first
 * existing ColorImpression counter or used to build a new one.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonGX6000 : CanonStatistics
{
    public CanonGX6000(Monitor.Business.PrinterDevice printerDevice)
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

    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", _printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        new CanonLBPNewEngine(_printerDevice).LoadCountersList();
        
        // Both readings are taken before branching, so both paths use the same pair of numbers.
        int mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.5", _printerDevice);
        int color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.13", _printerDevice);
        
        // The list is checked for a ColorImpression counter, which may have been left by the
        // engine call, to decide between updating that counter and adding a new one.
        if (_printerDevice.CountersList.Exists(total => total.Type == CounterType.ColorImpression))
        {
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ColorImpression)
                {
                    // Only Mono and Color are overwritten, and Total keeps its earlier value. For
                    // example, an existing Total of 950 stays 950 when mono 800 and colour 200 are
                    // written.
                    counter.Mono = mono;
                    counter.Color = color;
                    // The break limits the update to the first ColorImpression counter in the
                    // list.
                    break;
                }
            }
        }
        else
        {
            // When no ColorImpression counter exists, a new one is built. With mono 800 and colour
            // 200 it gets Total 1000.
            var colorCounter = new Counter(CounterType.ColorImpression);

            colorCounter.Mono = mono;
            colorCounter.Color = color;
            colorCounter.Total = colorCounter.Mono + colorCounter.Color;

            Statistic.AddCounter(_printerDevice, colorCounter);
        }
    }
}
