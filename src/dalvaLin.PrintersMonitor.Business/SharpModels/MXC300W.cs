/*
 * Handles the Sharp MX C300W. Counter reading is delegated to SharpDefaultEngine, and the duplex
 * flag is overridden with a fixed false. The other capabilities keep whatever SharpStatistics
 * determines.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{

    public class MXC300W : SharpStatistics
    {
        #region Public Constructors

        public MXC300W(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Public Methods

        public override void LoadCountersList()
        {
            // The engine reads counters for the same printerDevice stored by the constructor.
            new SharpDefaultEngine(printerDevice).LoadCountersList();
        }
        #endregion
        #region overrides

        /// <summary>
        /// Set without querying the device, so the base duplex detection never runs for this model.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }
        #endregion
    }
}
