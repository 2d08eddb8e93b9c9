/*
 * Describes a monochrome multifunction device with fixed capability flags. Supplies use the base
 * loader unchanged, and counters come from a fresh CanonDefaultEngine2 on each call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniR1643i : CanonStatistics
    {
        #region Constructors
        public CanoniR1643i(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsColor() => printerDevice.IsColor = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override void GetIsCopier() => printerDevice.IsCopier = true;

        /// <summary>
        /// Unlike the try-wrapped firmware readers in the other classes here, this one lets SNMP
        /// failures propagate to the caller.
        /// </summary>
        public override string GetFirmwareVersion() => SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

        public override void LoadSuppliesList() => base.LoadSuppliesList();

        /// <summary>
        /// A new engine is built per call, so no engine state carries over between counter loads.
        /// </summary>
        public override void LoadCountersList() => new CanonDefaultEngine2(printerDevice).LoadCountersList();

        #endregion
    }
}
