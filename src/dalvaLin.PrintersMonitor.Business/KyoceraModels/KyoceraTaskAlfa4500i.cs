/*
 * Reads a printer's page counters over SNMP and registers each one with Statistic, as a subclass
 * of KyoceraStatistics. The constructor keeps the device in _printerDevice, and every SNMP query
 * in LoadCountersList uses that field. LoadCountersList first reads seven fixed counters and
 * passes them through ApplyMonoAndAdd, which copies Total into Mono for the first three. It then
 * reads one probe OID to choose between two layouts for the per-feature counters. If the probe
 * value parses as an integer, it uses a layout with rows up to 12; otherwise it uses a layout with
 * rows up to 9 and different features at each row. Supply loading is left to the base class.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Supplies the counter set for one device model. The device is fixed at construction, and every
/// counter goes to Statistic under that same device.
/// </summary>
public class KyoceraTaskAlfa4500i : KyoceraStatistics
{
    /// <summary>
    /// Takes the device whose counters will be read; nothing is queried over SNMP here, the device
    /// is only logged.
    /// </summary>
    public KyoceraTaskAlfa4500i(Monitor.Business.PrinterDevice printerDevice)
    {
        // Assigned before logging because the debug line reads the manufacturer, model and
        // resolved address from the stored field, and LoadCountersList later queries through it.
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }
    
    /// <summary>
    /// When apply is true, Total is mirrored into Mono, so a reading taken from one OID is reported
    /// as both its total and its mono count. With apply false, Mono keeps whatever the new Counter
    /// starts with. Either way the counter is then registered for the device.
    /// </summary>
    private void ApplyMonoAndAdd(Counter counter, bool apply)
    {
        if (apply)
            counter.Mono = counter.Total;

        Statistic.AddCounter(_printerDevice, counter);
    }
    
    /// <summary>
    /// Issues one SNMP read per value in a fixed order and registers each counter as soon as it is
    /// filled, using a new Counter instance each time. Depending on the probe below, 18 or 15
    /// counters are added in total.
    /// </summary>
    public override void LoadCountersList()
    {
        // OidGeneral comes from the base class; every other counter in this method uses a literal
        // OID.
        var counter = new Counter(CounterType.TotalMonoAndColor);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        ApplyMonoAndAdd(counter, apply: true);

        counter = new Counter(CounterType.TotalImpressions);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", _printerDevice);
        ApplyMonoAndAdd(counter, apply: true);

        counter = new Counter(CounterType.TotalPrints);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", _printerDevice);
        ApplyMonoAndAdd(counter, apply: true);

        // From here on apply is false, so the copies counter and the three paper-size counters
        // carry only a Total.
        counter = new Counter(CounterType.TotalCopies);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", _printerDevice);
        ApplyMonoAndAdd(counter, apply: false);

        counter = new Counter(CounterType.PaperSizeSpecial);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", _printerDevice);
        ApplyMonoAndAdd(counter, apply: false);

        counter = new Counter(CounterType.PaperSizeConsecutive);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", _printerDevice);
        ApplyMonoAndAdd(counter, apply: false);

        counter = new Counter(CounterType.PaperSizeContinuous);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", _printerDevice);
        ApplyMonoAndAdd(counter, apply: false);

        // Reads row 11 of the .6.1.N group only to decide which layout the device exposes; this
        // probe result is not stored in any counter.
        var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", _printerDevice);
        // A reply whose string form parses as an Int32 selects the layout with rows up to 12, and
        // the parsed value is discarded. A reply whose text is not an integer falls to the layout
        // with rows up to 9 in the else branch.
        if (int.TryParse(result.ToString(), out int _))
        {
            // In this layout each feature N is read from three OIDs that differ only in the
            // segment before .1.N. Segment 6 gives Total, segment 7 gives Mono and segment 8 gives
            // Color, with N running from 1 to 10 for the single-row features.
            counter = new Counter(CounterType.PrintTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            // Duplex follows the same pattern at row 2, and the rows after it count up by one per
            // feature, ending with LargeCapacity at row 10.
            counter = new Counter(CounterType.PrintDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintNUp);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintSaleLayout);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintAllPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintCover);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintSlipSheet);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintTransparency);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintInsertSheet);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintLargeCapacity);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            // In this layout PrinterSa is the one counter built from two rows, 11 and 12, in all
            // three segments.
            counter = new Counter(CounterType.PrintPrinterSa);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", _printerDevice);
            // Sums both rows; for example, row 11 reading 300 and row 12 reading 45 give a Total
            // of 345.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", _printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", _printerDevice);
            // Mono and Color are summed the same way, so Mono is 7.1.11 plus 7.1.12 and Color is
            // 8.1.11 plus 8.1.12, matching the Total taken from the two 6.1 rows.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", _printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);
        }
        else
        {
            //some models doesn't have PRINT_LARGE_CAPACITY + PRINTER_SA, then we should check another OIDs properly
            counter = new Counter(CounterType.PrintNUp);
            // Here the rows shift: NUp starts at row 1, and PrintTotal, PrintDuplex and
            // PrintSlipSheet are not read at all, so only eight feature counters are added. Mono
            // is read directly from segment 7 and is not first copied from Total.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintSaleLayout);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintAllPages);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintCover);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintTransparency);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintInsertSheet);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            // LargeCapacity sits at row 7 in this layout, against row 10 in the other.
            counter = new Counter(CounterType.PrintLargeCapacity);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.PrintPrinterSa);
            // PrinterSa again adds two adjacent rows, here 8 and 9; with row 8 at 120 and row 9 at
            // 0 the Total is 120. Mono and Color sum the same two rows in segments 7 and 8.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", _printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", _printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", _printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", _printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);
        }
    }

    /// <summary>
    /// Adds nothing of its own; supply loading is entirely the base class's behaviour.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
