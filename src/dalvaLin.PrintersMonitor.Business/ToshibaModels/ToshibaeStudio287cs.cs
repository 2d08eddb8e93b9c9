/*
 * Makes a full-colour, duplex-capable multifunction model known to the monitor. Every capability
 * flag is set on as a constant. Counters are delegated to ToshibaDefaultEngine2 on the same
 * PrinterDevice. With no LoadSuppliesList override, supplies are read by ToshibaStatistics.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio287cs: ToshibaStatistics
    {
        public ToshibaeStudio287cs(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Stored before logging because the debug line dereferences the device's properties.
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
            printerDevice.IsColor = true;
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
            // A new engine is built per call and fills this same PrinterDevice.
            new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
        }
    }
}
