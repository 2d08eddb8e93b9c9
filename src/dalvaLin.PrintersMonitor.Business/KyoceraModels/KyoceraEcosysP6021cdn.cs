/*
 * Keeps the base class's capability and firmware handling and overrides only counters and
 * supplies. After the base load, the COLORANT_USED values are zeroed and a COLOR counter is added
 * from separate mono and colour SNMP readings. Supplies whose description mentions "tk" and that
 * lack a part number get one derived from the description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP6021cdn : KyoceraStatistics
{
    public KyoceraEcosysP6021cdn(PrinterDevice printerDevice)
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
        // Mono and colour come from two different SNMP columns, and Total is their sum: 800 plus
        // 200 gives 1000.
        counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printer);
        counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printer);
        counter1.Total = counter1.Mono + counter1.Color;
        Statistic.AddCounter(printer, counter1);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Matches "tk" in any letter case, and only when the part number is null or empty. One
        // trailing "s" or "S" is removed, so "tk1s" becomes "tk1"; any other description is copied
        // unchanged.
        foreach (var supply in printer.SuppliesList)
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                // Removes the final "s" 
                if (supply.Description[supply.Description.Length - 1].ToString().ToLower() == "s")
                    supply.PartNumber = supply.Description.Remove(supply.Description.Length - 1, 1);
                else
                    supply.PartNumber = supply.Description;
    }
}
