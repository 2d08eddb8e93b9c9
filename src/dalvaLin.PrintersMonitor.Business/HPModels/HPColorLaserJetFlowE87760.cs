/*
 * Builds the statistics for one HP colour multifunction model from SNMP queries against the device
 * passed to the constructor. The capability methods set fixed flags. The other methods read
 * firmware, supplies and counters and write them back onto that same device. `LoadSuppliesList`
 * lets the base class fill the supplies list first, then retypes, colours and part-numbers each
 * entry, and finally appends three more entries. `LoadCountersList` runs two shared counter
 * loaders, then adds its own counters. Each counter prefers a per-colour table and falls back to a
 * single total when that table gives nothing.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

/// <summary>
/// Model-specific overrides of `HPStatistics`. Every method here reads from and writes to the
/// `printerDevice` field set in the constructor.
/// </summary>
public class HPColorLaserJetFlowE87760 : HPStatistics
{
    /// <summary>
    /// Stores the device that every later override queries and updates, then logs which device is
    /// being read.
    /// </summary>
    public HPColorLaserJetFlowE87760(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// These capability overrides set constant flags without asking the device. Copier, duplex,
    /// colour, fax and scan are all reported as present.
    /// </summary>
    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    /// <summary>
    /// Reads two SNMP strings and joins them with "¬". The first drops its first two characters and
    /// gets dashes inserted at positions 4 and 7, so "..ABCDEFGH" becomes "ABCD-EF-GH". A response
    /// too short for those edits makes `Remove` or `Insert` throw, and the catch then turns any
    /// failure into an empty string.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            string hpHardare = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString().Remove(0, 2).Insert(4, "-")
                .Insert(7, "-");
            string hpFirmware = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString().Remove(0, 2);
            return hpHardare + "¬" + hpFirmware;
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base class must run first, because the loop below only rewrites entries that are
        // already in `printerDevice.SuppliesList`.
        base.LoadSuppliesList();
        foreach (Supply i in printerDevice.SuppliesList)
        {
            // The switch runs once per item, so an item moved from MarkingSupply to OtherDrum
            // stays OtherDrum. Only items that arrived as OtherDrum become TransferUnit.
            switch (i.Type)
            {
                case SupplyType.TonerCartridge:
                    i.Type = SupplyType.Toner;
                    break;
                case SupplyType.OtherDrum:
                    i.Type = SupplyType.TransferUnit;
                    break;
                case SupplyType.MarkingSupply:
                    // Matches the lowercased description against "roller" in several languages.
                    // Any other marking supply becomes OtherSupply.
                    if (i.Description.ToLower().Contains("rolete") || i.Description.ToLower().Contains("roller") || i.Description.ToLower().Contains("rodillo") || i.Description.ToLower().Contains("rouleaux") || i.Description.ToLower().Contains("rollen") || i.Description.ToLower().Contains("overdrachtrol") || i.Description.ToLower().Contains("wałek") || i.Description.ToLower().Contains("corró") || i.Description.ToLower().Contains("rullo") || i.Description.ToLower().Contains("rouleau") || i.Description.ToLower().Contains("sorcóir") || i.Description.ToLower().Contains("transferrol"))
                    {
                        i.Type = SupplyType.OtherDrum;
                    }
                    else
                    {
                        i.Type = SupplyType.OtherSupply;
                    }
                    break;
                case SupplyType.Staples:
                    i.Type = SupplyType.Kit;
                    break;
            }
            // Tests the type after the switch, so a former TonerCartridge is coloured here as
            // Toner.
            if (i.Type == SupplyType.Drum || i.Type == SupplyType.Toner || i.Type == SupplyType.Developer)
            {
                // The checks run in order and the first match wins, so black is tested before
                // cyan, magenta and yellow. If nothing matches, ColorantValue keeps whatever the
                // base class set.
                if (i.Description.ToLower().Contains("preto") || i.Description.ToLower().Contains("black") || i.Description.ToLower().Contains("negro") || i.Description.ToLower().Contains("noir") || i.Description.ToLower().Contains("zwart") || i.Description.ToLower().Contains("czarny") || i.Description.ToLower().Contains("negre") || i.Description.ToLower().Contains("nero") || i.Description.ToLower().Contains("dubh"))
                {
                    i.ColorantValue = "Black";
                }
                else if (i.Description.ToLower().Contains("ciano") || i.Description.ToLower().Contains("cyan") || i.Description.ToLower().Contains("cian") || i.Description.ToLower().Contains("cyaan") || i.Description.ToLower().Contains("cyjan"))
                {
                    i.ColorantValue = "Cyan";
                }
                else if (i.Description.ToLower().Contains("magenta"))
                {
                    i.ColorantValue = "Magenta";
                }
                else if (i.Description.ToLower().Contains("amarelo") || i.Description.ToLower().Contains("yellow") || i.Description.ToLower().Contains("amarillo") || i.Description.ToLower().Contains("jaune") || i.Description.ToLower().Contains("geel") || i.Description.ToLower().Contains("żółty") || i.Description.ToLower().Contains("groc") || i.Description.ToLower().Contains("giallo") || i.Description.ToLower().Contains("bui"))
                {
                    i.ColorantValue = "Yellow";
                }
            }
            // Kits (including former Staples), descriptions containing "none", and cyan, magenta
            // or yellow drums get no part number. Black drums and every other type do.
            // Short-circuiting means ColorantValue is only read for Drum items.
            if (i.Type != SupplyType.Kit && !i.Description.ToLower().Contains("none") && (i.Type != SupplyType.Drum || (!(i.ColorantValue.ToLower() == "cyan") && !(i.ColorantValue.ToLower() == "magenta") && !(i.ColorantValue.ToLower() == "yellow"))))
            {
                i.PartNumber = GetPartNumberFromDescription(i.Description);
            }
        }
        // The three extra entries are added after the loop, so none of the retyping above applies
        // to them. Each reads the description and the level from supply index 23, 24 or 25
        // respectively.
        Supply supply = new(SupplyType.OtherSupply);
        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", printerDevice).ToString();
        supply.PartNumber = GetPartNumberFromDescription(supply.Description);
        Supply bkCartridgeTransferUnit = supply;
        // The chained assignment stores the same SNMP integer in both `StatusRemain` and `Level`.
        bkCartridgeTransferUnit.Level = (bkCartridgeTransferUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", printerDevice));
        bkCartridgeTransferUnit.MaxCapacity = -2;
        bkCartridgeTransferUnit.ColorantValue = "NoApply";
        Statistic.AddSupply(printerDevice, bkCartridgeTransferUnit);
        // Unlike the index-23 entry, this entry and the next get no part number in this method.
        supply = new Supply(SupplyType.OtherSupply);
        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", printerDevice).ToString();
        Supply ytCartridgeTransferUnit = supply;
        ytCartridgeTransferUnit.Level = (ytCartridgeTransferUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", printerDevice));
        ytCartridgeTransferUnit.MaxCapacity = -2;
        ytCartridgeTransferUnit.ColorantValue = "NoApply";
        Statistic.AddSupply(printerDevice, ytCartridgeTransferUnit);
        supply = new Supply(SupplyType.OtherSupply);
        supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", printerDevice).ToString();
        Supply tfCartridgeTransferUnit = supply;
        tfCartridgeTransferUnit.Level = (tfCartridgeTransferUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", printerDevice));
        tfCartridgeTransferUnit.MaxCapacity = -2;
        tfCartridgeTransferUnit.ColorantValue = "NoApply";
        Statistic.AddSupply(printerDevice, tfCartridgeTransferUnit);
    }

    /// <summary>
    /// Counters are added in the order they are read. The `counter` variable is reassigned to a new
    /// `Counter` for each type, so no values carry over between types.
    /// </summary>
    public override void LoadCountersList()
    {
        // The default-model and duplex-engine loaders run first on the same device, and this
        // model's own counters are added after theirs.
        new HPDefaultModel(printerDevice).LoadCountersList();
        new HPDuplexEngine(printerDevice).LoadCountersList();
        // For each counter type, Mono, Color and Total come from rows 1, 2 and 13 of the same
        // per-column table. The last number before ".0" picks the counter column.
        Counter counter = new(CounterType.Copy);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", printerDevice);
        // If Total is zero or negative, a single total is taken from the other table instead, and
        // Mono and Color are zeroed so the split does not mix sources. Example: Total reads 0, the
        // fallback gives 5400, and the result is Mono 0, Color 0, Total 5400.
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.Fax);
        // Here the Mono, Color and Total OIDs come from rows 1, 2 and 13, the same order used by
        // the other counters.
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", printerDevice);
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.TotalImpMono);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", printerDevice);
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.LargeFormatCopy);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", printerDevice);
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.LargeFormatCopyMono);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", printerDevice);
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.LargeFormatCopyColor);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.27.0", printerDevice);
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.CopyAutoDuplexSidesCounted);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", printerDevice);
        counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", printerDevice);
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice);
            counter.Color = (counter.Mono = 0);
        }
        Statistic.AddCounter(printerDevice, counter);
        // From here on Total is not read from row 13 but computed as Mono + Color. For example,
        // 1200 + 800 gives 2000.
        counter = new Counter(CounterType.PrintImpMono);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        // The fallback replaces only Total and leaves Mono and Color as read, unlike the counters
        // above.
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.258.0", printerDevice);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.PrintImpDuplex);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.281.0", printerDevice);
        }
        Statistic.AddCounter(printerDevice, counter);
        counter = new Counter(CounterType.PrintImpDuplexMono);
        counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", printerDevice);
        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", printerDevice);
        counter.Total = counter.Mono + counter.Color;
        if (counter.Total <= 0)
        {
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.282.0", printerDevice);
        }
        Statistic.AddCounter(printerDevice, counter);
    }
}
