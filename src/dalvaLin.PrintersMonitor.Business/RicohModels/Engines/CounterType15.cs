/*
 * Reads a device's counters over SNMP into Used, Prints and LargeDuplex counters and hands each to
 * Statistic.AddCounter in that order; supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType15 : RicohStatistics
    {
        public CounterType15(PrinterDevice printerDevice)
        {
            // Each SNMP read below targets this device, and the log line dereferences it, so a
            // null argument throws here.
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 26 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Used);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", _printerDevice);
            // Both parts of Used come straight from the device, so unlike Prints they are not
            // forced to add up to Total.
            counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            var prints = new Counter(CounterType.Prints);
            prints.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", _printerDevice);
            prints.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", _printerDevice);
            // Color is the remainder: Total 500 and Mono 320 give Color 180.
            prints.Color = prints.Total - prints.Mono;
            Statistic.AddCounter(_printerDevice, prints);

            var Largeduplex = new Counter(CounterType.LargeDuplex);
            // LargeDuplex carries only Total.
            Largeduplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", _printerDevice);
            Statistic.AddCounter(_printerDevice, Largeduplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
