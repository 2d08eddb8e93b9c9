/*
 * Reads the Ricoh counter table over SNMP for one device model and registers a machine total plus
 * five detail counters with Statistic. The machine total's Mono is built up as a running sum while
 * the detail counters are read. Its Color is derived from that sum afterwards, so the detail reads
 * must stay before that derivation. Supplies come from the base class unchanged.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
    using FensaTra.SDK.Setup;

    public class GelSprinterGX3050 : RicohStatistics
    {
        public GelSprinterGX3050(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.CounterMachineTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            //Copy:Type C Mono
            var detailCounter = new Counter(CounterType.CounterPrintmonochrome);
            detailCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", this.PrinterDevice);
            // The chained assignment stores the reading in the detail counter's Mono and adds the
            // same value to the machine total's Mono. The detail Color is then Total minus Mono;
            // for example, 1000 and 700 give 300.
            counter.Mono += detailCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.PrinterDevice);
            detailCounter.Color = detailCounter.Total - detailCounter.Mono;
            Statistic.AddCounter(this.PrinterDevice, detailCounter);

            //Copy:Type D
            detailCounter = new Counter(CounterType.CounterCopiesTotal);
            detailCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", this.PrinterDevice);
            counter.Mono += detailCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", this.PrinterDevice);
            detailCounter.Color = detailCounter.Total - detailCounter.Mono;
            Statistic.AddCounter(this.PrinterDevice, detailCounter);

            //Counter Print Total
            detailCounter = new Counter(CounterType.CounterPrintsTotal);
            // Here the reading becomes this counter's Total, and that whole value, not a mono
            // split, is added to the machine total's Mono.
            counter.Mono += detailCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, detailCounter);
            // Color is derived only when some mono reading was non-zero. For example, a total of
            // 5000 with mono parts 700, 200 and 1500 gives Color 2600. If all three mono reads are
            // zero, Color is not set here.
            if (counter.Mono > 0)
                counter.Color = counter.Total - counter.Mono;

            //Counter Large Paper Five or more
            detailCounter = new Counter(CounterType.CounterLargeprintspages);
            detailCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, detailCounter);

            //Counter Large Paper Three to Four
            detailCounter = new Counter(CounterType.CounterLarge3a4paper);
            detailCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, detailCounter);

            //Counter Large Paper Two
            detailCounter = new Counter(CounterType.CounterLarge2paper);
            detailCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, detailCounter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
