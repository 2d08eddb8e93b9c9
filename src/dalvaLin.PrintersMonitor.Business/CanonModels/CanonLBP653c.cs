/*
 * Overrides just two base steps for this model: firmware comes from a single SNMP read and
 * counters come from CanonLBPEngine. Capability flags and supplies stay with CanonStatistics.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP653c : CanonStatistics
    {

        public CanonLBP653c(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch, so a failed read throws to the caller.
            return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // The engine fills the counters and the base counter load is skipped.
            var canonCounters = new CanonLBPEngine(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
