/*
 * Reads one device's page counters through a RicohDefaultHelper, which turns numeric counter ids
 * into values, and registers each Counter with Statistic.AddCounter. The constructor stores the
 * device, and LoadCountersList then builds nine counters in a fixed order, reusing one Counter
 * variable that is replaced before each new type. Some totals are read directly while others are
 * sums of their parts, and the Scanner counter derives Mono from Total and Color. Capability
 * flags, firmware and supplies are inherited from RicohStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>
    /// Same counter ids as RicohMP3352, except PrintTotal uses id 200 and there is no mono-device
    /// rewrite afterwards.
    /// </summary>
    public class RicohMP4000 : RicohStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that the helper and every read below use, and
        /// logs which device is being read.
        /// </summary>
        public RicohMP4000(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // One helper instance serves every GetCounter call in this method for the same device.
            RicohDefaultHelper counterHelp = new RicohDefaultHelper(printerDevice);
            Counter auxCounter = new Counter(CounterType.Total);

            // Total, Mono and Color come from three separate ids, so Mono + Color need not equal
            // Total, and nothing here checks that.
            auxCounter.Total = counterHelp.GetCounter(10);
            auxCounter.Mono = counterHelp.GetCounter(609);
            auxCounter.Color = counterHelp.GetCounter(608);
            Statistic.AddCounter(printerDevice, auxCounter);

            // As with the general counter, the three copy figures are independent reads with no
            // consistency check.
            auxCounter = new Counter(CounterType.CopyTotal);
            auxCounter.Total = counterHelp.GetCounter(400);
            auxCounter.Mono = counterHelp.GetCounter(607);
            auxCounter.Color = counterHelp.GetCounter(606);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.PrintTotal);
            // Differs from RicohMP3352, which reads id 811 for the same counter.
            auxCounter.Total = counterHelp.GetCounter(200);
            auxCounter.Mono = counterHelp.GetCounter(605);
            auxCounter.Color = counterHelp.GetCounter(604);
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.ScanTotal);
            auxCounter.Mono = counterHelp.GetCounter(300);
            auxCounter.Color = counterHelp.GetCounter(361);
            // Total is the sum of its parts, not an independent read.
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            auxCounter = new Counter(CounterType.Transmitted);
            // Single read fills both Total and Mono.
            auxCounter.Total = auxCounter.Mono = counterHelp.GetCounter(872);
            Statistic.AddCounter(printerDevice, auxCounter);

            // Received fax Total is the sum of ids 871 and 870, e.g. 12 + 3 = 15.
            auxCounter = new Counter(CounterType.FaxReceived);
            auxCounter.Mono = counterHelp.GetCounter(871);
            auxCounter.Color = counterHelp.GetCounter(870);
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            // Fax totals use ids 874 and 873; Total is their sum.
            auxCounter = new Counter(CounterType.FaxTotal);
            auxCounter.Mono = counterHelp.GetCounter(874);
            auxCounter.Color = counterHelp.GetCounter(873);
            auxCounter.Total = auxCounter.Mono + auxCounter.Color;
            Statistic.AddCounter(printerDevice, auxCounter);

            // Total and Color are read separately, so Color can exceed Total; the clamp below
            // handles that case.
            auxCounter = new Counter(CounterType.Scanner);
            auxCounter.Total = counterHelp.GetCounter(700);
            auxCounter.Color = counterHelp.GetCounter(610);
            // Mono is derived, e.g. Total 900 and Color 300 give Mono 600.
            auxCounter.Mono = auxCounter.Total - auxCounter.Color;
            // If Color exceeds Total both parts are cleared, leaving Total alone.
            if (auxCounter.Mono < 0)
            {
                auxCounter.Mono = 0;
                auxCounter.Color = 0;
            }
            // Registered only after the clamp, so a negative Mono is never stored.
            Statistic.AddCounter(printerDevice, auxCounter);

            // Only Total is set; Mono and Color keep whatever the Counter constructor gives.
            auxCounter = new Counter(CounterType.CopyPrint);
            auxCounter.Total = counterHelp.GetCounter(701);
            Statistic.AddCounter(printerDevice, auxCounter);

        }
    }
}
