/*
 * Makes a monochrome multifunction model without duplex known to the monitor. Copier, fax and scan
 * are set on, and colour and duplex off, as constants. Counters are delegated to
 * ToshibaDefaultEngine2 on the same PrinterDevice. Without a LoadSuppliesList override,
 * ToshibaStatistics reads the supplies.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio306lp: ToshibaStatistics
    {
        public ToshibaeStudio306lp(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Set before logging, since the log interpolation dereferences the stored device.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            // Colour is reported off as a fixed value, not detected from the device.
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
    }
}
