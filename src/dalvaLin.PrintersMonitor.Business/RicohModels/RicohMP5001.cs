/*
 * Reads page counters for a mono device over SNMP and records each one through
 * Statistic.AddCounter. Single-OID counters put their value into Total, and usually also into Mono
 * by chained assignment. The fax total is the sum of two OIDs. The constructor only stores the
 * device and logs, and supplies come from the base class unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP5001 : RicohStatistics
    {
        public RicohMP5001(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter auxCounter = new Counter(CounterType.Total);
            // Only Total is set for the overall counter; Mono is left at its initial value, unlike
            // most single-read counters below.
            auxCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice); //"Print"; 
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyTotal);
            // The right-to-left chained assignment puts the single SNMP value into both Total and
            // Mono.
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice); //"Copier;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.PrintTotal);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice); //"Printer (Mono)";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.ScanTotal);
            // The scan total also fills Total alone.
            auxCounter.Total = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice); //"Scanner (Mono)";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Received);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice); //"Received Mono Pages";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyPrint);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice); //"Document Server";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.FaxTotal);
            // This fax pair is read from indexes 30 and 29 of the vendor counter table, and Total
            // is their sum, for example 12 + 3 = 15.
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.30", printerDevice); //"Back-End Fax";
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.29", printerDevice); //"Paper Fax (Mono)";
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
