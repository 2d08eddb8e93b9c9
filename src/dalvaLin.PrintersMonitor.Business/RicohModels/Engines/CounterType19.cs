/*
 * Reads a device's counters over SNMP into Used, Prints, Copies, Scanner, Duplex and LargeDuplex
 * counters and hands each to Statistic.AddCounter in that order; supplies come unchanged from the
 * base class. Colour parts are mostly derived by subtraction rather than read directly.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType19 : RicohStatistics
    {
        public CounterType19(PrinterDevice printerDevice)
        {
            // Each read targets this device, and the log line dereferences it, so a null argument
            // throws here.
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 30 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Used);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.1.14", _printerDevice);
            // Color is the remainder: Total 1000 and Mono 700 give Color 300, with no clamping if
            // Mono exceeds Total.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            var prints = new Counter(CounterType.Prints);
            prints.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", _printerDevice);
            prints.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", _printerDevice);
            // Prints and Copies use the same subtraction, each from its own pair of OIDs.
            prints.Color = prints.Total - prints.Mono;
            Statistic.AddCounter(_printerDevice, prints);

            var copies = new Counter(CounterType.Copies);
            copies.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.4.0", _printerDevice);
            copies.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", _printerDevice);
            copies.Color = copies.Total - copies.Mono;
            Statistic.AddCounter(_printerDevice, copies);

            var scan = new Counter(CounterType.Scanner);
            // Scanner and LargeDuplex carry only Total.
            scan.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.3.0", _printerDevice);
            Statistic.AddCounter(_printerDevice, scan);

            var duplex = new Counter(CounterType.Duplex);
            duplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.43", _printerDevice);
            duplex.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", _printerDevice);
            // Duplex reverses the pattern, reading Color and deriving Mono: Total 200 and Color 50
            // give Mono 150.
            duplex.Mono = duplex.Total - duplex.Color;
            Statistic.AddCounter(_printerDevice, duplex);

            var largeduplex = new Counter(CounterType.LargeDuplex);
            largeduplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.44", _printerDevice);
            Statistic.AddCounter(_printerDevice, largeduplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
