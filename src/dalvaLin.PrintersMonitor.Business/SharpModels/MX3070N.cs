/*
 * Describes a model whose counters come from SharpDefaultEngine and whose capability flags are
 * constants instead of device queries. The constructor stores the device that both paths write to.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX3070N : SharpStatistics
    {
        #region Constructor

        public MX3070N(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        #endregion Constructor

        #region Public Methods
        public override void LoadCountersList()
        {
            // A new engine is created on each call, bound to the same device.
            var sharpDefaultEngine = new SharpDefaultEngine(_printerDevice);
            sharpDefaultEngine.LoadCountersList();
        }

        /// <summary>
        /// Copier, color, duplex and scan are set true and fax false, whatever the device itself
        /// reports.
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
        #endregion Public Methods
    }
}
