/*
 * Reads statistics for the C700 through CanonStatistics. Counters come from CanonDefaultEngine and
 * supplies from the base loader, after which every supply that the base reported as a drum is
 * relabelled as a fuser. The constructor only stores the device and writes a debug line.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class C700 : CanonStatistics
{
    public C700(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        new CanonDefaultEngine(_printerDevice).LoadCountersList();
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // The retyping edits the device's own SuppliesList in place, so it has to run after
        // base.LoadSuppliesList has filled that list.
        foreach (var supply in _printerDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.Drum)
            {
                supply.Type = SupplyType.Fuser;
            }
        }
    }
}
