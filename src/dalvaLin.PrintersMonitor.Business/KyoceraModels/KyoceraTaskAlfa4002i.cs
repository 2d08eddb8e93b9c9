/*
 * Reads one Kyocera model over SNMP on top of the shared Kyocera statistics. It reports fixed
 * capability flags, a firmware string joined from ten readings, a toner part number and counters.
 * Each Load override first calls its base method, which fills the PrinterDevice lists. It then
 * edits those lists in place and appends extra counters through Statistic.AddCounter. The
 * constructor sets PrinterDevice first, because the log line and every override read it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraTaskAlfa4002i : KyoceraStatistics
{

    public KyoceraTaskAlfa4002i(PrinterDevice printerDevice)
    {
        PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Capabilities are fixed for this model rather than queried, and color is reported as false.
    /// </summary>
    public override void GetIsCopier() => PrinterDevice.IsCopier = true;

    public override void GetIsFax() => PrinterDevice.IsFax = true;

    public override void GetIsColor() => PrinterDevice.IsColor = false;

    public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;

    public override void GetIsScan() => PrinterDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        try
        {
            // Ten readings are joined with "¬", giving "r1¬r2¬…¬r10". If any read or ToString
            // throws, the whole result becomes empty rather than a partial string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.10", PrinterDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // Iterates a snapshot and stops at the first Toner supply, so only that one gets the part
        // number. On an empty list, or one without a toner, nothing changes.
        foreach (var supply in PrinterDevice.SuppliesList.ToList())
        {
            if (supply.Type == SupplyType.Toner)
            {
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", PrinterDevice).ToString();
                break;
            }
        }
    }

    #region Manage Counters
    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // These three counters are added before the loop below, so they too get Mono set equal to
        // Total there.
        var totalcopies = new Counter(CounterType.Copies)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalcopies);

        var totalscan = new Counter(CounterType.Scanner)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalscan);

        var totalpages = new Counter(CounterType.Pages)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalpages);

        // Iterating a copy lets entries be removed from CountersList inside the loop. Mono is set
        // to Total for every counter first; the highlight-color and mono-from-color kinds are then
        // reset to 0. The FaxTotal and ScanTotal produced by the base are dropped here and
        // replaced by the ones read below.
        foreach (var counter in PrinterDevice.CountersList.ToList())
        {
            counter.Mono = counter.Total;

            if (counter.Type == CounterType.FaxTotal)
            {
                PrinterDevice.CountersList.Remove(counter);
            }

            if (counter.Type == CounterType.ScanTotal)
            {
                PrinterDevice.CountersList.Remove(counter);
            }

            if (counter.Type == CounterType.PrintHighlightColor)
            {
                counter.Mono = 0;
            }

            if (counter.Type == CounterType.PrintMonoFromColor)
            {
                counter.Mono = 0;
            }
        }

        // Counters added after the loop are not touched by it, so Mono is set to 0 explicitly.
        var fax = new Counter(CounterType.FaxTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice),
            Mono = 0
        };

        Statistic.AddCounter(PrinterDevice, fax);

        var scanner = new Counter(CounterType.ScanTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", PrinterDevice),
            Mono = 0
        };

        Statistic.AddCounter(PrinterDevice, scanner);

        // Total is the sum of three readings, two of which are the same ones used for ScanTotal
        // and FaxTotal above; for example 1000 + 200 + 50 gives 1250.
        var printer = new Counter(CounterType.PrintTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice)
          + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", PrinterDevice)
          + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice),
            Mono = 0
        };

        Statistic.AddCounter(PrinterDevice, printer);
    }
    #endregion
}
