/*
 * Specializes the inherited statistics reader for one multifunction model: fixed capability flags,
 * a firmware string built from fifteen SNMP reads, a part number for one maintenance-kit supply,
 * and a reworked counter list. Every method reads or writes the PrinterDevice kept in the
 * base-class field that the constructor sets. LoadSuppliesList and LoadCountersList each run the
 * base version first and then adjust the lists it filled. The counter step removes base counters
 * of four types, re-adds those types from this model's own SNMP reads, and appends further
 * counters through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysMA4500ix : KyoceraStatistics
{
    /// <summary>
    /// Separates the fifteen firmware fields joined by GetFirmwareVersion, giving fourteen
    /// delimiters in a successful result.
    /// </summary>
    private const char ValueDelimiter = '¬';

    /// <summary>
    /// Stores the device in the inherited field that every other method uses, so the constructor
    /// has to run before any read.
    /// </summary>
    public KyoceraEcosysMA4500ix(Monitor.Business.PrinterDevice printerDevice)
    {
        this._printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// These five capability overrides set fixed flags without querying the device: copier, duplex
    /// and scan become true, fax and color false.
    /// </summary>
    public override void GetIsCopier()
    {
        this._printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        this._printerDevice.IsFax = false;
    }

    public override void GetIsColor()
    {
        this._printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        this._printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        this._printerDevice.IsScan = true;
    }

    /// <summary>
    /// Reads one value, then fourteen more in sequence, appending each value's ToString text with a
    /// delimiter before every value after the first, in the order shown.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            var firmwareVersion = new StringBuilder();
            firmwareVersion.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1",
                this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper.GetResponse(
                ".1.3.6.1.4.1.1347.42.5.11.1.3.6", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8",
                this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.13", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.14", this._printerDevice).ToString());
            firmwareVersion.Append(ValueDelimiter);
            firmwareVersion.Append(SnmpHelper
                .GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.15", this._printerDevice).ToString());
            return firmwareVersion.ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Only the first KIT supply in the list gets the part number; any later KIT entries keep
    /// whatever the base load gave them.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (var item in this._printerDevice.SuppliesList)
        {
            if (item.Type.Equals(SupplyType.KIT))
            {
                item.PartNumber =
                    SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this._printerDevice).ToString();
                // Stops after the first match, so the SNMP read happens at most once per call.
                break;
            }
        }
    }

       /// <summary>
       /// Rebuilds the counter set in two stages: it prunes and retypes what the base load
       /// produced, then adds model-specific counters read over SNMP.
       /// </summary>
       public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Iterates over a ToList copy because items are removed from CountersList inside the loop,
        // which would break enumeration of the live list.
        foreach (var item in this._printerDevice.CountersList.ToList())
        {
            if (item.Type.Equals(CounterType.Color_105_64K) ||
                item.Type.Equals(CounterType.Mono_105_64K) ||
                item.Type.Equals(CounterType.Color) ||
                item.Type.Equals(CounterType.Mono))
            {
                 this._printerDevice.CountersList.Remove(item);
                 // Skips the retyping check for a removed item.
                 continue;
            }

            // Surviving Chete_Volume_64K counters are relabelled as TON in place rather than
            // replaced.
            if(item.Type.Equals(CounterType.Chete_Volume_64K))
            {
                item.Type=CounterType.TON;
            }
        }

        var totalImpressions = new Monitor.Business.Counters.Counter(CounterType.Color_105_64K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this._printerDevice)
        };
        // Only some added counters copy Total into Mono; the others here leave Mono at its
        // default.
        totalImpressions.Mono = totalImpressions.Total;
        Statistic.AddCounter(this._printerDevice, totalImpressions);

        var totalColorImpressions = new Monitor.Business.Counters.Counter(CounterType.Color_105_128K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this._printerDevice)
        };
        Statistic.AddCounter(this._printerDevice, totalColorImpressions);

        var totalPrints = new Monitor.Business.Counters.Counter(CounterType.Mono_39_105_64K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this._printerDevice)
        };
        Statistic.AddCounter(this._printerDevice, totalPrints);

        var totalColorPrints = new Monitor.Business.Counters.Counter(CounterType.Color_39_105_64K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this._printerDevice)
        };
        Statistic.AddCounter(this._printerDevice, totalColorPrints);

        var copiesCounter = new Monitor.Business.Counters.Counter(CounterType.Chete_Volume_128K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this._printerDevice)
        };
        Statistic.AddCounter(this._printerDevice, copiesCounter);

        var monoCopiesCounter = new Monitor.Business.Counters.Counter(CounterType.Mono_105_64K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this._printerDevice)
        };
        monoCopiesCounter.Mono = monoCopiesCounter.Total;
        Statistic.AddCounter(this._printerDevice, monoCopiesCounter);

        var colorCopiesCounter = new Monitor.Business.Counters.Counter(CounterType.NumDocuments_Copy_1_105_128K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this._printerDevice)
        };
        Statistic.AddCounter(this._printerDevice, colorCopiesCounter);

        var unitPagePostProcess = new Monitor.Business.Counters.Counter(CounterType.NumDocuments_Copy_39_105_128K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this._printerDevice)
        };
        // This counter is the sum of two reads, e.g. 100 from the first and 20 from the second
        // give a Total of 120.
        unitPagePostProcess.Total += SnmpHelper.GetResponseInt32(
            ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this._printerDevice);
        Statistic.AddCounter(this._printerDevice, unitPagePostProcess);

        var faxPagesCounter = new Monitor.Business.Counters.Counter(CounterType.FaxVolume_105_128K)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this._printerDevice)
        };
        Statistic.AddCounter(this._printerDevice, faxPagesCounter);

        var scanCounter = new Monitor.Business.Counters.Counter(CounterType.NumDocuments_Total_0)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this._printerDevice)
        };
        scanCounter.Mono = scanCounter.Total;
        Statistic.AddCounter(this._printerDevice, scanCounter);

        // Mono and Color were removed above, so the Mono and Color counters in CountersList
        // afterwards come from these two reads rather than the base load.
        var totalCounter = new Monitor.Business.Counters.Counter(CounterType.Mono)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this._printerDevice)
        };
        totalCounter.Mono = totalCounter.Total;
        Statistic.AddCounter(this._printerDevice, totalCounter);

        var consumableVolUnCat = new Monitor.Business.Counters.Counter(CounterType.Color)
        {
            Total =SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this._printerDevice)
        };
        consumableVolUnCat.Mono = consumableVolUnCat.Total;
        Statistic.AddCounter(this._printerDevice, consumableVolUnCat);
    }
}
