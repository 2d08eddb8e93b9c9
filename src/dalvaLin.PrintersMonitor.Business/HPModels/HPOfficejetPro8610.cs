/*
 * Collects statistics for one networked multifunction printer by combining two XML documents
 * fetched once in the constructor with SNMP queries made through SnmpHelper. GetFirmwareVersion
 * reads the product-config document, and LoadCountersList reads the product-usage document plus
 * one SNMP total, passing each counter to Statistic.AddCounter. LoadSuppliesList walks SNMP tables
 * in several ordered passes over printerDevice.SuppliesList: discovery, colorant, capacity and
 * level with unit scaling, part-number overrides, serial numbers, and a final reset of capacity
 * and level. The capability methods set fixed flags on the device without querying it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejetPro8610 : HPStatistics
    {
        /// <summary>
        /// Product-usage document, loaded once by the constructor and read by LoadCountersList;
        /// later calls see the same snapshot, not fresh data.
        /// </summary>
        XmlDocument _xmlDoc;
        /// <summary>
        /// Product-config document, loaded once by the constructor and read only by
        /// GetFirmwareVersion.
        /// </summary>
        XmlDocument _xmlDocProductConfigDyn;

        public HPOfficejetPro8610(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // Both documents are fetched here, so building an instance performs the network reads,
            // and every override works on these cached copies.
            HPXmlHelper hpXmlHelper = new(this.printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
            _xmlDocProductConfigDyn = hpXmlHelper.GetProductConfigDyn();
        }

        /// <summary>
        /// Returns the Revision text of the last matching Version node, so if several match, the
        /// later one wins; with no match it returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmwareVersion = string.Empty;

            XmlNamespaceManager xmlnsManager = new(_xmlDocProductConfigDyn.NameTable);
            xmlnsManager.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            xmlnsManager.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            xmlnsManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The inner lookup uses a second manager with only the "dd" prefix, built over the
            // same NameTable as the first.
            XmlNamespaceManager nsmgr = new(_xmlDocProductConfigDyn.NameTable);
            nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList xmlNodeList = _xmlDocProductConfigDyn.SelectNodes(@"/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", xmlnsManager);
            foreach (XmlNode node in xmlNodeList)
            {
                // If a Version node lacks a Revision child, SelectSingleNode returns null and
                // reading InnerText throws, which this method does not catch.
                firmwareVersion = node.SelectSingleNode("dd:Revision", nsmgr).InnerText;
            }

            return firmwareVersion;
        }

        public override void LoadCountersList()
        {
            XmlNamespaceManager xmlnsManager = new(_xmlDoc.NameTable);
            xmlnsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsmgr = new(_xmlDoc.NameTable);
            nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            dalvaLin.Monitor.Business.Counters.Counter counter = new();

            #region Total Counter

            counter = new(CounterType.PageCount);
            // The overall page total comes from SNMP via the inherited OidGeneral rather than from
            // the XML, and it is added even when zero.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Monocromatico Counter, counter 1000

            XmlNodeList xmlNodeList = _xmlDoc.SelectNodes(@"/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlnsManager);
            // One set of three counters is built per printer subunit node, so a document with
            // several subunits adds several counters of each type.
            foreach (XmlNode node in xmlNodeList)
            {
                counter = new(CounterType.PagesMediaCountAllUse);
                // Convert.ToInt32 uses the current culture and throws on non-numeric text; a
                // missing element makes SelectSingleNode return null and the read throws.
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgr).InnerText);
                counter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgr).InnerText);
                counter.Total = counter.Mono + counter.Color;

                // Only this counter is skipped when empty. For example, Mono 0 and Color 0 give
                // Total 0 and nothing is added, while the A4-equivalent and duplex counters below
                // are always added.
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new(CounterType.PaperCountMediaDistributedUse);
                // A4-equivalent values may be fractional, so they are parsed with the invariant
                // culture, where a dot is the decimal separator, and then truncated by the cast.
                // For example, "1234.7" becomes 1234. Total is read directly rather than summed
                // from Mono and Color.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode(@"dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode(@"dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode(@"dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr).InnerText, CultureInfo.InvariantCulture);

                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.SimpleSheetsDuplex);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsmgr).InnerText);
                Statistic.AddCounter(printerDevice, counter);

            }
            #endregion

            #region Scan Counter

            xmlNodeList = _xmlDoc.SelectNodes(@"/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", xmlnsManager);
            foreach (XmlNode node in xmlNodeList)
            {
                counter = new(CounterType.ScanCount);
                // The scan count is the sum of ADF and flatbed images. For example, 120 and 30
                // give 150.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", nsmgr).InnerText);
                counter.Total += Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", nsmgr).InnerText);

                Statistic.AddCounter(printerDevice, counter);
            }

            #endregion
        }

        public override void LoadSuppliesList()
        {
            // Supply discovery probes description OIDs with suffixes 1, 2, 3 and so on, adding one
            // supply per answer. It stops at the first SNMP exception or empty description, so a
            // gap in the table ends the list.
            int index = 1;
            while (true)
            {
                var supply = new Supply();

                try
                {
                    object objResponse = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printerDevice);

                    if (objResponse is string)
                    {
                        supply.Description = objResponse.ToString();
                        // These replacements are applied to both response kinds and map the
                        // characters "?", "‡" and "Æ" to "ç", "ç" and "ã".
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (objResponse is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (objResponse is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString os &&
                            os != null)
                        {
                            // Octet-string responses are converted from hex by the inherited
                            // HexToString before the same character replacements.
                            supply.Description = HexToString(objResponse);
                        }

                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // A response that is neither a string nor an octet string leaves Description as
                // the new Supply set it, and this check then decides whether the loop ends.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(printerDevice, supply);
                index++;
            }

            string oidColorantIndex = @".1.3.6.1.2.1.43.11.1.1.3.1.";
            // The supply at list position i is matched to SNMP row i + 1, so list order must stay
            // identical to discovery order for every later pass.
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // ClientControlID stores a row OID without the leading dot, unlike the query
                // prefixes used in this method.
                supply.ColorantIndex = SnmpHelper.GetResponseInt32(oidColorantIndex + Convert.ToString(i + 1), printerDevice);
                supply.ClientControlID = @"1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            string _oidCVal = @".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // A colorant index of 0 means there is no row to query, so the colour is guessed
                // from English, Spanish or Portuguese words in the description. The branches are
                // checked in order, so a description containing both "black" and "cyan" becomes
                // "black".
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
                        // With a colorant row, the SNMP text is used after removing "ink" and
                        // trimming. For example, "cyan ink" becomes "cyan". Any exception falls
                        // back to "NoApply".
                        supply.ColorantValue = SnmpHelper.GetResponse(_oidCVal + supply.ColorantIndex.ToString(), printerDevice).ToString().Replace("ink", "").Trim();
                    }
                    catch
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
            }

            string _oidCapacity = @".1.3.6.1.2.1.43.11.1.1.8.1.";
            string _oidLevel = @".1.3.6.1.2.1.43.11.1.1.9.1.";
            string _oidType = @".1.3.6.1.2.1.43.11.1.1.5.1.";
            string _oidUnit = @".1.3.6.1.2.1.43.11.1.1.7.1.";

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                Supply supply = printerDevice.SuppliesList[i];

                // Capacity, type, level and unit are read from the same row i + 1 as the
                // description. Type is cast straight to SupplyType without checking its range.
                supply.MaxCapacity = SnmpHelper.GetResponseInt32(_oidCapacity + Convert.ToString(i + 1), printerDevice);
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(_oidType + Convert.ToString(i + 1), printerDevice);
                supply.Level = SnmpHelper.GetResponseInt32(_oidLevel + Convert.ToString(i + 1), printerDevice);
                supply.Unit = SnmpHelper.GetResponseInt32(_oidUnit + Convert.ToString(i + 1), printerDevice);
            }

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Unit 13 values are multiplied by 2.5, and Convert.ToInt32 rounds half to even.
                // For example, level 40 becomes 100 and level 3 becomes 7.5, which rounds to 8.
                // Any conversion exception leaves that field unchanged.
                if (supply.Unit == 13)
                {
                    try
                    {
                        double maxCapacity = Convert.ToDouble(supply.MaxCapacity) * 2.5;
                        supply.MaxCapacity = Convert.ToInt32(maxCapacity);
                    }
                    catch { }

                    try
                    {
                        double supplyLevel = Convert.ToDouble(supply.Level) * 2.5;
                        supply.Level = Convert.ToInt32(supplyLevel);
                    }
                    catch { }
                }
                else if (supply.Unit == 18)
                {
                    // Unit 18 values are divided by 2612.464 and rounded, and this branch has no
                    // try block.
                    double maxCapacity = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
                    supply.MaxCapacity = Convert.ToInt32(maxCapacity);

                    maxCapacity = Convert.ToDouble(supply.Level) / 2612.464;
                    supply.Level = Convert.ToInt32(maxCapacity);
                }
                else if (supply.Unit == 19)
                {
                    // For unit 19 the capacity is set to -2 here, but the part-number table below
                    // runs afterwards and can still overwrite it.
                    supply.MaxCapacity = -2;
                }

                try
                {
                    // The part number is the last space-separated word of the description. For
                    // example, "Toner Q2612A" gives pos 5 and length 7, so the substring " Q2612A"
                    // trims to "Q2612A". With no space, pos is -1, Substring throws, and the catch
                    // sets an empty part number.
                    int pos = supply.Description.LastIndexOf(@" ");
                    int len = supply.Description.Length - pos;
                    string supPartNumber = supply.Description.Substring(pos, len).Trim();

                    // IsMatch is not anchored, but the length check of 6 forces the whole token to
                    // be two non-space characters, three digits and one non-space character.
                    Regex rgx = new(@"\S\S\d\d\d\S");
                    if (rgx.IsMatch(supPartNumber) && supPartNumber.Length == 6)
                    {
                        supply.PartNumber = supPartNumber;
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
                    // Matching is case-insensitive through ToLower. A known part number replaces
                    // MaxCapacity with a fixed value, and unknown ones keep the SNMP-derived
                    // capacity.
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

                        case "q2612a":
                            supply.MaxCapacity = 2000;
                            break;

                        case "c7115a":
                        case "c4092a":
                        case "q2624a":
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
                        case "cc532a":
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

                if (supply.Unit == 19)
                {
                    // Unit 19 supplies take their level directly as the remaining status. All
                    // other supplies go through CalcStatusSupply, which runs here, before the
                    // final loop replaces capacity and level.
                    supply.StatusRemain = supply.Level;
                }
                else
                {
                    supply.CalcStatusSupply();
                }
            }

            // Serial Number
            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                // The serial number for row i + 1 is queried in order. The loop stops at the first
                // empty result, so later supplies are left without a serial number.
                printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
                if (printerDevice.SuppliesList[i].SerialNumber.Length == 0)
                {
                    break;
                }
            }

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // This runs last and sets capacity and level of every supply to -2, after
                // StatusRemain and CalcStatusSupply have already used the converted readings.
                supply.MaxCapacity = -2;
                supply.Level = -2;
            }
        }

        public override void GetIsCopier()
        {
            // This capability flag and the ones below are set to true unconditionally, without
            // querying the device.
            printerDevice.IsCopier = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                // The OID is the fixed prefix, then the supply row number, then ".0". For example,
                // supply 2 ends in ".3.2.0". Any exception from the query or from ToString on its
                // result returns an empty string, which stops the caller's serial loop.
                return SnmpHelper.GetResponse(@".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
