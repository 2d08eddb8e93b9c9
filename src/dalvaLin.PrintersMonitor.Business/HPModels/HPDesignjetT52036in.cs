/*
 * Gathers usage counters and supply data for one printer model by combining Printer MIB values
 * read over SNMP with two XML documents fetched once when the object is built. LoadCountersList
 * adds an overall SNMP page counter and, for each product-usage subunit, a Print counter built
 * from raw monochrome and colour impressions plus an Impressions counter built from A4-equivalent
 * figures. LoadSuppliesList discovers supplies by walking the SNMP supply table until a row fails
 * or is empty. It then enriches each entry by position and finally copies serial and part numbers
 * from the consumable-configuration XML onto matching entries. Every pass after discovery reads
 * printerDevice.SuppliesList by index and queries SNMP row index+1, so the list order must match
 * the table order.
 */
using System;
using System.Xml;
using System.Globalization;
using JalvaTec.Core.Net.Protocols.SNMP;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Text.RegularExpressions;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels {
    /// <summary>
    /// Model-specific reader; printerDevice is inherited from HPStatistics, whose two Load methods
    /// are overridden here.
    /// </summary>
    public class HPDesignjetT52036in : HPStatistics {
        /// <summary>
        /// Product-usage XML, fetched once in the constructor and read only by LoadCountersList.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable-configuration XML, fetched once in the constructor and read only in the last
        /// step of LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// The device is queried for both documents here, so calling either Load method later needs
        /// no further XML requests.
        /// </summary>
        public HPDesignjetT52036in(PrinterDevice printerDevice) {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var hpXml = new HPXmlHelper(this.printerDevice);

            this._xmlDoc = hpXml.GetProductUsageDyn();
            this._xmlDocConsumableConfigDyn = hpXml.GetConsumableConfigDyn();
        }
        public override void LoadCountersList() {
            // The pudyn manager resolves the root and subunit elements; the separate dd manager,
            // on the same name table, resolves the dictionary elements inside each subunit.
            XmlNamespaceManager xnm = new XmlNamespaceManager(this._xmlDoc.NameTable);
            xnm.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            
            XmlNamespaceManager xnmChild = new XmlNamespaceManager(this._xmlDoc.NameTable);
            xnmChild.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The overall page counter is taken from SNMP rather than from the XML and is added
            // ahead of the per-subunit counters.
            var counterGeneral = new Counter(CounterType.Page_Impressions);
            counterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterGeneral);

            // Nothing here catches exceptions, so a missing element or unparsable number in any
            // subunit aborts the whole method.
            XmlNodeList nodes = this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnm);
            foreach (XmlNode node in nodes) {
                // The Print counter's total is the sum of the raw split rather than a reported
                // total. For example, 1200 monochrome plus 300 colour gives 1500.
                var counterImpression = new Counter(CounterType.Print);
                counterImpression.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xnmChild).InnerText);
                counterImpression.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", xnmChild).InnerText);
                counterImpression.Total = counterImpression.Mono + counterImpression.Color;
                Statistic.AddCounter(this.printerDevice, counterImpression);

                // The Impressions counter reads the A4-equivalent figures. These are parsed as
                // doubles with the invariant culture, so '.' is the decimal separator whatever the
                // machine's locale is.
                var counterPrint = new Counter(CounterType.Impressions);
                // The int cast truncates toward zero, so '1234.9' becomes 1234.
                counterPrint.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", xnmChild).InnerText, CultureInfo.InvariantCulture);
                counterPrint.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", xnmChild).InnerText, CultureInfo.InvariantCulture);
                counterPrint.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", xnmChild).InnerText, CultureInfo.InvariantCulture);                
                Statistic.AddCounter(this.printerDevice, counterPrint);
            }                        
        }

        public override void LoadSuppliesList() {
            // Supply rows start at 1 and are read one by one from OidDescriptionInitial plus i.
            int i = 1;
            //Carregando suprimentos da impressora
            while (true) {
                // Each row gets its own Supply. Discovery stops at the first row whose read throws
                // or whose description is empty.
                Supply supplyLocal = new Supply();                                
                
                try {
                    var itemOid = SnmpHelper.GetResponse(OidDescriptionInitial + i.ToString(), this.printerDevice);
                    // Plain string responses are used as they are, and OctetString responses go
                    // through HexToString. Both then get the same character replacements.
                    if (itemOid is string) {
                        supplyLocal.Description = itemOid.ToString();
                        supplyLocal.Description = supplyLocal.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    } else if (itemOid is OctetString) {
                        if (itemOid as OctetString != null) {
                            supplyLocal.Description = HexToString(itemOid);
                        }
                        supplyLocal.Description = supplyLocal.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }

                } catch {
                    // A failed SNMP read, including reading beyond the last row, ends discovery
                    // with no error, and the rows found so far are kept.
                    break;
                }

                // A row with an empty description is not added and also ends discovery.
                if (supplyLocal.Description.Length == 0) 
                    break;

                //cria objetos supply com dados gerais
                Statistic.AddSupply(this.printerDevice, supplyLocal);

                i++;
            }

            /**********************SUPPLIES TYPE******************/
            string OidIndexColorant = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Reads each supply's colorant index from the Printer MIB row at position+1 and stores
            // the OID of that row's description column in ClientControlID.
            for (int i2 = 0; i2 < printerDevice.SuppliesList.Count; i2++) {
                Supply supplyLocal2 = (Supply)printerDevice.SuppliesList[i2];
                supplyLocal2.ColorantIndex = SnmpHelper.GetResponseInt32(OidIndexColorant + Convert.ToString(i2 + 1), printerDevice);
                supplyLocal2.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i2 + 1);
            }

            string OidColorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            // Sets every supply's ColorantValue to one of black, cyan, magenta, yellow or NoApply.
            for (int i3 = 0; i3 < printerDevice.SuppliesList.Count; i3++) {
                Supply supplyLocal3 = (Supply)printerDevice.SuppliesList[i3];
                switch (supplyLocal3.ColorantIndex) {
                    // Colorant index 0 means no colorant row is linked, so the description is
                    // searched for English, Spanish or Portuguese colour words. Black is checked
                    // first, and text such as 'Negro' yields 'black'.
                    case 0:
                        if (supplyLocal3.Description.ToLower().IndexOf("black") > -1 || supplyLocal3.Description.ToLower().Contains("negro") || supplyLocal3.Description.ToLower().Contains("preto"))
                            supplyLocal3.ColorantValue = "black";
                        else if (supplyLocal3.Description.ToLower().IndexOf("cyan") > -1 || supplyLocal3.Description.ToLower().Contains("ciano"))
                            supplyLocal3.ColorantValue = "cyan";
                        else if (supplyLocal3.Description.ToLower().IndexOf("magenta") > -1)
                            supplyLocal3.ColorantValue = "magenta";
                        else if (supplyLocal3.Description.ToLower().IndexOf("yellow") > -1 || supplyLocal3.Description.ToLower().Contains("amarillo") || supplyLocal3.Description.ToLower().Contains("amarelo"))
                            supplyLocal3.ColorantValue = "yellow";
                        else
                            supplyLocal3.ColorantValue = "NoApply";
                        break;
                    default:
                        try {
                            // For any other index, the colorant-value column is read at that index
                            // and normalised with the same tests. Any exception, a null response
                            // included, gives NoApply.
                            supplyLocal3.ColorantValue = SnmpHelper.GetResponse(OidColorantValue + supplyLocal3.ColorantIndex.ToString(), printerDevice).ToString().Trim();
                            if (supplyLocal3.ColorantValue.ToLower().IndexOf("black") > -1 || supplyLocal3.ColorantValue.ToLower().Contains("negro") || supplyLocal3.ColorantValue.ToLower().Contains("preto"))
                                supplyLocal3.ColorantValue = "black";
                            else if (supplyLocal3.ColorantValue.ToLower().IndexOf("cyan") > -1 || supplyLocal3.ColorantValue.ToLower().Contains("ciano"))
                                supplyLocal3.ColorantValue = "cyan";
                            else if (supplyLocal3.ColorantValue.ToLower().IndexOf("magenta") > -1)
                                supplyLocal3.ColorantValue = "magenta";
                            else if (supplyLocal3.ColorantValue.ToLower().IndexOf("yellow") > -1 || supplyLocal3.ColorantValue.ToLower().Contains("amarillo") || supplyLocal3.ColorantValue.ToLower().Contains("amarelo"))
                                supplyLocal3.ColorantValue = "yellow";
                            else
                                supplyLocal3.ColorantValue = "NoApply";
                        } catch {
                            supplyLocal3.ColorantValue = "NoApply";
                        }
                        break;
                }
            }

            /**********************MAX CAPACITY******************/

            string OidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            /**********************TYPE SUPPLIES******************/

            string OidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";

            /**********************CURRENT LEVEL******************/

            string OidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";


            /**********************UNIT******************/

            string OidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            // Reads max capacity, supply type, level and unit from row i2+1; the type number is
            // cast directly to SupplyType.
            for (int i2 = 0; i2 < printerDevice.SuppliesList.Count; i2++) {
                Supply supplyLocal2 = (Supply)printerDevice.SuppliesList[i2];
                //Carregando propriedades via multiplos OIDs
                /*NÚMERO MÁXIMO DE UNIDADES QUE UM DETERMINADO SUPRIMENTO PODE PREENCHER*/
                supplyLocal2.MaxCapacity = SnmpHelper.GetResponseInt32(OidMaxCapacity + Convert.ToString(i2 + 1), printerDevice);
                /*TIPO DE SUPRIMENTO (SUPPLYTYPE)*/
                supplyLocal2.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidType + Convert.ToString(i2 + 1), printerDevice);
                /*NÍVEL ATUAL DA QUANTIDADE RESTANTE DO SUPRIMENTO EM RELAÇÃO AO TOTAL MÁXIMO QUE UM DETERMINADO SUPRIMENTO PODE PREENCHER*/
                supplyLocal2.Level = SnmpHelper.GetResponseInt32(OidLevel + Convert.ToString(i2 + 1), printerDevice);
                /*UNIDADE DE MEDIÇÃO*/
                supplyLocal2.Unit = SnmpHelper.GetResponseInt32(OidUnit + Convert.ToString(i2 + 1), printerDevice);
            }

            //Calculo do percentual de suprimento para cada item
            foreach (Supply supplyLocal in printerDevice.SuppliesList) {
                try {
                    // Takes the word after the last space as a candidate part number. For 'Ink
                    // Cartridge AB123C', LastIndexOf gives 13, the substring is ' AB123C', and
                    // Trim leaves 'AB123C'. A description without a space makes Substring throw,
                    // and the catch clears the part number.
                    int startIndex = supplyLocal.Description.LastIndexOf(" ");
                    int length = supplyLocal.Description.Length - startIndex;
                    string partNumber = supplyLocal.Description.Substring(startIndex, length).Trim();

                    // Because IsMatch looks anywhere in the string, the extra length-6 test is
                    // what forces the whole word to be two non-space characters, three digits and
                    // one non-space character.
                    Regex re = new Regex(@"\S\S\d\d\d\S");
                    if (re.IsMatch(partNumber) && partNumber.Length == 6)
                        supplyLocal.PartNumber = partNumber;
                    else
                        supplyLocal.PartNumber = string.Empty;
                } catch {
                    supplyLocal.PartNumber = string.Empty;
                }

                // A part number in this table, compared in lower case, overrides the SNMP maximum
                // capacity with a fixed value. Any other part number keeps the device-reported
                // capacity.
                if (supplyLocal.PartNumber.Length > 0) {
                    switch (supplyLocal.PartNumber.ToLower()) {
                        case "c4127x":
                            supplyLocal.MaxCapacity = 10000;
                            break;
                        case "q1338a":
                            supplyLocal.MaxCapacity = 12000;
                            break;
                        case "c8061x":
                            supplyLocal.MaxCapacity = 10000;
                            break;
                        case "c8061a":
                            supplyLocal.MaxCapacity = 6000;
                            break;
                        case "c7115a":
                            supplyLocal.MaxCapacity = 2500;
                            break;
                        case "q2612a":
                            supplyLocal.MaxCapacity = 2000;
                            break;
                        case "c4092a":
                            supplyLocal.MaxCapacity = 2500;
                            break;
                        case "q2624a":
                            supplyLocal.MaxCapacity = 2500;
                            break;
                        case "q5949a":
                            supplyLocal.MaxCapacity = 2500;
                            break;
                        case "c7115x":
                            supplyLocal.MaxCapacity = 3500;
                            break;
                        case "q2613a":
                            supplyLocal.MaxCapacity = 2500;
                            break;
                        case "q2613x":
                            supplyLocal.MaxCapacity = 4000;
                            break;
                        case "q5949x":
                            supplyLocal.MaxCapacity = 6000;
                            break;
                        case "q7553a":
                            supplyLocal.MaxCapacity = 3000;
                            break;
                        case "q7553x":
                            supplyLocal.MaxCapacity = 7000;
                            break;
                        case "c4096a":
                            supplyLocal.MaxCapacity = 5000;
                            break;
                        case "q2610a":
                            supplyLocal.MaxCapacity = 6000;
                            break;
                        case "q6511a":
                            supplyLocal.MaxCapacity = 6000;
                            break;
                        case "q6511x":
                            supplyLocal.MaxCapacity = 12000;
                            break;
                        case "q7551a":
                            supplyLocal.MaxCapacity = 6500;
                            break;
                        case "q7551x":
                            supplyLocal.MaxCapacity = 13000;
                            break;
                        case "c3906a":
                            supplyLocal.MaxCapacity = 2500;
                            break;
                        case "cc530a":
                            supplyLocal.MaxCapacity = 3500;
                            break;
                        case "cc531a":
                            supplyLocal.MaxCapacity = 2800;
                            break;
                        case "cc532a":
                            supplyLocal.MaxCapacity = 2800;
                            break;
                        case "cc533a":
                            supplyLocal.MaxCapacity = 2800;
                            break;
                        case "ce505a":
                            supplyLocal.MaxCapacity = 2300;
                            break;
                        case "ce505x":
                            supplyLocal.MaxCapacity = 6500;
                            break;
                        case "ce255a":
                            supplyLocal.MaxCapacity = 6000;
                            break;
                        case "ce255x":
                            supplyLocal.MaxCapacity = 12000;
                            break;
                        default:
                            break;
                    }
                }

                //If into to avoid Sufficient Condition
                if (supplyLocal.Unit == 19) {
                    // In the Printer MIB, unit 19 is percent, so Level is used directly as the
                    // remaining percentage. Other units fall through to CalcStatusSupply.
                    supplyLocal.StatusRemain = supplyLocal.Level;                    
                } else {
                    supplyLocal.CalcStatusSupply();
                }
            }

            // Serial numbers are read by position for row i2+1; a failed read yields an empty
            // string.
            for (int i2 = 0; i2 < printerDevice.SuppliesList.Count; i2++) {
                Supply supplyLocal2 = (Supply)printerDevice.SuppliesList[i2];                
                supplyLocal2.SerialNumber = GetSerialNumberFromSupply(i2 + 1);
            }

            // The XML overlay shares one try with an empty catch. Any exception, such as a missing
            // child element, silently stops processing the remaining ConsumableInfo nodes, while
            // the SNMP results above stay intact.
            try {
                XmlNamespaceManager xnm = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
                xnm.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

                XmlNamespaceManager xnmChild = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
                xnmChild.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                XmlNodeList nodes = this._xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xnm);

                // Each ConsumableInfo is parsed into a throwaway Supply that serves only as the
                // key and source for updating matching list entries.
                foreach (XmlNode node in nodes) {
                    Supply supply = new Supply();
                    var consumableTypeEnum = node.SelectSingleNode("dd:ConsumableTypeEnum", xnmChild).InnerText;
                    supply.Description = consumableTypeEnum;

                    // Only type text containing 'ink' sets SupplyType.ink. Otherwise the new
                    // Supply keeps its default type, which must equal the SNMP-read type for a
                    // match.
                    if (consumableTypeEnum.ToLower().Contains("ink"))
                        supply.Type = SupplyType.ink;

                    // Entries whose type text contains 'print' skip the serial, product-number and
                    // label reads, so their match relies only on new-Supply defaults.
                    if (!consumableTypeEnum.ToLower().Contains("print")) {
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", xnmChild).InnerText;
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", xnmChild).InnerText;
                        var label = node.SelectSingleNode("dd:ConsumableIcon/dd:Label", xnmChild).InnerText.ToLower();
                        // The one-letter icon label becomes a capitalised colour name; unknown
                        // letters leave the colour unset. The match below lowercases both sides,
                        // so 'Black' equals the SNMP-side 'black'.
                        switch (label) {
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
                    }
                    // Every list entry with equal type and colour is updated, so several SNMP rows
                    // can take the same XML serial and part number.
                    foreach (Supply supplyLocal in printerDevice.SuppliesList) {
                        if (supplyLocal.Type == supply.Type && supplyLocal.ColorantValue.ToLower() == supply.ColorantValue.ToLower()) {
                            supplyLocal.SerialNumber = supply.SerialNumber;
                            supplyLocal.PartNumber = supply.PartNumber;
                            // The remaining percentage uses integer division on the SNMP level and
                            // capacity. For example, level 200 of 800 gives 20000 / 800 = 25.
                            supplyLocal.StatusRemain = Convert.ToInt32((supplyLocal.Level * 100) / supplyLocal.MaxCapacity);
                            // Capacity is replaced only after the percentage has been computed
                            // from it, so these two lines must keep this order.
                            supplyLocal.MaxCapacity = -2;
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Queries a vendor-specific OID built from the 1-based supply number and strips the first
        /// two characters of the returned text. A failed read, a null response or a result under
        /// two characters long returns an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(Int32 supplyID) {
            try {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", this.printerDevice).ToString().Substring(2);
            } catch {
                return string.Empty;
            }
        }
    }
}
