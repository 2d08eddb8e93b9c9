using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.AlarisModels.Engines
{
    public class AlarisDefaultModel : AlarisStatistics
    {
        public AlarisDefaultModel(PrinterDevice printerDevice)
        {
            this.bx = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Alaris 1 requested from printer => " + this.bx.Model + " with ip => " + this.bx.IpAddressResolved);
        }

        /// <summary>
        /// These capability flags are fixed rather than queried. The device is reported as a
        /// scanner only, with no colour, duplex, fax or copier support.
        /// </summary>
        public override void GetIsColor()
        {
            this.bx.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.bx.IsDuplex = false;
        }

        public override void GetIsFax()
        {
            this.bx.IsFax = false;
        }

        public override void GetIsScan()
        {
            this.bx.IsScan = true;
        }

        public override void GetIsCopier()
        {
            this.bx.IsCopier = false;
        }
    }
}
