/*
 * Reads a color Kyocera model over SNMP by adjusting what the shared Kyocera statistics produce.
 * Capability flags are fixed values, and the firmware string is joined from sixteen readings. The
 * base Load methods fill PrinterDevice's supply and counter lists first. The overrides then
 * rewrite part numbers, zero or drop some base counters, and append counters read from
 * device-specific OIDs. PrinterDevice must be assigned in the constructor before the log call and
 * before any override runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

public class KyoceraTaskAlfa408 : KyoceraStatistics
{

    public KyoceraTaskAlfa408(PrinterDevice printerDevice)
    {
        PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Flags are set from constants, not from the device; unlike the other model, color is true
    /// here.
    /// </summary>
    public override void GetIsCopier() => PrinterDevice.IsCopier = true;

    public override void GetIsFax() => PrinterDevice.IsFax = true;

    public override void GetIsColor() => PrinterDevice.IsColor = true;

    public override void GetIsDuplex() => PrinterDevice.IsDuplex = true;

    public override void GetIsScan() => PrinterDevice.IsScan = true;

    public override string GetFirmwareVersion()
    {
        try
        {
            // Sixteen readings are joined with "¬". Any exception during a read or ToString
            // returns an empty string, so no partial firmware text is ever produced.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.1", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.2", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.3", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.4", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.5", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.6", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.7", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.8", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.9", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.10", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.11", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.12", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.13", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.14", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.15", PrinterDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.11.1.3.16", PrinterDevice).ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // Every supply takes its Description as part number, except maintenance kits, whose part
        // number is cleared to empty. An empty list leaves nothing to change.
        foreach (var supply in PrinterDevice.SuppliesList.ToList())
        {
            supply.PartNumber = supply.Description;

            if (supply.Type == SupplyType.TonnerMaintenanceKit)
            {
                supply.PartNumber = string.Empty;
            }
        }
    }

    #region Manage Counters
    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // The loop runs over a copy, so removing from CountersList inside it is possible. The
        // highlight-color counter is kept but has both Mono and Color zeroed.
        foreach (var counter in PrinterDevice.CountersList.ToList())
        {
            if (counter.Type == CounterType.PrintHighlightColor)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }

            if (counter.Type == CounterType.ScanTotal)
            {
                // ScanTotal and FileScan from the base are dropped and re-added below with values
                // read directly. FaxTransmission is dropped and not replaced.
                PrinterDevice.CountersList.Remove(counter);
            }

            if (counter.Type == CounterType.FaxTransmission)
            {
                PrinterDevice.CountersList.Remove(counter);
            }

            if (counter.Type == CounterType.FileScan)
            {
                PrinterDevice.CountersList.Remove(counter);
            }
        }

        // New counters are added after the loop, so none of the zeroing or removal above applies
        // to them.
        var totalscan = new Counter(CounterType.MacScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalscan);

        var filescan = new Counter(CounterType.FileScan)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, filescan);

        var scanner = new Counter(CounterType.ScanTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, scanner);

        var fax = new Counter(CounterType.FaxTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, fax);

        // Total sums the ScanTotal reading, the FaxTotal reading and one further reading; for
        // example 200 + 50 + 1000 gives 1250.
        var printer = new Counter(CounterType.PrintTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", PrinterDevice)
          + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice)
          + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, printer);

        var totalpages = new Counter(CounterType.Pages)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalpages);

        // This model reports copies as CopyTotal, where the other model uses Copies.
        var totalcopies = new Counter(CounterType.CopyTotal)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice)
        };

        Statistic.AddCounter(PrinterDevice, totalcopies);
    }
    #endregion
}
