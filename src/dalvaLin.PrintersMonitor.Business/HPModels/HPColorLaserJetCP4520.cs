/*
 * Reads statistics for another HP colour laser model over SNMP, with fixed capability flags and
 * model-specific corrections layered on the base class and the shared engine helpers. Firmware
 * joins two HP values. LoadSuppliesList lets the base class build the list, then retypes entries,
 * fills in part numbers and drops waste collectors. LoadCountersList runs two engine helpers and
 * replaces their Duplex counter with one summed from per-index engine values. It also adds print
 * and tray totals read directly.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetCP4520 : HPStatistics
{
    public HPColorLaserJetCP4520(PrinterDevice printerDevice)
    {
        device = printerDevice;
        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Each HP value goes through HexToString and loses its first two characters, and the
            // two results are joined by '¬'. A failure on either read gives an empty string, never
            // a partial value.
            var firmware =
                $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device)).Remove(0, 2)}¬{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device)).Remove(0, 2)}";
            return firmware;
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The loop iterates over a ToList copy, so collector entries can be removed from
        // device.SuppliesList without breaking the enumeration.
        foreach (var supply in device.SuppliesList.ToList())
        {
            // Mix entries become toner before the colour checks, which match on description rather
            // than type.
            if (supply.Type == SupplyType.Mix)
                supply.Type = SupplyType.Toner;

            if (supply.Description.ToLower().Contains("black"))
            {
                // The part number is the last space-separated word of the returned description, so
                // "Cartridge AB12" yields "AB12". Text without spaces is kept whole.
                var partNumber =
                    SnmpHelper
                        .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", device)
                        .ToString().Split(' ');
                supply.PartNumber = partNumber[^1];
            }

            if (supply.Description.ToLower().Contains("cyan"))
            {
                var partNumber =
                      SnmpHelper
                          .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", device)
                          .ToString().Split(' ');
                supply.PartNumber = partNumber[^1];
            }

            if (supply.Description.ToLower().Contains("magenta"))
            {
                var partNumber =
                      SnmpHelper
                          .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", device)
                          .ToString().Split(' ');
                supply.PartNumber = partNumber[^1];
            }

            if (supply.Description.ToLower().Contains("yellow"))
            {
                var partNumber =
                      SnmpHelper
                          .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", device)
                          .ToString().Split(' ');
                supply.PartNumber = partNumber[^1];
            }

            // Entries already typed as a transfer kit are also normalised to Transfer and take
            // their part number from index 5.
            if (supply.Description.ToLower().Contains("transfer kit") ||
                supply.Type == SupplyType.TransferKit)
            {
                supply.Type = SupplyType.Transfer;
                var partNumber =
                      SnmpHelper
                          .GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", device)
                          .ToString().Split(' ');
                supply.PartNumber = partNumber[^1];
            }

            // Collector entries are removed from the list entirely instead of being reported with
            // a changed type.
            if (supply.Description.ToLower().Contains("collection") ||
                supply.Type == SupplyType.WasteCartridge)
                device.SuppliesList.Remove(supply);

            if (supply.Description.ToLower().Contains("image fuser kit"))
            {
                supply.Type = SupplyType.FuserKit;
            }
        }
    }

    public override void LoadCountersList()
    {
        new HPFutureSmartDefault(device).LoadCountersList();
        new HPNewA4Units(device).LoadCountersList();

        // Only the first Duplex counter is removed. This happens before the summed duplex counter
        // below is added, so the one removed comes from the engine helpers.
        foreach (var c in device.CountersList.ToList())
        {
            if (c.Type == CounterType.Duplex)
            {
                device.CountersList.Remove(c);
                break;
            }
        }

        // These directly read counters carry only a Total; Color and Mono are set to zero
        // explicitly.
        var printed = new Counter(CounterType.PrintedTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", device),
            Color = 0,
            Mono = 0
        };

        Statistic.AddCounter(device, printed);

        var printedMono = new Counter(CounterType.PrintedMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", device),
            Color = 0,
            Mono = 0
        };

        Statistic.AddCounter(device, printedMono);

        var tray2 = new Counter(CounterType.Tray2)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", device),
            Color = 0,
            Mono = 0
        };

        Statistic.AddCounter(device, tray2);

        var tray3 = new Counter(CounterType.Tray3)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", device),
            Color = 0,
            Mono = 0
        };

        Statistic.AddCounter(device, tray3);

        var tray4 = new Counter(CounterType.Tray4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", device),
            Color = 0,
            Mono = 0
        };

        Statistic.AddCounter(device, tray4);

        var orderJogs = new Counter(CounterType.OrderJogs)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", device),
            Color = 0,
            Mono = 0
        };

        Statistic.AddCounter(device, orderJogs);

        // Each index is appended to both OID heads, so for index 10 the print read uses the print
        // head plus "10.0". Mono accumulates print-engine values and Color accumulates copy-engine
        // values. Print values summing to 500 and copy values summing to 200 therefore give a
        // Total of 700.
        var others = new List<int> { 1, 2, 3, 10, 17, 25, 26, 34, 36, 45, 89, 101 }; ;
        var printEngineOidHead = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.";
        var copyEngineOidHead = ".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.3.1.3.";

        var duplex = new Counter(CounterType.Duplex);
        foreach (var other in others)
        {
            var index = (double)other;
            duplex.Mono += SnmpHelper.GetResponseInt32(printEngineOidHead + $"{index}.0", device);
            duplex.Color += SnmpHelper.GetResponseInt32(copyEngineOidHead + $"{index}.0", device);
        }
        duplex.Total = duplex.Mono + duplex.Color;
        Statistic.AddCounter(device, duplex);
    }
}
