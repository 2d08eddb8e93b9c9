/*
 * Configures one Sharp model by writing fixed capability flags onto the PrinterDevice given to the
 * constructor and handing counter collection to SharpDefaultEngine. Supplies and firmware stay
 * with the inherited behaviour.
 */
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
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// A new engine is built on each call over the same printerDevice, so the constructor must have
    /// assigned that field first.
    /// </summary>
    public override void LoadCountersList()
        => new SharpDefaultEngine(printerDevice).LoadCountersList();

    public override void GetIsCopier()
        => printerDevice.IsCopier = true;

    /// <summary>
    /// The flags are constants for this model: it reports copier, color, duplex and scan, and no
    /// fax.
    /// </summary>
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
