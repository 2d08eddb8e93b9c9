/*
 * Collects statistics for one printer model by combining SNMP queries with three XML documents
 * that are fetched once, in the constructor. Counters come from an SNMP lifetime total plus
 * per-subunit impression counts in the product usage document, and the firmware revision comes
 * from the product configuration document. Supplies are found by walking SNMP rows from index 1
 * until a row fails or is blank. Each found supply is then filled in by successive passes:
 * colorant, capacity, part number, status and serial. Last, serial and part numbers from the
 * consumable configuration document are laid over the matching supplies.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPDesignjetT120 : HPStatistics
{
    /// <summary>
    /// Product usage document, read by LoadCountersList for per-subunit impression counts.
    /// </summary>
    private XmlDocument _xmlDoc;

    /// <summary>
    /// Consumable configuration document, read only by the last pass of LoadSuppliesList to overlay
    /// serial and part numbers.
    /// </summary>
    private XmlDocument _xmlDocConsumableConfigDyn;

    /// <summary>
    /// Product configuration document, read only by GetFirmwareVersion.
    /// </summary>
    private XmlDocument _xmlDocProductConfigDyn;

    public HPDesignjetT120(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        // All three documents are fetched here, before any other method runs, so the Load and Get
        // methods only query data already in memory and make no further XML requests.
        var hPXmlHelper = new HPXmlHelper(this.printerDevice);
        _xmlDoc = hPXmlHelper.GetProductUsageDyn();
        _xmlDocConsumableConfigDyn = hPXmlHelper.GetConsumableConfigDyn();
        _xmlDocProductConfigDyn = hPXmlHelper.GetProductConfigDyn();
    }

    public override void GetIsColor()
    {
        // The colour flag is set to true unconditionally; nothing is queried.
        printerDevice.IsColor = true;
    }

    public override void LoadCountersList()
    {
        // Two managers share the document's name table: the first resolves the root and subunit
        // path and the second the dictionary children. Each child query below must use the second
        // one, because the dictionary prefix is registered only there.
        var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
        nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
        var nsmgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
        nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
        var counter = new Counter(CounterType.LifeTotal);
        // The lifetime total comes from SNMP, not from the XML, and is added before the loop, so
        // it is recorded even when the document has no subunits.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);
        // Each PrinterSubunit node adds two counters, one of raw impressions and one of
        // A4-equivalent impressions. If any child node is missing, SelectSingleNode returns null
        // and the resulting exception leaves the method, so later subunits are not read.
        foreach (XmlNode item in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
        {
            counter = new Counter(CounterType.ProductUsage);
            // Raw impression counts are parsed as integers with the current culture, so a value
            // with a decimal point would throw here.
            counter.Mono = Convert.ToInt32(item.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
            counter.Color = Convert.ToInt32(item.SelectSingleNode("dd:ColorImpressions", nsmgr2).InnerText);
            // This total is derived as mono plus colour rather than read. For example, 120 mono
            // and 30 colour give a total of 150.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
            Counter counter2 = new Counter(CounterType.A4EquivalentImpressions);
            // A4-equivalent values may be fractional, so they are parsed as doubles with the
            // invariant culture and then truncated. For example, "12.7" becomes 12.
            counter2.Total = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr2).InnerText, System.Globalization.CultureInfo.InvariantCulture);
            counter2.Mono = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr2).InnerText, System.Globalization.CultureInfo.InvariantCulture);
            counter2.Color = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr2).InnerText, System.Globalization.CultureInfo.InvariantCulture);
            Statistic.AddCounter(printerDevice, counter2);
        }
    }

    public override string GetFirmwareVersion()
    {
        string result = string.Empty;
        XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
        nsmgr.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
        nsmgr.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
        nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
        XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
        nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
        // When several Version nodes match, each one overwrites the result, so the last revision
        // wins. With no match, the result stays an empty string.
        foreach (XmlNode selectNode in _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", nsmgr))
        {
            result = selectNode.SelectSingleNode("dd:Revision", nsmgr2).InnerText;
        }

        return result;
    }

    public override void LoadSuppliesList()
    {
        // SNMP supply rows are 1-based. Every later pass relies on a supply's list position i
        // matching row i + 1, because each one rebuilds the OID from the position.
        int row = 1;
        while (true)
        {
            Supply supply = new Supply();
            try
            {
                // Discovery ends on the first row whose query throws or whose description is
                // empty, so a gap in the rows hides every row after it.
                object response = SnmpHelper.GetResponse(OidDescriptionInitial + row.ToString(), printerDevice);

                if (response is string)
                {
                    supply.Description = response.ToString();
                    // Three specific characters in the raw description are replaced by accented
                    // letters. Both branches apply the same mapping, so text from either response
                    // type reads alike.
                    supply.Description = supply.Description
                                               .Replace("?", "ç")
                                               .Replace("‡", "ç")
                                               .Replace("Æ", "ã");
                }
                else if (response is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                {
                    if (response is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        // Octet-string responses are converted to text through the inherited
                        // HexToString before the same character mapping is applied.
                        supply.Description = HexToString(response);
                    }

                    supply.Description = supply.Description
                                               .Replace("?", "ç")
                                               .Replace("‡", "ç")
                                               .Replace("Æ", "ã");
                }
            }
            catch
            {
                break;
            }

            // An empty description counts as the end of the table, just like a failed query.
            if (supply.Description.Length == 0)
            {
                break;
            }

            Statistic.AddSupply(printerDevice, supply);
            row++;
        }

        string oidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply2 = printerDevice.SuppliesList[i];
            // The colorant index is read per supply position, and the control ID is stored as the
            // matching row path without a leading dot.
            supply2.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(i + 1), printerDevice);
            supply2.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
        }

        string oidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
        for (int j = 0; j < printerDevice.SuppliesList.Count; j++)
        {
            Supply supply3 = printerDevice.SuppliesList[j];
            // An index of 0 means there is no colorant row to query, so the colour is guessed from
            // description keywords in English, Spanish or Portuguese. Black is tested first, so a
            // description holding both "black" and "cyan" becomes black. Anything unmatched
            // becomes "NoApply".
            if (supply3.ColorantIndex == 0)
            {
                if (supply3.Description.ToLower().IndexOf("black") > -1 || supply3.Description.ToLower().Contains("negro") || supply3.Description.ToLower().Contains("preto"))
                {
                    supply3.ColorantValue = "black";
                }
                else if (supply3.Description.ToLower().IndexOf("cyan") > -1 || supply3.Description.ToLower().Contains("ciano"))
                {
                    supply3.ColorantValue = "cyan";
                }
                else if (supply3.Description.ToLower().IndexOf("magenta") > -1)
                {
                    supply3.ColorantValue = "magenta";
                }
                else if (supply3.Description.ToLower().IndexOf("yellow") > -1 || supply3.Description.ToLower().Contains("amarillo") || supply3.Description.ToLower().Contains("amarelo"))
                {
                    supply3.ColorantValue = "yellow";
                }
                else
                {
                    supply3.ColorantValue = "NoApply";
                }

                continue;
            }

            try
            {
                // When there is a nonzero index, the colorant name is queried at that index and
                // normalized to the same keyword set. Any query failure falls back to "NoApply"
                // for this supply only.
                supply3.ColorantValue = SnmpHelper.GetResponse(oidColorantValue + supply3.ColorantIndex.ToString(), printerDevice).ToString().Trim();
                if (supply3.ColorantValue.ToLower().IndexOf("black") > -1 || supply3.ColorantValue.ToLower().Contains("negro") || supply3.ColorantValue.ToLower().Contains("preto"))
                {
                    supply3.ColorantValue = "black";
                }
                else if (supply3.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply3.ColorantValue.ToLower().Contains("ciano"))
                {
                    supply3.ColorantValue = "cyan";
                }
                else if (supply3.ColorantValue.ToLower().IndexOf("magenta") > -1)
                {
                    supply3.ColorantValue = "magenta";
                }
                else if (supply3.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply3.ColorantValue.ToLower().Contains("amarillo") || supply3.ColorantValue.ToLower().Contains("amarelo"))
                {
                    supply3.ColorantValue = "yellow";
                }
                else
                {
                    supply3.ColorantValue = "NoApply";
                }
            }
            catch
            {
                supply3.ColorantValue = "NoApply";
            }
        }

        string oidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        string oidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        string oidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        string oidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
        // Capacity, type, level and unit are read for every supply by position. These values from
        // the device may be overridden in the next pass.
        for (int k = 0; k < printerDevice.SuppliesList.Count; k++)
        {
            Supply supply5 = printerDevice.SuppliesList[k];
            supply5.MaxCapacity = SnmpHelper.GetResponseInt32(oidMaxCapacity + Convert.ToString(k + 1), printerDevice);
            supply5.Type = (SupplyType)SnmpHelper.GetResponseInt32(oidType + Convert.ToString(k + 1), printerDevice);
            supply5.Level = SnmpHelper.GetResponseInt32(oidLevel + Convert.ToString(k + 1), printerDevice);
            supply5.Unit = SnmpHelper.GetResponseInt32(oidUnit + Convert.ToString(k + 1), printerDevice);
        }

        foreach (Supply supply6 in printerDevice.SuppliesList)
        {
            try
            {
                // The part number is taken as the last space-separated word of the description.
                // For "Toner C4127X", lastSpace is 5 and the substring is " C4127X", which trims
                // to "C4127X". With no space, lastSpace is -1, Substring throws, and the catch
                // leaves the part number empty.
                int lastSpace = supply6.Description.LastIndexOf(" ");
                int length = supply6.Description.Length - lastSpace;
                string input = supply6.Description.Substring(lastSpace, length).Trim();
                Regex regex = new Regex("\\S\\S\\d\\d\\d\\S");
                // A part number is accepted only if it is exactly six characters long and contains
                // two non-space characters, three digits and one more non-space character.
                // Otherwise it is set to empty.
                if (regex.IsMatch(input) && input.Length == 6)
                {
                    supply6.PartNumber = input;
                }
                else
                {
                    supply6.PartNumber = string.Empty;
                }
            }
            catch
            {
                supply6.PartNumber = string.Empty;
            }

            if (supply6.PartNumber.Length > 0)
            {
                // A recognised part number replaces the SNMP capacity with a fixed value from this
                // table. For example, "C4127X" is lowercased to "c4127x" and gets 10000. Unlisted
                // part numbers keep the device value.
                switch (supply6.PartNumber.ToLower())
                {
                    case "c4127x":
                    case "c8061x":
                        supply6.MaxCapacity = 10000;
                        break;
                    case "q1338a":
                    case "q6511x":
                    case "ce255x":
                        supply6.MaxCapacity = 12000;
                        break;
                    case "c8061a":
                    case "q5949x":
                    case "q2610a":
                    case "q6511a":
                    case "ce255a":
                        supply6.MaxCapacity = 6000;
                        break;
                    case "c7115a":
                    case "c4092a":
                    case "q2624a":
                    case "q5949a":
                    case "q2613a":
                    case "c3906a":
                        supply6.MaxCapacity = 2500;
                        break;
                    case "q2612a":
                        supply6.MaxCapacity = 2000;
                        break;
                    case "c7115x":
                    case "cc530a":
                        supply6.MaxCapacity = 3500;
                        break;
                    case "q2613x":
                        supply6.MaxCapacity = 4000;
                        break;
                    case "q7553a":
                        supply6.MaxCapacity = 3000;
                        break;
                    case "q7553x":
                        supply6.MaxCapacity = 7000;
                        break;
                    case "c4096a":
                        supply6.MaxCapacity = 5000;
                        break;
                    case "q7551a":
                    case "ce505x":
                        supply6.MaxCapacity = 6500;
                        break;
                    case "q7551x":
                        supply6.MaxCapacity = 13000;
                        break;
                    case "cc531a":
                    case "cc532a":
                    case "cc533a":
                        supply6.MaxCapacity = 2800;
                        break;
                    case "ce505a":
                        supply6.MaxCapacity = 2300;
                        break;
                }
            }

            // When the unit code is 19, the raw level is used directly as the remaining status.
            // Otherwise CalcStatusSupply runs, and it runs after the capacity override above, so
            // any capacity it reads is the table value.
            if (supply6.Unit == 19)
            {
                supply6.StatusRemain = supply6.Level;
            }
            else
            {
                supply6.CalcStatusSupply();
            }
        }

        for (int m = 0; m < printerDevice.SuppliesList.Count; m++)
        {
            // Serial numbers are fetched per 1-based row. A failed lookup yields an empty string
            // rather than stopping the loop.
            printerDevice.SuppliesList[m].SerialNumber = GetSerialNumberFromSupply(m + 1);
        }

        // Every step of the XML overlay sits in one empty catch. Any exception, such as a missing
        // node, silently ends the overlay, and the changes already applied to earlier supplies are
        // kept.
        try
        {
            XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNamespaceManager.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            foreach (XmlNode item in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNamespaceManager))
            {
                Supply supply7 = new Supply();
                string innerText = item.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr).InnerText;
                supply7.Description = innerText;
                // Only types whose text contains "ink" are given a type here. The match below
                // compares this type with each SNMP supply's type.
                if (innerText.ToLower().Contains("ink"))
                {
                    supply7.Type = SupplyType.InkCartridge;
                }

                // Entries whose type text contains "print" keep no serial, part number or
                // colorant. For the other entries, the one-letter icon label k, c, m or y is
                // mapped to a colour name.
                if (!innerText.ToLower().Contains("print"))
                {
                    supply7.SerialNumber = item.SelectSingleNode("dd:SerialNumber", nsmgr).InnerText;
                    supply7.PartNumber = item.SelectSingleNode("dd:ProductNumber", nsmgr).InnerText;
                    switch (item.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsmgr).InnerText.ToLower())
                    {
                        case "k":
                            supply7.ColorantValue = "Black";
                            break;
                        case "c":
                            supply7.ColorantValue = "Cyan";
                            break;
                        case "m":
                            supply7.ColorantValue = "Magenta";
                            break;
                        case "y":
                            supply7.ColorantValue = "Yellow";
                            break;
                    }
                }

                foreach (Supply supplies in printerDevice.SuppliesList)
                {
                    // A match needs the same supply type and the same colorant name, compared
                    // case-insensitively. Every matching SNMP supply takes the XML serial and part
                    // number.
                    if (supplies.Type == supply7.Type && supplies.ColorantValue.ToLower() == supply7.ColorantValue.ToLower())
                    {
                        supplies.SerialNumber = supply7.SerialNumber;
                        supplies.PartNumber = supply7.PartNumber;
                        if (supplies.MaxCapacity > 0)
                        {
                            // Remaining status is recomputed as an integer percentage of capacity.
                            // For example, a level of 30 with a capacity of 120 gives 3000 / 120 =
                            // 25.
                            supplies.StatusRemain = Convert.ToInt32(supplies.Level * 100 / supplies.MaxCapacity);
                        }
                        // After the status is computed, the capacity is set to -2. Because the
                        // percentage is guarded by a positive capacity, a second match of the same
                        // supply leaves its status unchanged.
                        supplies.MaxCapacity = -2;
                    }
                }
            }
        }
        catch
        {
        }
    }

    private string GetSerialNumberFromSupply(int supplyID)
    {
        try
        {
            // The serial is the response text with its first two characters dropped. A failed
            // query or a response shorter than two characters throws and returns an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID + ".0", printerDevice).ToString().Substring(2);
        }
        catch
        {
            return string.Empty;
        }
    }
}
