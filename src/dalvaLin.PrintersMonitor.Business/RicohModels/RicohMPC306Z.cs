/*
 * Declares the device colour, duplex, fax, scan and copier capable by setting fixed flags rather
 * than querying it. Counters and supplies are read exactly as RicohStatistics does.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPC306Z : RicohStatistics
    {
        public RicohMPC306Z(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each GetIs method writes a constant to the stored printerDevice, so they can be called
        /// in any order with the same result and no network traffic.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        #region Counter

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        #endregion

        #region Supply
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();           
        }

        #endregion
    }
}
