using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class MX2600 : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public MX2600(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads a counter list with information about the prints.
    /// </summary>
    public override void LoadCountersList()
        => new SharpDefaultEngine(printerDevice).LoadCountersList();

    /// <summary>
    /// Loads the printer's toners
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }


    /// <summary>
    /// The feature flags are fixed values and are set without querying the device. Here fax is off
    /// and colour is on.
    /// </summary>
    public override void GetIsCopier()
        => printerDevice.IsCopier = true;

    public override void GetIsFax()
        => printerDevice.IsFax = false;

    public override void GetIsColor()
        => printerDevice.IsColor = true;

    public override void GetIsDuplex()
        => printerDevice.IsDuplex = true;

    public override void GetIsScan()
        => printerDevice.IsScan = true;

    #endregion
}
