using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Sharp model that changes only duplex and counter loading from the SharpStatistics defaults.
/// </summary>
public class MX3610N : SharpStatistics
{
    public MX3610N(PrinterDevice printerDevice)
    {
        bx = printerDevice;
        AgentSDK.Log.Debug(
            $"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void LoadCountersList() => new SharpDefaultEngine(bx).LoadCountersList();

    public override void GetIsDuplex() => bx.IsDuplex = true;
}
