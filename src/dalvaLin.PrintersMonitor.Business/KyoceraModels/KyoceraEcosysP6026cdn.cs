/*
 * Keeps the base class's capability and firmware handling. After the base counter load, it zeroes
 * every COLORANT_USED counter and adds a COLOR counter whose total is the sum of separate mono and
 * colour SNMP readings. Supplies named with "tk" that have no part number take one from their
 * description, with a trailing "s" trimmed.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP6026cdn : KyoceraStatistics
{
    public KyoceraEcosysP6026cdn(PrinterDevice printerDevice)
    {
        printer = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Remove the value informed on the default slot of the counter
        foreach (var counter in printer.CountersList)
            if (counter.Type == CounterType.COLORANT_USED)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }

        // Total / Mono and Color
        var counter1 = new Counter(CounterType.COLOR);
        // Total is computed here rather than read from the device, so Mono 500 and Color 250 give
        // 750.
        counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printer);
        counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printer);
        counter1.Total = counter1.Mono + counter1.Color;
        Statistic.AddCounter(printer, counter1);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The part number is filled only when it is null or empty, so values the base already set
        // are kept. Stripping one final "s" or "S" turns "tk9S" into "tk9".
        foreach (var supply in printer.SuppliesList)
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                // Removes the final "s" 
                if (supply.Description[supply.Description.Length - 1].ToString().ToLower() == "s")
                    supply.PartNumber = supply.Description.Remove(supply.Description.Length - 1, 1);
                else
                    supply.PartNumber = supply.Description;
    }
}
