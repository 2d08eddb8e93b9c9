/*
 * Describes a monochrome multifunction device with fixed capability flags. Counter and supply
 * loading both go to one CanonDefaultEngine2 kept for the object's lifetime, and the base loaders
 * are not called.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniR1435 : CanonStatistics
    {
        /// <summary>
        /// Created once in the constructor and used by both load methods, so repeated loads go
        /// through the same engine instance.
        /// </summary>
        CanonDefaultEngine2 _defaultEngine;

        #region Constructors
        public CanoniR1435(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // Built from the same device as printerDevice, so the engine writes into the same device object.
            _defaultEngine = new CanonDefaultEngine2(printerDevice);
        }
        #endregion

        #region Methods
        
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        /// <summary>
        /// Colour is the only capability flag set to false here.
        /// </summary>
        public override void GetIsColor() => printerDevice.IsColor = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override void LoadCountersList() => _defaultEngine.LoadCountersList();

        public override void LoadSuppliesList() => _defaultEngine.LoadSuppliesList();
       
        #endregion
    }
}
