/*
 * Extends the shared HP statistics reader for one colour LaserJet model by overriding how
 * firmware, supplies and counters are loaded. Each list loader first runs the base-class version
 * on BaseDevice, then adjusts or adds to what that filled in. Supplies are reclassified and given
 * part numbers by matching localized description text. Counters come from two shared HP engines
 * plus model-specific SNMP readings split into mono and colour. Every method reads BaseDevice,
 * which the constructor sets.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetE85055 : HPStatistics
{
    /// <summary>
    /// Stores the device that all later SNMP reads target and logs which printer is being read; the
    /// device is not queried here.
    /// </summary>
    public HPColorLaserJetE85055(Monitor.Business.PrinterDevice printerDevice)
    {
        BaseDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {BaseDevice.Manufacturer}, {BaseDevice.Model}, {BaseDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Reads two SNMP values and decodes each with HexToString. It drops the first two characters
    /// of each decoded text and joins the two parts with "¬". Any exception from either read or
    /// from the string handling gives an empty string instead of propagating.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        try
        {
            return HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", BaseDevice).ToString()).Remove(0, 2) + "¬" +
                   HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", BaseDevice).ToString()).Remove(0, 2);
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Relies on base.LoadSuppliesList to fill BaseDevice.SuppliesList, then refines each entry in
    /// place. The checks run one after another on the same supply, so when several keyword groups
    /// match, the last assignment to Type or PartNumber wins. Matching is a lowercase substring
    /// search over descriptions in several languages, so a new language needs its phrase added to
    /// each group.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        // ToList iterates over a copy, so the loop does not enumerate the live list while its
        // entries are modified.
        foreach (var supply in BaseDevice.SuppliesList.ToList())
        {
            // Uses the Type set by the base loader; a supply reclassified further down in this
            // pass is not checked here again.
            if (supply.Type == SupplyType.TonerBottle)
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);

            if (supply.Description.ToLower().Contains("kit de fusion") || supply.Description.ToLower().Contains("fusion kit") || supply.Description.ToLower().Contains("kit do fusor") || supply.Description.ToLower().Contains("fusiekit") || supply.Description.ToLower().Contains("kit de fusio") || supply.Description.ToLower().Contains("kit di fusione") || supply.Description.ToLower().Contains("trealamh comhleá"))
                supply.Type = SupplyType.FuserKit;

            if (supply.Description.ToLower().Contains("ration de toner") || supply.Description.ToLower().Contains("toner collection unit") || supply.Description.ToLower().Contains("unidade de coleta de toner") || supply.Description.ToLower().Contains("unidad de recogida de tóner") || 
                supply.Description.ToLower().Contains("tonerafvaleenheid") || supply.Description.ToLower().Contains("unitat de recollida de tòner") || supply.Description.ToLower().Contains("unità di raccolta del toner") || supply.Description.ToLower().Contains("aonad bailiúcháin tonóra"))
            {
                supply.Type = SupplyType.WasteContainer;
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);
            }

            if (supply.Description.ToLower().Contains("rouleaux de transfert") || supply.Description.ToLower().Contains("transfer roll") || supply.Description.ToLower().Contains("transferir roletes") || supply.Description.ToLower().Contains("rodillo de transferencia") || supply.Description.ToLower().Contains("overdrachtbroodje") || supply.Description.ToLower().Contains("rotllo de transferència") || supply.Description.ToLower().Contains("rullo di trasferimento") || supply.Description.ToLower().Contains("rolla aistrithe"))
            {
                supply.Type = SupplyType.TransferRoll;
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);
            }

            if (supply.Description.ToLower().Contains("kit de transf") || supply.Description.ToLower().Contains("kit de transferencia") || supply.Description.ToLower().Contains("kit de transfert") || supply.Description.ToLower().Contains("transfer kit") || supply.Description.ToLower().Contains("zestaw transferowy") || supply.Description.ToLower().Contains("overdrachtskit") || supply.Description.ToLower().Contains("kit de transferència") || supply.Description.ToLower().Contains("kit di trasferimento"))
            {
                supply.Type = SupplyType.TransferKit;
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);
            }

            // Cleaning units keep the type the base loader gave them and only gain a part number.
            if (supply.Description.ToLower().Contains("unité de nettoyage") || supply.Description.ToLower().Contains("cleaning unit") || supply.Description.ToLower().Contains("reinigingseenheid") || supply.Description.ToLower().Contains("unidade de limpeza") || supply.Description.ToLower().Contains("jednostka czyszcząca") || supply.Description.ToLower().Contains("unitat de neteja") || supply.Description.ToLower().Contains("unità di pulizia") || supply.Description.ToLower().Contains("unidad de limpieza"))
            {
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);
            }

            // Drum kits get a colour from the number after "tambor": 4 is Black, 3 Cyan, 2 Magenta
            // and 1 Yellow. Each check is independent, so a description matching several patterns
            // takes the colour of the last one that matches.
            if (supply.Type == SupplyType.DrumKit && supply.Description.ToLower().Contains("tambor 4"))
                supply.ColorantValue = "Black";

            if (supply.Type == SupplyType.DrumKit && supply.Description.ToLower().Contains("tambor 3"))
                supply.ColorantValue = "Cyan";

            if (supply.Type == SupplyType.DrumKit && supply.Description.ToLower().Contains("tambor 2"))
                supply.ColorantValue = "Magenta";

            if (supply.Type == SupplyType.DrumKit && supply.Description.ToLower().Contains("tambor 1"))
                supply.ColorantValue = "Yellow";
        }
    }

    /// <summary>
    /// Returns the trimmed text after the first "hp" found in any case, or empty when there is
    /// none. Example: "Black Toner HP W9000MC" has "hp" at index 12, so Substring(14) gives "
    /// W9000MC" and Trim returns "W9000MC". The index comes from the lowercased copy and is applied
    /// to the original string.
    /// </summary>
    private string GetPartNumberOnSupply(string description)
    {
        if (description.ToLower().Contains("hp"))
            return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();

        return string.Empty;
    }

    /// <summary>
    /// Runs the base loader, then the default and duplex HP engines against the same BaseDevice,
    /// before adding this model's counters. Each counter below is handed to Statistic.AddCounter
    /// only after its Total is set.
    /// </summary>
    public override void LoadCountersList()
    {
        base.LoadCountersList();

        var defaultEngine = new HPDefaultModel(BaseDevice);
        defaultEngine.LoadCountersList();

        var duplexEngine = new HPDuplexEngine(BaseDevice);
        duplexEngine.LoadCountersList();

        // Mono and Color each sum two SNMP values, and Total is their sum. Example: mono readings
        // 1000 and 50 with colour readings 300 and 0 give Mono 1050, Color 300 and Total 1350.
        var counter11 = new Counter(CounterType.Pages);
        counter11.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", BaseDevice);
        counter11.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", BaseDevice);
        counter11.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", BaseDevice);
        counter11.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", BaseDevice);
        counter11.Total = counter11.Mono + counter11.Color;
        Statistic.AddCounter(BaseDevice, counter11);

        // The copied, DPC and scan counters each read a single mono value and a single colour
        // value.
        var counter8 = new Counter(CounterType.CopiedPages);
        counter8.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", BaseDevice);
        counter8.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", BaseDevice);
        counter8.Total = counter8.Mono + counter8.Color;
        Statistic.AddCounter(BaseDevice, counter8);

        var counter2418 = new Counter(CounterType.DPCCopies);
        counter2418.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", BaseDevice);
        counter2418.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", BaseDevice);
        counter2418.Total = counter2418.Mono + counter2418.Color;
        Statistic.AddCounter(BaseDevice, counter2418);

        var counter5 = new Counter(CounterType.ScanPages);
        counter5.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", BaseDevice);
        counter5.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", BaseDevice);
        counter5.Total = counter5.Mono + counter5.Color;
        Statistic.AddCounter(BaseDevice, counter5);

        // The A4 and A3 counters use the same two-readings-per-colour pattern as the page counter.
        var counter6 = new Counter(CounterType.A4);
        counter6.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", BaseDevice);
        counter6.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", BaseDevice);
        counter6.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", BaseDevice);
        counter6.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", BaseDevice);
        counter6.Total = counter6.Mono + counter6.Color;
        Statistic.AddCounter(BaseDevice, counter6);

        var counter7 = new Counter(CounterType.A3);
        counter7.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", BaseDevice);
        counter7.Mono += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", BaseDevice);
        counter7.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", BaseDevice);
        counter7.Color += SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", BaseDevice);
        counter7.Total = counter7.Mono + counter7.Color;
        Statistic.AddCounter(BaseDevice, counter7);

        var counter48 = new Counter(CounterType.ADFScans);
        counter48.Mono = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", BaseDevice);
        counter48.Color = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", BaseDevice);
        counter48.Total = counter48.Mono + counter48.Color;
        Statistic.AddCounter(BaseDevice, counter48);
    }
}
