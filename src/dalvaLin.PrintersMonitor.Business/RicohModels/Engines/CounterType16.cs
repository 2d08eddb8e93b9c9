/*
 * Reads a device's counters over SNMP into Used, Prints, LargeDuplex and Duplex counters and hands
 * each to Statistic.AddCounter in that order; supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{
    public class CounterType16 : RicohStatistics
    {
        public CounterType16(PrinterDevice printerDevice)
        {
            // Each SNMP read targets this device, and the log line dereferences it, so a null
            // argument throws here.
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 27 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Used);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", _printerDevice);
            // Mono and Color of Used are separate reads, so their sum may differ from Total.
            counter.Color = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", _printerDevice);
            Statistic.AddCounter(_printerDevice, counter);

            var prints = new Counter(CounterType.Prints);
            prints.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", _printerDevice);
            prints.Mono = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", _printerDevice);
            // Derived remainder: Total 800 and Mono 600 give Color 200, and a Mono above Total
            // would give a negative value.
            prints.Color = prints.Total - prints.Mono;
            Statistic.AddCounter(_printerDevice, prints);

            // LargeDuplex and Duplex come from adjacent OIDs and carry only Total.
            var Largeduplex = new Counter(CounterType.LargeDuplex);
            Largeduplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", _printerDevice);
            Statistic.AddCounter(_printerDevice, Largeduplex);

            var duplex = new Counter(CounterType.Duplex);
            duplex.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", _printerDevice);
            Statistic.AddCounter(_printerDevice, duplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
