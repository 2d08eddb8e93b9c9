/*
 * Reads one colour printer model over SNMP. Capability flags are fixed values; the firmware and
 * date code are hex-decoded and joined. Supplies from the base list are retyped and given part
 * numbers by matching colourants and Portuguese descriptions. Counters are built in a set order:
 * the FutureSmart default engine fills the list, Others is recalculated from General, the duplex
 * engine runs, and then direct SNMP counters are appended. Every method reads the device stored by
 * the constructor, and GetPartNumber turns any read or parse failure into an empty string.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

/// <summary>
/// Reads a colour model whose supply descriptions are matched in Portuguese.
/// </summary>
public class HPColorLaserJetCP5520 : HPStatistics
{
    public HPColorLaserJetCP5520(PrinterDevice printerDevice)
    {
        // Stores the device targeted by every later SNMP read and counter or supply update, so it
        // must be set before any other member runs.
        device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    /// <summary>
    /// The five capability flags are set to constants rather than read from the device.
    /// </summary>
    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // If either read fails, or a decoded value is shorter than two characters so that
            // Remove throws, the catch returns an empty string instead of a partial version.
            var firmware = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString());
            var dateCode = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString());
            // Firmware and date code are decoded, stripped of two leading characters and joined
            // with '¬'.
            return firmware.Remove(0, 2) + '¬' + dateCode.Remove(0, 2);
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // No supply is added or removed inside the loop, so the live list is walked directly
        // without a copy.
        foreach (var supply in device.SuppliesList)
        {
            // Only Mix supplies get toner part numbers, matched by colourant.
            if (supply.Type == SupplyType.Mix && supply.ColorantValue.ToLower().Contains("black"))
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");

            // These checks are independent, so a colourant containing two colour names ends with
            // the part number of the later match.
            if (supply.Type == SupplyType.Mix && supply.ColorantValue.ToLower().Contains("cyan"))
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.2");

            if (supply.Type == SupplyType.Mix && supply.ColorantValue.ToLower().Contains("magenta"))
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.3");

            if (supply.Type == SupplyType.Mix && supply.ColorantValue.ToLower().Contains("yellow"))
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.4");

            // Description checks apply to any supply type, so a Mix supply that also matches here
            // has its type and part number overwritten. They read description indexes 5 and 7;
            // index 6 is not read.
            if (supply.Description.ToLower().Contains("kit de transf"))
            {
                supply.Type = SupplyType.Transfer;
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.5");
            }

            if (supply.Description.ToLower().Contains("unidade de coleta"))
            {
                supply.Type = SupplyType.WasteToner;
                supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.7");
            }

            // The fuser only changes type and keeps whatever part number the base list gave it.
            if (supply.Description.ToLower().Contains("fusor"))
            {
                supply.Type = SupplyType.FuserKit;
            }
        }
    }

    public override void LoadCountersList()
    {
        new HPFutureSmartDefault(device).LoadCountersList();

        // Depends on the General counter coming before Others in the list; otherwise Others gets
        // zero.
        var othersCounter = 0;

        foreach (var Counter in device.CountersList.ToList())
        {
            if (Counter.Type.Equals(CounterType.General))
                othersCounter = Counter.Total;

            if (Counter.Type.Equals(CounterType.Others))
            {
                Counter.Total = othersCounter;
                // Mono is what remains after colour, e.g. Total 5000 and Color 1800 give 3200.
                Counter.Mono = Counter.Total - Counter.Color;
            }
        }

        // The duplex engine runs after the Others adjustment, so its counters are left untouched
        // by it.
        new HPDuplexEngine(device).LoadCountersList();

        // Each remaining counter reads one value from the HP counter table, sets only Total, and
        // is added in this order.
        var printed = new Counter(CounterType.PrintedTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", device)
        };

        Statistic.AddCounter(device, printed);

        var printedMono = new Counter(CounterType.PrintedMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", device)
        };

        Statistic.AddCounter(device, printedMono);

        var tray1 = new Counter(CounterType.Tray1)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", device)
        };

        Statistic.AddCounter(device, tray1);

        var tray2 = new Counter(CounterType.Tray2)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", device)
        };

        Statistic.AddCounter(device, tray2);

        var tray3 = new Counter(CounterType.Tray3)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", device)
        };

        Statistic.AddCounter(device, tray3);

        var tray4 = new Counter(CounterType.Tray4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", device)
        };

        Statistic.AddCounter(device, tray4);

        var orderJobs = new Counter(CounterType.OrderJogs)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", device)
        };

        Statistic.AddCounter(device, orderJobs);
    }

    /// <summary>
    /// Reads one marker-supply description and reduces it to the text after the "hp" prefix.
    /// </summary>
    private string GetPartNumber(string oid)
    {
        try
        {
            var partNumber = SnmpHelper.GetResponse(oid, device).ToString();
            // Text before "hp" is dropped. With no "hp", IndexOf is -1 and Substring throws,
            // giving an empty result.
            var index = partNumber.ToLower().IndexOf("hp");

            // Keeps everything from the match to the end. For example, "Toner HP CE740A" has index
            // 6 and length 15, so nine characters, "HP CE740A", remain.
            partNumber = partNumber.Substring(index, partNumber.Length - index);

            // Skips three characters, the "hp" and the separator after it, e.g. "HP CE740A"
            // becomes "CE740A".
            if (partNumber.ToLower().Contains("hp"))
                partNumber = partNumber[3..];

            return partNumber;
        }
        catch
        {
            return string.Empty;
        }
    }
}
