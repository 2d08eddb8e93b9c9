/*
 * Reads six counters from the Ricoh counter table over SNMP for one model and registers each with
 * Statistic. The first three are read as total/mono pairs, and each gets Color as the difference.
 * The last three carry only a Total. Supplies are loaded by the base class unchanged.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
    using FensaTra.SDK.Setup;

    public class Ricoh2030 : RicohStatistics
    {
        public Ricoh2030(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.CounterMachineTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.14", this.PrinterDevice);
            // Color is derived rather than read; for example, Total 10000 and Mono 7500 give Color
            // 2500. The same rule is repeated for the copies and monochrome-print counters below.
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterCopiesTotal);
            // General reads table entry .3 as the copies Total, whereas here it is the copies
            // Mono, so the same entry feeds different fields depending on the model class.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", this.PrinterDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterPrintmonochrome);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", this.PrinterDevice);
            counter.Color = counter.Total - counter.Mono;
            Statistic.AddCounter(this.PrinterDevice, counter);

            // From here on only Total is set, so Mono and Color are not filled for the remaining
            // three counters.
            counter = new Counter(CounterType.CounterPrintsTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            //Staples
            counter = new Counter(CounterType.CounterPrintsNumberofstaplesused);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.44", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            //Counter paper Five or more
            counter = new Counter(CounterType.CounterPrintsTotalColorMono);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.43", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
