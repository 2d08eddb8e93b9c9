/*
 * Default engine with no overrides. The constructor only stores the device in the inherited field
 * and logs which engine was chosen, so all statistics behaviour comes from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines
{
    public class BrotherDefaultModel : BrotherStatistics
    {
        public BrotherDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Brother 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }
    }
}
