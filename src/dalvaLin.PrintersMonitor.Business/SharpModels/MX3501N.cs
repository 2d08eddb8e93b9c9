/*
 * An internal Sharp model class that inherits everything from SharpStatistics except two steps.
 * Counter reading goes to SharpDefaultEngine, and duplex is always reported as true.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

class MX3501N : SharpStatistics
{
    public MX3501N(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug(
            $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList() => new SharpDefaultEngine(printerDevice).LoadCountersList();

    public override void GetIsDuplex() => printerDevice.IsDuplex = true;
}
