/*
 * Gathers page counters for a Sharp model by reading integers over SNMP and registering each as a
 * Counter through Statistic.AddCounter, using the device the constructor stores. Every counter,
 * including the machine total, copies its one reading into both Total and Mono. Supplies come only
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
public class M700N : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public M700N(PrinterDevice printerDevice)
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

        Counter copyPrintsColorLetter = new(CounterType.CopyColorLetter);
        copyPrintsColorLetter.Total = copyPrintsColorLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsColorLetter);

        Counter printPrintsMonoLetter = new(CounterType.PrintMonoLetter);
        // Print counters here use the .3.8 branch and scans use the .3.7 branch. M318 and M450N
        // read prints from .3.10 and scans from .3.8, so each model's indexes belong with its own
        // class.
        printPrintsMonoLetter.Total = printPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, printPrintsMonoLetter);

        Counter printPrintsMonoA4 = new(CounterType.PrintMonoA4);
        // Unlike the sibling models, the A4 print counter here also fills Mono.
        printPrintsMonoA4.Total = printPrintsMonoA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", printerDevice);

        Statistic.AddCounter(printerDevice, printPrintsMonoA4);

        Counter uniPrintsMono = new(CounterType.TotalScans);
        // The scan reading fills both fields, so a reply of 1200 yields Total = Mono = 1200.
        uniPrintsMono.Total = uniPrintsMono.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50", printerDevice);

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
