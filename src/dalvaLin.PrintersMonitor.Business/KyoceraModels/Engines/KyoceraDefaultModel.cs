/*
 * Takes the Kyocera statistics behavior unchanged for printers with no specific engine, only
 * logging the model and address when the instance is created.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels.Engines;

public class KyoceraDefaultModel : KyoceraStatistics
{
    public KyoceraDefaultModel(PrinterDevice printerDevice)
    {
        PrinterDevice = printerDevice;

        AgentSDK.Log.Debug("Engine: Kyocera 1 requested from printer => " + PrinterDevice.Model + " with ip => " + PrinterDevice.IpAddressResolved);
    }

    /// <summary>
    /// Both overrides only delegate to the base, so counters and supplies come from the shared
    /// Kyocera logic as is.
    /// </summary>
    public override void LoadCountersList() => base.LoadCountersList();

    public override void LoadSuppliesList() => base.LoadSuppliesList();
}
