/*
 * Reads counters without a colour split over SNMP. Used, Prints, Copies, Scanner, Duplex and
 * LargeDuplex are built in that order, each from one read, and each is handed to
 * Statistic.AddCounter; supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType18 : RicohStatistics
    {
        public CounterType18(PrinterDevice printerDevice)
        {
            // Each read targets this device, and the log line dereferences it, so a null argument
            // throws here.
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 29 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Used);
            // One SNMP result is assigned to both Mono and Total, so usage is reported as all mono
            // and Color is never set; the same pattern repeats for every counter below.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            var prints = new Counter(CounterType.Prints);
            prints.Total = prints.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", _printerDevice);
            Statistic.AddCounter(_printerDevice, prints);

            var copies = new Counter(CounterType.Copies);
            copies.Total = copies.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.4.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, copies);

            var scan = new Counter(CounterType.Scanner);
            scan.Total = scan.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.3.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, scan);

            var duplex = new Counter(CounterType.Duplex);
            // Duplex and LargeDuplex come from adjacent OIDs, each from a single read.
            duplex.Total = duplex.Mono =  SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.11", _printerDevice);
            Statistic.AddCounter(_printerDevice, duplex);

            var largeduplex = new Counter(CounterType.LargeDuplex);
            largeduplex.Total = largeduplex.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", _printerDevice);
            Statistic.AddCounter(_printerDevice, largeduplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
