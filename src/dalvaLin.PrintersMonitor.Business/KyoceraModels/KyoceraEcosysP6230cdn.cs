/*
 * Adapts the shared Kyocera statistics reader to a colour duplex model with fixed capability
 * flags. Firmware is twelve SNMP values joined with "¬". Supply loading assigns Printer MIB part
 * numbers by colorant word to every supply in the list, not only toners. Counter loading zeroes
 * the first COLORANT_USED counter, then adds a total-prints counter and a media counter whose
 * total is read separately from its mono and colour parts.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraEcosysP6230cdn : KyoceraStatistics
{
    public KyoceraEcosysP6230cdn(PrinterDevice printerDevice)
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

    /// <summary>
    /// Reads indices 1 to 12, giving twelve parts and eleven separators. There is no try/catch, so
    /// an exception from any read or from ToString reaches the caller.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.6", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", printer).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", printer).ToString();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // No supply type is checked, so any supply whose colorant text contains one of the colour
        // words receives that part number. The checks run in the order black, cyan, magenta,
        // yellow and each one overwrites the last, so text containing two of these words ends with
        // the later one's value.
        foreach (var supply in printer.SuppliesList.ToList())
        {
            // Toner
            if (supply.ColorantValue.ToLower().Contains("black"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printer)
                    .ToString();
            if (supply.ColorantValue.ToLower().Contains("cyan"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printer)
                    .ToString();
            if (supply.ColorantValue.ToLower().Contains("magenta"))
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printer)
                    .ToString();
            if (supply.ColorantValue.ToLower().Contains("yellow")) supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printer).ToString();
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Because of the break, only the first COLORANT_USED counter is zeroed; any later one
        // keeps the base's values.
        foreach (var counter in printer.CountersList.ToList())
            // Remove the value informed on the default slot of the counter
            if (counter.Type == CounterType.COLORANT_USED)
            {
                counter.Color = 0;
                counter.Mono = 0;
                break;
            }

        // Total Prints
        var counterTotal = new Counter(CounterType.TOTAL_PRINTS_ALL);
        counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printer);
        Statistic.AddCounter(printer, counterTotal);

        // Media (IDs for kyocera P6230)
        var counterMedia = new Counter(CounterType.TOTAL_PRINTS_MEDIA);
        // Mono and Color come from indices 1 and 2 of one column, while Total is read from a
        // different SNMP value rather than summed. As a result, Total need not equal Mono plus
        // Color.
        counterMedia.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printer);
        counterMedia.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printer);
        counterMedia.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", printer);
        Statistic.AddCounter(printer, counterMedia);
    }
}
