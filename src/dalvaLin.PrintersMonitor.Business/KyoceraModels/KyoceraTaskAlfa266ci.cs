/*
 * Reads usage counters and supply details for one networked printer over SNMP and hands them to
 * the shared statistics store. The constructor stores the device in the base class.
 * LoadCountersList then queries a fixed set of OIDs, builds one Counter per counter type, and
 * passes each to Statistic.AddCounter. Duplex and large-format counters come from one table whose
 * index layout depends on a probe of the device. LoadSuppliesList reuses the base supply reading
 * and then derives part numbers from matching descriptions.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Device-specific reader that overrides the base class's counter and supply loading, keeping the
/// base's shared printerDevice field and OidGeneral value.
/// </summary>
public class KyoceraTaskAlfa266ci : KyoceraStatistics
{
    /// <summary>
    /// Sets the inherited printerDevice before logging because both load methods read it from the
    /// base field rather than taking a parameter; the debug line records manufacturer, model and
    /// resolved address of the device being read.
    /// </summary>
    public KyoceraTaskAlfa266ci(PrinterDevice printerDevice)
    {
        base.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Each block creates a fresh Counter, fills only the fields that type uses, and registers it.
    /// Because the variable is reassigned with new Counter every time, each AddCounter call
    /// receives its own object and later blocks cannot alter one already added.
    /// </summary>
    public override void LoadCountersList()
    {
        // The overall total comes from the inherited OidGeneral value, not from the per-function
        // counters read below, so it is not the sum of Print, Copy and Scan.
        Counter counter = new Counter(CounterType.Total);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // Colour is the sum of the column-3 and column-2 entries for this function, and Total is
        // recomputed locally as Mono plus Color. For example, mono 1000, column 3 at 200 and
        // column 2 at 50 give Color 250 and Total 1250.
        counter = new Counter(CounterType.Print);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        Statistic.AddCounter(printerDevice, counter);

        // Same layout as the print block, using the .1.1.1 row instead of .1.1.2: mono from column
        // 1, colour as the sum of columns 3 and 2.
        counter = new Counter(CounterType.Copy);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        Statistic.AddCounter(printerDevice, counter);

        // Scan uses the .1.1.3 row with the same column scheme as Print and Copy.
        counter = new Counter(CounterType.Scan);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
        counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        // After Total is computed, Mono is overwritten with it, so the Scan counter reports every
        // scanned page under Mono while Color still holds only the colour share. For example, mono
        // 300 and colour 40 give Total 340, Mono 340 and Color 40.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Pages and JamSheetsNumber each take a single value as Total and leave Mono and Color
        // unset.
        counter = new Counter(CounterType.Pages);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.JamSheetsNumber);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // The Jam total adds two separate OIDs, the .4 and .1 entries of the same table.
        counter = new Counter(CounterType.Jam);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
        counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        // Probes index 11 of the .6.1 column: if its response text parses as an integer, the
        // device exposes the longer table with indexes 1 to 12; otherwise the shorter layout with
        // indexes 1 to 9 is read. The parsed value itself is discarded.
        if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out var _))
        {
            // In this branch each counter type reads one index n across three columns: .6.1.n for
            // Total, .7.1.n for Mono, .8.1.n for Color. Index 1 is Total2Sides, index 2
            // Print2Sides, and so on up to index 10.
            counter = new Counter(CounterType.Total2Sides);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print2Sides);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Copy2Sides sits at index 3 here but at index 1 in the shorter layout, so moving any
            // mapping requires editing both branches separately.
            counter = new Counter(CounterType.Copy2Sides);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Scan2Sides);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ReportA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copy2SidesA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScanA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ReportLarge);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copy2SidesLarge);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The last counter combines indexes 11 and 12 in every column, so its Total, Mono and
            // Color are each the sum of two table entries.
            counter = new Counter(CounterType.Copy2SidesLargeAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
        else
        {
            // Shorter layout: there is no Total2Sides or Print2Sides, and every remaining type
            // moves down two indexes, e.g. Copy2Sides reads index 1 and ReportLarge index 6. Mono
            // and Color come straight from columns .7 and .8 without being derived from Total.
            counter = new Counter(CounterType.Copy2Sides);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Scan2Sides);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ReportA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copy2SidesA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScanA1);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ReportLarge);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copy2SidesLarge);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Mirrors the combined counter of the longer layout, summing indexes 8 and 9 instead
            // of 11 and 12 in each of the three columns.
            counter = new Counter(CounterType.Copy2SidesLargeAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }
    }

    /// <summary>
    /// Supplies are first filled by the base implementation; this override only post-processes the
    /// resulting printerDevice.SuppliesList, so it must run after base.LoadSuppliesList.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        // The match is case-insensitive because the description is lowered before the check, and
        // "tk" may appear anywhere in the text, not only at the start. An empty description never
        // matches, so Remove is not reached for it.
        foreach (var supplie in printerDevice.SuppliesList)
            if (supplie.Description.ToLower().Contains("tk"))
                supplie.PartNumber = supplie.Description.Remove(supplie.Description.Length - 1, 1);
    }
}
