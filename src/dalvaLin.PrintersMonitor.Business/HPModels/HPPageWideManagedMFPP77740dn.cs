/*
 * Gathers firmware, counters and supplies for one printer by combining three XML documents with
 * SNMP queries. The constructor fetches the product usage, product configuration and consumable
 * configuration documents once, through HPXmlHelper, and the later methods read from those
 * snapshots. LoadCountersList starts from the base counters and HPFourthAccentCountersRule, clears
 * or drops some of them, and then adds counters parsed from the usage document. LoadSuppliesList
 * builds the supply list from SNMP rows numbered from 1, then fills in colorants, capacities, part
 * numbers, status and serials in separate passes. It finishes by merging serial and part numbers
 * from the consumable document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using System.Text.RegularExpressions;
using System.Xml;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Overrides the HPStatistics members for this model. The constructor must have run before any
    /// Load or Get method, because those methods read the documents it stores.
    /// </summary>
    public class HPPageWideManagedMFPP77740dn : HPStatistics
    {
        /// <summary>
        /// Product usage document. The counter pass reads its PrinterSubunit and
        /// ScannerEngineSubunit elements.
        /// </summary>
        XmlDocument _xmlDoc;
        /// <summary>
        /// Product configuration document. Only GetFirmwareVersion reads it.
        /// </summary>
        XmlDocument _xmlDocProductConfigDyn;
        /// <summary>
        /// Consumable configuration document. The final pass of LoadSuppliesList reads it to copy
        /// serial and part numbers onto supplies already in the list.
        /// </summary>
        XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// Stores the device first, because the logging line and HPXmlHelper both read it. All
        /// three documents are fetched here, so the later methods parse these snapshots and do not
        /// fetch again.
        /// </summary>
        public HPPageWideManagedMFPP77740dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
            this._xmlDoc = xmlHelper.GetProductUsageDyn();
            this._xmlDocProductConfigDyn = xmlHelper.GetProductConfigDyn();
            this._xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        public override string GetFirmwareVersion()
        {
            string result = string.Empty;

            // The root element and ProductInformation belong to two different namespaces. Each
            // prefix must map to the exact URI in the document, or the XPath below matches nothing
            // and the method returns an empty string.
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            ns.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            ns.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            ns.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The relative Revision lookup only needs the dictionaries prefix, so it gets its own
            // manager.
            XmlNamespaceManager nsVersion = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            nsVersion.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // If several Version nodes match, the loop keeps the Revision of the last one. If none
            // match, the method returns an empty string.
            foreach (XmlNode xmlNode in _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", ns))
            {
                result = xmlNode.SelectSingleNode("dd:Revision", nsVersion).InnerText;
            }

            return result;
        }

        /// <summary>
        /// The order matters: base counters first, then the extra rule, then clearing and removal,
        /// then the XML counters, so the removals never touch counters added from the usage
        /// document.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // Runs against the same device after the base load and before the cleanup loop, so the
            // cleanup also applies to whatever this rule leaves in the counter list.
            new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines.HPFourthAccentCountersRule(printerDevice).LoadCountersList();

            // Iterates over a copy because removing from CountersList while enumerating it would
            // throw. The copy holds the same Counter objects, so zeroing through it changes the
            // entries that stay in the list.
            System.Collections.Generic.List<Counter> zeroedCounters = new System.Collections.Generic.List<Counter>(base.printerDevice.CountersList);
            foreach (Counter count in zeroedCounters)
            {
                if (count.Type == CounterType.Printer)
                {
                    // The Printer counter stays in the list with its mono and color values
                    // cleared. Its Total is left as it was.
                    count.Mono = count.Color = 0;
                }

                // Counters of these types are taken out of the list. The XML pass below adds
                // PrinterTwoSide and ScannerADFFlatbed counters from the usage document.
                if (count.Type == CounterType.ScannerFlatbed
                    || count.Type == CounterType.ScannerADF
                    || count.Type == CounterType.MonoPrinterCopier
                    || count.Type == CounterType.PrinterTwoSide
                    || count.Type == CounterType.ScannerADFFlatbed)
                {
                    base.printerDevice.CountersList.Remove(count);
                }
            }

            // A missing element or an unparsable number ends the XML pass silently. Counters added
            // before the failure remain on the device.
            try
            {
                XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
                ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

                XmlNamespaceManager nsValue = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsValue.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                foreach (XmlNode xmlNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
                {
                    // Total is the sum of the two readings, for example 1200 mono plus 800 color
                    // gives 2000.
                    Counter count = new Counter(CounterType.PrinterImpressions);
                    count.Mono = Convert.ToInt32(xmlNode.SelectSingleNode("dd:MonochromeImpressions", nsValue).InnerText);
                    count.Color = Convert.ToInt32(xmlNode.SelectSingleNode("dd:ColorImpressions", nsValue).InnerText);
                    count.Total = count.Mono + count.Color;
                    Statistic.AddCounter(printerDevice, count);

                    count = new Counter(CounterType.PrinterOneSide);
                    // A4-equivalent values are parsed with the invariant culture, so a dot is
                    // always the decimal separator. The cast truncates, so "1523.7" becomes 1523.
                    // Total is read directly here, not summed from mono and color.
                    count.Total = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsValue).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    count.Mono = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsValue).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    count.Color = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsValue).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice, count);

                    count = new Counter(CounterType.PrinterTwoSide);
                    // Only Total is set on the two-sided counter, taken from the duplex sheet
                    // count.
                    count.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:DuplexSheets", nsValue).InnerText);
                    Statistic.AddCounter(printerDevice, count);
                }

                foreach (XmlNode xmlNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", ns))
                {
                    // Adds ADF images, duplex sheets and flatbed images into one total, for
                    // example 300 + 50 + 120 = 470.
                    Counter count = new Counter(CounterType.ScannerADFFlatbed);
                    count.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:AdfImages", nsValue).InnerText)
                        + Convert.ToInt32(xmlNode.SelectSingleNode("dd:DuplexSheets", nsValue).InnerText)
                        + Convert.ToInt32(xmlNode.SelectSingleNode("dd:FlatbedImages", nsValue).InnerText);
                    Statistic.AddCounter(printerDevice, count);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs ordered passes over the same list. Each pass pairs list position i with SNMP row i
        /// + 1, so the supplies must stay in the order the first loop added them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Starts from a fresh list instead of calling the base method, so every supply here
            // comes from this walk.
            base.printerDevice.SuppliesList = new List<Supply>();

            // SNMP supply rows are numbered from 1. The loop ends at the first row whose query
            // throws or whose description is empty.
            int supplyInt = 1;
            while (true)
            {
                Supply supply = new Supply();
                // Appends the row number to the inherited description OID prefix.
                string supplyDescInitial = OidDescriptionInitial + supplyInt;
                try
                {
                    object description = SnmpHelper.GetResponse(supplyDescInitial, base.printerDevice);

                    if (description is string)
                    {
                        supply.Description = description.ToString();
                        // Replaces the characters ?, ‡ and Æ with ç and ã. A description with a
                        // real question mark therefore also gets a ç.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (description is OctetString)
                    {
                        if (description as OctetString != null)
                        {
                            // Octet string responses are converted to text through the inherited
                            // HexToString.
                            supply.Description = HexToString(description);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // An empty description means there are no more rows, so the walk stops without
                // adding this supply.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                // supplyInt advances only after a supply is added, so the next query asks for the
                // following row.
                Statistic.AddSupply(printerDevice, supply);
                supplyInt++;
            }

            // Reads the colorant index column for row i + 1. ClientControlID is set to the OID of
            // another column in the same row.
            string snmpColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(snmpColorantIndex + Convert.ToString(i + 1), base.printerDevice);

                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            string snmpColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                //CHECK WHEN COLOR NAME IS NOT IN THE SUPPLY DESCRIPTION
                if (supply.ColorantIndex == 0)
                {
                    if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                        continue;
                    }
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                        continue;
                    }
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                        continue;
                    }
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                        continue;
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                        continue;
                    }
                }

                try
                {
                    // Looks up the colorant row named by the index, trims it and normalizes it
                    // with the same keywords. If the query throws, ColorantValue keeps whatever
                    // value it had.
                    supply.ColorantValue = SnmpHelper.GetResponse(snmpColorantValue + supply.ColorantIndex.ToString(), base.printerDevice).ToString().Trim();

                    if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "black";
                        continue;
                    }
                    else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "cyan";
                        continue;
                    }
                    else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                    {
                        supply.ColorantValue = "magenta";
                        continue;
                    }
                    else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "yellow";
                        continue;
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                        continue;
                    }
                }
                catch
                {
                }
            }

            string snmpMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string snmpLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string snmpType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string snmpTonerUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                // Capacity, type, level and unit all come from row i + 1 of the supplies table.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(snmpMaxCapacity + Convert.ToString(i + 1), base.printerDevice);

                // The raw integer is cast straight to SupplyType, with no range check.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(snmpType + Convert.ToString(i + 1), base.printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(snmpLevel + Convert.ToString(i + 1), base.printerDevice);
                // Unit is kept as the raw integer. The status step below treats 19 specially.
                supply.Unit = SnmpHelper.GetResponseInt32(snmpTonerUnit + Convert.ToString(i + 1), base.printerDevice);
            }

            foreach (Supply supply in base.printerDevice.SuppliesList)
            {
                try
                {
                    // Takes the last space-separated word of the description. Despite their names,
                    // the first variable holds the start index and the second holds the length.
                    // For "HP Toner C4127X", the last space is at index 8 and 15 - 8 = 7, so
                    // Substring gives " C4127X", which trims to "C4127X". With no space, the index
                    // is -1 and Substring throws, so the catch clears the part number.
                    int partNumberLenght = supply.Description.LastIndexOf(" ");
                    int partNumberStart = supply.Description.Length - partNumberLenght;

                    string partnumberTmp = supply.Description.Substring(partNumberLenght, partNumberStart).Trim();

                    // The pattern is not anchored, but the length-6 check makes the whole word fit
                    // it: two non-space characters, three digits, then one non-space character.
                    // "CE255A" fits.
                    Regex reg = new Regex(@"\S\S\d\d\d\S");
                    if (reg.IsMatch(partnumberTmp) && partnumberTmp.Length == 6)
                    {
                        supply.PartNumber = partnumberTmp;
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

                if (supply.PartNumber.Length > 0)
                {
                    // Matching is case-insensitive. A listed part number replaces the SNMP
                    // capacity with a fixed value, and an unlisted one keeps the SNMP value.
                    switch (supply.PartNumber.ToLower())
                    {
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

                // When the unit is 19, the level is used directly as the remaining status. Any
                // other unit lets CalcStatusSupply compute the status from the fields set above.
                if (supply.Unit != 19)
                {
                    supply.CalcStatusSupply();
                }
                else
                {
                    supply.StatusRemain = supply.Level;
                }
            }



            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];
                // Serials are read by SNMP position. The XML merge below can overwrite them.
                supply.SerialNumber = GetSerialNumberFromSupply(i + 1);
            }

            //GET PART NUMBERS, SERIAL NUMBERS
            try
            {
                // Each ConsumableInfo entry builds a temporary Supply that is never added to the
                // list. It is used only to find existing supplies with the same type and colorant.
                // Any exception abandons the remaining entries.
                XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                ns.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

                XmlNamespaceManager nsValue = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                nsValue.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                foreach (XmlNode xmlNode in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", ns))
                {
                    Supply supply = new Supply();
                    string description = xmlNode.SelectSingleNode("dd:ConsumableTypeEnum", nsValue).InnerText;
                    supply.Description = description;
                    // Type is set only when the type text contains "ink". Otherwise the temporary
                    // supply keeps its default type.
                    if (description.ToLower().Contains("ink"))
                    {
                        supply.Type = SupplyType.InkCartridge;
                    }

                    // Entries whose type text contains "print" skip serial, part number and color.
                    // Their ColorantValue stays at the Supply default.
                    if (!description.ToLower().Contains("print"))
                    {
                        supply.SerialNumber = xmlNode.SelectSingleNode("dd:SerialNumber", nsValue).InnerText;
                        supply.PartNumber = xmlNode.SelectSingleNode("dd:ProductNumber", nsValue).InnerText;

                        string color = xmlNode.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsValue).InnerText;
                        // Icon labels k, c, m and y become capitalized color names. Labels that
                        // are not listed leave the color unset.
                        switch (color.ToLower())
                        {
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

                    //verifica Ink Cartridge com menos suprimento, pois a HP compacta na listagem capacidade maxima para rolos de papel ou exibe capacidade máxima de 600 páginas.
                    foreach (Supply supplyExist in printerDevice.SuppliesList)
                    {
                        // Colors are compared in lower case, so "Black" from the XML matches
                        // "black" from the SNMP passes.
                        if (supplyExist.Type == supply.Type && supplyExist.ColorantValue.ToLower() == supply.ColorantValue.ToLower())
                        {
                            supplyExist.SerialNumber = supply.SerialNumber;
                            supplyExist.PartNumber = supply.PartNumber;
                            // StatusRemain must be computed before MaxCapacity is overwritten.
                            // Integer division means a level of 300 against 1200 gives 25. A
                            // capacity of 0 throws, and the catch then ends the whole merge.
                            supplyExist.StatusRemain = Convert.ToInt32((supplyExist.Level * 100) / supplyExist.MaxCapacity);
                            supplyExist.MaxCapacity = -2;
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Builds an HP private OID with the supply's row number and drops the first two characters
        /// of the response. A failed query, or a response shorter than two characters, gives an
        /// empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            string oidSerie = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0";
            try
            {
                return SnmpHelper.GetResponse(oidSerie, base.printerDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
