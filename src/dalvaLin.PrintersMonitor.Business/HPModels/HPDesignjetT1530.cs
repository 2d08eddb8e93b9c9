/*
 * Builds statistics for one plotter model by mixing SNMP reads with two XML documents fetched in
 * the constructor. Counters come only from the product-usage document's square-inch area for one
 * media key, converted into five derived counters. Supplies are built in passes over
 * printerDevice.SuppliesList: numbered SNMP descriptions create the entries, and later passes use
 * each entry's list position plus one as its SNMP row. Those passes add colorant, capacity, level,
 * unit and type, scale by unit, extract a part number and compute status. A final pass overlays
 * serial numbers and percentages from the consumable XML onto entries with matching part numbers.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignjetT1530 : HPStatistics
    {
        /// <summary>
        /// Held from construction onward; only LoadSuppliesList reads it, in its final overlay
        /// pass.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn { get; set; }
        private XmlDocument _xmlDoc { get; set; }

        public HPDesignjetT1530(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        public override void LoadCountersList()
        {
            var xmlNamespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNamespaceManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var xmlNamespaceManager2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNamespaceManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Only usage entries whose MediaKey text is exactly "1000" and whose unit is
            // "squareinches" (any case) produce counters. An entry with no MediaKey node throws
            // out of the method.
            foreach (XmlNode selectNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMediaKey", xmlNamespaceManager))
            {
                if (selectNode.SelectSingleNode("dd:MediaKey", xmlNamespaceManager2).InnerText.Equals("1000"))
                {
                    var totalAreaUsed = selectNode.SelectSingleNode("pudyn:TotalAreaUsed", xmlNamespaceManager);
                    if (totalAreaUsed.SelectSingleNode("dd:Unit", xmlNamespaceManager2).InnerText.ToLower().Equals("squareinches"))
                    {
                        // Parsed with the thread's current culture, unlike the invariant parse in
                        // the T2600 counters.
                        var polegada = Convert.ToDouble(totalAreaUsed.SelectSingleNode("dd:ValueFloat", xmlNamespaceManager2).InnerText);
                        // Worked example with `polegada` = 100000: `metros` is 64.516,
                        // `polegadalineal` is 694.444 and `milimetros` is 645160.
                        var metros = polegada * 0.00064516;
                        var polegadalineal = polegada * 0.00694444;
                        var milimetros = metros * 10000;
                        var countertempo = new Counter(CounterType.UsoArea);
                        // Convert.ToInt32(double) rounds to nearest, ties to even, and throws
                        // OverflowException above Int32.MaxValue. That happens for `polegada`
                        // above about 332 million. With the example, UsoArea and PlottingByArea
                        // both get 645160.
                        countertempo.Total = Convert.ToInt32(Convert.ToDouble(milimetros));

                        Statistic.AddCounter(printerDevice, countertempo);

                        var countertempomm = new Counter(CounterType.PlottingByArea);
                        countertempomm.Total = Convert.ToInt32(Convert.ToDouble(milimetros));

                        Statistic.AddCounter(printerDevice, countertempomm);

                        var countertempoMetro = new Counter(CounterType.UsoLinear);
                        // With the example, 64.516 rounds to 65.
                        countertempoMetro.Total = Convert.ToInt32(Convert.ToDouble(metros));

                        Statistic.AddCounter(printerDevice, countertempoMetro);


                        // With the example, 64.516 / 0.06237 is about 1034.4, stored as 1034.
                        // UsageLinearIn then gets 694.
                        double conversao = metros / 0.06237;
                        var countertempoConversao = new Counter(CounterType.PlottingByLinear);
                        countertempoConversao.Total = Convert.ToInt32(Convert.ToDouble(conversao));

                        Statistic.AddCounter(printerDevice, countertempoConversao);

                        var countertempoPolegadaLinear = new Counter(CounterType.UsageLinearIn);
                        countertempoPolegadaLinear.Total = Convert.ToInt32(Convert.ToDouble(polegadalineal));

                        Statistic.AddCounter(printerDevice, countertempoPolegadaLinear);
                    }
                }
            }
        }

        public override string GetFirmwareVersion()
        {
            // The response is lower-cased and the text between "fw:" and the next ";" is returned,
            // so "...;fw:abc123;..." gives "abc123". If "fw:" is absent, the search starts at
            // index 2. If no ";" follows, Substring throws out of the method.
            var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.7.0", printerDevice).ToString().ToLower();
            var start = result.IndexOf("fw:") + 3;
            var end = result.IndexOf(";", start);
            return result.Substring(start, end - start);
        }

        public override void LoadSuppliesList()
        {
            // capturando a descrição
            var numero = 1;

            // Walks description rows 1, 2, 3 and so on until an SNMP failure or an empty
            // description ends the walk. Each supply is appended through Statistic.AddSupply in
            // row order.
            while (true)
            {
                Supply supply = new Supply();

                try
                {
                    var descriptSupply = SnmpHelper.GetResponse(OidDescriptionInitial + numero.ToString(), printerDevice);

                    // The response is either a plain string or an SNMP OctetString. The latter is
                    // decoded with HexToString before the same character replacements.
                    if (descriptSupply is string)
                    {
                        supply.Description = descriptSupply.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã"); //remove Unknow chars
                    }
                    else if (descriptSupply is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (((JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)descriptSupply) as JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString != null)
                        {
                            supply.Description = HexToString(descriptSupply);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã"); //remove Unknow chars
                    }
                }
                catch
                {
                    break;
                }

                // An empty description marks the end of the table, and that row is not added.
                if (supply.Description.Length == 0) break;

                Statistic.AddSupply(printerDevice, supply);

                numero++;
            }

            // capturando a cor
            string colorantindex_oid = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // Every later pass uses the supply's list position plus one as its SNMP row. This
            // matches the row read above only if the list held nothing before the walk and
            // AddSupply appends in order.
            foreach (var supply in printerDevice.SuppliesList)
            {
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantindex_oid + Convert.ToString(printerDevice.SuppliesList.IndexOf(supply) + 1), printerDevice);
                // Stored without a leading dot, unlike the OID prefixes used for the reads.
                supply.ClientControlID = $"1.3.6.1.2.1.43.11.1.1.6.1.{Convert.ToString(printerDevice.SuppliesList.IndexOf(supply) + 1)}";
            }

            string descvalue_oid = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Index 0 means no colorant row to look up, so the colour is guessed from the
                // existing ColorantValue and then from words in the description. The checks run in
                // order: matteblack, photoblack and gray come before black, so those inks are not
                // collapsed into plain black.
                if (supply.ColorantIndex == 0)
                {
                    if (supply.ColorantValue.ToLower().IndexOf("matteblack") > -1)
                        supply.ColorantValue = "MatteBlack";
                    else if (supply.ColorantValue.ToLower().IndexOf("photoblack") > -1)
                        supply.ColorantValue = "PhotoBlack";
                    else if (supply.ColorantValue.ToLower().IndexOf("gray") > -1)
                        supply.ColorantValue = "Gray";
                    else if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                        supply.ColorantValue = "black";
                    else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                        supply.ColorantValue = "cyan";
                    else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        supply.ColorantValue = "magenta";
                    else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                        supply.ColorantValue = "yellow";
                    else
                        supply.ColorantValue = "NoApply";
                }
                else
                {
                    try
                    {
                        // With a nonzero index, the colorant name is read from the colorant table
                        // and classified with the same ordered checks. Any failure in the read
                        // sets NoApply.
                        supply.ColorantValue = SnmpHelper.GetResponse(descvalue_oid + supply.ColorantIndex.ToString(), printerDevice).ToString().Trim();

                        if (supply.ColorantValue.ToLower().IndexOf("matteblack") > -1)
                            supply.ColorantValue = "MatteBlack";
                        else if (supply.ColorantValue.ToLower().IndexOf("photoblack") > -1)
                            supply.ColorantValue = "PhotoBlack";
                        else if (supply.ColorantValue.ToLower().IndexOf("gray") > -1)
                            supply.ColorantValue = "Gray";
                        else if (supply.ColorantValue.ToLower().IndexOf("black") > -1 || supply.ColorantValue.ToLower().Contains("negro") || supply.ColorantValue.ToLower().Contains("preto"))
                            supply.ColorantValue = "black";
                        else if (supply.ColorantValue.ToLower().IndexOf("cyan") > -1 || supply.ColorantValue.ToLower().Contains("ciano"))
                            supply.ColorantValue = "cyan";
                        else if (supply.ColorantValue.ToLower().IndexOf("magenta") > -1)
                            supply.ColorantValue = "magenta";
                        else if (supply.ColorantValue.ToLower().IndexOf("yellow") > -1 || supply.ColorantValue.ToLower().Contains("amarillo") || supply.ColorantValue.ToLower().Contains("amarelo"))
                            supply.ColorantValue = "yellow";
                        else
                            supply.ColorantValue = "NoApply";
                    }
                    catch
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
            }

            // capturando os níveis
            string oid_MaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string oid_Level = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string oid_Unit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            string oid_Type = ".1.3.6.1.2.1.43.11.1.1.5.1.";

            // Four integer reads per row fill capacity, type, level and unit, and these feed the
            // unit-based scaling below.
            foreach (var supply in printerDevice.SuppliesList)
            {
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(oid_MaxCapacity + Convert.ToString(printerDevice.SuppliesList.IndexOf(supply) + 1), printerDevice);
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(oid_Type + Convert.ToString(printerDevice.SuppliesList.IndexOf(supply) + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(oid_Level + Convert.ToString(printerDevice.SuppliesList.IndexOf(supply) + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(oid_Unit + Convert.ToString(printerDevice.SuppliesList.IndexOf(supply) + 1), printerDevice);
            }

            foreach (var item in printerDevice.SuppliesList)
            {
                //Percent
                if (item.Unit == (int)SupplyUnit.Percent)
                {
                    try
                    {
                        // Percent units are scaled by 2.5 on both values, so a level of 40 becomes
                        // 100 and a capacity of 100 becomes 250. A conversion failure stores -2
                        // for that value.
                        Double DoubleTemCru = Convert.ToDouble(item.MaxCapacity) * 2.5;
                        item.MaxCapacity = Convert.ToInt32(DoubleTemCru);
                    }
                    catch
                    {
                        item.MaxCapacity = -2;
                    }

                    try
                    {
                        Double DoubleTemCru = Convert.ToDouble(item.Level) * 2.5;
                        item.Level = Convert.ToInt32(DoubleTemCru);
                    }
                    catch
                    {
                        item.Level = -2;
                    }
                }
                else if (item.Unit == (int)SupplyUnit.Other)
                {
                    // For Other units with a positive capacity, black inks get four times the
                    // capacity and cyan, yellow and magenta get seven times. Level is treated as a
                    // percentage of the new capacity with integer truncation: capacity 100 and
                    // level 50 on black give 400 and 200. The checks run in order, so "matte
                    // black" matches black, and other descriptions stay unchanged.
                    if (item.MaxCapacity > 0)
                    {
                        if (item.Description.ToLower().IndexOf("black") > -1)
                        {
                            item.MaxCapacity *= 4;
                            item.Level = item.Level * item.MaxCapacity / 100;
                        }
                        else if (item.Description.ToLower().IndexOf("cyan") > -1)
                        {
                            item.MaxCapacity *= 7;
                            item.Level = item.Level * item.MaxCapacity / 100;
                        }
                        else if (item.Description.ToLower().IndexOf("yellow") > -1)
                        {
                            item.MaxCapacity *= 7;
                            item.Level = item.Level * item.MaxCapacity / 100;
                        }
                        else if (item.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            item.MaxCapacity *= 7;
                            item.Level = item.Level * item.MaxCapacity / 100;
                        }
                    }
                }
                else if (item.Unit == (int)SupplyUnit.TenThousandthsOfInches)
                {
                    // Both values are divided by 2612.464 and rounded, so 5224928 becomes 2000.
                    Double DoubleTemCru = Convert.ToDouble(item.MaxCapacity) / 2612.464;
                    item.MaxCapacity = Convert.ToInt32(DoubleTemCru);

                    DoubleTemCru = Convert.ToDouble(item.Level) / 2612.464;
                    item.Level = Convert.ToInt32(DoubleTemCru);
                }
                else if (item.Unit == (int)SupplyUnit.TenthsOfGrams)
                {
                    // Capacity is marked -2 for TenthsOfGrams; the status below uses the raw Level
                    // instead.
                    item.MaxCapacity = -2;
                }

                //Save Part Number
                try
                {
                    // Part number is the text after the last "(" without its final character,
                    // trimmed, so "Black Ink (C4127X)" gives "C4127X". Without a "(" the start
                    // index is 0, and the whole description minus its last character is used.
                    int Posic = item.Description.LastIndexOf("(") + 1;
                    int Tam = item.Description.Length - Posic;
                    string PN = item.Description.Substring(Posic, Tam - 1).Trim();

                    // Candidates longer than nine characters clear the part number. A candidate
                    // containing "none" leaves PartNumber unchanged.
                    if (PN.Length <= 9)
                    {
                        if (!PN.ToLower().Contains("none"))
                            item.PartNumber = PN;
                    }
                    else
                        item.PartNumber = string.Empty;

                }
                catch
                {
                    item.PartNumber = string.Empty;
                }

                //Historical usage
                if (item.PartNumber.Length > 0)
                {
                    // Known part numbers, matched lower-cased, override MaxCapacity with a fixed
                    // figure. Unknown ones keep the unit-scaled value.
                    switch (item.PartNumber.ToLower())
                    {
                        case "c4127x": item.MaxCapacity = 10000; break;

                        case "q1338a": item.MaxCapacity = 12000; break;

                        case "c8061x": item.MaxCapacity = 10000; break;

                        case "c8061a": item.MaxCapacity = 6000; break;

                        case "c7115a": item.MaxCapacity = 2500; break;

                        case "q2612a": item.MaxCapacity = 2000; break;

                        case "c4092a": item.MaxCapacity = 2500; break;

                        case "q2624a": item.MaxCapacity = 2500; break;

                        case "q5949a": item.MaxCapacity = 2500; break;

                        case "c7115x": item.MaxCapacity = 3500; break;

                        case "q2613a": item.MaxCapacity = 2500; break;

                        case "q2613x": item.MaxCapacity = 4000; break;

                        case "q5949x": item.MaxCapacity = 6000; break;

                        case "q7553a": item.MaxCapacity = 3000; break;

                        case "q7553x": item.MaxCapacity = 7000; break;

                        case "c4096a": item.MaxCapacity = 5000; break;

                        case "q2610a": item.MaxCapacity = 6000; break;

                        case "q6511a": item.MaxCapacity = 6000; break;

                        case "q6511x": item.MaxCapacity = 12000; break;

                        case "q7551a": item.MaxCapacity = 6500; break;

                        case "q7551x": item.MaxCapacity = 13000; break;

                        case "c3906a": item.MaxCapacity = 2500; break;

                        case "ce255a": item.MaxCapacity = 6000; break;

                        case "ce255x": item.MaxCapacity = 12000; break;

                        case "cc530a": item.MaxCapacity = 3500; break;

                        case "cc531a": item.MaxCapacity = 2800; break;

                        case "cc532a": item.MaxCapacity = 2800; break;

                        case "cc533a": item.MaxCapacity = 2800; break;

                        case "ce505a": item.MaxCapacity = 2300; break;

                        case "ce505x": item.MaxCapacity = 6500; break;
                    }
                }

                // Status is computed here while MaxCapacity and Level still hold the scaled or
                // table values.
                if (item.Unit == (int)SupplyUnit.TenthsOfGrams)
                    item.StatusRemain = item.Level;
                else
                    item.CalcStatusSupply();
            }

            // After status is computed, every supply reports -2 as MaxCapacity. The capacities set
            // above matter only for what was derived from them before this loop.
            foreach (var item in printerDevice.SuppliesList)
            {
                item.MaxCapacity = -2;
            }


            // ConsumableConfigDyn
            try
            {               
                // Overlay pass: each ConsumableInfo becomes a temporary Supply that is never added
                // itself. Its serial number and percentage are copied onto every existing supply
                // whose PartNumber equals its ProductNumber, and the percentage is written to both
                // StatusRemain and Level.
                var xmlNamespaceManager = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                xmlNamespaceManager.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

                var xmlNamespaceManager2 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                xmlNamespaceManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode selectNode in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNamespaceManager))
                {
                    Supply supply = new Supply();
                    // The type enum text becomes the description. Entries containing "print" in it
                    // get no serial, part number or percentage read.
                    string description = selectNode.SelectSingleNode("dd:ConsumableTypeEnum", xmlNamespaceManager2).InnerText;
                    supply.Description = description;

                    //somente inks tem serialnumber valido, mídias nao tem serialnumber entao o product number foi repetido, o qual consta na memória como o serialnumber correto.
                    if (!description.ToLower().Contains("print"))
                    {
                        supply.SerialNumber = selectNode.SelectSingleNode("dd:SerialNumber", xmlNamespaceManager2).InnerText;
                        supply.PartNumber = selectNode.SelectSingleNode("dd:ProductNumber", xmlNamespaceManager2).InnerText;
                        supply.StatusRemain = Convert.ToInt32(selectNode.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlNamespaceManager2).InnerText);
                    }

                    foreach (var item in printerDevice.SuppliesList)
                    {
                        // Exact, case-sensitive comparison, so a part number taken from an SNMP
                        // description must be written the same way as the XML ProductNumber to
                        // receive its data.
                        if (item.PartNumber == supply.PartNumber)
                        {
                            item.SerialNumber = supply.SerialNumber;
                            item.StatusRemain = supply.StatusRemain;
                            item.Level = supply.StatusRemain;

                        }
                    }
                }
            }
            catch
            {
                // Method intentionally left empty.
            }
        }
    }
}
