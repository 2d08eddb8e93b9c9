/*
 * Gathers statistics for one printer model by combining SNMP queries with two XML documents
 * fetched once when the object is built. The constructor stores the device and caches a
 * consumable-config document and a product-usage document. LoadSuppliesList builds a
 * label-code-to-serial map from the first document and fills in each supply's serial, part number,
 * level and remaining percentage. LoadCountersList reads A4-equivalent counts from the second
 * document and adds SNMP-based A3, duplex and scanner counters. It then deletes every MainCounter
 * entry from the shared device's counter list. The capability getters set fixed flags and do not
 * query the device.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPOfficeJetPro7720 : HPStatistics
{
    /// <summary>
    /// Product-usage document; LoadCountersList walks its PrinterSubunit nodes for the
    /// A4-equivalent counters.
    /// </summary>
    private XmlDocument _xmlDocProductUsageDyn;
    /// <summary>
    /// Consumable-config document; GetSerialNumberXml turns its ConsumableInfo nodes into a
    /// label-code-to-serial map.
    /// </summary>
    private XmlDocument _xmlDocConsumableConfigDyn;

    public HPOfficeJetPro7720(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        var xmlHelper = new HPXmlHelper(this.printerDevice);
        // Both documents are fetched once here, so every later load reads the same snapshot
        // instead of asking the device again.
        _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        _xmlDocProductUsageDyn = xmlHelper.GetProductUsageDyn();
    }

    public override void GetIsCopier()
    {
        // The flags for this model are fixed: each capability getter sets its flag to true without
        // asking the device.
        printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = true;
    }

    public override string GetFirmwareVersion()
    {
        // Joins two HP-specific SNMP values with a '¬' separator, so both parts come back in one
        // string.
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString() + "¬" +
               SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
    }

    public override void LoadSuppliesList()
    {
        // The base load fills SuppliesList; the loop below enriches each entry in place.
        base.LoadSuppliesList();

        var serialList = GetSerialNumberXml();

        // cont is the 1-based row index into the SNMP supply tables. The pre-increment on the
        // level query makes the first supply read row 1, and the capacity query reuses that value.
        // For example, the third supply reads ...9.1.3 and ...8.1.3, so list order is matched to
        // table rows one to one.
        var cont = 0;

        var maxCapacityPattern = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        var levelPattern = ".1.3.6.1.2.1.43.11.1.1.9.1.";

        foreach (var item in printerDevice.SuppliesList)
        {
            SetSerialNumberForSupply(serialList, item);

            item.PartNumber = GetPartNumber(item.Description);
            item.Level = SnmpHelper.GetResponseInt32(levelPattern + ++cont, printerDevice);

            // StatusRemain is the level as a percentage of capacity; for example, level 30 of
            // capacity 120 gives 25.
            item.StatusRemain = CalcStatusSupply(SnmpHelper.GetResponseInt32(maxCapacityPattern + cont, printerDevice), item.Level);
            // The queried capacity only feeds the percentage above; MaxCapacity itself is stored
            // as -2.
            item.MaxCapacity = -2;
        }
    }

    public override void LoadCountersList()
    {
        var totalCounter = new Counter(CounterType.TotalImpressions)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };

        Statistic.AddCounter(printerDevice, totalCounter);

        // Both managers share the document's name table: pudyn resolves the ProductUsageDyn path,
        // and dd resolves the dictionary elements under each subunit.
        var nsPudn = new XmlNamespaceManager(_xmlDocProductUsageDyn.NameTable);
        nsPudn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

        var nsDD = new XmlNamespaceManager(_xmlDocProductUsageDyn.NameTable);
        nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        //A4 Counters
        foreach (XmlNode Info in _xmlDocProductUsageDyn.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsPudn))
        {
            // A missing total or mono node, or text that is not a number, throws and skips this
            // subunit. Values are parsed as doubles and truncated, so '1234.9' becomes 1234.
            try
            {
                var counterA4 = new Counter(CounterType.A4EquivalentImpressions)
                {
                    Total = (int)Convert.ToDouble(
                        Info.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsDD).InnerText,
                        CultureInfo.InvariantCulture),
                    Mono = (int)Convert.ToDouble(
                        Info.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsDD)
                            .InnerText, CultureInfo.InvariantCulture)
                };

                // Color is optional: a failure only logs a warning and leaves Color at its
                // default, and the counter can still be added.
                try
                {
                    counterA4.Color = (int)Convert.ToDouble(
                        Info.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsDD).InnerText,
                        CultureInfo.InvariantCulture);
                }
                catch
                {
                    AgentSDK.Log.Warning($"Warning => {printerDevice.Model} Failed to capture Total A4 Color Counter");
                }

                // A subunit whose A4 total is zero or negative is not recorded.
                if (counterA4.Total > 0)
                    Statistic.AddCounter(printerDevice, counterA4);
            }
            catch
            {
                // ignored
            }
        }

        //A3 Counters - There is no values loaded in any printer we read, so we will use this just for Color and Mono counters
        var a3Counter = new Counter(CounterType.A3EquivalentImpressions);
        a3Counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
        a3Counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
        // The total is the sum of the two SNMP readings; for example, mono 800 and color 200 give
        // 1000.
        a3Counter.Total = a3Counter.Mono + a3Counter.Color;

        Statistic.AddCounter(printerDevice, a3Counter);

        //Duplex counter - There is no values loaded in any printer we read, so we will use this
        var duplexCounter = new Counter(CounterType.DuplexSheetCount)
        { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice) };

        Statistic.AddCounter(printerDevice, duplexCounter);

        //Scanner Counters
        var scanner = new HPScan(printerDevice);
        // The scanner helper loads its counters into the same device; the cleanup below runs after
        // it.
        scanner.LoadCountersList();

        //Remove MainCounter - TotalImpresions
        foreach (var counter in printerDevice.CountersList.ToList())
            if (counter.Type.Equals(CounterType.MainCounter))
                printerDevice.CountersList.Remove(counter);
    }

    #region private Methods

    /// <summary>
    ///     Calc Status Supply
    /// </summary>
    /// <param name="maxCapacity">MaxCapacity</param>
    /// <param name="level"></param>
    /// <returns>int</returns>
    private int CalcStatusSupply(int maxCapacity, int level)
    {
        // Integer division truncates before the conversion, so level 45 of 200 gives 22. A
        // capacity of zero raises DivideByZeroException to the caller.
        return Convert.ToInt32(level * 100 / maxCapacity);
    }

    /// <summary>
    ///     Get Part Number from Description
    /// </summary>
    /// <param name="description">string</param>
    /// <returns>string</returns>
    private string GetPartNumber(string description)
    {
        try
        {
            // Keeps the text from the first 'hp' (in any case), then drops three characters for
            // 'hp' plus one separator. For example, 'Black HP 952XL' becomes 'HP 952XL' and then
            // '952XL'.
            var pntIndex = description.ToLower().IndexOf("hp");
            description = description.Substring(pntIndex, description.Length - pntIndex);
            if (description.ToLower().Contains("hp"))
                description = description.Substring(3);

            // A remainder that mentions 'none' gives no part number.
            if (description.ToLower().Contains("none"))
                return string.Empty;

            return description;
        }
        catch
        {
            // Any exception gives an empty string. This includes a description with no 'hp', where
            // IndexOf returns -1 and Substring throws, and a null description.
            return string.Empty;
        }
    }

    /// <summary>
    ///     Get Serial Number XML
    /// </summary>
    /// <returns>Dictionary</returns>
    private Dictionary<string, string> GetSerialNumberXml()
    {
        var nsCcdyn = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
        nsCcdyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

        var nsDD = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
        nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var serialList = new Dictionary<string, string>();
        // Each ConsumableInfo adds one label-code-to-serial entry. An entry missing either node
        // throws and is skipped, and so is a repeat of a label code already added, so the first
        // occurrence wins.
        foreach (XmlNode Info in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsCcdyn))
        {
            try
            {
                serialList.Add(Info.SelectSingleNode("dd:ConsumableLabelCode", nsDD).InnerText,
                    Info.SelectSingleNode("dd:SerialNumber", nsDD).InnerText);
            }
            catch
            {
                // ignored
            }
        }

        return serialList;
    }

    /// <summary>
    ///     Set Serial Number For Supply
    /// </summary>
    private static void SetSerialNumberForSupply(Dictionary<string, string> serialList, Supply item)
    {
        // Matches the supply's colorant name to a one-letter label code, ignoring case, and stops
        // at the first match. A colorant with no matching code keeps its existing SerialNumber.
        foreach (var serialNumber in serialList)
            switch (item.ColorantValue.ToLower())
            {
                case "black" when serialNumber.Key.ToLower().Equals("k"):
                    item.SerialNumber = serialNumber.Value;
                    return;
                case "cyan" when serialNumber.Key.ToLower().Equals("c"):
                    item.SerialNumber = serialNumber.Value;
                    return;
                case "magenta" when serialNumber.Key.ToLower().Equals("m"):
                    item.SerialNumber = serialNumber.Value;
                    return;
                case "yellow" when serialNumber.Key.ToLower().Equals("y"):
                    item.SerialNumber = serialNumber.Value;
                    return;
            }
    }

    #endregion
}
