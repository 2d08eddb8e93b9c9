using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Copier with every capability flag set; it adds one Total counter read from OidGeneral after
    /// the base counters.
    /// </summary>
    public class CanoniPRV700P400 : CanonStatistics
    {
        #region Constructors
        public CanoniPRV700P400(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }     
        #endregion             

        #region Methods
        public override void GetIsCopier() => bx.IsCopier = true;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsColor() => bx.IsColor = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Firmware is read from this model's OID; any SNMP failure gives an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", bx).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            var counterCopy = new Counter(CounterType.Total);
            // GetResponseInt32 reads the single counter OID; the base counters are loaded first,
            // so both end up in the list.
            counterCopy.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);

            Statistic.AddCounter(bx, counterCopy);
        }

        #endregion
    }
}
