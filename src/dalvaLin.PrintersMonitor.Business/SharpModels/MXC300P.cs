/*
 * Handles the Sharp MX C300P. Its counters come from the shared SharpDefaultEngine, and it reports
 * the model as having no copy, fax or scan function. The capability overrides write fixed values
 * onto the shared printerDevice instead of querying the device.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXC300P : SharpStatistics
    {
        #region Public Constructors

        public MXC300P(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Public Methods

        public override void LoadCountersList()
        {
            // A fresh engine is built for each call on the same device, so the counters it adds
            // are recorded against that device.
            new SharpDefaultEngine(printerDevice).LoadCountersList();
        }
        #endregion
        #region overrides


        /// <summary>
        /// Fixed to false with no SNMP query. The same holds for the fax and scan flags below.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        #endregion
    }
}
