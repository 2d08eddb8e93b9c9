/*
 * Adapts the shared Kyocera statistics reader to a colour duplex model with fixed capability flags
 * and a single-value firmware read. Counter loading runs the base first, clears the COLORANT_USED
 * values, and drops the base's COLOR entries. It then adds its own COLOR counter built from
 * separate mono and colour readings, plus a total-prints counter. Supply loading maps each main
 * toner's colorant name to a Printer MIB description index to fill in its part number.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP5021cdn : KyoceraStatistics
{
    public KyoceraEcosysP5021cdn(PrinterDevice printerDevice)
    {
        printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
    }

    public override void GetIsColor()
    {
        printer.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printer.IsDuplex = true;
    }

    public override void GetIsCopier()
    {
        printer.IsCopier = false;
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
    /// There is no try/catch here, so any exception from the read or from ToString propagates to
    /// the caller.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.43.5.4.1.5.1.1", printer).ToString();
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Remove the value informed on the default slot of the counter
        foreach (var counter in printer.CountersList.ToList())
        {
            if (counter.Type.Equals(CounterType.COLORANT_USED))
                counter.Color = counter.Mono = 0;

            if (counter.Type.Equals(CounterType.COLOR))
                printer.CountersList.Remove(counter);
        }

        // Total / Mono and Color
        var counter1 = new Counter(CounterType.COLOR)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printer),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printer)
        };
        // Total is the sum of the two readings: Mono 3000 plus Color 1500 gives 4500.
        counter1.Total = counter1.Color + counter1.Mono;
        Statistic.AddCounter(printer, counter1);

        // Total Prints
        var counter2 = new Counter(CounterType.TOTAL_PRINTS_ALL);
        // Only Total is set on this counter; Mono and Color are left unassigned.
        counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printer);
        Statistic.AddCounter(printer, counter2);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in printer.SuppliesList)
            if (supply.Type.Equals(SupplyType.TONER_CARTRIDGE_MAIN))
            {
                // Colorant names are compared after ToLower. Cyan, magenta, yellow and black map
                // to Printer MIB description indices 1, 2, 3 and 4. A toner with any other
                // colorant keeps its existing part number.
                if (supply.ColorantValue.ToLower().Equals("cyan"))
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer)
                        .ToString();

                if (supply.ColorantValue.ToLower().Equals("magenta"))
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printer)
                        .ToString();

                if (supply.ColorantValue.ToLower().Equals("yellow"))
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printer)
                        .ToString();

                if (supply.ColorantValue.ToLower().Equals("black"))
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printer)
                        .ToString();
            }
    }
}
