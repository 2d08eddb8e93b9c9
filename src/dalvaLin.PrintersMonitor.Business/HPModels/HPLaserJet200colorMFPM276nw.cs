/*
 * Gathers page counters and supply data for one printer model by combining SNMP queries with two
 * XML documents that the constructor fetches once through HPXmlHelper. LoadCountersList reads the
 * total page count over SNMP, then takes engine, A4-equivalent and scanner counts from the product
 * usage document. LoadSuppliesList builds printerDevice.SuppliesList in several passes over SNMP
 * rows numbered from 1. The first pass appends the supplies, and each later pass walks that list
 * by position. It then reads the consumable config document. Neither load method refetches the
 * XML, so their results reflect the device state at construction time. The capability getters set
 * fixed flags instead of asking the device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet200colorMFPM276nw : HPStatistics
    {
        /// <summary>
        /// Product usage document, queried only by LoadCountersList.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable config document, queried only at the end of LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPLaserJet200colorMFPM276nw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            // Both documents are fetched here and nowhere else, so both load methods depend on
            // this constructor having filled the two fields.
            HPXmlHelper hpXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
        }

        public override void GetIsCopier()
        {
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

        /// <summary>
        /// Duplex is reported as false, while copier, fax, color and scan are reported as true.
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetSerialNumber()
        {
            // There is no try/catch here, so an SNMP failure propagates to the caller.
            // GetSerialNumberFromSupply and the serial getter of the other model return an empty
            // string instead.
            return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            // Both managers share the document's name table. This one maps only the pudyn prefix
            // for the top-level paths, and xmlnsManager2 maps only dd for child elements, so each
            // XPath must be passed the manager that defines its prefixes.
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xmlnsManager2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counterPage = new Counter(CounterType.TotalPages);
            // OidGeneral is inherited from HPStatistics.
            counterPage.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterPage);

            // One Engine counter and one EquivalentA4 counter are added for each PrinterSubunit
            // element, so several subunits produce several counters of each type. A missing child
            // element makes SelectSingleNode return null, and reading InnerText then throws and
            // aborts the method.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlnsManager))
            {
                Counter counterLifeTime = new Counter(CounterType.Engine);
                counterLifeTime.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlnsManager2).InnerText);
                counterLifeTime.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", xmlnsManager2).InnerText);
                // Total is derived rather than read, for example 1200 mono plus 300 color gives
                // 1500.
                counterLifeTime.Total = counterLifeTime.Mono + counterLifeTime.Color;
                Statistic.AddCounter(printerDevice, counterLifeTime);

                Counter counterPageA4 = new Counter(CounterType.EquivalentA4);
                // A4-equivalent values are parsed as doubles with the invariant culture, so
                // "1234.5" reads as 1234.5 on any machine locale. The int cast then truncates it
                // to 1234.
                counterPageA4.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", xmlnsManager2).InnerText, CultureInfo.InvariantCulture);
                counterPageA4.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", xmlnsManager2).InnerText, CultureInfo.InvariantCulture);
                counterPageA4.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", xmlnsManager2).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, counterPageA4);
            }

            // Both scanner counters are created outside the loop, so AdfImages and FlatbedImages
            // from every ScannerEngineSubunit are summed into one counter each. With no such
            // element, both counters are still added with their initial Total.
            Counter counterScanADF = new Counter(CounterType.ScanADF);
            Counter counterScanFlatbed = new Counter(CounterType.ScanFlatbed);
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", xmlnsManager))
            {
                counterScanADF.Total += Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", xmlnsManager2).InnerText);
                counterScanFlatbed.Total += Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", xmlnsManager2).InnerText);
            }
            Statistic.AddCounter(printerDevice, counterScanADF);
            Statistic.AddCounter(printerDevice, counterScanFlatbed);

        }

        public override void LoadSuppliesList()
        {
            #region LoadDescriptionList

            // Descriptions are read at SNMP row indices 1, 2, 3 and so on. The loop ends at the
            // first query that throws or the first empty description, so a gap in the rows cuts
            // the list short.
            int count = 1;
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    // OidDescriptionInitial is an inherited prefix, and count is appended as the
                    // row index.
                    object ret = SnmpHelper.GetResponse($"{OidDescriptionInitial}{count}", base.printerDevice);


                    if (ret is string)
                    {
                        supply.Description = ret.ToString();
                        // The same character substitutions run in both branches: '?' and '‡'
                        // become 'ç', and 'Æ' becomes 'ã'.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (ret is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (ret as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            // OctetString responses are turned into text through the inherited
                            // HexToString.
                            supply.Description = HexToString(ret);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }

                }
                catch
                {
                    break;
                }

                if (supply.Description.Length == 0)
                    break;

                // Supplies are appended in row order, so list position i matches SNMP row i+1.
                // Every later pass relies on that when it builds OIDs from i + 1.
                Statistic.AddSupply(base.printerDevice, supply);
                count++;
            }

            #endregion

            #region LoadColorantIndex

            string colorSupplySnmpOID = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (int i = 0; i < base.printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = base.printerDevice.SuppliesList[i];
                // The colorant index read here links the supply row to a row in the colorant table
                // that the next pass queries.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32($"{colorSupplySnmpOID}{Convert.ToString(i + 1)}", base.printerDevice);
                // The OID for this row is kept in ClientControlID without the leading dot that the
                // query OIDs carry.
                supply.ClientControlID = $"1.3.6.1.2.1.43.11.1.1.6.1.{Convert.ToString(i + 1)}";
            }

            #endregion

            #region LoadColorantValue

            string colorantValueSnmpOID = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < base.printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = base.printerDevice.SuppliesList[i];
                // A colorant index of 0 leaves no colorant row to read, so the color is guessed
                // from English, Spanish or Portuguese keywords in the description. For example,
                // "Cartucho Preto" becomes "black", and a description with no keyword becomes
                // "NoApply".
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
                        // The colorant name is read from the colorant table row given by
                        // ColorantIndex. A failed query falls to the catch and yields "NoApply".
                        supply.ColorantValue = SnmpHelper.GetResponse($"{colorantValueSnmpOID}{supply.ColorantIndex.ToString()}", base.printerDevice).ToString().Trim();

                        // Keywords are tested in the order black, cyan, magenta, yellow, and the
                        // first hit wins. For example, the response "Cyan " is trimmed and
                        // lowercased, matches "cyan", and is stored as "cyan".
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

            #region LoadMultiOIDs

            // Capacity, level, type and unit columns are each read for row i+1 of the supply
            // table.
            string maxCapacitySnmpOID = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string levelSnmpOID = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string typeSnmpOID = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string unitSnmpOID = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            

            for (int i = 0; i < base.printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = base.printerDevice.SuppliesList[i];
                supply.MaxCapacity = SnmpHelper.GetResponseInt32($"{maxCapacitySnmpOID}{Convert.ToString(i + 1)}", printerDevice);
                // The integer response is cast straight to SupplyType, so a value with no matching
                // enum member is stored as it is.
                supply.Type = (SupplyType)(SnmpHelper.GetResponseInt32($"{typeSnmpOID}{Convert.ToString(i + 1)}", printerDevice));
                supply.Level = SnmpHelper.GetResponseInt32($"{levelSnmpOID}{Convert.ToString(i + 1)}", printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32($"{unitSnmpOID}{Convert.ToString(i + 1)}", printerDevice);
            }

            #endregion

            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                try
                {
                    // The part number is taken as the last space-separated word of the
                    // description. For "Black Cartridge CE505A", result is "CE505A". With no
                    // space, pos is -1, Substring throws, and the catch leaves the part number
                    // empty.
                    int pos = supply.Description.LastIndexOf(" ");
                    int tamanho = supply.Description.Length - pos;
                    string result = supply.Description.Substring(pos, tamanho).Trim();

                    // The pattern asks for two non-space characters, three digits and one
                    // non-space character. The length check of 6 rejects longer words that only
                    // contain such a run, such as "XCE505AB".
                    Regex r = new Regex(@"\S\S\d\d\d\S");

                    if (r.IsMatch(result) && result.Length == 6)
                    {
                        supply.PartNumber = result;
                    }
                    else { supply.PartNumber = string.Empty; }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }


                // Known part numbers replace the capacity read over SNMP with a fixed value, and
                // unknown ones keep it. The match is case-insensitive through ToLower, so "CE505A"
                // hits "ce505a" and gets 2300.
                if (supply.PartNumber.Length > 0)
                {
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
                        default:
                            break;
                    }
                }

                // When Unit is 19, Level is copied directly into StatusRemain. Otherwise
                // CalcStatusSupply runs, after the part-number capacity overrides above.
                if (supply.Unit == 19)
                    supply.StatusRemain = supply.Level;
                else
                    supply.CalcStatusSupply();
            }

            //Coletar SEMPRE no final desta STACK função
            for (int i = 0; i < base.printerDevice.SuppliesList.Count; i++)
                base.printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);

            // The consumable config pass sits inside an empty catch. A missing element or a failed
            // parse therefore stops it silently and leaves the supplies list as the earlier passes
            // left it.
            try
            {
                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                xmlnsManager.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

                XmlNamespaceManager xmlnsManager2 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                xmlnsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode node in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlnsManager))
                {
                    // Each ConsumableInfo element is read into a fresh Supply. It is not added to
                    // printerDevice.SuppliesList here.
                    Supply supply = new Supply();

                    #region LoadDescription
                    string ConsumableTypeEnum = node.SelectSingleNode("dd:ConsumableTypeEnum", xmlnsManager2).InnerText;
                    supply.Description = ConsumableTypeEnum;
                    // Only a type text containing "toner" sets Type, and other entries keep the
                    // Supply's initial Type.
                    if (ConsumableTypeEnum.ToLower().Contains("toner"))
                    {
                        supply.Type = SupplyType.TonerCartridge;
                    }
                    #endregion

                    // Entries whose type text contains "print" skip the serial, part number, level
                    // and label reads.
                    if (!ConsumableTypeEnum.ToLower().Contains("print"))
                    {
                        #region LoadAttribute
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", xmlnsManager2).InnerText;
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", xmlnsManager2).InnerText;
                        // The remaining percentage is parsed with Convert.ToInt32, so non-integer
                        // text throws into the outer empty catch.
                        supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlnsManager2).InnerText);
                        // Single-letter label codes map to capitalized color names, and unknown
                        // codes leave ColorantValue unchanged.
                        switch (node.SelectSingleNode("dd:ConsumableLabelCode", xmlnsManager2).InnerText.ToLower())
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
                            default:
                                break;
                        }
                        #endregion
                    }

                    foreach (Supply storedSupply in this.printerDevice.SuppliesList)
                    {
                        // Matching uses Type and a case-insensitive colorant comparison, so
                        // "Black" here matches "black" stored by the SNMP passes. Fields are
                        // copied from every matching stored supply, and the last match wins. Level
                        // takes StatusRemain, and MaxCapacity is set to -2.
                        if (supply.Type == storedSupply.Type && supply.ColorantValue.ToLower() == storedSupply.ColorantValue.ToLower())
                        {
                            supply.SerialNumber = storedSupply.SerialNumber;
                            supply.PartNumber = storedSupply.PartNumber;
                            supply.StatusRemain = storedSupply.StatusRemain;
                            supply.Level = storedSupply.StatusRemain;
                            supply.MaxCapacity = -2;
                        }
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// supplyID is the 1-based SNMP row index, matching list position + 1. The first two
        /// characters of the response are dropped, and any failure gives an empty string, including
        /// a response shorter than two characters.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                return SnmpHelper.GetResponse($".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.{supplyID.ToString()}.0", printerDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }

    }
}
