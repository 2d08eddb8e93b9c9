/*
 * Overrides the Develop statistics for one colour model, writing results into the printerDevice
 * stored by the constructor. Capabilities are fixed flags, and firmware joins version and build
 * pairs for module indexes 1 to 8. Supplies load from the base and are retyped by description.
 * Counters run in order: the Develop default engine fills the list, four types are removed, and
 * each is rebuilt by summing two colour reads and adding one mono read from the vendor table.
 */
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels;

/// <summary>
/// Fixed capabilities for this model; four counters from the Develop default engine are replaced by
/// sums of colour and mono OIDs.
/// </summary>
public class DevelopIneo258 : DevelopStatistics
{
    /// <summary>
    /// The log call reads the device's properties at once, so a null device throws here rather than
    /// in a later override.
    /// </summary>
    public DevelopIneo258(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// These five overrides set each flag to true without any SNMP read.
    /// </summary>
    public override void GetIsColor()
    {
        this.printerDevice.IsColor = true;
    }

    public override void GetIsCopier()
    {
        this.printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        this.printerDevice.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        this.printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        this.printerDevice.IsScan = true;
    }

    /// <summary>
    /// Queries module indexes 1 to 8 and joins "version build" pairs with "¬".
    /// </summary>
    public override string GetFirmwareVersion()
    {
        // Eight indexes give 16 reads and a result with seven "¬" separators; an index answering
        // "V" and "B" adds "V B¬".
        string responses = "";
        string oidVersion = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.";
        string oidBuild = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.";
        // The order of the Add calls is the order of the entries in the returned string.
        var oidsToSee = new List<string>();
        oidsToSee.Add("1");
        oidsToSee.Add("2");
        oidsToSee.Add("3");
        oidsToSee.Add("4");
        oidsToSee.Add("5");
        oidsToSee.Add("6");
        oidsToSee.Add("7");
        oidsToSee.Add("8");
        foreach (var oid in oidsToSee)
        {
            responses += SnmpHelper.GetResponse(oidVersion+oid, this.printerDevice).ToString()+" "+SnmpHelper.GetResponse(oidBuild+oid, this.printerDevice).ToString()+"¬";
        }
        // Removes the final "¬"; the list is never empty, so Length-1 is at least 0.
        return responses.Remove(responses.Length-1);
    }

    public override void LoadSuppliesList()
    {
        // Retyping only touches entries that the base loader has already put in SuppliesList.
        base.LoadSuppliesList();
        
        foreach (Supply supply in printerDevice.SuppliesList)
        {
            if (supply.Description.ToLower().Contains("image transfer belt"))
            {
                supply.Type = SupplyType.TransferBelt;
            }
            
            // This check is not else-if, so a description matching both phrases is typed
            // TransferRoller.
            if (supply.Description.ToLower().Contains("transfer roller unit"))
            {
                supply.Type = SupplyType.TransferRoller;
            }
        }
    }

    public override void LoadCountersList()
    {
        // The engine writes into this device's CountersList, which must be filled before the
        // removals below run.
        var engine = new DevelopDefaultEngine(this.printerDevice);
        engine.LoadCountersList();
        // A copy is iterated because entries are removed from the live list.
        var listToRemove = this.printerDevice.CountersList.ToList();
        // Every entry of the four types is removed, duplicates included, so each type is left with
        // only the single counter added below.
        foreach (var item in listToRemove)
        {
            if (item.Type == CounterType.TotalCopy)
            {
                this.printerDevice.CountersList.Remove(item);
            }

            if (item.Type == CounterType.TotalPrint)
            {
                this.printerDevice.CountersList.Remove(item);
            }

            if (item.Type == CounterType.LargeSizeCopy)
            {
                this.printerDevice.CountersList.Remove(item);
            }

            if (item.Type == CounterType.FEPCounter)
            {
                this.printerDevice.CountersList.Remove(item);
            }
        }

        // Colour is the sum of the indexes .2 and .4 branches, and mono is branch .1. Example: 100
        // + 20 colour and 500 mono gives a Total of 620.
        var counter1 = new Counter(CounterType.TotalPrint);
        // The last OID arc picks the row: .2 feeds TotalPrint here and FEPCounter below, and .1
        // feeds TotalCopy and LargeSizeCopy.
        counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", this.printerDevice);
        counter1.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", this.printerDevice);
        counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", this.printerDevice);
        // No total OID is read; Total is always derived from Mono plus Color, so it changes if
        // either read changes.
        counter1.Total = counter1.Mono + counter1.Color;
        Statistic.AddCounter(this.printerDevice, counter1);
        
        var counter2 = new Counter(CounterType.TotalCopy);
        // Same branches as TotalPrint but with last arc .1. Example: 30 + 10 colour and 200 mono
        // gives a Total of 240.
        counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", this.printerDevice);
        counter2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", this.printerDevice);
        counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", this.printerDevice);
        counter2.Total = counter2.Mono + counter2.Color;
        Statistic.AddCounter(this.printerDevice, counter2);
        
        // The .7 column OIDs feed FEPCounter and LargeSizeCopy, while the .5 column feeds the
        // print and copy totals.
        var counter3 = new Counter(CounterType.FEPCounter);
        // Same branch pattern as TotalPrint (.2, .4 colour, .1 mono), but in column .7.
        counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", this.printerDevice);
        counter3.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", this.printerDevice);
        counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", this.printerDevice);
        counter3.Total = counter3.Mono + counter3.Color;
        Statistic.AddCounter(this.printerDevice, counter3);
        
        var counter4 = new Counter(CounterType.LargeSizeCopy);
        // Mirrors TotalCopy's arcs in column .7, so its Total is also the sum of three reads.
        counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", this.printerDevice);
        counter4.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", this.printerDevice);
        counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", this.printerDevice);
        counter4.Total = counter4.Mono + counter4.Color;
        Statistic.AddCounter(this.printerDevice, counter4);
    }

}
