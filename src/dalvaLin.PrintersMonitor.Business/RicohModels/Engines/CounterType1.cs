/*
 * Reads one Ricoh engine's counters over SNMP and registers each one on the device as a Counter.
 * The constructor stores the device that every later GetResponseInt32 and Statistic.AddCounter
 * call uses. LoadCountersList builds seven counters in a fixed order: total, print, fax, copy,
 * high-capacity, duplex and scan. It reuses one local variable but allocates a new Counter for
 * each. Supplies come entirely from the base class.
 */
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines
{   
    /// <summary>
    /// Mono-only engine: every counter sets Mono equal to Total, and the scan counter is the only
    /// one with a Color part.
    /// </summary>
    public class CounterType1 : RicohStatistics
    {
        public CounterType1(Monitor.Business.PrinterDevice printerDevice)
        {
            // Stored in the inherited field that LoadCountersList passes to every SNMP read and
            // every AddCounter call.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Engine: Ricoh 13 requested from printer => {printerDevice.Model} with ip => {printerDevice.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Total);
            // The chained assignment stores the same SNMP reply in Total and in Mono.
            counter.Total
                = counter.Mono
                    = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // The counter is registered before the variable is pointed at a fresh Counter, so
            // later assignments never change an instance already added.
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Total
                = counter.Mono =
                    SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.2.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Fax);
            counter.Total = counter.Mono =
                SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            
            counter = new Counter(CounterType.Copier);
            counter.Total
                = counter.Mono =
                    SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.4.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.HighCapacity);
            counter.Total =
                counter.Mono =
                   SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.DuplexOperation);
            counter.Total =
                counter.Mono =
                    SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            counter = new Counter(CounterType.ScanControl);
            // This is the only place Color is written; the six counters above leave Color unset.
            counter.Color =
                SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.26", printerDevice);
            counter.Mono =
                SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice);
            // The scan total is colour plus mono, e.g. 40 + 60 = 100.
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Adds nothing of its own, so this engine's supplies are exactly what the base loader
        /// produces.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
