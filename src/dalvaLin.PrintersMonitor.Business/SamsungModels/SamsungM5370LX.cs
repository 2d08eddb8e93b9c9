/*
 * Replaces the base class's counter loading for this model with six counters, each read straight
 * from SNMP and added through Statistic.AddCounter. Several counters are sums of vendor table
 * entries, and some entries feed more than one counter. The black total counts entry .13, which
 * the duplex counter also counts. Entry .14 is counted in both the A4/Letter and duplex counters.
 * The constructor only stores and logs the device.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM5370LX : SamsungStatistics
    {
        public SamsungM5370LX(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //Copies
            var copies = new Counter(CounterType.Copies);
            // Copies read the inherited OidGeneral rather than a vendor table entry.
            copies.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, copies);

            //EI Mono
            var ei = new Counter(CounterType.EquivalentImpressionsMono);
            // The chained assignment gives Total and Mono the same single read.
            ei.Total = ei.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.34", printerDevice);
            Statistic.AddCounter(printerDevice, ei);

            //Total
            var total = new Counter(CounterType.Black);
            // The black total is the sum of entries .9, .13 and .17. For example, 100, 20 and 5
            // give 125, which is then copied into Mono.
            total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.9", printerDevice);
            total.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.13", printerDevice);
            total.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.17", printerDevice);
            total.Mono = total.Total;
            Statistic.AddCounter(printerDevice, total);

            //A4/Letter
            var a4 = new Counter(CounterType.Black4x5);
            // A4/Letter sums entries .10 and .14 and mirrors the result into Mono.
            a4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.10", printerDevice);
            a4.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.14", printerDevice);
            a4.Mono = a4.Total;
            Statistic.AddCounter(printerDevice, a4);

            //Scan
            var scan = new Counter(CounterType.Scans);
            // The scan count uses one read, stored in both Total and Mono.
            scan.Total = scan.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.12", printerDevice);
            Statistic.AddCounter(printerDevice, scan);

            //2Way
            var blackDuplexCounter = new Counter(CounterType.BlackDuplex);
            // The duplex count sums entries .13 and .14, the same values already counted in the
            // black total and the A4/Letter counter.
            blackDuplexCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.13", printerDevice);
            blackDuplexCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.14", printerDevice);
            blackDuplexCounter.Mono = blackDuplexCounter.Total;
            Statistic.AddCounter(printerDevice, blackDuplexCounter);
        }
    }
}
