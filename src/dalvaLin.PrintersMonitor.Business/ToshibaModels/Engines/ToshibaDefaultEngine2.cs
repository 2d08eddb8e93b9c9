using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;

/// <summary>
/// Toshiba engine for the models without a reader of their own (and the e-STUDIO and Okidata
/// models that delegate to it): counters and supplies are the shared ToshibaStatistics reading.
/// </summary>
public class ToshibaDefaultEngine2 : ToshibaStatistics
{
    public ToshibaDefaultEngine2(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Engine: Toshiba 2 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
    }
}
