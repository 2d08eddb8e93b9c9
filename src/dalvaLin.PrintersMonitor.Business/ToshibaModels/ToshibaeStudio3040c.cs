using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    /// <summary>
    /// Colour model with no duplex: every flag is fixed here rather than queried from the device.
    /// </summary>
    public class ToshibaeStudio3040c: ToshibaStatistics
    {
        public ToshibaeStudio3040c(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Counters come from the shared engine; supplies use the base implementation
            // unchanged.
            new ToshibaDefaultEngine2(bx).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }
    }
}
