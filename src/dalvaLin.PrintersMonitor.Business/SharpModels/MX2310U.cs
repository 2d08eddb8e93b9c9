using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class MX2310U : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public MX2310U(PrinterDevice printerDevice)
    {
        bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Counters are read through the shared Sharp engine, and the supplies come from the base class
    /// because no override is given.
    /// </summary>
    public override void LoadCountersList()
        => new SharpDefaultEngine(bx).LoadCountersList();

    public override void GetIsCopier()
        => bx.IsCopier = true;

    /// <summary>
    /// This model is flagged as a colour copier without fax, while the other flags are fixed at
    /// true.
    /// </summary>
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
