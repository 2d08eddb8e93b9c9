/*
 * Overrides only counters, duplex and scan for this model. Counters come from CanonDefaultEngine2
 * and both flags are set to true. Firmware, serial number, supplies and the other flags stay with
 * the CanonStatistics base.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniRADVC5550 : CanonStatistics
    {

        public CanoniRADVC5550(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // base.LoadCountersList is not called; the engine fills counters on the same device.
            var canonCounters = new CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }
    }
}
