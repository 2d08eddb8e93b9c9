using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    /// <summary>
    /// Mono model without duplex; copy, fax and scan are fixed to true and colour is false.
    /// </summary>
    public class ToshibaeStudio306lp: ToshibaStatistics
    {
        public ToshibaeStudio306lp(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Counters come from the shared engine; supplies are not overridden, so the base
            // reading applies.
            new ToshibaDefaultEngine2(bx).LoadCountersList();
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
            bx.IsColor = false;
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
