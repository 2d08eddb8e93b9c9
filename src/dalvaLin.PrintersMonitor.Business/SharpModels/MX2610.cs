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
        bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    #endregion

    #region Methods

    public override void GetIsCopier()
        => bx.IsCopier = true;

    public override void GetIsDuplex()
        => bx.IsDuplex = true;

    public override void GetIsScan()
        => bx.IsScan = true;

    /// <summary>
    /// The features are the same as MX2600 except that fax is set to true.
    /// </summary>
    public override void GetIsFax()
        => bx.IsFax = true;

    public override void GetIsColor()
        => bx.IsColor = true;

    /// <summary>
    /// Loads a counter list with information about the prints.
    /// </summary>
    public override void LoadCountersList()
        => new SharpDefaultEngine(bx).LoadCountersList();

    /// <summary>
    /// Loads the printer's supplies levels.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
    }

    #endregion
}
