/*
 * Makes a monochrome multifunction model known to the monitor, bound to one PrinterDevice. Copier,
 * fax, scan and duplex are set on, and colour is set off. These are constants, not queried.
 * Counters are delegated to ToshibaDefaultEngine2 on the same device, and supplies are left to the
 * base reading.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio256: ToshibaStatistics
    {
        public ToshibaeStudio256(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // The field is set first because the debug line reads its properties; a null device
            // would throw inside the interpolation.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void LoadCountersList()
        {
            // The engine writes its counters onto the PrinterDevice passed in, which is the one
            // this instance holds.
            new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
