/*
 * Adapts the shared Kyocera statistics reader to a colour duplex model with fixed capability
 * flags. Firmware is built from two SNMP tables. Counter loading drops the base's first TOTAL
 * counter and zeroes the COLORANT_USED values. It then adds a total-prints counter, a COLOR
 * counter summed over nine indices of three columns, and TOTAL and job counters read from single
 * indices of those same columns. GetPrintValues does the nine-index summing for the COLOR counter.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP6235cdn : KyoceraStatistics
{
    public KyoceraEcosysP6235cdn(PrinterDevice printerDevice)
    {
        printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printer.IsCopier = false;
    }

    public override void GetIsFax()
    {
        printer.IsFax = false;
    }

    public override void GetIsColor()
    {
        printer.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printer.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printer.IsScan = false;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // A supply must be a main toner cartridge and have an exact lowercase colorant match.
        // Black, yellow, cyan and magenta map to Printer MIB description indices 4, 3, 1 and 2.
        foreach (var supply in printer.SuppliesList)
        {
            if (supply.Type == SupplyType.TONER_CARTRIDGE_MAIN && supply.ColorantValue.ToLower().Equals("black"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printer)
                    .ToString();

            if (supply.Type == SupplyType.TONER_CARTRIDGE_MAIN && supply.ColorantValue.ToLower().Equals("yellow"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printer)
                    .ToString();

            if (supply.Type == SupplyType.TONER_CARTRIDGE_MAIN && supply.ColorantValue.ToLower().Equals("cyan"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer)
                    .ToString();

            if (supply.Type == SupplyType.TONER_CARTRIDGE_MAIN && supply.ColorantValue.ToLower().Equals("magenta"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printer)
                    .ToString();
        }
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Reads four values from the first table, each followed by "¬", and then twelve from
            // the second, for sixteen parts and fifteen separators. The null-conditional means a
            // null response adds nothing, which leaves an empty part such as "A¬¬C". Any exception
            // returns an empty string instead.
            var oid = ".1.3.6.1.4.1.1347.42.5.4.1.5.";
            var list = "";

            for (var i = 1; i <= 4; i++) list += SnmpHelper.GetResponse(oid + i, printer)?.ToString() + "¬";

            oid = ".1.3.6.1.4.1.1347.42.5.11.1.3.";

            for (var i = 1; i <= 12; i++)
            {
                list += SnmpHelper.GetResponse(oid + i, printer)?.ToString();

                // Skipping the separator after index 12 leaves no trailing "¬".
                if (i != 12) list += "¬";
            }

            return list;
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Removes only the first TOTAL counter from the base, iterating over a snapshot so the
        // removal is safe. A new TOTAL counter is added further down.
        foreach (var counter in printer.CountersList.ToList())
            if (counter.Type == CounterType.TOTAL)
            {
                printer.CountersList.Remove(counter);
                break;
            }

        // A plain foreach is enough here because values are changed but no entries are added or
        // removed.
        foreach (var counter in printer.CountersList)
            if (counter.Type.Equals(CounterType.COLORANT_USED))
                counter.Mono = counter.Color = 0;

        // Total Prints
        var counterTotal = new Counter(CounterType.TOTAL_PRINTS_ALL);
        counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printer);
        Statistic.AddCounter(printer, counterTotal);

        // Each field is the sum of indices 1 to 9 of its column, computed by GetPrintValues.
        var counterMedia = new Counter(CounterType.COLOR);
        counterMedia.Total = GetPrintValues(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.");
        counterMedia.Mono = GetPrintValues(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.");
        counterMedia.Color = GetPrintValues(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.");
        Statistic.AddCounter(printer, counterMedia);

        // Counter 1 and 5
        var counter1 = new Counter(CounterType.TOTAL);
        // Reads index 1 of the same three columns that feed the COLOR counter, so these values are
        // also part of those sums.
        counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printer);
        counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printer);
        counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printer);
        Statistic.AddCounter(printer, counter1);

        // Uses index 5 of the three columns, which is likewise already counted in the COLOR
        // counter's nine-index sums.
        var counter5 = new Counter(CounterType.TOTAL_JOB_PRINTS_BLACK_AND_WHITE);
        counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printer);
        counter5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printer);
        counter5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printer);
        Statistic.AddCounter(printer, counter5);
    }

    /// <summary>
    /// The oid must end with a dot, because the index is appended directly. The method sums the
    /// readings at indices 1 to 9; for example, readings of 10 and 5 with zeros elsewhere return
    /// 15.
    /// </summary>
    private int GetPrintValues(string oid)
    {
        var oidCounter = 0;

        for (var i = 1; i <= 9; i++) oidCounter += SnmpHelper.GetResponseInt32(oid + i, printer);

        return oidCounter;
    }
}
