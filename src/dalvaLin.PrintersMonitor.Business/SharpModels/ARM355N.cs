/*
 * Reads a fixed set of page counters from one Sharp device over SNMP and registers each through
 * Statistic.AddCounter, while supply reading is left to the SharpStatistics base class. Each
 * counter is a separate SNMP request against printerDevice, which the constructor must set before
 * LoadCountersList runs.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class ARM355N : SharpStatistics
    {
        /// <summary>
        /// Stores the device before anything else because every later read addresses it through printerDevice.
        /// </summary>
        public ARM355N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Builds five counters in a fixed order. Only the first reads the inherited OidGeneral;
        /// the rest use model-specific OIDs, so each value costs one round trip to the device.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter cTotal = new(CounterType.TOTAL);
            cTotal.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, cTotal);

            Counter cMonoA3 = new(CounterType.MONO_A3);
            // The chained assignment stores one reading in both Total and Mono, so a reply of 1200
            // gives Total = Mono = 1200.
            cMonoA3.Total = cMonoA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);
            Statistic.AddCounter(printerDevice, cMonoA3);

            Counter cMonoA4 = new(CounterType.MONO_A4);
            cMonoA4.Total = cMonoA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
            Statistic.AddCounter(printerDevice, cMonoA4);

            Counter cColorA3 = new(CounterType.COLOR_A3);
            cColorA3.Total = cColorA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.60", printerDevice);
            Statistic.AddCounter(printerDevice, cColorA3);

            Counter cMonoA3Duplex = new(CounterType.MONO_A3_DUPLEX);
            cMonoA3Duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50", printerDevice);
            Statistic.AddCounter(printerDevice, cMonoA3Duplex);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
