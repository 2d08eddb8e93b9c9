/*
 * Reads page counters for a mono device over SNMP and records each one through
 * Statistic.AddCounter. Most counters take a single vendor OID and copy it into both Total and
 * Mono with a chained assignment, leaving Color at its initial value. The two fax counters each
 * read a pair of OIDs and store their sum as Total. The constructor only stores the device and
 * logs, so no SNMP traffic happens until LoadCountersList runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP301 : RicohStatistics
    {
        /// <summary>
        /// Stores the device for the later SNMP reads and logs which device is being read; it does
        /// not contact the device.
        /// </summary>
        public RicohMP301(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            Counter auxCounter = new Counter(CounterType.Total);
            // The chained assignment runs right to left: the SNMP value goes into Total, and the
            // same value is then assigned to Mono.
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice); //"Print"; 
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyTotal);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice); //"Copier;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.PrintTotal);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice); //"Printer (Mono)";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.ScanTotal);
            auxCounter.Total = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice); //"Scanner (Mono)";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Transmitted);
            // Only Total is filled for the transmitted counter, so Mono and Color stay at their
            // initial values.
            auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.25", printerDevice); //"Transmitted TX Pages";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Received);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice); //"Received Mono Pages";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyPrint);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice); //"Document Server";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.FaxTotal);
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice); //"Back-End Fax";
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.26", printerDevice); //"Paper Fax (Mono)";
            // Total is computed, not read: Mono 40 and Color 10 give 50.
            auxCounter.Total= auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            // This reads the same two OIDs as the counter above, so the two fax counters differ
            // only if the device values change between the reads.
            auxCounter = new Counter(CounterType.FaxReceived);
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice); //"Back-End Fax (Mono)";
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.26", printerDevice); //"Paper Fax (Mono)";
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);
        }
    }
}
