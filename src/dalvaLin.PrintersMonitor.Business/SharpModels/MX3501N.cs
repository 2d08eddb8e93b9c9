using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Internal class. It changes only duplex and counter loading, and everything else follows
/// SharpStatistics.
/// </summary>
class MX3501N : SharpStatistics
{
    public MX3501N(PrinterDevice printerDevice)
    {
        bx = printerDevice;
        AgentSDK.Log.Debug(
            $"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    public override void LoadCountersList() => new SharpDefaultEngine(bx).LoadCountersList();

    public override void GetIsDuplex() => bx.IsDuplex = true;
}
