/*
 * Treats the GX7000 as a colour device with copier, duplex, fax and scan all true, and reads
 * firmware from one SNMP OID with no exception handling. Counters are loaded by CanonLBPNewEngine.
 * Then a mono value and a colour value read over SNMP are applied to every existing
 * ColorImpression counter, with Total recomputed; if there is none, they go into a new counter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanonGX7000 : CanonStatistics
{
    public CanonGX7000(Monitor.Business.PrinterDevice printerDevice)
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
        
        // Both readings are taken once, before branching, so every counter updated below gets the
        // same pair.
        int mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.5", _printerDevice);
        int color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.2.1.1.3.13", _printerDevice);
        
        if (_printerDevice.CountersList.Exists(total => total.Type == CounterType.ColorImpression))
        {
            // There is no break, so every ColorImpression counter in the list gets the same
            // values, not just the first.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ColorImpression)
                {
                    counter.Mono = mono;
                    counter.Color = color;
                    // Total is recomputed from the new values. For example, mono 800 and colour
                    // 200 set Total to 1000, whatever it held before.
                    counter.Total = counter.Mono + counter.Color;
                }
            }
        }
        else
        {
            // When no ColorImpression counter exists, a new one is built the same way and passed
            // to Statistic.AddCounter.
            var colorCounter = new Counter(CounterType.ColorImpression);

            colorCounter.Mono = mono;
            colorCounter.Color = color;
            colorCounter.Total = colorCounter.Mono + colorCounter.Color;

            Statistic.AddCounter(_printerDevice, colorCounter);
        }
    }
}
