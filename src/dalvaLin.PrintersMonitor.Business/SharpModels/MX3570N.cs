/*
 * Reads Sharp page and scan counters over SNMP, building one Counter per category and registering
 * each with Statistic.AddCounter in a fixed order: total, print, fax, copy, other print jobs,
 * scan-send, archived scans, network scan and all scanned. Mono and colour come from separate
 * enterprise OIDs, and most category totals are their sum. The overall, fax and scan-send totals
 * are read directly as single values. Supplies and capability flags fall through to
 * SharpStatistics unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Sharp model whose counters are read from explicit OIDs. Supplies come from the base class.
    /// </summary>
    public class MX3570N : SharpStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field, which every read in
        /// LoadCountersList uses, so this must happen before any load call.
        /// </summary>
        public MX3570N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // TOTAL PAGES
            Counter counter = new(CounterType.Total);
            // The overall total is a single reading and is not summed from the categories below,
            // so it need not equal their sum.
            counter.Total = GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print total
            counter = new(CounterType.Print);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice);
            // For example, mono 800 plus colour 200 gives a print total of 1000.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Fax counter
            counter = new(CounterType.Fax);
            // Only Total is read for fax, so Mono and Color keep whatever the new Counter holds.
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Copies Counters
            counter = new(CounterType.Copy);
            // Copy colour is the sum of three sub-counters, and the total is derived afterwards.
            // For example, mono 500 plus colour 100, 20 and 5 gives a total of 625.
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Other print jobs
            counter = new(CounterType.Report109);
            // These come from table branch 12, columns 51 and 53, which are the same column
            // numbers the network scan reads use under branch 8.
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.51", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.53", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Only a total is read for scan-send. Mono and Color keep their initial values.
            counter = new(CounterType.ScanSendOnline);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.70", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            // Archived scans use branch 5 with column set 5 rather than 4. For example, mono 30
            // plus colour 12 gives 42.
            counter = new(CounterType.AllArchivedScanned);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Network scan counter
            counter = new(CounterType.NetworkScan2299);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", printerDevice);
            // The second colour value, from OID 54, is added into Color rather than reported
            // separately.
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.54", printerDevice);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);

            // Total scanned
            counter = new(CounterType.AllScanned);

            // These are the same three OIDs read for the network scan counter above. Both counters
            // therefore report matching figures unless the device changes between the reads. For
            // example, mono 40 plus colour 10 and 5 gives 55.
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.54", printerDevice);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Delegates straight to the base, so removing this override would not change behaviour.
        /// </summary>
        public override void LoadSuppliesList() => base.LoadSuppliesList();

    }
}
