/*
 * Describes a monochrome multifunction device with fixed capability flags. Firmware is read over
 * SNMP with an empty-string fallback, counters come from a new CanonDefaultEngine2 on each call,
 * and supplies use the inherited loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniRADV4751 : CanonStatistics
    {
        #region Constructors
        public CanoniRADV4751(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsColor() => printerDevice.IsColor = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Written with the SnmpHelpers namespace prefix because the file has no using for
                // it. Any failure, including a null response whose ToString throws, returns an
                // empty string.
                return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The base counter loader is bypassed, so only the engine's counters are recorded.
        /// </summary>
        public override void LoadCountersList() => new CanonDefaultEngine2(printerDevice).LoadCountersList();

        #endregion
    }
}
