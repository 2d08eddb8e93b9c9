using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels;

/// <summary>
/// Dell B5465 reader that keeps the Dell base behaviour except for counters, which come from the
/// Lexmark default model.
/// </summary>
public class DellB5465 : DellStatistics
{
    public DellB5465(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        AgentSDK.Log.Debug($"{_printerDevice.Model} using the Lexmark default model's counters loader");

        // The Lexmark reader is built on the same device object, so its counters land in this
        // device's list.
        new LexmarkModels.Engines.LexmarkDefaultModel(_printerDevice).LoadCountersList();
    }
}
