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
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }
        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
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
