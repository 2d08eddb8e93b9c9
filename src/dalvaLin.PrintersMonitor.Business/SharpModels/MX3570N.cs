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
        public MX3570N(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // TOTAL PAGES
            Counter counter = new(CounterType.Total);
            counter.Total = GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, counter);

            // Print total
            counter = new(CounterType.Print);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", bx);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", bx);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(bx, counter);

            // Fax counter
            counter = new(CounterType.Fax);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", bx);
            Statistic.AddCounter(bx, counter);

            // Copies Counters
            counter = new(CounterType.Copy);
            // Copy colour is the sum of three sub-counters, and the total is derived afterwards.
            // For example, mono 500 plus colour 100, 20 and 5 gives a total of 625.
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", bx);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", bx);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", bx);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", bx);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(bx, counter);

            // Other print jobs
            counter = new(CounterType.Report109);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.51", bx);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.53", bx);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(bx, counter);

            // Only a total is read for scan-send. Mono and Color keep their initial values.
            counter = new(CounterType.ScanSendOnline);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.70", bx);
            Statistic.AddCounter(bx, counter);


            counter = new(CounterType.AllArchivedScanned);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", bx);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", bx);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(bx, counter);

            // Network scan counter
            counter = new(CounterType.NetworkScan2299);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", bx);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", bx);
            // The second colour value, from OID 54, is added into Color rather than reported
            // separately.
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.54", bx);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(bx, counter);

            // Total scanned
            counter = new(CounterType.AllScanned);

            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", bx);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", bx);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.54", bx);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(bx, counter);
        }

        public override void LoadSuppliesList() => base.LoadSuppliesList();

    }
}
