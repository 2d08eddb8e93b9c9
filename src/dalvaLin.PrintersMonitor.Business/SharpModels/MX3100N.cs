/*
 * Reads Sharp usage counters over SNMP for one device and adds them to its statistics in a fixed
 * order: total, print, copy, fax, archived scan and scan. Most values come from the vendor
 * enterprise subtree and are read with GetResponseInt32. Some totals are read directly and others
 * are computed from mono and colour parts. The scan counter falls back to a second OID set when
 * the first one reports no total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX3100N : SharpStatistics
    {
        public MX3100N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // TOTAL PAGES
            Counter counter = new(CounterType.Total);
            // The overall total comes from the shared OidGeneral value, and nothing here checks it
            // against the other counters.
            counter.Total = GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Print total
            counter = new(CounterType.Print);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice);
            // The print total is computed, not read: mono 1200 and colour 300 give a total of
            // 1500.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Copy counter
            counter = new(CounterType.Copy);
            // Unlike print, the copy total is read directly. Colour is built with += from three
            // readings, so it adds onto whatever a new counter starts with.
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", printerDevice);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", printerDevice);
            counter.Color += GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Fax counter
            counter = new(CounterType.Fax);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Uses the same mono plus colour sum as the print counter.
            counter = new(CounterType.AllArchivedScanned);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Scan counter
            counter = new(CounterType.Scan);
            counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", printerDevice);
            counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", printerDevice);
            counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", printerDevice);
            // A zero or negative total from the first set replaces all three fields with the
            // second set. Any mono or colour values already read are discarded even if they are
            // nonzero.
            if (counter.Total <= 0)
            {
                counter.Total = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", printerDevice);
                counter.Mono = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", printerDevice);
                counter.Color = GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", printerDevice);
            }

            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
