/*
 * Reads the counters of a Sharp MX C382SC over SNMP. Unlike the C250 and C301, it does not use
 * OidGeneral for GeneralPage. Several totals here are computed as Mono plus Color rather than read
 * from a total column. Each of the six counters is built from the device stored by the constructor
 * and passed to Statistic.AddCounter in turn.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.SnmpHelpers;



namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{
    /// <summary>
    /// Sharp MX C382SC
    /// </summary>
    public class MXC382SC : SharpStatistics
    {
        public MXC382SC(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds GeneralPage, Total, Printed, DuplexSheets, TotalScanned and Copied, in that order.
        /// </summary>
        public override void LoadCountersList()
        {



            Counter counterMono = new Counter(CounterType.GeneralPage);
            // GeneralPage comes from the 5.4 table (.61 and .63), and its Total is their sum: 700
            // + 300 gives 1000.
            counterMono.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.61", printerDevice);
            counterMono.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.63", printerDevice);
            counterMono.Total = counterMono.Mono + counterMono.Color;
            Statistic.AddCounter(printerDevice, counterMono);


            Counter counterTotal = new Counter(CounterType.Total);
            // Total reads only the .61 and .63 columns of the renderings table, and .60 is not
            // queried. Total is the sum of the two readings.
            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice);
            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice);
            counterTotal.Total = counterTotal.Mono + counterTotal.Color;
            Statistic.AddCounter(printerDevice, counterTotal);

            Counter counterPrinted = new Counter(CounterType.Printed);
            counterPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice);
            // Printed Color takes only the full color column (.63) here, and Total is again Mono
            // plus Color.
            counterPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice);

            counterPrinted.Total = counterPrinted.Mono + counterPrinted.Color;
            Statistic.AddCounter(printerDevice, counterPrinted);

            Counter counterDuplex = new Counter(CounterType.DuplexSheets);
            // Suffix .75 of the renderings table feeds the duplex sheet count.
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
            Statistic.AddCounter(printerDevice, counterDuplex);


            Counter counterScanner = new Counter(CounterType.TotalScanned);
            // Scans use the 5.5 table with no total column read, so 400 mono plus 50 color gives
            // Total 450.
            counterScanner.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", printerDevice);
            counterScanner.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", printerDevice);
            counterScanner.Total = counterScanner.Mono + counterScanner.Color;
            Statistic.AddCounter(printerDevice, counterScanner);



            Counter counterCopied = new Counter(CounterType.Copied);
            // Copies are read directly from the 10.4 table: .50 total, .51 mono, and .53 color.
            // Total is therefore not derived.
            counterCopied.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", printerDevice);
            counterCopied.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", printerDevice);
            counterCopied.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopied);
        }

    }
}
