using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    /// <summary>
    /// Colour duplex model with all features fixed to true; supplies are not overridden, so the
    /// base reading applies.
    /// </summary>
    public class ToshibaeStudio287cs: ToshibaStatistics
    {
        public ToshibaeStudio287cs(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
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
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override void LoadCountersList()
        {
            // The shared engine fills in every counter for this model.
            new ToshibaDefaultEngine2(bx).LoadCountersList();
        }
    }
}
