/*
 * Describes a model whose capability flags are fixed in code instead of queried, and whose counter
 * reading is handed to SharpDefaultEngine. The constructor stores the device that both the flag
 * setters and the engine use.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX2615N : SharpStatistics
    {
        #region Constructor

        public MX2615N(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Each Get* override here writes a constant onto the device: copier, color, duplex and
        /// scan are true, and fax is false.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadCountersList()
        {
            // A new engine is created on each call, bound to the same device this instance holds.
            var sharpDefaultEngine = new SharpDefaultEngine(_printerDevice);
            sharpDefaultEngine.LoadCountersList();
        }

        #endregion Public Methods
    }
}
