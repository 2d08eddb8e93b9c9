/*
 * Adapts the shared Kyocera statistics reader to a monochrome duplex model. The capability
 * overrides write fixed flags onto the printer record. Firmware is read as two SNMP values joined
 * with "¬". The supply and counter loaders let the base class fill its lists first and then adjust
 * or append entries. Every override works on the printer field that the constructor sets, so the
 * constructor must run before any of them.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP3155dn : KyoceraStatistics
{
    /// <summary>
    /// Stores the device in the inherited printer field, which every override reads, and logs which
    /// device is being read.
    /// </summary>
    public KyoceraEcosysP3155dn(PrinterDevice printerDevice)
    {
        printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        printer.IsColor = false;
    }

    public override void GetIsCopier()
    {
        printer.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        printer.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        printer.IsFax = false;
    }

    public override void GetIsScan()
    {
        printer.IsScan = false;
    }

    /// <summary>
    /// The result is the two values joined, for example "A¬B". Any exception from either read, or
    /// from ToString on a null response, is caught inside the try, so the whole result becomes an
    /// empty string rather than a partial one.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printer).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Runs after the base load, so it only touches supplies the base put in the list. Every
        // main toner cartridge, not just the first, gets its description copied into its part
        // number.
        foreach (var supply in printer.SuppliesList)
        {
            if (supply.Type == SupplyType.TONER_CARTRIDGE_MAIN)
                // Set part number as description
                supply.PartNumber = supply.Description;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Mono
        foreach (var counter in printer.CountersList.ToList())
            if (counter.Type.Equals(CounterType.TOTAL))
            {
                // Copies the base's total into the mono slot, matching the IsColor flag of false.
                // The break stops at the first TOTAL counter, so any later TOTAL entry keeps its
                // values unchanged.
                counter.Mono = counter.Total;
                break;
            }

        // Total Prints
        var counterTotal = new Counter(CounterType.COLOR);
        // Each counter below is read from its own SNMP value and mirrored into Mono, so Total and
        // Mono hold the same number. Statistic.AddCounter then attaches the counter to the
        // printer.
        counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", printer);
        counterTotal.Mono = counterTotal.Total;
        Statistic.AddCounter(printer, counterTotal);

        // All Prints
        var counterAllPrints = new Counter(CounterType.TOTAL_PRINTS_ALL);
        counterAllPrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printer);
        counterAllPrints.Mono = counterAllPrints.Total;
        Statistic.AddCounter(printer, counterAllPrints);

        // Mono Prints Total
        var monoprints = new Counter(CounterType.TOTAL_PRINTS_BLACK_AND_WHITE);
        monoprints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printer);
        monoprints.Mono = monoprints.Total;
        Statistic.AddCounter(printer, monoprints);

        // Mono Prints TotalJob
        var monoprintsTotalJob = new Counter(CounterType.TOTAL_JOB_PRINTS_BLACK_AND_WHITE);
        monoprintsTotalJob.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printer);
        monoprintsTotalJob.Mono = monoprintsTotalJob.Total;
        Statistic.AddCounter(printer, monoprintsTotalJob);

        // Print A4 Total
        var printA4Total = new Counter(CounterType.TOTAL_PRINT_A4);
        printA4Total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printer);
        printA4Total.Mono = printA4Total.Total;
        Statistic.AddCounter(printer, printA4Total);
    }
}
