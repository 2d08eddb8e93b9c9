/*
 * Collects counters and supply data for one device. The constructor fetches two XML documents
 * once. LoadCountersList combines the SNMP total with per-subunit copy and duplex counts from the
 * usage document. LoadSuppliesList fills the supply list in stages: descriptions by SNMP index,
 * then colorant, capacity, type, level and unit, then part-number capacities and remaining status,
 * then SNMP serial numbers, which the consumable XML overwrites where type and colour match. Every
 * stage treats list position i as SNMP index i+1.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Text.RegularExpressions;
using System.Xml;

using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

/// <summary>
/// Statistics reader for this model: counters come from usage XML, supplies are walked over SNMP,
/// and serial numbers come from SNMP and from the consumable configuration XML.
/// </summary>
public class HPOfficeJetPro6970: HPStatistics
{
    /// <summary>
    /// Usage XML read by LoadCountersList.
    /// </summary>
    private XmlDocument _xmlDoc;
    /// <summary>
    /// Consumable XML, read only in the last stage of LoadSuppliesList to replace serial numbers.
    /// </summary>
    private XmlDocument _xmlDocConsumableConfigDyn;

    /// <summary>
    /// Both documents are fetched once here and shared by every later Load call on this instance.
    /// </summary>
    public HPOfficeJetPro6970(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        var hpXmlHelper = new HPXmlHelper(_printerDevice);
        _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
    }

    /// <summary>
    /// Counter handling follows the same pattern as the other usage-XML models: the SNMP total,
    /// then a copy counter and a duplex counter for each PrinterSubunit.
    /// </summary>
    public override void LoadCountersList()
    {
        var xnsManager = new XmlNamespaceManager(this._xmlDoc.NameTable);
        xnsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

        var xnsManager2 = new XmlNamespaceManager(this._xmlDoc.NameTable);
        xnsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var counter = new Counter(CounterType.Total);
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
        // A total of zero or less is not recorded.
        if (counter.Total > 0)
        {
            Statistic.AddCounter(_printerDevice, counter);
        }

        XmlNodeList xmlPrintSubunits = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnsManager);
        foreach (XmlNode xmlNode in xmlPrintSubunits)
        {
            counter = new Counter(CounterType.Copy);
            counter.Mono = Convert.ToInt32(xmlNode.SelectSingleNode("dd:MonochromeImpressions", xnsManager2).InnerText);
            counter.Color = Convert.ToInt32(xmlNode.SelectSingleNode("dd:ColorImpressions", xnsManager2).InnerText);
            // The copy total is the sum of mono and colour, e.g. 1200 mono and 300 colour give
            // 1500. A total of zero skips the copy counter.
            counter.Total = counter.Mono + counter.Color;
            if (counter.Total > 0)
            {
                Statistic.AddCounter(_printerDevice, counter);
            }

            counter = new Counter(CounterType.Duplex);
            // Duplex is added for each subunit even at zero. A missing DuplexSheets node throws
            // out of the method.
            counter.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:DuplexSheets", xnsManager2).InnerText);
            Statistic.AddCounter(_printerDevice, counter);
        }
    }

    /// <summary>
    /// Base supply discovery is not called; the whole list is built by the stages below, in this
    /// order, because each stage reads fields set by an earlier one.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // SNMP table indexes start at 1, so discovery starts there.
        var supplyId = 1;
        string oidSupplyColorantIndex, oidSupplyColorantValue, oidSupplyMaxCapacity, oidSupplyLevel, oidSupplyType, oidSupplyUnit;

        // Reads supply descriptions at indexes 1 and upward and stops at the first read that
        // throws or returns an empty description. Later loops address supply i at SNMP index i+1,
        // so the list order must follow that index.
        while (true)
        {
            var supply = new Supply();
            try
            {
                // The index is appended to the description OID prefix, e.g. supplyId 3 yields the
                // prefix followed by "3".
                var objAux = SnmpHelper.GetResponse(OidDescriptionInitial + supplyId, _printerDevice);
                // A string response is used as is and an OctetString goes through HexToString. Any
                // other response type leaves Description at the Supply default.
                if (objAux is string)
                {
                    supply.Description = objAux.ToString();
                    // Every "?" and "‡" becomes "ç" and every "Æ" becomes "ã"; this includes any
                    // literal question mark in the description.
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (objAux is OctetString)
                {
                    if ((OctetString)objAux as OctetString != null)
                    {
                        supply.Description = this.HexToString(objAux);
                    }

                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
            }
            catch (Exception)
            {
                // A failed read ends discovery; the supplies already added are kept.
                break;
            }
            // An empty description also ends discovery, e.g. if indexes 1 to 4 answer and 5
            // returns empty, four supplies are kept.
            if (supply.Description.Length == 0)
            {
                break;
            }
            Statistic.AddSupply(_printerDevice, supply);
            supplyId++;
        }

        oidSupplyColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            // A colorant index of 0 routes the supply to the description-based guess in the next
            // loop.
            supplyItem.ColorantIndex = SnmpHelper.GetResponseInt32(oidSupplyColorantIndex + Convert.ToString(i + 1), _printerDevice);
            // The stored control ID is the OID for this index, written without the leading dot
            // that the query prefixes have.
            supplyItem.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
        }

        oidSupplyColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            if (supplyItem.ColorantIndex == 0)
            {
                // The checks run in a fixed order, so a description naming two colours takes the
                // first match, e.g. "Cyan and Black" becomes "black".
                if (supplyItem.Description.ToLower().IndexOf("black") > -1 || supplyItem.Description.ToLower().Contains("negro") || supplyItem.Description.ToLower().Contains("preto"))
                {
                    supplyItem.ColorantValue = "black";
                }
                else if (supplyItem.Description.ToLower().IndexOf("cyan") > -1 || supplyItem.Description.ToLower().Contains("ciano"))
                {
                    supplyItem.ColorantValue = "cyan";
                }
                else if (supplyItem.Description.ToLower().IndexOf("magenta") > -1)
                {
                    supplyItem.ColorantValue = "magenta";
                }
                else if (supplyItem.Description.ToLower().IndexOf("yellow") > -1 || supplyItem.Description.ToLower().Contains("amarillo") || supplyItem.Description.ToLower().Contains("amarelo"))
                {
                    supplyItem.ColorantValue = "yellow";
                }
                else
                {
                    supplyItem.ColorantValue = "NoApply";
                }
            }
            else
            {
                try
                {
                    // The colorant name read from the device is normalised to the same lower-case
                    // colour words used when guessing from the description.
                    supplyItem.ColorantValue = SnmpHelper.GetResponse(oidSupplyColorantValue + supplyItem.ColorantIndex, _printerDevice).ToString().Trim();

                    // The same word order as the description check applies, so a device value such
                    // as "Photo Black" becomes "black", and an unrecognised name becomes
                    // "NoApply".
                    if (
                        supplyItem.ColorantValue.ToLower().IndexOf("black") > -1
                        || supplyItem.ColorantValue.ToLower().Contains("negro")
                        || supplyItem.ColorantValue.ToLower().Contains("preto")
                       )
                    {
                        supplyItem.ColorantValue = "black";
                    }
                    else if (supplyItem.ColorantValue.ToLower().IndexOf("cyan") > -1 || supplyItem.ColorantValue.ToLower().Contains("ciano"))
                    {
                        supplyItem.ColorantValue = "cyan";
                    }
                    else if (supplyItem.ColorantValue.ToLower().IndexOf("magenta") > -1)
                    {
                        supplyItem.ColorantValue = "magenta";
                    }
                    else if (supplyItem.ColorantValue.ToLower().IndexOf("yellow") > -1 || supplyItem.ColorantValue.ToLower().Contains("amarillo") || supplyItem.ColorantValue.ToLower().Contains("amarelo"))
                    {
                        supplyItem.ColorantValue = "yellow";
                    }
                    else
                    {
                        supplyItem.ColorantValue = "NoApply";
                    }
                }
                catch
                {
                    // A failed read, or a null response whose ToString throws, gives "NoApply".
                    supplyItem.ColorantValue = "NoApply";
                }
            }
        }

        oidSupplyMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        oidSupplyLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        oidSupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        oidSupplyUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

        // Capacity, type, level and unit are read before the part-number stage, so a table
        // capacity can replace the SNMP capacity and the unit is known when status is chosen.
        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];
            supplyItem.MaxCapacity = SnmpHelper.GetResponseInt32(oidSupplyMaxCapacity + Convert.ToString(i + 1), _printerDevice);
            supplyItem.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidSupplyType + Convert.ToString(i + 1), _printerDevice);
            supplyItem.Level = SnmpHelper.GetResponseInt32(oidSupplyLevel + Convert.ToString(i + 1), _printerDevice);
            // Unit is read here because the status step below chooses between a percent level and
            // a calculated one.
            supplyItem.Unit = SnmpHelper.GetResponseInt32(oidSupplyUnit + Convert.ToString(i + 1), _printerDevice);
        }
        // This stage runs after all SNMP fields are set, so the status calculation sees final
        // capacities.
        foreach (var supply in _printerDevice.SuppliesList)
        {
            try
            {
                // Traced example: "Black Cartridge CE255X" has its last space at 15 and length 22,
                // so Substring(15, 7) gives " CE255X", trimmed to "CE255X". With no space the
                // start is -1, Substring throws and the catch leaves the part number empty.
                var indexOfLastSpace = supply.Description.LastIndexOf(" ");
                var lenghtPartNumber = supply.Description.Length - indexOfLastSpace;
                var partNumber = supply.Description.Substring(indexOfLastSpace, lenghtPartNumber).Trim();

                // Only a six-character word with two non-space characters, three digits and one
                // more non-space character counts as a part number, e.g. "CE255X"; anything else
                // leaves the part number empty.
                var re = new System.Text.RegularExpressions.Regex(@"\S\S\d\d\d\S");
                // IsMatch finds the pattern anywhere in the word, so the exact length of six makes
                // the match cover the whole word.
                if (re.IsMatch(partNumber) && partNumber.Length == 6)
                {
                    supply.PartNumber = partNumber;
                }
                else
                {
                    supply.PartNumber = string.Empty;
                }
            }
            catch (Exception)
            {
                supply.PartNumber = string.Empty;
            }

            // Only a non-empty part number is looked up; unknown part numbers keep the SNMP
            // capacity.
            if (supply.PartNumber.Length > 0)
            {
                // Capacities from this table override the SNMP capacity read above.
                switch (supply.PartNumber.ToLower())
                {
                    // Example: "CE255X" is lowered to "ce255x" and sets MaxCapacity to 12000.
                    case "c4127x":
                        supply.MaxCapacity = 10000;
                        break;
                    case "q1338a":
                        supply.MaxCapacity = 12000;
                        break;
                    case "c8061x":
                        supply.MaxCapacity = 10000;
                        break;
                    case "c8061a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "c7115a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q2612a":
                        supply.MaxCapacity = 2000;
                        break;
                    case "c4092a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q2624a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q5949a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "c7115x":
                        supply.MaxCapacity = 3500;
                        break;
                    case "q2613a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "q2613x":
                        supply.MaxCapacity = 4000;
                        break;
                    case "q5949x":
                        supply.MaxCapacity = 6000;
                        break;
                    case "q7553a":
                        supply.MaxCapacity = 3000;
                        break;
                    case "q7553x":
                        supply.MaxCapacity = 7000;
                        break;
                    case "c4096a":
                        supply.MaxCapacity = 5000;
                        break;
                    case "q2610a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "q6511a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "q6511x":
                        supply.MaxCapacity = 12000;
                        break;
                    case "q7551a":
                        supply.MaxCapacity = 6500;
                        break;
                    case "q7551x":
                        supply.MaxCapacity = 13000;
                        break;
                    case "c3906a":
                        supply.MaxCapacity = 2500;
                        break;
                    case "ce255a":
                        supply.MaxCapacity = 6000;
                        break;
                    case "ce255x":
                        supply.MaxCapacity = 12000;
                        break;
                    case "cc530a":
                        supply.MaxCapacity = 3500;
                        break;
                    case "cc531a":
                        supply.MaxCapacity = 2800;
                        break;
                    case "cc532a":
                        supply.MaxCapacity = 2800;
                        break;
                    case "cc533a":
                        supply.MaxCapacity = 2800;
                        break;
                    case "ce505a":
                        supply.MaxCapacity = 2300;
                        break;
                    case "ce505x":
                        supply.MaxCapacity = 6500;
                        break;

                }
            }

            // A percent level becomes the remaining value directly, e.g. Level 40 gives
            // StatusRemain 40 regardless of capacity; other units go to CalcStatusSupply with the
            // capacity set above.
            if (supply.Unit == (int)SupplyUnit.Percent)
            {
                supply.StatusRemain = supply.Level;
            }
            else
            {
                supply.CalcStatusSupply();
            }
        }

        // Serial numbers are read per position, using index i+1 as for the other tables.
        for (int i = 0; i < this._printerDevice.SuppliesList.Count; i++)
        {
            var supplyItem = this._printerDevice.SuppliesList[i];

            // Gets the first serial number from a vendor OID. The consumable XML below can then
            // overwrite it for supplies it matches.
            supplyItem.SerialNumber = this.GetSerialNumberFromSupply(i + 1);
        }
        // Any failure in the XML step is ignored, so the SNMP serial numbers and capacities read
        // above stay in place.
        try
        {
            // buscando número de série de suprimentos com base no XML alternativo                       

            var xnsManager = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
            // The consumable document uses its own namespace for the root path; the dd prefix is
            // shared with the usage document.
            xnsManager.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            var xnsManager2 = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
            xnsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each ConsumableInfo becomes a temporary Supply used only for matching; it is never
            // added to the device list.
            XmlNodeList xmlConsumableInfos = this._xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xnsManager);
            foreach (XmlNode xmlNode in xmlConsumableInfos)
            {
                var supply = new Supply();
                // A missing ConsumableTypeEnum node throws into the outer catch and stops the
                // remaining entries, while serial numbers already copied from earlier entries
                // stay.
                string consumableTypeEnum = xmlNode.SelectSingleNode("dd:ConsumableTypeEnum", xnsManager2).InnerText;
                supply.Description = consumableTypeEnum;

                // Type is set only for ink entries. Other entries keep the Supply default type, so
                // they match only list supplies whose SNMP type equals that default.
                if (consumableTypeEnum.ToLower().Contains("ink"))
                {
                    supply.Type = SupplyType.Ink;
                }

                // Entries whose type contains "print" are skipped for serial and colour, and keep
                // an empty colour.
                if (!consumableTypeEnum.ToLower().Contains("print"))
                {
                    // A missing SerialNumber or icon Label node throws into the outer catch,
                    // ending the XML stage at this entry.
                    supply.SerialNumber = xmlNode.SelectSingleNode("dd:SerialNumber", xnsManager2).InnerText;

                    // Single-letter icon labels are mapped to colour names; other labels leave the
                    // colour unset.
                    switch (xmlNode.SelectSingleNode("dd:ConsumableIcon/dd:Label", xnsManager2).InnerText.ToLower())
                    {
                        // Labels "k", "c", "m" and "y", in either case, map to the four colours,
                        // which the match below compares case-insensitively with the SNMP colour
                        // words.
                        case "k":
                            supply.ColorantValue = "Black";
                            break;
                        case "c":
                            supply.ColorantValue = "Cyan";
                            break;
                        case "m":
                            supply.ColorantValue = "Magenta";
                            break;
                        case "y":
                            supply.ColorantValue = "Yellow";
                            break;
                    }
                }

                // One XML entry can update several list supplies, and a later entry with the same
                // type and colour overwrites the serial number set by an earlier one.
                foreach (var item in this._printerDevice.SuppliesList)
                {
                    // Matching compares type and colour case-insensitively, so "Black" from the
                    // XML matches "black" from SNMP. Every supply that matches gets the serial
                    // number and a MaxCapacity of -2.
                    if (item.Type == supply.Type && item.ColorantValue.ToLower() == supply.ColorantValue.ToLower())
                    {
                        item.SerialNumber = supply.SerialNumber;
                        // Status was already computed in the stage above, so setting -2 here does
                        // not change StatusRemain.
                        item.MaxCapacity = -2;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds the vendor OID from the 1-based supply index followed by ".0", e.g. index 2 ends in
    /// "3.2.0".
    /// </summary>
    private string GetSerialNumberFromSupply(int supplyID)
    {
        try
        {
            // The first two characters of the response are dropped. Any failure, including a
            // response shorter than two characters, returns an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID + ".0", _printerDevice).ToString().Substring(2);
        }
        catch (Exception)
        {
            // An empty string leaves the supply without a serial number unless the consumable XML
            // supplies one.
            return string.Empty;
        }
    }
}
