/*
 * Adapts the shared Kyocera statistics reader to a monochrome duplex model. Capability overrides
 * set fixed flags. Firmware is assembled from nine SNMP values. The supply and counter loaders
 * extend whatever the base class has already loaded. The constructor must set the printer field
 * before any override runs, because every method reads it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP4060dn : KyoceraStatistics
{
    public KyoceraEcosysP4060dn(PrinterDevice printerDevice)
    {
        printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printer.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        printer.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printer.IsColor = false;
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
    /// Reads indices 1 through 9 in order, so a successful result has nine parts and eight "¬"
    /// separators. If any single read or ToString throws, the parts already gathered are discarded
    /// and an empty string is returned.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", printer).ToString() +
                   "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", printer).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Only the first main toner cartridge gets a part number, because of the break; any later
        // toner entries keep theirs. The value comes from entry 1 of the standard Printer MIB
        // supplies description column.
        foreach (var supply in printer.SuppliesList)
        {
            if (supply.Type == SupplyType.TONER_CARTRIDGE_MAIN)
            {
                // Set part number as description
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer).ToString();
                break;
            }
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // All Prints
        var counterAllPrints = new Counter(CounterType.TOTAL_PRINTS_ALL);
        // The chained assignment stores a single read in both slots, so a reading of 1200 gives
        // Total 1200 and Mono 1200.
        counterAllPrints.Mono = counterAllPrints.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printer);
        Statistic.AddCounter(printer, counterAllPrints);

        // Total Prints
        var counterTotal = new Counter(CounterType.COLOR);
        // Added under the COLOR type even though this model is mono. Mono mirrors Total, and Color
        // is not assigned here.
        counterTotal.Mono = counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", printer);
        Statistic.AddCounter(printer, counterTotal);
    }
}
