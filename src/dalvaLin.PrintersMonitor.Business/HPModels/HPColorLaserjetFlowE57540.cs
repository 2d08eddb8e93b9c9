/*
 * Extends the shared HP statistics reader for a colour LaserJet Flow model. Capability flags are
 * fixed to true, firmware is read from two SNMP values, supplies are reclassified by localized
 * description text, and counters come from two shared HP engines plus model-specific SNMP totals.
 * Every method acts on BaseDevice, which the constructor sets. Two part-number helpers parse
 * descriptions differently: one takes the text inside parentheses, the other the text after "HP".
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserjetFlowE57540 : HPStatistics
{
    public HPColorLaserjetFlowE57540(PrinterDevice printerDevice)
    {
        BaseDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {BaseDevice.Manufacturer}, {BaseDevice.Model}, {BaseDevice.IpAddressResolved}");
    }

    /// <summary>
    /// Reports copier capability without querying the device; the fax, colour, duplex and scan
    /// overrides below work the same way.
    /// </summary>
    public override void GetIsCopier()
    {
        BaseDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        BaseDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        BaseDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        BaseDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        BaseDevice.IsScan = true;
    }

    /// <summary>
    /// Decodes two SNMP values and joins them with "¬". There is no exception handling, so a failed
    /// read, or a decoded string shorter than two characters, throws to the caller.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        return HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", BaseDevice).ToString()).Remove(0, 2) + "¬" +
               HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", BaseDevice).ToString()).Remove(0, 2);
    }

    /// <summary>
    /// After base.LoadSuppliesList fills the list, each supply is checked against the keyword
    /// groups in order, so a later matching group overwrites an earlier Type. Toner bottles use the
    /// parenthesis-based helper, while collection units and document feeder kits use the "HP"-based
    /// one.
    /// </summary>
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in BaseDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.TonerBottle)
            {
                supply.PartNumber = GetPartNumberOnSupply(supply.Description);
            }

            if (supply.Description.ToLower().Contains("unidad de recogida") || supply.Description.ToLower().Contains("unidade de coleta") || supply.Description.ToLower().Contains("unité de collecte") || supply.Description.ToLower().Contains("collection unit") || 
                supply.Description.ToLower().Contains("verzameleenheid") || supply.Description.ToLower().Contains("jednostka zbiorcza") || supply.Description.ToLower().Contains("unitat de recollida") || supply.Description.ToLower().Contains("unità di raccolta") || supply.Description.ToLower().Contains("aonad bailiúcháin"))
            {
                supply.PartNumber = GetPartNumberOnSupply2(supply.Description);
                // Collection units are stored with the WasteInk type.
                supply.Type = SupplyType.WasteInk;
            }

            if (supply.Description.ToLower().Contains("kit alimentador documentos") || supply.Description.ToLower().Contains("kit alimentador de documentos") || supply.Description.ToLower().Contains("kit chargeur de documents") || supply.Description.ToLower().Contains("document feeder kit") || supply.Description.ToLower().Contains("documentinvoerkit") || 
                supply.Description.ToLower().Contains("zestaw podajnika dokumentów") || supply.Description.ToLower().Contains("kit d'alimentador de documents") || supply.Description.ToLower().Contains("kit alimentatore documenti") || supply.Description.ToLower().Contains("trealamh friothálacha doiciméad"))
            {
                supply.PartNumber = GetPartNumberOnSupply2(supply.Description);
                supply.Type = SupplyType.DocumentScannerKit;
            }

            // Clean-roller entries become DocumentScannerKit but keep whatever PartNumber they
            // already had.
            if (supply.Description.ToLower().Contains("limpiar rodillos") || supply.Description.ToLower().Contains("rolos limpos") || supply.Description.ToLower().Contains("clean rollers") || supply.Description.ToLower().Contains("schone rollen") || supply.Description.ToLower().Contains("czyste rolki") || supply.Description.ToLower().Contains("netejar rodets") || 
                supply.Description.ToLower().Contains("rulli puliti") || supply.Description.ToLower().Contains("kit alimentatore documenti") || supply.Description.ToLower().Contains("rouleaux propres"))
            {
                supply.Type = SupplyType.DocumentScannerKit;
            }

            if (supply.Description.ToLower().Contains("kit de fusor") || supply.Description.ToLower().Contains("kit de fusion") || supply.Description.ToLower().Contains("fuser kit") || supply.Description.ToLower().Contains("fuserkit") || supply.Description.ToLower().Contains("zestaw utrwalacza") || supply.Description.ToLower().Contains("kit fusore") || supply.Description.ToLower().Contains("trealamh fuser"))
            {
                supply.Type = SupplyType.FuserKit;
            }
        }
    }

    /// <summary>
    /// Does not call base.LoadCountersList. Counters come from the default and duplex HP engines,
    /// and then this model's totals are added.
    /// </summary>
    public override void LoadCountersList()
    {
        var defaultEngine = new HPDefaultModel(BaseDevice);
        defaultEngine.LoadCountersList();

        var duplexEngine = new HPDuplexEngine(BaseDevice);
        duplexEngine.LoadCountersList();

        // Removes only the first counter of this type that the engines produced. The break stops
        // enumeration right after the removal, so the loop never continues over the changed list.
        foreach (var counter1 in BaseDevice.CountersList)
        {
            if (counter1.Type is CounterType.ProconsumablesAColorCopiedImages)
            {
                BaseDevice.CountersList.Remove(counter1);
                break;
            }
        }

        // These counters carry only a Total, each read from a single SNMP value, with no split
        // into mono and colour.
        var counter11 = new Counter(CounterType.Pages);
        counter11.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", BaseDevice);
        Statistic.AddCounter(BaseDevice, counter11);

        var counter8 = new Counter(CounterType.CopiedPages);
        counter8.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", BaseDevice);
        Statistic.AddCounter(BaseDevice, counter8);

        var counter2418 = new Counter(CounterType.DPCCopies);
        counter2418.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", BaseDevice);
        Statistic.AddCounter(BaseDevice, counter2418);

        var counter6 = new Counter(CounterType.A4);
        counter6.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", BaseDevice);
        Statistic.AddCounter(BaseDevice, counter6);

        var counter7 = new Counter(CounterType.A3);
        counter7.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", BaseDevice);
        Statistic.AddCounter(BaseDevice, counter7);

        var counter48 = new Counter(CounterType.ADFScans);
        counter48.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", BaseDevice);
        Statistic.AddCounter(BaseDevice, counter48);
    }

    /// <summary>
    /// Returns the trimmed text after the first "HP" in the description, or empty when no "hp"
    /// appears in any case. Example: "Collection Unit HP X1" gives "X1".
    /// </summary>
    private string GetPartNumberOnSupply2(string description)
    {
        if (description.ToLower().Contains("hp"))
            return description.Substring(description.IndexOf("HP") + 2).Trim();

        return string.Empty;
    }

    /// <summary>
    /// Returns the text after the first "(" with every ")" removed and the result trimmed, or empty
    /// when no "hp" appears. Example: in "Toner HP (ABC123)" the "(" is at index 9, so
    /// Substring(10) is "ABC123)" and the result is "ABC123". With no "(", IndexOf gives -1, so the
    /// whole description is kept, minus any ")".
    /// </summary>
    private string GetPartNumberOnSupply(string description)
    {
        if (description.ToLower().Contains("hp"))
            return description.Substring(description.IndexOf("(") + 1).Replace(")", "").Trim();

        return string.Empty;
    }
}
