/*
 * Minimal Dell engine that logs when it is requested and reports a single Replacements counter
 * read from the inherited OidGeneral. Supplies come from DellStatistics, and the other members are
 * inherited unchanged.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels.Engines;

public class DellDefaultModel : DellStatistics
{
    public DellDefaultModel(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Engine: Dell 1 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        var counter = new Counter(CounterType.Replacements);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        // Mono mirrors Total, so the whole count is reported as mono, and Color is left as the
        // Counter constructor sets it.
        counter.Mono = counter.Total;

        Statistic.AddCounter(_printerDevice, counter);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }
}
