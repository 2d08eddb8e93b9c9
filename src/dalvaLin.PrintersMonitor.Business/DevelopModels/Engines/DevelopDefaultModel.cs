/*
 * Binds a Develop device to the Develop statistics base class with no overrides, so every reading
 * comes from DevelopStatistics and the constructor only stores and logs the device.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines
{
    public class DevelopDefaultModel : DevelopStatistics
    {
        public DevelopDefaultModel(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Develop 2 requested from printer => " + PrinterDevice.Model + " with ip => " +
                               PrinterDevice.IpAddressResolved);
        }
    }
}
