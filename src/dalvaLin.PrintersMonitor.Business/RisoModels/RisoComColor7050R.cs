/*
 * Reads Riso counters over SNMP for one model, registers four of them with Statistic, then
 * overwrites a field on every loaded supply. Apart from the machine total, no counter's Total is
 * read from the device. Each is the sum of its Mono and Color, and those are themselves sums of
 * several table entries.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Engines;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Helpers;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    public class RisoComColor7050R: RisoStatistics
    {
        public RisoComColor7050R(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.CounterMachineTotal);
            // Only Total is set for the machine counter; Mono and Color are not filled.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterCopiesTotalMechanical);
            // Entries ending in .2 feed Mono and those ending in .1 feed Color. For example, mono
            // parts 100 and 20 with colour parts 50 and 5 give Mono 120, Color 55 and Total 175.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.4.1.2.2", this.PrinterDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.4.1.3.2", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.4.1.2.1", this.PrinterDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.4.1.3.1", this.PrinterDevice);
            // Total is computed after both sums, so for this counter it always equals Mono +
            // Color.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterCopiesTotalAll);
            // The same sum-then-total rule applies over a different table: three entries for Mono
            // and two for Color. The print counter below uses three of each.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.9", this.PrinterDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.14", this.PrinterDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.21", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.7", this.PrinterDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.2", this.PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.CounterPrintsTotalAll);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.8", this.PrinterDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.13", this.PrinterDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.10", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.1", this.PrinterDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.3", this.PrinterDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.6", this.PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in this.PrinterDevice.SuppliesList)
            {
                supply.MaxCapacity = -2;
            }
        }
    }
}
