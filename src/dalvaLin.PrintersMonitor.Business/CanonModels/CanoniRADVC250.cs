using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Colour copier that hands counters and supplies to one CanonDefaultEngine2 kept for the
    /// object's lifetime.
    /// </summary>
    public class CanoniRADVC250 : CanonStatistics
    {
        CanonDefaultEngine2 _defaultEngine;

        #region Constructors
        public CanoniRADVC250(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            // Created before logging, from bx, so both calls act on the same device object.
            _defaultEngine = new CanonDefaultEngine2(bx);

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsCopier() => bx.IsCopier = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsColor() => bx.IsColor = true;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override void LoadCountersList() => _defaultEngine.LoadCountersList();

        public override void LoadSuppliesList() => _defaultEngine.LoadSuppliesList();
        #endregion
    }
}
