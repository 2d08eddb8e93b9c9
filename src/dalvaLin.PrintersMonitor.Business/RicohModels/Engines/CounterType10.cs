/*
 * Reads one Ricoh engine's page counters over SNMP and registers them on the device.
 * LoadCountersList does one SNMP read per value against printerDevice, builds a Counter for each
 * category and hands each to Statistic.AddCounter in a fixed order: Total, Print, Copier,
 * HighCapacity, DuplexOperation. Supplies are left entirely to the RicohStatistics base.
 */
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{   
    public class CounterType10 : RicohStatistics
    {
        public CounterType10(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 22 requested from printer => {printerDevice.Model} with ip => {printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Colour is never read here; it is whatever remains after mono is taken from the total.
        /// For example, Total 1000 and Mono 700 give Color 300. Only the first three categories get
        /// this mono and colour split.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.1.12", printerDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", printerDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copier);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // High-capacity and duplex counters set only Total, so Mono and Color keep whatever
            // value the Counter constructor gives them.
            counter = new Counter(CounterType.HighCapacity);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.35", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DuplexOperation);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.36", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
