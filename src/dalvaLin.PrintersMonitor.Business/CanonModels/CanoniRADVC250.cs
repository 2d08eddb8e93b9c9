/*
 * Describes a colour multifunction device with every capability flag fixed to true. Counter and
 * supply loading go through one CanonDefaultEngine2 built in the constructor, while firmware and
 * serial stay with the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniRADVC250 : CanonStatistics
    {
        /// <summary>
        /// Shared by both load methods for the object's lifetime, and neither method calls the base
        /// loader first.
        /// </summary>
        CanonDefaultEngine2 _defaultEngine;

        #region Constructors
        public CanoniRADVC250(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            // Created before logging, from printerDevice, so both calls act on the same device object.
            _defaultEngine = new CanonDefaultEngine2(this.printerDevice);

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        /// <summary>
        /// Both lists come only from the engine, so what it writes to printerDevice is the whole
        /// result.
        /// </summary>
        public override void LoadCountersList() => _defaultEngine.LoadCountersList();

        public override void LoadSuppliesList() => _defaultEngine.LoadSuppliesList();
        #endregion
    }
}
