/*
 * Acts as the fallback engine for Infoprint devices. It stores the device and logs the model and
 * resolved address, so the log shows which engine served a printer. Counters and supplies come
 * unchanged from the Infoprint base class.
 */
#pragma warning disable CS0108, CS0114

using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.InfoprintModels.Engines;

public class InfoprintDefaultModel : InfoprintStatistics
{
    public InfoprintDefaultModel(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: InfoPrint 1 requested from printer => " + this.printerDevice.Model +
                                               " with ip => " + this.printerDevice.IpAddressResolved);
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
