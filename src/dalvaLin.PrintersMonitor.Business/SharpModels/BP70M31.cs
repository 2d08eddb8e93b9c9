using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels;

/// <summary>
/// Represents a Sharp printer.
/// </summary>
public class BP70M31 : SharpStatistics
{
    #region Ctor

    /// <summary>
    /// Ctor method.
    /// </summary>
    /// <param name="printerDevice"></param>
    public BP70M31(PrinterDevice printerDevice)
    {
        // The device is stored before logging because the debug line reads its manufacturer, model
        // and resolved address; every later method reads and writes this same instance.
        bx = printerDevice;
        AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads the printer features.
    /// </summary>
    public override void GetIsCopier() => bx.IsCopier = true;

    /// <summary>
    /// The feature flags are fixed values for this model and are set without querying the device.
    /// </summary>
    public override void GetIsDuplex() => bx.IsDuplex = true;

    public override void GetIsColor() => bx.IsColor = false;

    public override void GetIsFax() => bx.IsFax = true;

    public override void GetIsScan() => bx.IsScan = true;

    /// <summary>
    /// Loads printer's firmware version
    /// </summary>
    public override string GetFirmwareVersion() => SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", bx).ToString();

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
        // The base supplies run first, then each supply below is added in a fixed order, each from
        // one description row and one level row of the same index.
        base.LoadSuppliesList();

        // Each supply reads its description from column 6 and its level from column 9 of the same
        // printer supplies table row. Here both come from row 4.
        Supply tonerBlack = new(SupplyType.BlackToner)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", bx),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(bx, tonerBlack);

        // The waste reservoir has no colour, so ColorantValue is "NoApply".
        Supply wasteToner = new(SupplyType.WasteTonerReservoir)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", bx),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(bx, wasteToner);

        Supply drumBlack = new(SupplyType.BlackDrum)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", bx),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(bx, drumBlack);

        // The fuser kit is marked "Black", but the separate fuser entry at row 16 is marked
        // "NoApply".
        Supply fuserKit = new(SupplyType.FuserKit)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", bx),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(bx, fuserKit);

        Supply fuser = new(SupplyType.Fuser)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", bx),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(bx, fuser);

        Supply holeTonerRecovery = new(SupplyType.HoleTonerRecovery)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", bx),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(bx, holeTonerRecovery);

        Supply staplerCartridge = new(SupplyType.StaplerStapleCartridge)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", bx),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(bx, staplerCartridge);

        Supply staplingTransportUnit = new(SupplyType.StaplingTransportUnit)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.21", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.21", bx),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(bx, staplingTransportUnit);

        // This drum at row 28 is added in addition to the black drum at row 10, so the model
        // reports two drum entries.
        Supply drum = new(SupplyType.Drum)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", bx).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", bx),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(bx, drum);
    }

    #endregion
}
