/*
 * Reads page counters for a mono device over SNMP and records each one through
 * Statistic.AddCounter. Single-OID counters copy their value into Total and Mono by chained
 * assignment; the scan total is the exception and fills Total only. The fax total adds two OIDs.
 * The class is sealed, the constructor only stores the device and logs, and supplies come from the
 * base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public sealed class RicohMP5002 : RicohStatistics
    {
        /// <summary>
        /// No SNMP traffic happens here; the reads start when the Load methods are called.
        /// </summary>
        public RicohMP5002(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter auxCounter = new Counter(CounterType.Total);
            // OidGeneral comes from RicohStatistics; its value fills Total and then Mono.
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice); //"Print"; 
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyTotal);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice); //"Copier;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.PrintTotal);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice); //"Printer (Mono)";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.ScanTotal);
            // Only Total is filled for the scan counter; Mono and Color stay at their initial
            // values.
            auxCounter.Total = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice); //"Scanner (Mono)";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Received);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice); //"Received Mono Pages";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.CopyPrint);
            auxCounter.Mono = auxCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice); //"Document Server";
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.FaxTotal);
            // Here the fax pair sits at indexes 28 and 27 of the vendor counter table, and Total
            // is their sum, so Mono 20 and Color 5 give 25.
            auxCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice); //"Back-End Fax";
            auxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice); //"Paper Fax (Mono)";
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
