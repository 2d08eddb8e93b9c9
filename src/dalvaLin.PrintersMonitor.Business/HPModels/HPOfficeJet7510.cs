/*
 * Gathers counters, supplies and firmware data for one printer model from two sources: three XML
 * documents fetched once in the constructor, and SNMP queries made on demand through SnmpHelper.
 * The constructor must run first, because every method reads the cached documents or the
 * printerDevice field it sets. LoadCountersList zeroes Mono and Color on the first Generic counter
 * left by the base load, then adds page and scan counters parsed from the usage document.
 * LoadSuppliesList walks SNMP supply rows until a read fails or returns an empty description. It
 * then fills colour, capacity, unit, type, part number and serial for each supply, and finally
 * overwrites serial, part number and level from matching entries in the consumable document.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJet7510 : HPStatistics
    {
        /// <summary>
        /// Product usage document; only LoadCountersList reads it.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Product config document; only GetFirmwareVersion reads it.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;
        /// <summary>
        /// Consumable config document, merged into the supplies at the end of LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// Each HPXmlHelper getter is called once here and its result is kept, so later calls reuse
        /// these documents instead of fetching them again.
        /// </summary>
        public HPOfficeJet7510(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper hPXml = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hPXml.GetProductUsageDyn();
            _xmlDocProductConfigDyn = hPXml.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = hPXml.GetConsumableConfigDyn();
        }

        public override string GetFirmwareVersion()
        {
            string fwVersion = string.Empty;

            // The two managers share the document's NameTable; the first resolves the three
            // prefixes in the outer path, the second only the dd prefix used relative to each
            // Version node.
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            xnm.AddNamespace(@"prdcfgdyn2", @"http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            xnm.AddNamespace(@"prdcfgdyn", @"http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            xnm.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNamespaceManager xnmv = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            xnmv.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The path requires the root in the prdcfgdyn2 namespace and ProductInformation in the
            // prdcfgdyn namespace; a document with other namespace URIs matches nothing and the
            // method returns the empty string. Nothing here catches exceptions, so a Version node
            // without a Revision child throws to the caller.
            XmlNodeList xnl = _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", xnm);
            foreach (XmlNode nd in xnl)
            {
                // When several Version nodes match, each one overwrites fwVersion, so the last
                // Revision is returned.
                fwVersion = nd.SelectSingleNode("dd:Revision", xnmv).InnerText;
            }

            return fwVersion;
        }

        public override void LoadCountersList()
        {
            // The base load runs first so that CountersList already holds the base counters that
            // the loop below adjusts.
            base.LoadCountersList();

            foreach (Counter item in printerDevice.CountersList)
            {
                // Only the first Generic counter is touched, because of the break; its Total is
                // left as the base set it.
                if (item.Type == CounterType.Generic)
                {
                    item.Mono = 0;
                    item.Color = 0;
                    break;
                }
            }

            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDoc.NameTable);
            xnm.AddNamespace(@"pudyn", @"http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xnmv = new XmlNamespaceManager(_xmlDoc.NameTable);
            xnmv.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each PrinterSubunit becomes one PrinterPagesOnBase counter. A missing child node or
            // non-numeric text throws from InnerText or Convert.ToInt32 and stops the method, so
            // later counters are not added.
            XmlNodeList xnl = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnm);

            foreach (XmlNode nd in xnl)
            {
                Counter counter = new Counter(CounterType.PrinterPagesOnBase);

                counter.Mono = Convert.ToInt32(nd.SelectSingleNode("dd:MonochromeImpressions", xnmv).InnerText);
                counter.Color = Convert.ToInt32(nd.SelectSingleNode("dd:ColorImpressions", xnmv).InnerText);
                // Total is read from the document, not summed, so it need not equal Mono plus
                // Color.
                counter.Total = Convert.ToInt32(nd.SelectSingleNode("dd:TotalImpressions", xnmv).InnerText);

                Statistic.AddCounter(printerDevice, counter);
            }

            // Each ScannerEngineSubunit gives one LastScanned counter whose Total is ADF plus
            // flatbed images; for example 120 ADF and 30 flatbed images give 150.
            xnl = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", xnm);
            foreach (XmlNode nd in xnl)
            {
                Counter counter = new Counter(CounterType.LastScanned);

                counter.Total = Convert.ToInt32(nd.SelectSingleNode("dd:AdfImages", xnmv).InnerText);
                counter.Total += Convert.ToInt32(nd.SelectSingleNode("dd:FlatbedImages", xnmv).InnerText);

                Statistic.AddCounter(printerDevice, counter);
            }
        }

        public override void LoadSuppliesList()
        {
            // Supply rows are probed at indices 1, 2, 3 and so on, appended to
            // OidDescriptionInitial. A device that answers for 1 to 4 and throws on 5 yields four
            // supplies.
            int supplyID = 1;
            while (true)
            {
                Supply SupplyTemp = new Supply();

                try
                {

                    // If the response is neither a string nor an OctetString, Description keeps
                    // whatever value new Supply() gave it, and the length check below decides
                    // whether the loop goes on.
                    var ret = SnmpHelper.GetResponse(OidDescriptionInitial + supplyID.ToString(), printerDevice);

                    if (ret is string)
                    {
                        SupplyTemp.Description = ret.ToString();
                        SupplyTemp.Description = SupplyTemp.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (ret is OctetString)
                    {
                        if (ret as OctetString != null)
                        {
                            // An OctetString response is turned into text by HexToString before
                            // the same character replacements as the string branch.
                            SupplyTemp.Description = HexToString(ret);
                        }

                        SupplyTemp.Description = SupplyTemp.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // An empty description ends the enumeration, so a supply is added only when it has
                // a non-empty description.
                if (SupplyTemp.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, SupplyTemp);
                // The index advances only after an add, so the supplies are added in SNMP index
                // order. The loops below rely on this when they use i + 1 as the row index for
                // SuppliesList[i].
                supplyID++;
            }

            string colorantIndexOID = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var supply = printerDevice.SuppliesList[i];
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndexOID + Convert.ToString(i + 1), printerDevice);
                // ClientControlID holds an OID string without a leading dot, built from the same
                // row index.
                supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            //Armazena os dados retornados pelo OID SupplyColorantIndex = 6
            string colorantValueOID = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // A ColorantIndex of 0 means the colour is guessed from description keywords in
                // English, Spanish and Portuguese. The first branch that matches wins, so a
                // description containing both "black" and "cyan" becomes black. Any text with none
                // of the keywords becomes NoApply.
                if (supply.ColorantIndex == 0)
                {
                    if ((supply.Description.ToLower().IndexOf(@"black") > -1) || (supply.Description.ToLower().Contains(@"negro")) || (supply.Description.ToLower().Contains(@"preto")))
                    {
                        supply.ColorantValue = @"black";
                    }
                    else if ((supply.Description.ToLower().IndexOf(@"cyan") > -1) || (supply.Description.ToLower().Contains(@"ciano")))
                    {
                        supply.ColorantValue = @"cyan";
                    }
                    else if (supply.Description.ToLower().IndexOf(@"magenta") > -1)
                    {
                        supply.ColorantValue = @"magenta";
                    }
                    else if ((supply.Description.ToLower().IndexOf(@"yellow") > -1) || (supply.Description.ToLower().Contains(@"amarillo")) || (supply.Description.ToLower().Contains(@"amarelo")))
                    {
                        supply.ColorantValue = @"yellow";
                    }
                    else
                    {
                        supply.ColorantValue = @"NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // Otherwise the colorant text is read by ColorantIndex and mapped with the
                        // same keyword rules. Any exception from the query, or a null response on
                        // ToString, falls to the catch and gives NoApply.
                        supply.ColorantValue = SnmpHelper.GetResponse(colorantValueOID + supply.ColorantIndex.ToString(), printerDevice).ToString().Trim();

                        if ((supply.ColorantValue.ToLower().IndexOf(@"black") > -1) || (supply.ColorantValue.ToLower().Contains(@"negro")) || (supply.ColorantValue.ToLower().Contains(@"preto")))
                        {
                            supply.ColorantValue = @"black";
                        }
                        else if ((supply.ColorantValue.ToLower().IndexOf(@"cyan") > -1) || (supply.ColorantValue.ToLower().Contains(@"ciano")))
                        {
                            supply.ColorantValue = @"cyan";
                        }
                        else if (supply.ColorantValue.ToLower().IndexOf(@"magenta") > -1)
                        {
                            supply.ColorantValue = @"magenta";
                        }
                        else if ((supply.ColorantValue.ToLower().IndexOf(@"yellow") > -1) || (supply.ColorantValue.ToLower().Contains(@"amarillo")) || (supply.ColorantValue.ToLower().Contains(@"amarelo")))
                        {
                            supply.ColorantValue = @"yellow";
                        }
                        else
                        {
                            supply.ColorantValue = @"NoApply";
                        }
                    }
                    catch
                    {
                        supply.ColorantValue = @"NoApply";
                    }
                }
            }

            string supplyMaxCapacityOID = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string supplyUnitOID = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string supplyTypeOID = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {

                var supply = printerDevice.SuppliesList[i];

                supply.MaxCapacity = SnmpHelper.GetResponseInt32(supplyMaxCapacityOID + Convert.ToString(i + 1), printerDevice);
                // The integer is cast to SupplyType without a range check, so a value outside the
                // enum is kept as an unnamed enum value.
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(supplyTypeOID + Convert.ToString(i + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(supplyUnitOID + Convert.ToString(i + 1), printerDevice);
            }

            //Descobre o partnumber do consumivel.
            //Ele fica no final da descrição, atualmente identificando-o a partir da descrição.
            foreach (var supply in printerDevice.SuppliesList)
            {
                try
                {
                    // The part number is taken as the last space-separated word. For "Cyan Ink
                    // XY456Z" (length 15), startPN is 8 and maxPos is 7, so Substring(8, 7) gives
                    // " XY456Z", trimmed to "XY456Z". With no space, startPN is -1 and Substring
                    // throws, which the catch turns into an empty part number.
                    int startPN = supply.Description.LastIndexOf(@" ");
                    int maxPos = supply.Description.Length - startPN;

                    string sPartNumber = supply.Description.Substring(startPN, maxPos).Trim();

                    Regex reg = new Regex(@"\S\S\d\d\d\S");

                    // IsMatch is unanchored, but the length test of 6 forces the whole word to be
                    // two non-space characters, three digits and one non-space character; "XY456Z"
                    // passes.
                    if (reg.IsMatch(sPartNumber) && (sPartNumber.Length == 6))
                    {
                        supply.PartNumber = sPartNumber;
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

                //Verifica o partnumber do suprimento para identificar a captacidade máxima
                if (supply.PartNumber.Length > 0)
                {
                    // Listed part numbers, compared in lower case, replace the capacity read over
                    // SNMP; unlisted ones keep the SNMP value.
                    switch (supply.PartNumber.ToLower())
                    {
                        case @"c4127x": supply.MaxCapacity = 10000; break;

                        case @"q1338a": supply.MaxCapacity = 12000; break;

                        case @"c8061x": supply.MaxCapacity = 10000; break;

                        case @"c8061a": supply.MaxCapacity = 6000; break;

                        case @"c7115a": supply.MaxCapacity = 2500; break;

                        case @"q2612a": supply.MaxCapacity = 2000; break;

                        case @"c4092a": supply.MaxCapacity = 2500; break;

                        case @"q2624a": supply.MaxCapacity = 2500; break;

                        case @"q5949a": supply.MaxCapacity = 2500; break;

                        case @"c7115x": supply.MaxCapacity = 3500; break;

                        case @"q2613a": supply.MaxCapacity = 2500; break;

                        case @"q2613x": supply.MaxCapacity = 4000; break;

                        case @"q5949x": supply.MaxCapacity = 6000; break;

                        case @"q7553a": supply.MaxCapacity = 3000; break;

                        case @"q7553x": supply.MaxCapacity = 7000; break;

                        case @"c4096a": supply.MaxCapacity = 5000; break;

                        case @"q2610a": supply.MaxCapacity = 6000; break;

                        case @"q6511a": supply.MaxCapacity = 6000; break;

                        case @"q6511x": supply.MaxCapacity = 12000; break;

                        case @"q7551a": supply.MaxCapacity = 6500; break;

                        case @"q7551x": supply.MaxCapacity = 13000; break;

                        case @"c3906a": supply.MaxCapacity = 2500; break;

                        case @"ce255a": supply.MaxCapacity = 6000; break;

                        case @"ce255x": supply.MaxCapacity = 12000; break;

                        case @"cc530a": supply.MaxCapacity = 3500; break;

                        case @"cc531a": supply.MaxCapacity = 2800; break;

                        case @"cc532a": supply.MaxCapacity = 2800; break;

                        case @"cc533a": supply.MaxCapacity = 2800; break;

                        case @"ce505a": supply.MaxCapacity = 2300; break;

                        case @"ce505x": supply.MaxCapacity = 6500; break;
                    }
                }

                //Salva o status do suprimento, se a capacidade for valida salva o nivel em porcentagem
                //Caso contrario salva o nivel atual em paginas
                if (supply.Unit == 19) // porcentual
                {
                    // With a percentage unit the level is used directly as the remaining status;
                    // every other unit goes through CalcStatusSupply.
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }
            }

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                // salva o serial number com essa oid especifica.
                printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
            }

            //Recupera informações sobre o consumivel a partir do XML que informa
            //dados complementares sobre o device
            try
            {
                // The whole merge sits in one try with an empty catch. A missing node or a bad
                // number stops the remaining entries without error, but updates already applied to
                // supplies stay.
                XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                xnm.AddNamespace(@"ccdyn", @"http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

                XmlNamespaceManager xnmv = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                xnmv.AddNamespace(@"dd", @"http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                XmlNodeList xnl = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xnm);

                foreach (XmlNode nd in xnl)
                {
                    // This Supply is only a key for matching and is never added to the list. Its
                    // Type becomes InkCartridge when the consumable type contains "ink"; otherwise
                    // it keeps the Supply default.
                    Supply supply = new Supply();

                    string consumableType = nd.SelectSingleNode("dd:ConsumableTypeEnum", xnmv).InnerText;
                    supply.Description = consumableType;
                    if (consumableType.ToLower().Contains("ink"))
                    {
                        supply.Type = SupplyType.InkCartridge;
                    }
                    // Entries whose type contains "print" skip serial, part number and colour, so
                    // their ColorantValue stays at the Supply default.
                    if (!consumableType.ToLower().Contains("print"))
                    {
                        supply.SerialNumber = nd.SelectSingleNode("dd:SerialNumber", xnmv).InnerText;
                        supply.PartNumber = nd.SelectSingleNode("dd:ProductNumber", xnmv).InnerText;
                        //Descobre a cor do consumivel a partir da descrição (Incompleto, pois a descrição nao especifica a cor terciária dos cartuchos CMY).
                        switch (nd.SelectSingleNode("dd:ConsumableIcon/dd:Label", xnmv).InnerText.ToLower())
                        {
                            // The capitalised names still match the lower-case values set earlier,
                            // because the comparison below lowers both sides.
                            case "k": supply.ColorantValue = @"Black"; break;
                            case "c": supply.ColorantValue = @"Cyan"; break;
                            case "m": supply.ColorantValue = @"Magenta"; break;
                            case "y": supply.ColorantValue = @"Yellow"; break;
                            default:
                                // eh pra zerar mesmo, pois nao tem correspondencia no printerDevice.SuppliesList
                                break;
                        }
                    }

                    //Atribui os valores recuperados no super "Supply SupplyTemp" para "Supply supply" baseado na condição de haver
                    //ou nao correspondencia entre os tipos e cores dos consumiveis.
                    foreach (var sup in printerDevice.SuppliesList)
                    {
                        // Every listed supply with the same Type and colour is updated, so one
                        // entry can update several supplies, and a later entry overwrites an
                        // earlier one.
                        if ((sup.Type == supply.Type) && (sup.ColorantValue.ToLower() == supply.ColorantValue.ToLower()))
                        {
                            sup.SerialNumber = supply.SerialNumber;
                            sup.PartNumber = supply.PartNumber;
                            int status;
                            supply.StatusRemain = status = Convert.ToInt32(nd.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xnmv).InnerText);
                            sup.Level = status; // eh similar.
                            sup.StatusRemain = Convert.ToInt32(nd.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xnmv).InnerText);
                            // MaxCapacity becomes the Percent enum value, replacing any capacity
                            // taken from the part-number table, because the level is now a
                            // percentage.
                            sup.MaxCapacity = (int)SupplyUnit.Percent;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the serial for one supply row. The row index sits inside the OID before a trailing
        /// ".0", and Substring(2) drops the first two characters of the response text. Any
        /// exception, including a response shorter than two characters, returns the empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            string sn;
            try
            {
                sn = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }

            return sn;
        }
    }
}
