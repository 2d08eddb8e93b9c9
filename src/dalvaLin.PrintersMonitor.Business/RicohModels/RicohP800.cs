/*
 * Describes a monochrome duplex printer without copier, fax or scanner through fixed flags, and
 * builds a labelled three-part firmware string over SNMP. Counters and supplies come from
 * RicohStatistics, with only drum entries adjusted afterwards.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohP800 : RicohStatistics
    {
        public RicohP800(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Device Attributes

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        /// <summary>
        /// The three values are prefixed System, NIB and WEB and separated by '¬'. A failure in any
        /// read discards the others and returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
                var fw2 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
                var fw3 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.21.1.2.1.1.1", printerDevice).ToString();

                return $"System {fw1}¬NIB {fw2}¬WEB {fw3}";
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        public override void LoadCountersList() {
            base.LoadCountersList();
        }

        #region Supply

        /// <summary>
        /// Runs the base loader first, then marks every Drum supply already in the list with the
        /// literal colorant NoApply. Other supply types stay as the base produced them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var s in printerDevice.SuppliesList)
            {
                if (s.Type.Equals(SupplyType.Drum))
                {
                    s.ColorantValue = "NoApply";
                }
            }
        }

        #endregion
    }
}
