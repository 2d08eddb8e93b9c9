/*
 * Sharp model that hands counter reading to SharpDefaultEngine and forces duplex on, leaving
 * supplies and all other capability checks to SharpStatistics.
 */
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
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug(
            $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// A new engine is built on each call for the device given to this instance's constructor.
    /// </summary>
    public override void LoadCountersList() => new SharpDefaultEngine(printerDevice).LoadCountersList();

    /// <summary>
    /// Duplex is set on regardless of what the device reports.
    /// </summary>
    public override void GetIsDuplex() => printerDevice.IsDuplex = true;
}
