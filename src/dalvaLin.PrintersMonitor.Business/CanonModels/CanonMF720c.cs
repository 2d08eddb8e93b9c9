/*
 * Handles a color multifunction model with all five flags set to true. Counters try
 * CanonDefaultEngine2 first and fall back to CanonLBPEngine when that gives only a Total counter.
 * Firmware is one SNMP read with no fallback.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonMF720c : CanonStatistics
    {

        public CanonMF720c(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // A failed read throws to the caller.
            return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            var canonCounters = new CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
            // After the first engine has run, this check reads printerDevice.CountersList. A
            // result of exactly one entry whose Type is Total counts as incomplete. The list is
            // cleared first so that this Total is not kept next to the second engine's counters.
            // With zero entries, or with two or more, the first result stands.
            if (this.printerDevice.CountersList.Count.Equals(1) && this.printerDevice.CountersList.ElementAt(0).Type == CounterType.Total)
            {
                this.printerDevice.CountersList.Clear();
                var canonCounters2 = new CanonLBPEngine(this.printerDevice);
                canonCounters2.LoadCountersList();
            }
        }
        public override void LoadSuppliesList()
        {
            // Passes through, so supplies are exactly what the base loads.
            base.LoadSuppliesList();
        }
    }
}
