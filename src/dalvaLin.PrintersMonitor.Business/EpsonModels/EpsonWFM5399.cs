/*
 * Sets fixed capability flags for one Epson model and reads its serial number from the vendor SNMP
 * subtree. Supplies and counters are handed to a default engine, and the counter pass then retypes
 * one Print counter as DocDuplex. All results are written onto the PrinterDevice given to the
 * constructor, so the engine must fill CountersList before that counter is retyped.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels;

public class EpsonWFM5399 : EpsonStatistics
{
    public EpsonWFM5399(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// All capabilities are forced off for this model.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        // Duplex is the only capability set to true. Copier, color, fax and scan are all false.
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = false;
    }

    public override string GetSerialNumber()
    {
        // An SNMP failure yields an empty string here instead of propagating to the caller.
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The supply and counter methods each build a fresh engine and load the matching list.
        var defaultEngine = new EpsonDefaultEngine(printerDevice);
        defaultEngine.LoadSuppliesList();
    }

    public override void LoadCountersList()
    {
        var defaultEngine = new EpsonDefaultEngine(printerDevice);
        // The engine fills CountersList first, because the loop below only retypes entries that
        // already exist.
        defaultEngine.LoadCountersList();

        // Only the first Print counter found is relabelled, because the loop stops there.
        foreach (var counter in printerDevice.CountersList)
        {
            if (counter.Type != CounterType.Print) continue;

            counter.Type = CounterType.DocDuplex;
            break;
        }
    }
}
