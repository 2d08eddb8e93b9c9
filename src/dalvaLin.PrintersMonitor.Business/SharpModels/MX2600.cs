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
        bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads a counter list with information about the prints.
    /// </summary>
    public override void LoadCountersList()
        => new SharpDefaultEngine(bx).LoadCountersList();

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
        => bx.IsCopier = true;

    public override void GetIsFax()
        => bx.IsFax = false;

    public override void GetIsColor()
        => bx.IsColor = true;

    public override void GetIsDuplex()
        => bx.IsDuplex = true;

    public override void GetIsScan()
        => bx.IsScan = true;

    #endregion
}
