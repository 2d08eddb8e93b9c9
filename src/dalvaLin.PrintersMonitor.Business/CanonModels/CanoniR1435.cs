using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Mono copier that hands counters and supplies entirely to one CanonDefaultEngine2 built in
    /// the constructor and reused for each call.
    /// </summary>
    public class CanoniR1435 : CanonStatistics
    {
        CanonDefaultEngine2 _defaultEngine;

        #region Constructors
        public CanoniR1435(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");

            // Built from the same device as bx, so the engine writes into the same device object.
            _defaultEngine = new CanonDefaultEngine2(printerDevice);
        }
        #endregion

        #region Methods
        
        public override void GetIsCopier() => bx.IsCopier = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsColor() => bx.IsColor = false;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override void LoadCountersList() => _defaultEngine.LoadCountersList();

        public override void LoadSuppliesList() => _defaultEngine.LoadSuppliesList();
       
        #endregion
    }
}
