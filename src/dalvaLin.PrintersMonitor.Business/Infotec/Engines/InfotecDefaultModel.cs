/*
 * Acts as the fallback engine for Infotec devices: it stores and logs the device, and counters and
 * supplies come unchanged from the Infotec base class.
 */
#pragma warning disable CS0108, CS0114

using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.Infotec.Engines;

public class InfotecDefaultModel : InfotecStatistics
{
    public InfotecDefaultModel(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log
            .Debug("Engine: Infotec 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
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
