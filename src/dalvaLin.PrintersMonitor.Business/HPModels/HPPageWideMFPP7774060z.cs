/*
 * Collects firmware, page counters and supply details for one printer model by combining XML
 * documents fetched once at construction with SNMP queries. The constructor loads product usage,
 * product configuration and consumable configuration XML. GetFirmwareVersion reads the
 * configuration document, LoadCountersList reads the usage document, and LoadSuppliesList uses
 * both SNMP and the consumable document. LoadSuppliesList fills the supply list in stages:
 * descriptions, colorants, capacity and level, part numbers and remaining status, serial numbers,
 * then overrides from the XML. Each later stage queries SNMP row i + 1 for the supply at list
 * position i.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPPageWideMFPP7774060z : HPStatistics
{
    /// <summary>
    /// Product usage XML, read by LoadCountersList for impression, duplex and scan totals.
    /// </summary>
    private XmlDocument _xmlDoc;
    /// <summary>
    /// Product configuration XML, read only by GetFirmwareVersion.
    /// </summary>
    private XmlDocument _xmlDocProductConfigDyn;
    /// <summary>
    /// Consumable configuration XML, used at the end of LoadSuppliesList to attach serial and part
    /// numbers to matching SNMP supplies.
    /// </summary>
    private XmlDocument _xmlDocConsumableConfigDyn;

    public HPPageWideMFPP7774060z(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        // All three documents are fetched here, once per instance, so later calls read from memory
        // rather than from the device.
        HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
        _xmlDoc = xmlHelper.GetProductUsageDyn();
        _xmlDocProductConfigDyn = xmlHelper.GetProductConfigDyn();
        _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
    }

    public override string GetFirmwareVersion()
    {
        string firmwareRevision = string.Empty;

        // Both namespace managers share the document's NameTable. The path mixes two
        // product-config schema namespaces with the dictionary namespace.
        XmlNamespaceManager productNamespaces = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
        productNamespaces.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
        productNamespaces.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
        productNamespaces.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        XmlNamespaceManager dictionaryNamespaces = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
        dictionaryNamespaces.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

        var products = _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", productNamespaces);

        // When several Version nodes exist, each pass overwrites the result, so the last node's
        // Revision wins. With no nodes, the empty string is returned. A Version node without a
        // Revision child throws, and nothing here catches it.
        foreach (XmlNode color in products)
        {
            firmwareRevision = color.SelectSingleNode("dd:Revision", dictionaryNamespaces).InnerText;
        }

        return firmwareRevision;
    }

    public override void LoadCountersList()
    {
        // The base counters and the HPAccentCountersRule counters are loaded first, so the loop
        // below can strip the types that this model rebuilds from XML.
        base.LoadCountersList();

        new HPAccentCountersRule(printerDevice).LoadCountersList();


        // The list is copied so that counters can be removed from printerDevice.CountersList while iterating.
        // Counter types removed here are rebuilt below from the usage XML, apart from the base
        // ones, which are dropped.
        foreach (Counter counter in new List<Counter>(printerDevice.CountersList))
        {
            // The black-and-white count is kept in the list but its mono and color parts are
            // zeroed.
            if (counter.Type == CounterType.PrintColor_BlackAndWhiteCount)
                counter.Mono = counter.Color = 0;

            if (counter.Type == CounterType.GeneralCounter || counter.Type == CounterType.PrintColor || counter.Type == CounterType.PrintPageOnly || counter.Type == CounterType.Duplex || counter.Type == CounterType.Scan)
                printerDevice.CountersList.Remove(counter);
        }

        // Any missing node or unparsable number jumps to the empty catch. Counters added before
        // the failure stay in the list, and the types removed above stay removed.
        try
        {
            XmlNamespaceManager usageNamespaces = new XmlNamespaceManager(_xmlDoc.NameTable);
            usageNamespaces.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager dictionaryNamespaces = new XmlNamespaceManager(_xmlDoc.NameTable);
            dictionaryNamespaces.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var printerSubunits = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", usageNamespaces);

            // Each printer subunit yields three counters: plain impressions, A4-equivalent
            // impressions and duplex sheets.
            foreach (XmlNode item in printerSubunits)
            {
                Counter counter = new Counter(CounterType.MonoAndColor);
                counter.Mono = Convert.ToInt32(item.SelectSingleNode("dd:MonochromeImpressions", dictionaryNamespaces).InnerText);
                counter.Color = Convert.ToInt32(item.SelectSingleNode("dd:ColorImpressions", dictionaryNamespaces).InnerText);
                // The total is derived rather than read. For example, 1200 mono and 300 color give
                // 1500.
                counter.Total = counter.Mono + counter.Color;

                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.MonoAndColorA4Equivalent);
                // A4-equivalent values can be fractional, so they are parsed with the invariant
                // culture to accept a dot separator, then truncated. For example, "1234.7" becomes
                // 1234.
                counter.Total = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", dictionaryNamespaces).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", dictionaryNamespaces).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", dictionaryNamespaces).InnerText, CultureInfo.InvariantCulture);

                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Duplex);
                counter.Total = Convert.ToInt32(item.SelectSingleNode("dd:DuplexSheets", dictionaryNamespaces).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }


            var scanners = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", usageNamespaces);

            foreach (XmlNode item in scanners)
            {
                Counter counter = new Counter(CounterType.Scan);
                counter.Total = Convert.ToInt32(item.SelectSingleNode("dd:ScanImages", dictionaryNamespaces).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }
        }
        catch
        {
        }
    }

    public override void LoadSuppliesList()
    {
        #region Description

        // The list is replaced, not appended to. Supplies are then read by row number from 1 until
        // a read throws or returns an empty description.
        printerDevice.SuppliesList = new List<Supply>();
        int supplyID = 1;
        while (true)
        {
            Supply supply = new Supply();
            try
            {
                var objDesc = SnmpHelper.GetResponse(OidDescriptionInitial + supplyID.ToString(), printerDevice);

                if (objDesc is string)
                {
                    supply.Description = objDesc.ToString();
                    // Certain characters in the returned text are replaced with fixed substitutes
                    // before the description is stored.
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
                else if (objDesc is OctetString)
                {
                    if (objDesc as OctetString != null)
                    {
                        supply.Description = HexToString(objDesc);
                    }
                    supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                }
            }
            catch
            {
                break;
            }

            // An empty description marks the end of the table, so the loop stops and that supply
            // is not added.
            if (supply.Description.Length == 0)
                break;

            Statistic.AddSupply(printerDevice, supply);
            supplyID++;
        }
        #endregion

        #region Identify Supply Type : ColorantIndex
        string snmpOID_ColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            // The colorant index links a supply to a row of the colorant table. A value of 0 means
            // no link, which the next section handles.
            supply.ColorantIndex = SnmpHelper.GetResponseInt32(snmpOID_ColorantIndex + Convert.ToString(i + 1), printerDevice);
            // This stores the description column OID of the same row as the client control ID.
            supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
        }
        #endregion

        #region Identify Supply Type : ColorantValue

        string snmpOID_ColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];

            // Without a colorant row, the color is guessed from keywords in the description. Black
            // is tested first, so text containing both "black" and "cyan" yields "black". Anything
            // unmatched becomes "NoApply".
            if (supply.ColorantIndex == 0)
            {
                if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                {
                    supply.ColorantValue = "black";
                }
                else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                {
                    supply.ColorantValue = "cyan";
                }
                else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                {
                    supply.ColorantValue = "magenta";
                }
                else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                {
                    supply.ColorantValue = "yellow";
                }
                else
                {
                    supply.ColorantValue = "NoApply";
                }
            }
            else
            {
                try
                {
                    // The colorant name read from the linked row is normalised with the same
                    // keyword tests. A failed read also gives "NoApply".
                    supply.ColorantValue = SnmpHelper.GetResponse(snmpOID_ColorantValue + supply.ColorantIndex.ToString(), printerDevice).ToString().Trim();

                    if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        #endregion

        #region Maximum Supply Capacity / Remaining Supply / SupplyType / UnitImpRemain



        string snmpOID_MaximumSupplyCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
        string snmpOID_RemainingSupply = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        string snmpOID_SupplyType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
        string snmpOID_UnitImpRemain = ".1.3.6.1.2.1.43.11.1.1.7.1.";

        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            Supply supply = printerDevice.SuppliesList[i];
            // Capacity, type, level and unit all come from the same supplies table row as the
            // description, i + 1. The integer type code is cast directly to SupplyType.
            supply.MaxCapacity = SnmpHelper.GetResponseInt32(snmpOID_MaximumSupplyCapacity + Convert.ToString(i + 1), printerDevice);
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(snmpOID_SupplyType + Convert.ToString(i + 1), printerDevice);
            supply.Level = SnmpHelper.GetResponseInt32(snmpOID_RemainingSupply + Convert.ToString(i + 1), printerDevice);
            supply.Unit = SnmpHelper.GetResponseInt32(snmpOID_UnitImpRemain + Convert.ToString(i + 1), printerDevice);
        }
        #endregion


        foreach (Supply supply in printerDevice.SuppliesList)
        {
            #region PartNumber CE255A = 6000, CE255X = 12000, HP Monochrome

            try
            {
                // The part number is taken from the last space-separated word. For example, "Black
                // Cartridge CE255A" gives "CE255A". With no space, p is -1, Substring throws and
                // the part number becomes empty.
                int p = supply.Description.LastIndexOf(" ");
                int n = supply.Description.Length - p;
                string sub = supply.Description.Substring(p, n).Trim();

                // The pattern is unanchored, but together with the length check of 6 the whole
                // word must match: two non-space characters, three digits, one non-space
                // character.
                Regex regex = new Regex("\\S\\S\\d\\d\\d\\S");
                if (regex.IsMatch(sub) && sub.Length == 6)
                    supply.PartNumber = sub;
                else
                    supply.PartNumber = "";
            }
            catch
            {
                supply.PartNumber = string.Empty;
            }

            if (supply.PartNumber.Length > 0)
            {
                // A recognised part number replaces the capacity reported by SNMP with the fixed
                // value listed here. Unknown part numbers keep the SNMP value.
                switch (supply.PartNumber.ToLower())
                {
                    case "c4127x": supply.MaxCapacity = 10000; break;
                    case "q1338a": supply.MaxCapacity = 12000; break;
                    case "c8061x": supply.MaxCapacity = 10000; break;
                    case "c8061a": supply.MaxCapacity = 6000; break;
                    case "c7115a": supply.MaxCapacity = 2500; break;
                    case "q2612a": supply.MaxCapacity = 2000; break;
                    case "c4092a": supply.MaxCapacity = 2500; break;
                    case "q2624a": supply.MaxCapacity = 2500; break;
                    case "q5949a": supply.MaxCapacity = 2500; break;
                    case "c7115x": supply.MaxCapacity = 3500; break;
                    case "q2613a": supply.MaxCapacity = 2500; break;
                    case "q2613x": supply.MaxCapacity = 4000; break;
                    case "q5949x": supply.MaxCapacity = 6000; break;
                    case "q7553a": supply.MaxCapacity = 3000; break;
                    case "q7553x": supply.MaxCapacity = 7000; break;
                    case "c4096a": supply.MaxCapacity = 5000; break;
                    case "q2610a": supply.MaxCapacity = 6000; break;
                    case "q6511a": supply.MaxCapacity = 6000; break;
                    case "q6511x": supply.MaxCapacity = 12000; break;
                    case "q7551a": supply.MaxCapacity = 6500; break;
                    case "q7551x": supply.MaxCapacity = 13000; break;
                    case "c3906a": supply.MaxCapacity = 2500; break;
                    case "ce255a": supply.MaxCapacity = 6000; break;
                    case "ce255x": supply.MaxCapacity = 12000; break;
                    case "cc530a": supply.MaxCapacity = 3500; break;
                    case "cc531a": supply.MaxCapacity = 2800; break;
                    case "cc532a": supply.MaxCapacity = 2800; break;
                    case "cc533a": supply.MaxCapacity = 2800; break;
                    case "ce505a": supply.MaxCapacity = 2300; break;
                    case "ce505x": supply.MaxCapacity = 6500; break;
                }

            }
            #endregion

            #region Status Remain
            // When the unit code is 19, the reported level is used directly as the remaining
            // status. For any other unit, CalcStatusSupply derives it.
            if (supply.Unit == 19)
            {
                supply.StatusRemain = supply.Level;
            }
            else
            {
                supply.CalcStatusSupply();
            }
            #endregion
        }

        for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            // Serial numbers come from a separate table that uses the same 1-based supply
            // numbering as the list position plus one.
            printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
        }

        #region ConsumableConfig
        try
        {
            XmlNamespaceManager consumableNamespaces = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            consumableNamespaces.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager dictionaryNamespaces = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            dictionaryNamespaces.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each ConsumableInfo node becomes a temporary supply, used only to find and update
            // matching SNMP supplies. The temporary supply is never added to the list.
            var products = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", consumableNamespaces);

            foreach (XmlNode item in products)
            {
                Supply s = new Supply();
                var sTypeConsumable = item.SelectSingleNode("dd:ConsumableTypeEnum", dictionaryNamespaces).InnerText;

                s.Description = sTypeConsumable;
                // Only consumable types containing "ink" get a type here. Other entries keep the
                // default type of a new Supply.
                if (sTypeConsumable.ToLower().Contains("ink"))
                {
                    s.Type = SupplyType.TonerInkCartridge;
                }
                // Entries whose type contains "print" keep no serial number, part number or color.
                if (!sTypeConsumable.ToLower().Contains("print"))
                {
                    s.SerialNumber = item.SelectSingleNode("dd:SerialNumber", dictionaryNamespaces).InnerText;
                    s.PartNumber = item.SelectSingleNode("dd:ProductNumber", dictionaryNamespaces).InnerText;

                    // The one-letter icon label k, c, m or y maps to a color name. Any other label
                    // leaves the color unset.
                    switch (item.SelectSingleNode("dd:ConsumableIcon/dd:Label", dictionaryNamespaces).InnerText.ToLower())
                    {
                        case "k":
                            s.ColorantValue = "Black";
                            break;
                        case "c":
                            s.ColorantValue = "Cyan";
                            break;
                        case "m":
                            s.ColorantValue = "Magenta";
                            break;
                        case "y":
                            s.ColorantValue = "Yellow";
                            break;
                    }
                }

                foreach (Supply supply in printerDevice.SuppliesList)
                {
                    // Supplies match on type and on color, compared without case. The XML names,
                    // such as "Black", then compare equal to the normalised SNMP values, such as
                    // "black".
                    if (supply.Type == s.Type && supply.ColorantValue.ToLower() == s.ColorantValue.ToLower())
                    {
                        supply.SerialNumber = s.SerialNumber;
                        supply.PartNumber = s.PartNumber;
                        // Remaining status is recomputed as an integer percentage. For example,
                        // level 450 and capacity 1000 give 45. A capacity of 0 throws, and the
                        // empty catch then ends processing of every remaining consumable node.
                        supply.StatusRemain = Convert.ToInt32((supply.Level * 100) / supply.MaxCapacity);
                        // The capacity is set to -2 after the percentage is computed. Moving this
                        // line above the division would change the result.
                        supply.MaxCapacity = -2;
                    }
                }
            }
        }
        catch
        { }
        #endregion
    }

    private string GetSerialNumberFromSupply(int supplyID)
    {
        try
        {
            // The first two characters of the SNMP response are dropped. A failed query, or a
            // response shorter than two characters, yields an empty serial number.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString().Substring(2);
        }
        catch
        {
            return string.Empty;
        }
    }
}
