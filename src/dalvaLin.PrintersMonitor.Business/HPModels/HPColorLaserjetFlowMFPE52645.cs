/*
 * Builds the statistics for one HP multifunction model from SNMP queries against the device given
 * to the constructor. Copier, fax, duplex and scan are reported as fixed capabilities, and colour
 * is reported as absent. Supplies start from the base class list: document feeder kits and toner
 * cartridges get part numbers cut from the text after "hp", and toner descriptions get an extra
 * SNMP value appended. Counters come from three shared loaders plus totals only, read from one
 * table with no per-colour split or fallback.
 */
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserjetFlowMFPE52645 : HPStatistics
{
    /// <summary>
    /// Stores the device that all overrides query and update, then logs it.
    /// </summary>
    public HPColorLaserjetFlowMFPE52645(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    /// <summary>
    /// Sets IsColor to false, unlike the other capability flags, which are all set to true.
    /// </summary>
    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    /// <summary>
    /// Converts both SNMP strings with `HexToString`, drops the first two characters of each and
    /// joins them with "¬". There is no catch here, so a failed query or a result shorter than two
    /// characters throws to the caller.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply item in printerDevice.SuppliesList)
        {
            // Matches "document feeder kit" in several languages. A match gets a part number and
            // becomes OtherSupply, which also keeps it out of the TonerCartridge branch below.
            if (item.Description.ToLower().Contains("kit do alimentador de documentos") || item.Description.ToLower().Contains("kit alimentador documentos") || item.Description.ToLower().Contains("kit alimentador de documentos") || item.Description.ToLower().Contains("kit chargeur de documents") || item.Description.ToLower().Contains("document feeder kit") || item.Description.ToLower().Contains("documentinvoerkit") || item.Description.ToLower().Contains("zestaw podajnika dokumentów") || item.Description.ToLower().Contains("kit d'alimentador de documents") || item.Description.ToLower().Contains("kit alimentatore documenti") || item.Description.ToLower().Contains("trealamh friothálacha doiciméad"))
            {
                item.PartNumber = GetPartNumberOnSupply(item.Description);
                item.Type = SupplyType.OtherSupply;
            }
            if (item.Type == SupplyType.TonerCartridge)
            {
                item.PartNumber = GetPartNumberOnSupply(item.Description);
                // `TrimEnd('\0')` strips trailing NUL characters so that "¬" directly follows the
                // visible text. The appended value is the same query for every cartridge, not one
                // per item.
                item.Description = item.Description.TrimEnd('\0') + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.2.1.0", printerDevice).ToString()).Remove(0, 2);
            }
            // This check runs last and overrides any type set above. It matches "clean rollers" in
            // several languages.
            if (item.Description.ToLower().Contains("limpar cilindros") || item.Description.ToLower().Contains("limpiar rodillos") || item.Description.ToLower().Contains("rolos limpos") || item.Description.ToLower().Contains("clean rollers") || item.Description.ToLower().Contains("schone rollen") || item.Description.ToLower().Contains("czyste rolki") || item.Description.ToLower().Contains("netejar rodets") || item.Description.ToLower().Contains("rulli puliti") || item.Description.ToLower().Contains("rouleaux propres"))
            {
                item.Type = SupplyType.UnknowSupply;
            }
        }
    }

    /// <summary>
    /// Three shared loaders run first. Each counter below sets only Total, so Mono and Color keep
    /// whatever the `Counter` constructor gives them.
    /// </summary>
    public override void LoadCountersList()
    {
        new HPDefaultModel(printerDevice).LoadCountersList();
        new HPDuplexEngine(printerDevice).LoadCountersList();
        new HPScan(printerDevice).LoadCountersList();
        Counter cnt = new(CounterType.Copy);
        cnt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice);
        Statistic.AddCounter(printerDevice, cnt);
        cnt = new Counter(CounterType.Fax);
        cnt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice);
        Statistic.AddCounter(printerDevice, cnt);
        cnt = new Counter(CounterType.TotalImpMono);
        cnt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice);
        Statistic.AddCounter(printerDevice, cnt);
        cnt = new Counter(CounterType.LargeFormatCopyMono);
        cnt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice);
        Statistic.AddCounter(printerDevice, cnt);
        cnt = new Counter(CounterType.LargeFormatCopy);
        cnt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice);
        Statistic.AddCounter(printerDevice, cnt);
        cnt = new Counter(CounterType.CopyAutoDuplexSidesCounted);
        cnt.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice);
        Statistic.AddCounter(printerDevice, cnt);
    }

    /// <summary>
    /// Finds the first "hp" regardless of case, even inside a word, and returns the trimmed text
    /// after it. For example, "Kit HP X1Y2" gives "X1Y2". With no "hp" in the description it
    /// returns an empty string.
    /// </summary>
    private static string GetPartNumberOnSupply(string description)
    {
        if (description.ToLower().Contains("hp"))
        {
            return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();
        }
        return string.Empty;
    }
}
