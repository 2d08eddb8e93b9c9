/*
 * Declares a mono model that copies, faxes, scans and prints duplex. It reads firmware with one
 * SNMP request and takes counters from CanonDefaultEngine2. Supplies and serial number come from
 * the CanonStatistics base.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonMF520 : CanonStatistics
    {
        public CanonMF520(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Any exception from the read propagates, because there is no empty-string fallback
            // here.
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
            // Only the engine loads counters; base.LoadCountersList is not called.
            var canonCounters = new CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
