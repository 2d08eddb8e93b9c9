/*
 * Describes a monochrome multifunction device with fixed capability flags. It composes a firmware
 * string from four SNMP values and delegates counters to a new CanonDefaultEngine2, while supplies
 * use the inherited loader.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniRADV4735 : CanonStatistics
    {
        #region Constructors
        public CanoniRADV4735(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsColor() => printerDevice.IsColor = false;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins two pairs of values as "A B¬C D"; for example, "X", "1.0", "Y" and "2.0"
                // give "X 1.0¬Y 2.0". If any of the four reads throws, the whole result is an
                // empty string rather than a partial one.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.3.1.1", printerDevice).ToString() + " " +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.4.1.1", printerDevice).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.3.1.4", printerDevice).ToString() + " " +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.4.1.4", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Counters come from a new engine per call, and the base counter loader is not called.
        /// </summary>
        public override void LoadCountersList() => new CanonDefaultEngine2(printerDevice).LoadCountersList();

        #endregion
    }
}
