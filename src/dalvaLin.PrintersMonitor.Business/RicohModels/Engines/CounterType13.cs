/*
 * Reads six counters for this engine over SNMP and adds them to the device in the order total,
 * print, copy, fax, high-capacity and duplex. The constructor stores the device that each
 * GetResponseInt32 and Statistic.AddCounter call uses. For total, print and copy, the Total and
 * Mono reads come before Color is computed, so moving those lines would derive colour from values
 * not yet read. Supplies are left to the base class.
 */
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{   
    /// <summary>
    /// Total, print and copy split into mono and a derived colour; fax, high-capacity and duplex
    /// are total only.
    /// </summary>
    public class CounterType13 : RicohStatistics
    {
        public CounterType13(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 24 requested from printer => {printerDevice.Model} with ip => {printerDevice.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.1.14", printerDevice);
            // Colour = total minus mono, e.g. 12000 - 9000 = 3000; it goes negative if mono
            // exceeds total.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            // Print colour uses the same derivation as the total, e.g. 800 total and 500 mono give
            // 300.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // Copy colour is derived the same way, e.g. 2000 total and 1500 mono give 500.
            counter = new Counter(CounterType.Copier);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // Fax, high-capacity and duplex set only Total; their Mono and Color stay unset.
            counter = new Counter(CounterType.Fax);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.HighCapacity);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.41", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.DuplexOperation);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.42", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Supplies come entirely from the base loader; this override adds nothing.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
