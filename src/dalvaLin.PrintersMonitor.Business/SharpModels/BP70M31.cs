/*
 * Describes one Sharp model to the monitoring flow by overriding the SharpStatistics hooks against
 * the PrinterDevice passed to the constructor. The capability flags are fixed values written
 * straight onto the device. The firmware comes from a single SNMP read, and counters are handed to
 * SharpDefaultEngine. Supplies are built one by one from pairs of SNMP reads and added through
 * Statistic.AddSupply after the inherited supply loading has run. Every hook reads or writes the
 * printerDevice field that the constructor sets, so construction must come first.
 */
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
        // The inherited printerDevice field is what every override in this class queries over SNMP
        // and writes flags onto. It is assigned before the log line because that line reads its
        // Manufacturer, Model and IpAddressResolved.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads the printer features.
    /// </summary>
    public override void GetIsCopier() => printerDevice.IsCopier = true;

    /// <summary>
    /// Capability flags for this model are constants rather than SNMP answers. Copier, duplex, fax
    /// and scan are reported as present and color as absent, whatever the device itself would
    /// reply.
    /// </summary>
    public override void GetIsDuplex() => printerDevice.IsDuplex = true;

    public override void GetIsColor() => printerDevice.IsColor = false;

    public override void GetIsFax() => printerDevice.IsFax = true;

    public override void GetIsScan() => printerDevice.IsScan = true;

    /// <summary>
    /// Loads printer's firmware version
    /// </summary>
    public override string GetFirmwareVersion() => SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", printerDevice).ToString();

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
        // The inherited supply loading runs first, and the entries below are then added to the
        // same device's statistic through Statistic.AddSupply.
        base.LoadSuppliesList();

        // Each supply reads two OIDs that differ only in the column before the trailing .1.N, with
        // the same N for both. The string reply becomes Description and the integer reply becomes
        // StatusRemain. Here N is 4, and the later blocks use 6, 10, 14, 16, 18, 19, 21 and 28. A
        // new supply therefore needs its own N and this same shape.
        Supply tonerBlack = new(SupplyType.BlackToner)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(printerDevice, tonerBlack);

        // MaxCapacity is the same fixed -2 on every supply in this method. ColorantValue switches
        // between "Black" and "NoApply" from one supply to the next, and this one uses "NoApply".
        Supply wasteToner = new(SupplyType.WasteTonerReservoir)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(printerDevice, wasteToner);

        Supply drumBlack = new(SupplyType.BlackDrum)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(printerDevice, drumBlack);

        Supply fuserKit = new(SupplyType.FuserKit)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        Statistic.AddSupply(printerDevice, fuserKit);

        Supply fuser = new(SupplyType.Fuser)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(printerDevice, fuser);

        Supply holeTonerRecovery = new(SupplyType.HoleTonerRecovery)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(printerDevice, holeTonerRecovery);

        Supply staplerCartridge = new(SupplyType.StaplerStapleCartridge)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(printerDevice, staplerCartridge);

        Supply staplingTransportUnit = new(SupplyType.StaplingTransportUnit)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.21", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.21", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "NoApply"
        };

        Statistic.AddSupply(printerDevice, staplingTransportUnit);

        // This is a second drum entry with its own SupplyType and row 28. It is separate from the
        // BlackDrum read from row 10 above, and both are added.
        Supply drum = new(SupplyType.Drum)
        {
            Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", printerDevice).ToString(),
            StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", printerDevice),
            MaxCapacity = -2,
            ColorantValue = "Black"
        };

        // This is the last of nine supplies added in this method. Nothing is returned, so the
        // results live only in the statistic recorded for printerDevice.
        Statistic.AddSupply(printerDevice, drum);
    }

    #endregion
}
