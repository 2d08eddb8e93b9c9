/*
 * Collects SNMP statistics for one printer model by overriding its base class's hooks. The
 * constructor stores the device, and every later method reads PrinterDevice to address its SNMP
 * queries and to write results back. Capability flags are fixed values. Firmware is five SNMP
 * strings joined with '¬'. The counter loader builds twenty-five Counter objects from vendor OIDs
 * and registers each through Statistic.AddCounter in a fixed order, calling GetSpecificColorLevel
 * partway through. Supplies come from the base loader and are then adjusted to fill missing part
 * numbers.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Kyocera Task Alfa 3051 ci Model.
/// </summary>
public class KyoceraTaskAlfa3051ci : KyoceraStatistics
{
    /// <summary>
    /// Instantiates a new Kyocera Task Alpha 3051 ci.
    /// </summary>
    /// <param name="printerDevice">Printer Device</param>
    public KyoceraTaskAlfa3051ci(PrinterDevice printerDevice)
    {
        // PrinterDevice must be assigned before the log line, which reads its properties, and
        // before any other member runs, since every override queries or updates this device.
        PrinterDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Get and set Copier information from memory.
    /// </summary>
    public override void GetIsCopier()
    {
        // Capability flags for this model are hard-coded rather than queried over SNMP, so these
        // overrides make no network calls and cannot fail on an unreachable device.
        PrinterDevice.IsCopier = true;
    }

    /// <summary>
    /// Get and set Fax information from memory.
    /// </summary>
    public override void GetIsFax()
    {
        // Fixed true, like the other capability overrides in this class.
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
            // The five firmware OIDs differ only in their last index, 1 to 5, and are joined in
            // that order with '¬' between them. For example, values A, B, C, D and E give
            // "A¬B¬C¬D¬E".
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", PrinterDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", PrinterDevice).ToString();
        }
        catch
        {
            // One try covers all five queries, so a failure in any of them discards the ones
            // already read. A null response would also throw on ToString and end up here. Callers
            // then get an empty string rather than a partial one.
            return string.Empty;
        }
    }

    /// <summary>
    /// Load a list of Counters.
    /// </summary>
    public override void LoadCountersList()
    {
        // OidGeneral is not defined in this class. Only Total is filled for this counter.
        Counter totalPrintedImages = new Counter(CounterType.TOTAL_IMAGES_PRINTED)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
        };
        // Each counter is registered right after it is built, so the order of AddCounter calls
        // follows the order of this method.
        Statistic.AddCounter(PrinterDevice, totalPrintedImages);

        // The page table is read in columns. Index .1 of this column feeds Mono, and indexes .3
        // and .2 are summed into Color.
        Counter totalPages = new Counter(CounterType.TOTAL_PAGE_COUNT)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", PrinterDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", PrinterDevice)
        };
        // Total is the sum of Mono and Color. For example, Mono 1000, index .3 500 and index .2 20
        // give Color 520 and Total 1520.
        totalPages.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", PrinterDevice);
        totalPages.Total = totalPages.Mono + totalPages.Color;
        Statistic.AddCounter(PrinterDevice, totalPages);

        // Same pattern as the page counter, but from the copier column (.1 instead of .2): Color
        // adds indexes .3 and .2, and Total is Mono plus Color.
        Counter totalPageCopies = new Counter(CounterType.TOTAL_PAGE_COPIER)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", PrinterDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", PrinterDevice)
        };
        totalPageCopies.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", PrinterDevice);
        totalPageCopies.Total = totalPageCopies.Mono + totalPageCopies.Color;
        Statistic.AddCounter(PrinterDevice, totalPageCopies);

        // The printer column (.3) follows the same Mono/Color reads as the two counters above.
        Counter totalPagePrinter = new Counter(CounterType.TOTAL_PAGE_PRINTER)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", PrinterDevice),
            Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", PrinterDevice)
        };
        totalPagePrinter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", PrinterDevice);
        // Unlike the page and copier counters, this Total comes from its own OID in a different
        // table rather than from adding Mono and Color.
        totalPagePrinter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", PrinterDevice);
        totalPagePrinter.Mono = totalPagePrinter.Total;
        Statistic.AddCounter(PrinterDevice, totalPagePrinter);

        // Only Total is set on the duplex, large-page, colour-duplex and print-key counters that
        // follow.
        Counter counterPageBWDuplex = new Counter(CounterType.TOTAL_PAGE_DUPLEX)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, counterPageBWDuplex);

        Counter counterLargePages = new Counter(CounterType.TOTAL_PAGE_LARGE)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, counterLargePages);

        Counter counterPageColorDuplex = new Counter(CounterType.TOTAL_PAGE_COLOR_DUPLEX)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, counterPageColorDuplex);

        Counter totalPrintButton = new Counter(CounterType.TOTAL_PRINTS_KEY)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, totalPrintButton);

        // The tray counters read one table with three columns: .6 for Total, .7 for Mono and .8
        // for Color. The final index, from 1 to 12, selects the entry, and each counter uses the
        // same index in all three columns.
        Counter totalCopiesFromAllTrays = new Counter(CounterType.TOTAL_COPIES_ALL_TRAYS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice)
        };
        totalCopiesFromAllTrays.Mono = totalCopiesFromAllTrays.Total;
        totalCopiesFromAllTrays.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", PrinterDevice);
        totalCopiesFromAllTrays.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, totalCopiesFromAllTrays);

        // Entry 2 of the same three columns.
        Counter totalCopyColorFromAllTrays = new Counter(CounterType.TOTAL_COPIES_COLOR_ALL_TRAYS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice)
        };
        totalCopyColorFromAllTrays.Mono = totalCopyColorFromAllTrays.Total;
        totalCopyColorFromAllTrays.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", PrinterDevice);
        totalCopyColorFromAllTrays.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, totalCopyColorFromAllTrays);

        // Entries 3 to 10 map one-to-one onto the tray 1 to 4 and bypass counters below, with
        // plain and colour variants where both exist.
        Counter counterCopiesTray1 = new Counter(CounterType.TOTAL_PAGE_COPIER_TRAY1)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice)
        };
        counterCopiesTray1.Mono = counterCopiesTray1.Total;
        counterCopiesTray1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", PrinterDevice);
        counterCopiesTray1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterCopiesTray1);

        Counter counterColorCopiesTray1 = new Counter(CounterType.TOTAL_PAGE_COPIER_COLOR_TRAY1)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", PrinterDevice)
        };
        counterColorCopiesTray1.Mono = counterColorCopiesTray1.Total;
        counterColorCopiesTray1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", PrinterDevice);
        counterColorCopiesTray1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterColorCopiesTray1);

        Counter counterCopiesTray2 = new Counter(CounterType.TOTAL_PAGE_COPIER_TRAY2)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice)
        };
        counterCopiesTray2.Mono = counterCopiesTray2.Total;
        counterCopiesTray2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", PrinterDevice);
        counterCopiesTray2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterCopiesTray2);

        Counter counterColoCopiesTray2 = new Counter(CounterType.TOTAL_PAGE_COPIER_COLOR_TRAY2)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice)
        };
        counterColoCopiesTray2.Mono = counterColoCopiesTray2.Total;
        counterColoCopiesTray2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", PrinterDevice);
        counterColoCopiesTray2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterColoCopiesTray2);

        Counter counterCopiesTray3 = new Counter(CounterType.TOTAL_PAGE_COPIER_TRAY3)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", PrinterDevice)
        };
        counterCopiesTray3.Mono = counterCopiesTray3.Total;
        counterCopiesTray3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", PrinterDevice);
        counterCopiesTray3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterCopiesTray3);

        Counter counterCopiesTray4 = new Counter(CounterType.TOTAL_PAGE_COPIER_TRAY4)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice)
        };
        counterCopiesTray4.Mono = counterCopiesTray4.Total;
        counterCopiesTray4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", PrinterDevice);
        counterCopiesTray4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterCopiesTray4);

        Counter counterCopiesBypass = new Counter(CounterType.TOTAL_PAGE_COPIER_TRAY_BYPASS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice)
        };
        counterCopiesBypass.Mono = counterCopiesBypass.Total;
        counterCopiesBypass.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", PrinterDevice);
        counterCopiesBypass.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterCopiesBypass);

        Counter counterColorCopiesBypass = new Counter(CounterType.TOTAL_PAGE_COPIER_COLOR_TRAY_BYPASS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", PrinterDevice)
        };
        counterColorCopiesBypass.Mono = counterColorCopiesBypass.Total;
        counterColorCopiesBypass.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", PrinterDevice);
        counterColorCopiesBypass.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterColorCopiesBypass);

        // This counter merges two table entries, 11 and 12, by adding each column. For example,
        // totals of 300 and 200 give Total 500, and the Mono and Color readings of both entries
        // are added the same way.
        Counter counterLargeCapacityTrays = new Counter(CounterType.TOTAL_PAGE_COPIER_LARGE_CAPACITY_TRAYS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", PrinterDevice)
        };
        counterLargeCapacityTrays.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", PrinterDevice);
        counterLargeCapacityTrays.Mono = counterLargeCapacityTrays.Total;
        counterLargeCapacityTrays.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", PrinterDevice);
        counterLargeCapacityTrays.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", PrinterDevice);
        counterLargeCapacityTrays.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", PrinterDevice);
        counterLargeCapacityTrays.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", PrinterDevice);
        Statistic.AddCounter(PrinterDevice, counterLargeCapacityTrays);

        // Runs after all tray counters are registered and before the network job counters.
        GetSpecificColorLevel();

        // The network counters use columns .10, .11 and .12 of the same table as the tray
        // counters, at entry 1 here.
        Counter networkIncomingPrintJobs = new Counter(CounterType.TOTAL_NETWORK_INCOMING_PRINT_JOBS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkIncomingPrintJobs);

        Counter networkIncomingPageCount = new Counter(CounterType.TOTAL_NETWORK_INCOMING_PAGE_COUNT)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkIncomingPageCount);

        Counter networkProcessedPrintJobs = new Counter(CounterType.TOTAL_NETWORK_PROCESSED_PRINT_JOBS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkProcessedPrintJobs);

        // The colour variants read the same three columns at entry 3 instead of entry 1.
        Counter networkIncomingPrintJobsColor = new Counter(CounterType.TOTAL_NETWORK_INCOMING_COLOR_PRINT_JOBS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkIncomingPrintJobsColor);

        Counter networkIncomingPageCountColor = new Counter(CounterType.TOTAL_NETWORK_INCOMING_COLOR_PAGE_COUNT)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", PrinterDevice)
        };
        Statistic.AddCounter(PrinterDevice, networkIncomingPageCountColor);

        Counter printerProcessedPrintJobsColor = new Counter(CounterType.TOTAL_NETWORK_PROCESSED_COLOR_PRINT_JOBS)
        {
            Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", PrinterDevice)
        };
        // Last counter registered; nothing in this method runs after it.
        Statistic.AddCounter(PrinterDevice, printerProcessedPrintJobsColor);
    }

    /// <summary>
    /// Load Supplies List.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // The base loader runs first, so the loop works on PrinterDevice.SuppliesList as that call
        // leaves it.
        foreach (Supply supply in PrinterDevice.SuppliesList)
        {
            // If description contains tk and does not have PartNumber, then set it equal to Description
            if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
            {
                // The check is case-insensitive because Description is lowered first, and an
                // existing part number is never replaced. For example, a supply described "TK
                // Toner Black" with an empty PartNumber gets PartNumber "TK Toner Black".
                supply.PartNumber = supply.Description;
            }
        }
    }
}
