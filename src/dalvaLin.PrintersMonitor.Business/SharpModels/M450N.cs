/*
 * Gathers page counters for a Sharp model over SNMP and registers each through
 * Statistic.AddCounter against the device the constructor stores. It follows the same build, read
 * and add sequence as the sibling models. The difference is that its two print counters fall back
 * to a second OID when the first gives no positive count. Supplies come only from the inherited
 * loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class M450N : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public M450N(PrinterDevice printerDevice)
    {
        // This is stored in the inherited field that LoadCountersList reads. It is set before the
        // log line because the message reads from it.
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
        Counter totalPrints = new(CounterType.Total);
        totalPrints.Total = totalPrints.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

        Statistic.AddCounter(printerDevice, totalPrints);

        Counter copyPrintsMonoLetter = new(CounterType.CopyMonoLetter);
        copyPrintsMonoLetter.Total = copyPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsMonoLetter);

        Counter copyPrintsMonoA4 = new(CounterType.CopyMono);
        copyPrintsMonoA4.Total = copyPrintsMonoA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsMonoA4);

        Counter CopyPrintsColorLetter = new(CounterType.CopyColorLetter);
        CopyPrintsColorLetter.Total = CopyPrintsColorLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, CopyPrintsColorLetter);

        Counter printPrintsMonoLetter = new(CounterType.PrintMonoLetter);
        printPrintsMonoLetter.Total = printPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.60", printerDevice);

        // When the .60 reading is zero or negative, the .61 OID is read and its value replaces
        // both Total and Mono. With .60 = 0 and .61 = 840 the counter records 840. If .61 is also
        // 0, the counter is still added with 0.
        if (printPrintsMonoLetter.Total <= 0)
            printPrintsMonoLetter.Total = printPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.61", printerDevice);

        Statistic.AddCounter(printerDevice, printPrintsMonoLetter);

        Counter printPrintsMonoA4 = new(CounterType.PrintMonoA4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", printerDevice)
        };

        // The A4 counter gets the same fallback, from .50 to .51. Only Total is refilled, since
        // Mono was never set on this counter.
        if (printPrintsMonoA4.Total <= 0)
            printPrintsMonoA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", printerDevice);

        Statistic.AddCounter(printerDevice, printPrintsMonoA4);

        // The scan counter has no fallback, and its single .3.8 reading goes into Total only.
        Counter uniPrintsMono = new(CounterType.TotalScans)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", printerDevice)
        };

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
