/*
 * Gathers page counters for one Sharp model by reading single integers over SNMP and registering
 * each as a Counter through Statistic.AddCounter. Each counter is built, filled and added before
 * the next read starts, all against the printerDevice the constructor stores. Supplies come only
 * from the inherited loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class M207 : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public M207(PrinterDevice printerDevice)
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
        // OidGeneral comes from the base class. The one reading is copied into both Mono and
        // Total, so a reply of 5000 gives Mono = Total = 5000.
        totalPrints.Mono = totalPrints.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

        Statistic.AddCounter(printerDevice, totalPrints);

        Counter copyPrintsMonoLetter = new(CounterType.CopyMonoLetter);
        copyPrintsMonoLetter.Total = copyPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsMonoLetter);

        Counter copyPrintsMonoA4 = new(CounterType.CopyMono);
        copyPrintsMonoA4.Total = copyPrintsMonoA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsMonoA4);

        Counter copyPrintsColorLetter = new(CounterType.CopyColorLetter);
        // Like the other copy and letter print counters here, the single reading fills both Total
        // and Mono, and Color is never set.
        copyPrintsColorLetter.Total = copyPrintsColorLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.3.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsColorLetter);

        Counter printPrintsMonoLetter = new(CounterType.PrintMonoLetter);
        printPrintsMonoLetter.Total = printPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.4.7.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, printPrintsMonoLetter);

        // The A4 print counter and the scan counter below set only Total from their reading and
        // leave Mono unset.
        Counter printPrintsMonoA4 = new(CounterType.PrintMonoA4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.4.7.4.50", printerDevice)
        };

        Statistic.AddCounter(printerDevice, printPrintsMonoA4);

        Counter uniPrintsMono = new(CounterType.TotalScans)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50", printerDevice)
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
