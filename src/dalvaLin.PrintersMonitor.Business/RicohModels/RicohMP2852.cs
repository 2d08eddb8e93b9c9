/*
 * Reports one model's page counters from fixed SNMP identifiers, and takes capability flags,
 * firmware and supplies from the shared Ricoh statistics. The constructor stores the device that
 * every read goes to, so it must run before LoadCountersList. LoadCountersList then hands eight
 * counters to Statistic in a fixed order, starting with the general total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP2852 : RicohStatistics
    {

        public RicohMP2852(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads fixed counter identifiers. Each single-valued counter assigns one reading to both
        /// Mono and Total.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new(CounterType.Total);
            // OidGeneral comes from the base class. Because the same reading also fills Mono, the
            // general total reports all of its pages as mono, and no Color value is set here.
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Each later block assigns a new Counter to this variable before filling it, so the
            // object already passed to AddCounter is not changed afterwards.
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.MonoPrints);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.CopyMono);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScanSent);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxSent);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalPrinted);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The duplex counter reads identifier .28, and the colour counter below reads .29 and
            // .30.
            counter = new Counter(CounterType.TotalDuplexPrints);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Color and Mono are separate readings, and Total is their sum. Example: 250 + 1750
            // gives 2000.
            counter = new Counter(CounterType.ColorPrints)
            {
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.29", printerDevice)
            };

            // Mono is read after the object initializer, so Color and Mono come from two separate
            // requests taken at different moments.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.30", printerDevice);

            // The sum must come after both reads. If either read were moved below this line, Total
            // would not include it.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Adds nothing to the base supply reading.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

    }
}
