/*
 * Makes a full-colour multifunction model without duplex known to the monitor. Copier, fax, colour
 * and scan are set on, and duplex off, as constants. Counters come from ToshibaDefaultEngine2 on
 * the same PrinterDevice, and supplies come from the base reading. The constructor only stores the
 * device and logs it.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio3040c: ToshibaStatistics
    {
        public ToshibaeStudio3040c(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Must precede the log line, which reads manufacturer, model and address from this
            // field.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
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
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            // Duplex is reported off without asking the device, unlike the counters and supplies,
            // which are read live.
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
    }
}
