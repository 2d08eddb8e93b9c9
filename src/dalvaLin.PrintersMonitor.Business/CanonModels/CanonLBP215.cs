/*
 * Adds only three things to the CanonStatistics defaults for this model: a duplex flag, a labelled
 * firmware string, and counters from CanonDefaultEngine2.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP215 : CanonStatistics
    {

        public CanonLBP215(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Prefixes the SNMP firmware value with a "Main Controller" label and the ¬ separator.
            // CanonLBP7210C uses the same separator between its two firmware parts. The read has
            // no fallback, so a failure throws.
            return "Main Controller¬" + GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void LoadSuppliesList()
        {
            // Only calls the base, so supplies behave as if this method were not overridden.
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            var canonCounters = new CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
