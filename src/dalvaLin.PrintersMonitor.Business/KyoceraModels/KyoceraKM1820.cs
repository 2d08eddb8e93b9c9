/*
 * Collects page and scan counters from one Kyocera device over SNMP and records them through
 * Statistic. The constructor stores the PrinterDevice in printerDevice and logs it.
 * LoadCountersList then reads an integer from that device for each OID, builds one Counter per
 * counter type, and passes each to Statistic.AddCounter in a fixed order: yearly, copy, print,
 * scan, three scan-send counters, then nine paper-size counters. Supplies are loaded by the base
 * class unchanged. The constructor has to run first, because every read and every AddCounter call
 * passes printerDevice.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

/// <summary>
/// Reader for the KM1820. It supplies its own counter OIDs and takes OidGeneral and printerDevice
/// from its base class.
/// </summary>
public class KyoceraKM1820 : KyoceraStatistics
{
    /// <summary>
    /// Stores the device in printerDevice before logging, because the log line and every later SNMP read take
    /// their address and model from printerDevice.
    /// </summary>
    public KyoceraKM1820(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Makes one SNMP integer read per OID, 35 in a full pass: seven for the first seven counters,
    /// two for the combined scan counter, and three for each of the nine paper sizes.
    /// </summary>
    public override void LoadCountersList()
    {
        // Each block creates a new Counter, so a counter already passed to AddCounter is never
        // changed by the assignments in the next block.
        var counter = new Counter(CounterType.YearlyCounter);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        // Mono is set equal to Total, so the whole general count is recorded as monochrome. The
        // copy, print and scan counters below follow the same rule.
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Copy);
        counter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2",
                printerDevice); // copy_print_black_and_white_total_count
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Print);
        counter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1",
                printerDevice); // copy_print_color_total_count
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.Scan);
        counter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice); // scanner_total_count
        counter.Mono = counter.Total;
        Statistic.AddCounter(printerDevice, counter);

        // Unlike the blocks above, the three scan-send counters set only Total. Mono and Color
        // keep whatever the Counter constructor gave them.
        counter = new Counter(CounterType.ScanBW);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice); // scanner_send_bw_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.ScanColor);
        counter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice); // scanner_send_color_count
        Statistic.AddCounter(printerDevice, counter);

        // This Total is the sum of two separate reads. For example, if the first OID returns 120
        // and the second returns 30, the counter is stored with Total 150.
        counter = new Counter(CounterType.ScanBWColor);
        counter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4",
                printerDevice); // scanner_send_bw_and_color_total_count
        counter.Total +=
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice); // scanner_send_total_count
        Statistic.AddCounter(printerDevice, counter);

        // Each size block reads three OIDs that differ only in the second-to-last component: 6 for
        // all pages, 7 for mono and 8 for colour. The last component picks the size, from 1 for A1
        // up to 8 for B5, and 9 for any other size. Mono ends up holding the column-7 reading.
        counter = new Counter(CounterType.FormatA1);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
            printerDevice); // printer_size_type_all_a1_transversal_count
        counter.Mono = counter.Total;
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
            printerDevice); // printer_size_type_mono_a0_a1_transversal_count
        // Total is not checked against Mono plus Color, so all three values are stored exactly as
        // the device reports them.
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
            printerDevice); //printer_size_type_color_a0_a1_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatA2);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
            printerDevice); // printer_size_type_all_a2_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
            printerDevice); // printer_size_type_mono_a2_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
            printerDevice); // printer_size_type_color_a2_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatA3);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
            printerDevice); // printer_size_type_all_a3_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
            printerDevice); // printer_size_type_mono_a3_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
            printerDevice); //printer_size_type_color_a3_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatA4);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
            printerDevice); // printer_size_type_all_a4_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
            printerDevice); // printer_size_type_mono_a4_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
            printerDevice); //printer_size_type_color_a4_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatA5);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
            printerDevice); // printer_size_type_all_a5_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
            printerDevice); // printer_size_type_mono_a5_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
            printerDevice); //printer_size_type_color_a5_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatA6);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
            printerDevice); // printer_size_type_all_a6_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
            printerDevice); // printer_size_type_mono_a6_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
            printerDevice); //printer_size_type_color_a6_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatB4);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
            printerDevice); // printer_size_type_all_b4_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
            printerDevice); // printer_size_type_mono_b4_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
            printerDevice); //printer_size_type_color_b4_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        counter = new Counter(CounterType.FormatB5);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
            printerDevice); // printer_size_type_all_b5_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
            printerDevice); // printer_size_type_mono_b5_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
            printerDevice); //printer_size_type_color_b5_transversal_count
        Statistic.AddCounter(printerDevice, counter);

        // Index 9 covers sizes outside the eight named formats above, as the OID comments
        // indicate.
        counter = new Counter(CounterType.FormatOther);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9",
            printerDevice); // 	printer_size_type_all_unregistered_transversal_count
        counter.Mono = counter.Total;

        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9",
            printerDevice); // 	printer_size_type_mono_unregistered_transversal_count
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9",
            printerDevice); // printer_size_type_color_unregistered_transversal_count
        Statistic.AddCounter(printerDevice, counter);
    }

    /// <summary>
    /// Only calls the base implementation, so supplies for this model are read exactly as the base
    /// class reads them.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
