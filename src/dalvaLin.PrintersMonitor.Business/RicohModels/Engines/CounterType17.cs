/*
 * Reads counters that have no colour split over SNMP. Used, Copies, Prints, Scanner and
 * LargeDuplex are built in that order, each from a single read, and each is handed to
 * Statistic.AddCounter; supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType17 : RicohStatistics
    {
        public CounterType17(PrinterDevice printerDevice)
        {
            // Each read targets this device, and the log line dereferences it, so a null argument
            // throws here.
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 28 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Used);
            // The chained assignment stores one SNMP result in both Mono and Total. As a result
            // every counter in this method reports all usage as mono, and Color is never assigned.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            var copies = new Counter(CounterType.Copies);
            copies.Total = copies.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", _printerDevice);
            Statistic.AddCounter(_printerDevice, copies);

            var prints = new Counter(CounterType.Prints);
            prints.Total = prints.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.2.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, prints);

            var scan = new Counter(CounterType.Scanner);
            scan.Total = scan.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.3.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, scan);

            var largeduplex = new Counter(CounterType.LargeDuplex);
            largeduplex.Total = largeduplex.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", _printerDevice);
            Statistic.AddCounter(_printerDevice, largeduplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
