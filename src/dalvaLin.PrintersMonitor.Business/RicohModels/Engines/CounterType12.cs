/*
 * Reads this engine's counters over SNMP and registers four of them on the device, in the order
 * total, print, duplex and high-capacity. Each value comes from a GetResponseInt32 call against
 * the device stored by the constructor. No fax, copy or scan counter is produced, and supplies
 * come from the base class unchanged.
 */
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{   
    /// <summary>
    /// Here, unlike the sibling engines, the total's mono and colour both come straight from SNMP,
    /// so Total need not equal Mono + Color.
    /// </summary>
    public class CounterType12 : RicohStatistics
    {
        public CounterType12(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 23 requested from printer => {printerDevice.Model} with ip => {printerDevice.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            // OidGeneral is the inherited general-counter OID that each sibling engine here also
            // uses for the total.
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", printerDevice);
            counter.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            counter.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", printerDevice);
            // Print colour is derived: total 5000 and mono 3200 give 1800.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // Duplex and high-capacity set only Total; their Mono and Color are left unset.
            counter = new Counter(CounterType.DuplexOperation);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.HighCapacity);
            counter.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Delegates to the base supply loader without adding any engine-specific supplies.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
