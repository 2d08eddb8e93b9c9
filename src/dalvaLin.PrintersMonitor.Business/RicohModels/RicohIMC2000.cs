/*
 * Sets every capability flag of this model to true and replaces counter loading with two engines
 * plus three extra counters read through RicohDefaultHelper codes. RicohDefaultEngine runs first
 * and RicohA3FullColor second, each against the same device, and the toner, drum and waste
 * counters are registered after them. The firmware string appends one SNMP reading to the base
 * version, and supplies come straight from the base class.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIMC2000 : RicohStatistics
    {
        public RicohIMC2000(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // No try/catch: an exception from the base call or the query reaches the caller.
            return base.GetFirmwareVersion() + "¬"
            + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // Only calls the base, so supplies behave as if this were not overridden.
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // The base LoadCountersList is not called; the two engines produce the standard
            // counters, in this order, before the extra ones below.
            new RicohDefaultEngine(this.PrinterDevice).LoadCountersList();
            new RicohA3FullColor(this.PrinterDevice).LoadCountersList();

            var ricohDefaultHelper = new RicohDefaultHelper(this.PrinterDevice);
            Counter counter;

            // Toner
            counter = new Counter(CounterType.TonerMonoBlack);
            counter.Total = ricohDefaultHelper.GetCounter(854);
            // Color is copied from Total and Mono is never assigned; the drum and waste counters
            // below follow the same pattern.
            counter.Color = counter.Total;
            Statistic.AddCounter(this.PrinterDevice, counter);
            // Drum
            counter = new Counter(CounterType.DrumColor);
            counter.Total = ricohDefaultHelper.GetCounter(855);
            counter.Color = counter.Total;
            Statistic.AddCounter(this.PrinterDevice, counter);
            // Waste Bag
            counter = new Counter(CounterType.WasteBagColor);
            counter.Total = ricohDefaultHelper.GetCounter(856);
            counter.Color = counter.Total;
            Statistic.AddCounter(this.PrinterDevice, counter);
        }
    }
}
