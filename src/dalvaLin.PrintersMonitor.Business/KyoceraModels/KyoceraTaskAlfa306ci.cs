using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Kyocera Task Alfa 306 ci Model.
/// </summary>
public class KyoceraTASKalfa306ci : KyoceraStatistics
{
    /// <summary>
    /// Instantiates a new Kyocera Task Alpha 306 ci.
    /// </summary>
    /// <param name="printerDevice">Printer Device</param>
    public KyoceraTASKalfa306ci(PrinterDevice printerDevice)
    {
        // The device must be set before logging, since the debug line reads its manufacturer,
        // model and address.
        PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Get and set Copier information from memory.
    /// </summary>
    public override void GetIsCopier()
    {
        PrinterDevice.IsCopier = true;
    }

    /// <summary>
    /// Get and set Fax information from memory.
    /// </summary>
    public override void GetIsFax()
    {
        PrinterDevice.IsFax = true;
    }

    /// <summary>
    /// Get and set Color information from memory.
    /// </summary>
    public override void GetIsColor()
    {
        PrinterDevice.IsColor = true;
    }

    /// <summary>
    /// Get and set Duplex information from memory.
    /// </summary>
    public override void GetIsDuplex()
    {
        PrinterDevice.IsDuplex = true;
    }

    /// <summary>
    /// Get and set Scan information from memory.
    /// </summary>
    public override void GetIsScan()
    {
        PrinterDevice.IsScan = true;
    }

    /// <summary>
    /// Return the Printer Firmware version.
    /// </summary>
    /// <returns>Printer Firmware version.</returns>
    public override string GetFirmwareVersion()
    {
        try
        {
            // Each part is labelled, and the order here (System, Panel, Mechanism,
            // Internet_Browser) differs from the index order 1, 3, 2, 6.
            return
                $"System:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice).ToString()}¬" +
                $"Panel:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", PrinterDevice).ToString()}¬" +
                $"Mechanism:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice).ToString()}¬" +
                $"Internet_Browser:{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", PrinterDevice).ToString()}";
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Load a list of Counters.
    /// </summary>
    public override void LoadCountersList()
    {
        // Base counters are loaded first and then adjusted in place before the model-specific
        // counters are added.
        base.LoadCountersList();

        foreach (var counter in PrinterDevice.CountersList)
        {
            if (counter.Type == CounterType.TOTAL_IMAGES_PRINTED)
            {
                // Only the total is kept for printed images; mono and color are cleared.
                counter.Mono = counter.Color = 0;
            }else if (counter.Type == CounterType.TOTAL_PAGE_COLOR_DUPLEX)
            {
                // The base color duplex counter is reported as large pages on this model.
                counter.Type = CounterType.TOTAL_PAGE_LARGE;
            }
        }

        Counter totalPrintButton = new Counter(CounterType.TOTAL_PRINTS_KEY)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, totalPrintButton);

        // These color counters read sub-index 1, the same index the other model uses for all
        // network jobs.
        Counter networkIncomingPrintJobsColor = new Counter(CounterType.TOTAL_NETWORK_INCOMING_COLOR_PRINT_JOBS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkIncomingPrintJobsColor);

        Counter networkIncomingPageCountColor = new Counter(CounterType.TOTAL_NETWORK_INCOMING_COLOR_PAGE_COUNT)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkIncomingPageCountColor);

        Counter networkProcessedPrintJobsColor = new Counter(CounterType.TOTAL_NETWORK_PROCESSED_COLOR_PRINT_JOBS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkProcessedPrintJobsColor);
    }
}
