using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Mono copier; supplies come from the base class, counters from a new CanonDefaultEngine2 on
    /// each call.
    /// </summary>
    public class CanoniR1643i : CanonStatistics
    {
        #region Constructors
        public CanoniR1643i(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsColor() => bx.IsColor = false;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override void GetIsCopier() => bx.IsCopier = true;

        /// <summary>
        /// Unlike the other models here, an SNMP failure on this read is not caught and reaches the
        /// caller.
        /// </summary>
        public override string GetFirmwareVersion() => SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", bx).ToString();

        /// <summary>
        /// Overriding only to call base behaves the same as not overriding it.
        /// </summary>
        public override void LoadSuppliesList() => base.LoadSuppliesList();

        public override void LoadCountersList() => new CanonDefaultEngine2(bx).LoadCountersList();

        #endregion
    }
}
