/*
 * Reports fixed capability flags for one printer model, reads a firmware summary over SNMP, and
 * fills the device's supply and counter lists. Loading delegates first to a shared default engine
 * and then corrects that engine's output in place. Every member reads and writes the single
 * printerDevice object passed to the constructor, so the engine, the scan loader and this class
 * all see the same lists.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkMX632adwe : LexmarkStatistics
{
    /// <summary>
    /// Built once per instance around the same printerDevice, so each load call here must run the
    /// engine before post-processing its results.
    /// </summary>
    private readonly LexmarkDefaultModel _lexmarkDefaultModelEngine;
    
    /// <summary>
    /// Stores the device before creating the engine, because the engine is given this.printerDevice
    /// and would otherwise receive an unset value.
    /// </summary>
    public LexmarkMX632adwe(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        // The engine shares the same device object, so what it loads lands directly in printerDevice.
        _lexmarkDefaultModelEngine = new LexmarkDefaultModel(this.printerDevice);
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #region Behaviours

    /// <summary>
    /// The capability getters below ignore the device's replies and set constant flags: copier,
    /// duplex, fax and scan true, color false.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        //Color
        printerDevice.IsColor = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    /// <summary>
    /// Joins eleven indexed pairs of SNMP values: each pair is "first second", and pairs are
    /// separated by "¬", e.g. "A 1¬B 2" for two. A null reply turns into an empty piece through ?.
    /// and string concatenation, leaving a stray space or separator, while any exception yields an
    /// empty string.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice)?.ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice)?.ToString() + " " +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice)?.ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // Must run first: the loop below only edits supplies the engine has already placed in
        // SuppliesList.
        _lexmarkDefaultModelEngine.LoadSuppliesList();
        
        // Only edits properties of existing items and never adds or removes any, so enumerating
        // the live list directly is fine here.
        foreach (var supply in printerDevice.SuppliesList)
        {
            // Hold and Catcher supplies get serial numbers from two fixed SNMP objects, while
            // Other and AncillaryMarker supplies are only retyped and keep their other values.
            if (supply.Type.Equals(SupplyType.Hold))
            {
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
            }
            else if (supply.Type.Equals(SupplyType.Catcher))
            {
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
            }
            else if (supply.Type.Equals(SupplyType.Other))
            {
                supply.Type = SupplyType.WasteTonerBox;
            }
            else if (supply.Type.Equals(SupplyType.AncillaryMarker))
            {
                supply.Type = SupplyType.TonerCollectionBox;
            }
        }
    }

    public override void LoadCountersList()
    {
        // The default engine fills CountersList, and the loop then strips the combined
        // simplex/duplex counters this model does not keep.
        _lexmarkDefaultModelEngine.LoadCountersList();
        
        // ToList() takes a copy so that Remove on the real list does not invalidate the
        // enumerator; without it the first removal would throw.
        foreach (var counter in printerDevice.CountersList.ToList())
        {
            if (counter.Type.Equals(CounterType.CopySimplexDuplex))
            {
                printerDevice.CountersList.Remove(counter);
            }
            else if (counter.Type.Equals(CounterType.PrintSimplexDuplex))
            {
                printerDevice.CountersList.Remove(counter);
            }
            else if (counter.Type.Equals(CounterType.PrintMonoSimplexDuplex))
            {
                printerDevice.CountersList.Remove(counter);
            }
            else if (counter.Type.Equals(CounterType.PrintColorSimplexDuplex))
            {
                printerDevice.CountersList.Remove(counter);
            }
        }

        // Scan counters are added after the filtering, so any counters LexmarkScan adds are not
        // subject to the removals above, even of the same types.
        var lexmarkScan = new LexmarkScan(printerDevice);
        lexmarkScan.LoadCountersList();
    }

    #endregion
}
