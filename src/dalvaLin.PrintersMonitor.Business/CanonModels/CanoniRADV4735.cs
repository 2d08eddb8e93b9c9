using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Mono copier whose firmware string joins four vendor OID values; counters come from
    /// CanonDefaultEngine2.
    /// </summary>
    public class CanoniRADV4735 : CanonStatistics
    {
        #region Constructors
        public CanoniRADV4735(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsCopier() => bx.IsCopier = true;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsColor() => bx.IsColor = false;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // The result reads "a b¬c d": the ¬ separates the index 1 pair from the index 4
                // pair, and a failure on any of the four reads gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.3.1.1", bx).ToString() + " " +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.4.1.1", bx).ToString() + "¬" +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.3.1.4", bx).ToString() + " " +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.4.7.1.1.4.1.4", bx).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList() => new CanonDefaultEngine2(bx).LoadCountersList();

        #endregion
    }
}
