/*
 * An Epson engine whose constructor stores the device and logs it; both overrides only call
 * EpsonStatistics, so counters and supplies load exactly as in the base class.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;

public class EpsonDefaultModel : EpsonStatistics
{
    public EpsonDefaultModel(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug("Engine: Epson 3 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();
    }
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
