using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class MX2610 : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public MX2610(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods

    public override void GetIsCopier()
        => printerDevice.IsCopier = true;

    public override void GetIsDuplex()
        => printerDevice.IsDuplex = true;

    public override void GetIsScan()
        => printerDevice.IsScan = true;

    /// <summary>
    /// The features are the same as MX2600 except that fax is set to true.
    /// </summary>
    public override void GetIsFax()
        => printerDevice.IsFax = true;

    public override void GetIsColor()
        => printerDevice.IsColor = true;

    /// <summary>
    /// Loads a counter list with information about the prints.
    /// </summary>
    public override void LoadCountersList()
        => new SharpDefaultEngine(printerDevice).LoadCountersList();

    /// <summary>
    /// Loads the printer's supplies levels.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }

    #endregion
}
