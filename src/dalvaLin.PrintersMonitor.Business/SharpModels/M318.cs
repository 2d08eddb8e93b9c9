/*
 * Gathers page counters for a Sharp model by reading integers over SNMP and registering each
 * through Statistic.AddCounter, one counter at a time against the device stored by the
 * constructor. The block layout matches the sibling Sharp models and differs mainly in the index
 * segments read for color copies, prints and scans. Supplies come only from the inherited loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class M318 : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public M318(PrinterDevice printerDevice)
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
        // Unlike the copy and letter print counters, the machine total from OidGeneral fills only
        // Total and leaves Mono unset.
        Counter totalPrints = new(CounterType.Total)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };

        Statistic.AddCounter(printerDevice, totalPrints);

        Counter copyPrintsMonoLetter = new(CounterType.CopyMonoLetter);
        copyPrintsMonoLetter.Total = copyPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsMonoLetter);

        Counter copyPrintsMonoA4 = new(CounterType.CopyMono);
        copyPrintsMonoA4.Total = copyPrintsMonoA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);

        Statistic.AddCounter(printerDevice, copyPrintsMonoA4);

        Counter CopyPrintsColorLetter = new(CounterType.CopyColorLetter);
        // The color copy reading uses the .3.5 branch where M207 uses .3.3. Only these index
        // segments differ between the models, and the block shape stays the same.
        CopyPrintsColorLetter.Total = CopyPrintsColorLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, CopyPrintsColorLetter);

        Counter printPrintsMonoLetter = new(CounterType.PrintMonoLetter);
        // Print counts here come from the .3.10 branch. The .60 reading fills Total and Mono,
        // while the .50 reading below fills only Total.
        printPrintsMonoLetter.Total = printPrintsMonoLetter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.60", printerDevice);

        Statistic.AddCounter(printerDevice, printPrintsMonoLetter);

        Counter printPrintsMonoA4 = new(CounterType.PrintMonoA4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", printerDevice)
        };

        Statistic.AddCounter(printerDevice, printPrintsMonoA4);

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
