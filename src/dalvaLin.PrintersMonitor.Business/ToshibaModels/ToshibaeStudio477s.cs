/*
 * Describes one model: counters come from ToshibaDefaultEngine2, supplies from the base class
 * unchanged, and the capability flags are fixed constants.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio477s : ToshibaStatistics
    {
        public ToshibaeStudio477s(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        public override void LoadCountersList() => new ToshibaDefaultEngine2(Device).LoadCountersList();

        /// <summary>
        /// Only forwards to the base supply loading and adds no model-specific handling.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Constant flags rather than device queries: copier, fax and scan true, color and duplex
        /// false.
        /// </summary>
        public override void GetIsCopier() => Device.IsCopier = true;
        public override void GetIsFax()    => Device.IsFax    = true;
        public override void GetIsColor()  => Device.IsColor  = false;
        public override void GetIsDuplex() => Device.IsDuplex = false;
        public override void GetIsScan()   => Device.IsScan   = true;
    }
}
