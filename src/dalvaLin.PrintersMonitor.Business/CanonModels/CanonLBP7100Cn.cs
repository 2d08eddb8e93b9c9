/*
 * Handles a color duplex printer without copy, fax or scan. It sets fixed flags, reads firmware in
 * one SNMP request with an empty-string fallback, and loads counters through CanonLBPNewEngine.
 * Supplies and serial number are left to the CanonStatistics base.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP7100Cn : CanonStatistics
    {

        public CanonLBP7100Cn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each flag setter writes a constant onto the stored device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }
        public override string GetFirmwareVersion()
        {
            try
            {
                // Any exception returns an empty string.
                return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Counters come from CanonLBPNewEngine; the base counter load is not called.
            var canonCounters = new CanonLBPNewEngine(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
