using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Mono copier; firmware comes from the vendor OID and counters from a new CanonDefaultEngine2
    /// on each call.
    /// </summary>
    public class CanoniRADV4751 : CanonStatistics
    {
        #region Constructors
        public CanoniRADV4751(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        #endregion

        #region Methods
        public override void GetIsColor() => bx.IsColor = false;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsFax() => bx.IsFax = true;
        public override void GetIsCopier() => bx.IsCopier = true;
        public override void GetIsScan() => bx.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Fully qualified name of the same helper the other models use; an SNMP failure
                // gives an empty string.
                return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", bx).ToString();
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
