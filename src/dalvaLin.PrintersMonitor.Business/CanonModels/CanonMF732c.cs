/*
 * Declares a color multifunction model with copy, fax, scan and duplex. It reads firmware with a
 * single SNMP request and loads counters through CanonLBPEngine, leaving supplies and serial
 * number to the base.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonMF732c : CanonStatistics
    {

        public CanonMF732c(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
            this.printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            // There is no exception handling, so a failed read reaches the caller.
            return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // The engine alone builds the counters; the base counter load is skipped.
            var canonCounters = new CanonLBPEngine(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
