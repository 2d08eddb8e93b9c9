/*
 * Builds page counters for a Sharp model by summing several SNMP integer readings per counter and
 * registering each through Statistic.AddCounter against the device stored by the constructor. Most
 * counters read a mono OID and one or more color OIDs under a shared branch, then set Total to
 * their sum. Supplies come only from the inherited loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class MX2010U : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public MX2010U(PrinterDevice printerDevice)
    {
        // This field is used for every SNMP read in the class. It is assigned before the log line
        // because that line reads it.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    
    #endregion

    #region Methods

    /// <summary>
    /// Loads a counter list with information about the prints.
    /// </summary>
    public override void LoadCountersList()
    {
        Counter totalPrints = new(CounterType.Total)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.61", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.63", printerDevice),
        };

        // Color is accumulated from three readings, .63, .64 and .80, under the same .3.5 branch
        // before the total is formed.
        totalPrints.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.64", printerDevice);
        totalPrints.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.80", printerDevice);

        totalPrints.Total = totalPrints.Mono + totalPrints.Color;

        // Mono and Color are zeroed after the sum, so only Total is recorded for this counter. For
        // example, readings of 1000 mono and 200, 50 and 30 color give Total 1280, with Mono and
        // Color 0.
        totalPrints.Mono = totalPrints.Color = 0;

        Statistic.AddCounter(printerDevice, totalPrints);

        Counter copyPrintsMonoLetter = new(CounterType.CopyMonoLetter)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice),
        };

        // The copy letter counter keeps its split. Total is Mono plus the single .63 color
        // reading, and both parts stay on the counter.
        copyPrintsMonoLetter.Total = copyPrintsMonoLetter.Mono + copyPrintsMonoLetter.Color;

        Statistic.AddCounter(printerDevice, copyPrintsMonoLetter);

        Counter copyPrintsMonoA4 = new(CounterType.CopyMono)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice),
        };

        Statistic.AddCounter(printerDevice, copyPrintsMonoA4);

        Counter copyPrintsColorLetter = new(CounterType.CopyColorLetter)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice),
        };
        
        // This is the same three-part color sum as the machine total, but under the .3.4 branch,
        // and here Mono and Color are kept.
        copyPrintsColorLetter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", printerDevice);
        copyPrintsColorLetter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", printerDevice);

        copyPrintsColorLetter.Total = copyPrintsColorLetter.Mono + copyPrintsColorLetter.Color;

        Statistic.AddCounter(printerDevice, copyPrintsColorLetter);

        Counter printPrintsMonoA4 = new(CounterType.TotalScans)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.50", printerDevice),
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.53", printerDevice)
        };

        // Total is recalculated from the parts, so 300 mono and 120 color give 420.
        printPrintsMonoA4.Total = printPrintsMonoA4.Mono + printPrintsMonoA4.Color;

        Statistic.AddCounter(printerDevice, printPrintsMonoA4);

        Counter uniPrintsMono = new(CounterType.ScanLetter)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", printerDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", printerDevice)
        };

        // The scan counter uses the .5.5 branch, and its Total is the sum of its two parts, both
        // of which are kept.
        uniPrintsMono.Total = uniPrintsMono.Mono + uniPrintsMono.Color;

        Statistic.AddCounter(printerDevice, uniPrintsMono);
    }

    /// <summary>
    /// Loads the printer's toners
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }

    #endregion
}
