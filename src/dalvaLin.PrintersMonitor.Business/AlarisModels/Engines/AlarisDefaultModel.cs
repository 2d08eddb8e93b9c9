/*
 * Reports fixed capability flags for the device instead of querying it. The constructor stores the
 * device and writes a debug log line, and each override sets one flag on that stored device, so
 * scan is the only capability reported as present.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.AlarisModels.Engines
{
    public class AlarisDefaultModel : AlarisStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that every override below writes its flag to.
        /// </summary>
        public AlarisDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Alaris 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = false;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }
    }
}
