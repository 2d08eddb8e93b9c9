/*
 * Reads one device's usage counters over SNMP and registers each one as a typed counter. The
 * constructor stores the device that every later read targets. LoadCountersList then builds Used,
 * Prints, Copies, Scanner, Duplex and LargeDuplex counters in that order and hands each to
 * Statistic.AddCounter. Supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType14 : RicohStatistics
    {
        public CounterType14(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            // The interpolation dereferences the device, so a null argument throws here, before
            // any SNMP read.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 25 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Used);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.1.14", _printerDevice);
            // Color is derived rather than read: Total 1000 and Mono 700 give Color 300. Nothing
            // clamps the result, so a Mono above Total yields a negative Color.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            var prints = new Counter(CounterType.Prints);
            prints.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", _printerDevice);
            prints.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", _printerDevice);
            // Prints and Copies follow the same subtraction as Used, each from its own pair of
            // OIDs.
            prints.Color = prints.Total - prints.Mono;
            Statistic.AddCounter(_printerDevice, prints);

            var copies = new Counter(CounterType.Copies);
            copies.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.4.0", _printerDevice);
            copies.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", _printerDevice);
            copies.Color = copies.Total - copies.Mono;
            Statistic.AddCounter(_printerDevice, copies);

            var scan = new Counter(CounterType.Scanner);
            scan.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.3.0", _printerDevice);
            // Scanner, Duplex and LargeDuplex get only Total; Mono and Color are not assigned in
            // this method.
            Statistic.AddCounter(_printerDevice, scan);

            var duplex = new Counter(CounterType.Duplex);
            duplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.37", _printerDevice);
            Statistic.AddCounter(_printerDevice, duplex);

            var Largeduplex = new Counter(CounterType.LargeDuplex);
            Largeduplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.38", _printerDevice);
            Statistic.AddCounter(_printerDevice, Largeduplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
