/*
 * Reads Riso counters, firmware and supplies over SNMP for one model. Counters come in two shapes:
 * total-only readings (machine total, mechanical copies, staples, large pages) and colour/mono
 * pairs whose Total is their sum. Firmware is assembled from three separate reads. Every supply
 * loaded by the base class then has its MaxCapacity overwritten.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels
{
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Counters;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Engines;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RisoModels.Helpers;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    public class RisoComColor7150R : RisoStatistics
    {
        public RisoComColor7150R(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            var firmwareVersion1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.24807.1.2.2.2.2.1.3.1", this.PrinterDevice);
            var firmwareVersion2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.24807.1.2.2.2.2.1.3.11", this.PrinterDevice);
            var firmwareVersion3 = SnmpHelper.GetResponse(".1.3.6.1.4.1.24807.1.2.2.2.2.1.3.12", this.PrinterDevice);
            // The three strings are joined in fixed order with '¬' as separator, so "A", "B" and
            // "C" give "A¬B¬C". A null response is interpolated as empty text, which leaves
            // adjacent separators.
            return $"{firmwareVersion1}¬{firmwareVersion2}¬{firmwareVersion3}";
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // This runs after the base call, so -2 overrides whatever MaxCapacity that call left
            // on each supply.
            foreach (Supply supply in this.PrinterDevice.SuppliesList)
            {
                supply.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            // Counter 20
            Counter counter20 = new Counter(CounterType.CounterMachineTotal);
            counter20.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter20);

            // Counter 1000
            Counter counter1000 = new Counter(CounterType.CounterCopiesTotalMechanical);
            // Unlike the 7050R, this mechanical counter is one direct reading rather than a sum of
            // per-colour entries.
            counter1000.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.1.0", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter1000);

            // Counter 6
            Counter counter6 = new Counter(CounterType.CounterCopiesTotalColorMono)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.9", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.2", this.PrinterDevice)
            };
            // Total is computed after the initializer has set both parts; for example, Mono 800
            // and Color 200 give 1000. The print counter below follows the same rule with entries
            // .8 and .1.
            counter6.Total = counter6.Mono + counter6.Color;
            Statistic.AddCounter(this.PrinterDevice, counter6);

            // Counter 5
            Counter counter5 = new Counter(CounterType.CounterPrintsTotalColorMono)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.8", this.PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.1", this.PrinterDevice)
            };
            counter5.Total = counter5.Mono + counter5.Color;
            Statistic.AddCounter(this.PrinterDevice, counter5);

            // Counter 2419
            Counter counter2419 = new Counter(CounterType.CounterCumulatedStaples);
            // Staples and large pages come from entries .16 and .15 of the same table, and each
            // carries only a Total.
            counter2419.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.16", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter2419);

            // Counter 2420
            Counter counter2420 = new Counter(CounterType.CounterCumulatedLargePages) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.24807.1.2.2.3.2.1.2.15", this.PrinterDevice) };
            Statistic.AddCounter(this.PrinterDevice, counter2420);
        }

    }
}
