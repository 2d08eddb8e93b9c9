/*
 * Overrides the Develop statistics for one colour multifunction model, writing every result into
 * the shared printerDevice set by the constructor; only GetFirmwareVersion returns a value. The
 * capability flags are fixed rather than read, and firmware is a joined string of version and
 * build pairs. Supplies come from the base loader and are then retyped in place. Counters follow a
 * set order: the Konica default engine fills the device's list, a fixed set of counter types is
 * removed from it, and new counters for ten of those types are added from one Develop OID column.
 */
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels;

/// <summary>
/// Fixed capabilities for this model; counters come from the Konica engine and ten types are read
/// again from Develop OIDs.
/// </summary>
public class DevelopGeneric30c9 : DevelopStatistics
{
    /// <summary>
    /// Every override below reads and writes this device, and the log call reads its properties at
    /// once, so the device must not be null.
    /// </summary>
    public DevelopGeneric30c9(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// The five capability overrides set their flag to true without querying the device, so they
    /// hold even if the device reports otherwise.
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
    /// Makes 20 SNMP reads, a version and a build for each of the ten indexes. Example: if index 1
    /// answers "A" and "B", its entry is "A B¬", and the returned string has ten entries joined by
    /// nine separators.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        string responses = "";
        // Both prefixes end in a dot, so the module index is appended as the last OID arc, e.g.
        // index 18 gives ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.18".
        string oidVersion = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.";
        string oidBuild = ".1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.";
        // Only these module indexes are queried, from 1 to 4 and from 18 to 23.
        var oidsToSee = new List<string> {"1","2","3","4","18","19","20","21","22","23"};
        foreach (var oid in oidsToSee)
        {
            // Each entry is "version build" followed by "¬" as a separator.
            responses += SnmpHelper.GetResponse(oidVersion+oid, this.printerDevice).ToString()+" "+SnmpHelper.GetResponse(oidBuild+oid, this.printerDevice).ToString()+"¬";
        }
        // Drops the trailing separator; with a non-empty list, responses is never empty here.
        return responses.Remove(responses.Length-1);
    }

    public override void LoadSuppliesList()
    {
        // The base call must run first, because the loop below only changes the Type of entries
        // already in SuppliesList and adds none.
        base.LoadSuppliesList();
        // Retypes supplies by description text, matched case-insensitively.
        foreach (Supply supply in this.printerDevice.SuppliesList)
        {
            if (supply.Description.ToLower().Contains("image transfer belt"))
            {
                supply.Type = SupplyType.TransferBelt;
            }
            
            // The two checks are independent, not else-if, so a description that contains both
            // phrases ends up as TransferRoller because this check runs second.
            if (supply.Description.ToLower().Contains("transfer roller unit"))
            {
                supply.Type = SupplyType.TransferRoller;
            }
        }
    }

    public override void LoadCountersList()
    {
        // The engine is given the same device, so it writes its counters straight into
        // printerDevice.CountersList, which the removal below depends on.
        var konicaEngine = new KonicaDefaultEngine(printerDevice);
        konicaEngine.LoadCountersList();
        // Iterates over a copy so that entries can be removed from the live list.
        var listToRemove = this.printerDevice.CountersList.ToList();
        // Each type is checked per entry, so duplicates of a listed type are all removed; Remove
        // finds each one because the copy holds the same objects as the live list.
        foreach (var item in listToRemove)
        {
            // CartaLetter is removed but not added back below, so this engine's copy of it is
            // dropped.
            if (item.Type.Equals(CounterType.Fax) ||
                item.Type.Equals(CounterType.Print) ||
                item.Type.Equals(CounterType.Copier) ||
                item.Type.Equals(CounterType.TwainCommands) ||
                item.Type.Equals(CounterType.Otros) ||
                item.Type.Equals(CounterType.ThousandsOfImages) ||
                item.Type.Equals(CounterType.ADFJobs) ||
                item.Type.Equals(CounterType.SmartFaxCoverPages) ||
                item.Type.Equals(CounterType.SelfInitiatedDiagnostics) ||
                item.Type.Equals(CounterType.AltaLetter) ||
                item.Type.Equals(CounterType.CartaLetter) )
            {
                this.printerDevice.CountersList.Remove(item);
            }
        }
        
        // Each counter below is read separately; a failed read leaves the method with the
        // remaining counters missing.
        var counter1 = new Counter(CounterType.Fax);
        // The ten reads use consecutive last arcs .14 to .23 in the same column, in the order Fax,
        // Print, Copier, TwainCommands, Otros, ThousandsOfImages, ADFJobs, SmartFaxCoverPages,
        // SelfInitiatedDiagnostics, AltaLetter. Only Total is set, with no mono or colour split.
        counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter1);

        var counter2 = new Counter(CounterType.Print);
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter2);

        var counter3 = new Counter(CounterType.Copier);
        counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter3);

        var counter4 = new Counter(CounterType.TwainCommands);
        counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter4);

        var counter5 = new Counter(CounterType.Otros);
        counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.18", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter5);

        var counter6 = new Counter(CounterType.ThousandsOfImages);
        counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.19", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter6);

        var counter7 = new Counter(CounterType.ADFJobs);
        counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.20", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter7);

        var counter8 = new Counter(CounterType.SmartFaxCoverPages);
        counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.21", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter8);

        var counter9 = new Counter(CounterType.SelfInitiatedDiagnostics);
        counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.22", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter9);
        
        // AltaLetter at .23 is the last read, so CartaLetter, removed above, has no replacement.
        var counter10 = new Counter(CounterType.AltaLetter);
        counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.23", this.printerDevice);
        Statistic.AddCounter(this.printerDevice, counter10);
    }

}
