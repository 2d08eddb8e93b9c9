/*
 * Handles the Sharp MX C381. Counters come from SharpDefaultEngine and supplies from the base
 * class. All five capability flags are fixed values: copier, color, duplex and scan are true, and
 * fax is false. None of the flags involves an SNMP query.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{

    public class MXC381 : SharpStatistics
    {

        public MXC381(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The engine receives the same printerDevice, so its counters are recorded against
            // this device.
            new SharpDefaultEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            // Forwards to the base supply reading with nothing added.
            base.LoadSuppliesList();
        }

        #region overrides

        /// <summary>
        /// Each override below writes a constant to printerDevice, replacing the base detection for
        /// that capability.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        #endregion
    }
}
