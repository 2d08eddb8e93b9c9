/*
 * Handles the Sharp MX C301W. Counter reading is delegated to SharpDefaultEngine, and supply
 * reading to the base class. Duplex support is reported as a fixed true instead of being detected.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXC301W : SharpStatistics
    {
        #region Public Constructors

        public MXC301W(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Public Methods

        public override void LoadCountersList()
        {
            // A new engine per call reads counters for the device stored by the constructor.
            new SharpDefaultEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // The override only forwards to the base, so supplies are read as for any
            // SharpStatistics model.
            base.LoadSuppliesList();
        }
        #endregion
        #region overrides

        public override void GetIsDuplex()
        {
            // Set without an SNMP query, so the result does not depend on the device's answer.
            printerDevice.IsDuplex = true;
        }
        #endregion
    }
}
