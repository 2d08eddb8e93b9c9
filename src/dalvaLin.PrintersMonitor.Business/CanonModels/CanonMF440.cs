/*
 * Handles a mono multifunction model with copy, fax, scan and duplex set to true and color set to
 * false. Firmware is a single SNMP read without a fallback, and counters come from CanonLBPEngine.
 * Supplies and serial number stay with the base.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonMF440 : CanonStatistics
    {
        public CanonMF440(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch, so a failed read throws to the caller.
            return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override void LoadCountersList()
        {
            // The base counter load is not called; the engine fills the counters on the same
            // device.
            var canonCounters = new CanonModels.Engines.CanonLBPEngine(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
