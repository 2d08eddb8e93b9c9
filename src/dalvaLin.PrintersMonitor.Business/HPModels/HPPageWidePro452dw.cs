/*
 * Gathers page counters and supply data for one printer model by combining two sources: XML usage
 * and consumable documents fetched once in the constructor, and SNMP queries made while loading.
 * LoadCountersList reads the usage document and adds totals, A4-equivalent, duplex and
 * per-paper-size counters to the device. LoadSuppliesList walks the Printer MIB supply table over
 * SNMP, then derives colour, part number, capacity, remaining level and serial number for each
 * supply. It finally matches entries from the consumable document onto those supplies. Both load
 * methods depend on the fields filled by the constructor, and the supplies pass relies on its
 * earlier steps having already set colour, type, level and capacity.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPPageWidePro452dw : HPStatistics
    {
        /// <summary>
        /// Product usage document read by LoadCountersList; it is loaded only once, in the
        /// constructor.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable configuration document read at the end of LoadSuppliesList to attach serial
        /// and product numbers to supplies already found over SNMP.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPPageWidePro452dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            {
                // Both documents are fetched here rather than when loading, so every later call
                // works on the same snapshot taken at construction time.
                var hpHandler = new HPXmlHelper(this.printerDevice);
                _xmlDoc = hpHandler.GetProductUsageDyn();
                _xmlDocConsumableConfigDyn = hpHandler.GetConsumableConfigDyn();
            }
        }

        public override string GetFirmwareVersion()
        {
            // Reads a single vendor-specific SNMP value and returns its text form; nothing is
            // parsed from it.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }

        public override void GetIsCopier()
        {
            // The capability flags below are fixed for this model and are set without querying the
            // device.
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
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

        public override void LoadCountersList()
        {
            // The base class loads the common counters first; the loop then clears the mono and
            // colour split of only the first TotalMonoAndColor counter, leaving its total in
            // place, because the per-colour figures are added below as separate counters.
            base.LoadCountersList();
            foreach (var item in printerDevice.CountersList)
            {
                if (item.Type == CounterType.TotalMonoAndColor)
                {
                    item.Mono = item.Color = 0;
                    break;
                }
            }

            {
                // Two managers share the document's name table: one maps the product-usage
                // namespace used by the structural elements, the other maps the dictionary
                // namespace used by the value elements, so every XPath below must use the matching
                // manager.
                var nsMgr = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsMgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
                var nsMgr1 = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsMgr1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                // Each printer subunit yields one enumerated counter, one A4-equivalent counter
                // and one duplex counter; a missing element makes SelectSingleNode return null,
                // and the exception from InnerText is not caught in this method.
                foreach (XmlNode lstNodes in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsMgr))
                {
                    var counter = new Counter(CounterType.EnumeratedMonoAndColor);
                    counter.Total = Convert.ToInt32(lstNodes.SelectSingleNode("dd:TotalImpressions", nsMgr1).InnerText);
                    counter.Mono = Convert.ToInt32(lstNodes.SelectSingleNode("dd:MonochromeImpressions", nsMgr1).InnerText);
                    counter.Color = Convert.ToInt32(lstNodes.SelectSingleNode("dd:ColorImpressions", nsMgr1).InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                    counter = new Counter(CounterType.A3EquivalentCounts);
                    // A4-equivalent values can be fractional and are parsed with the invariant
                    // culture, so a dot is always the decimal separator; the cast then truncates,
                    // for example "1234.7" becomes 1234. The result is stored under
                    // CounterType.A3EquivalentCounts.
                    counter.Total = (int)Convert.ToDouble(lstNodes.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsMgr1).InnerText, CultureInfo.InvariantCulture);
                    counter.Mono = (int)Convert.ToDouble(lstNodes.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsMgr1).InnerText, CultureInfo.InvariantCulture);
                    counter.Color = (int)Convert.ToDouble(lstNodes.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsMgr1).InnerText, CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice, counter);
                    counter = new Counter(CounterType.DoubleSidedImpressions);
                    // Only a total is set for the duplex counter; mono and colour keep whatever
                    // the Counter constructor gives them.
                    counter.Total = Convert.ToInt32(lstNodes.SelectSingleNode("dd:DuplexSheets", nsMgr1).InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                    foreach (XmlNode subNodes in lstNodes.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsMgr))
                    {
                        // Media names are lowercased before matching, so case differences in the
                        // document do not matter; only letter, legal and A4 produce counters, and
                        // any other size is ignored.
                        switch (subNodes.SelectSingleNode("dd:MediaSizeName", nsMgr1).InnerText.ToLower())
                        {
                            case "na_letter_8.5x11in":
                                counter = new Counter(CounterType.Letter);
                                counter.Total = Convert.ToInt32(subNodes.SelectSingleNode("dd:TotalImpressions", nsMgr1).InnerText);
                                counter.Mono = Convert.ToInt32(subNodes.SelectSingleNode("dd:MonochromeImpressions", nsMgr1).InnerText);
                                counter.Color = Convert.ToInt32(subNodes.SelectSingleNode("dd:ColorImpressions", nsMgr1).InnerText);
                                // A size is recorded only when it has printed something, so a zero
                                // total adds no counter.
                                if (counter.Total > 0)
                                    Statistic.AddCounter(printerDevice, counter);
                                break;
                            case "na_legal_8.5x14in":
                                counter = new Counter(CounterType.Legal);
                                counter.Total = Convert.ToInt32(subNodes.SelectSingleNode("dd:TotalImpressions", nsMgr1).InnerText);
                                counter.Mono = Convert.ToInt32(subNodes.SelectSingleNode("dd:MonochromeImpressions", nsMgr1).InnerText);
                                counter.Color = Convert.ToInt32(subNodes.SelectSingleNode("dd:ColorImpressions", nsMgr1).InnerText);
                                if (counter.Total > 0)
                                    Statistic.AddCounter(printerDevice, counter);
                                break;
                            case "iso_a4_210x297mm":
                                counter = new Counter(CounterType.A4);
                                counter.Total = Convert.ToInt32(subNodes.SelectSingleNode("dd:TotalImpressions", nsMgr1).InnerText);
                                counter.Mono = Convert.ToInt32(subNodes.SelectSingleNode("dd:MonochromeImpressions", nsMgr1).InnerText);
                                counter.Color = Convert.ToInt32(subNodes.SelectSingleNode("dd:ColorImpressions", nsMgr1).InnerText);
                                if (counter.Total > 0)
                                    Statistic.AddCounter(printerDevice, counter);
                                break;
                        }
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // SNMP rows are numbered from 1; the loop asks for descriptions at 1, 2, 3 and so on
            // until a query throws or returns an empty description.
            var cnt = 1;
            while (true)
            {
                var supply = new Supply();
                try
                {
                    // OidDescriptionInitial comes from the base class; the row number is appended
                    // to it.
                    var response = SnmpHelper.GetResponse(OidDescriptionInitial + cnt, printerDevice);
                    if (response is string)
                    {
                        supply.Description = response.ToString();
                        // Both the string and OctetString branches apply the same character
                        // replacements to the description text.
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (response is OctetString)
                    {
                        if ((response as OctetString) != null)
                            supply.Description = HexToString(response);
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    // A failed query is treated as the end of the table, so supplies already added
                    // are kept.
                    break;
                }

                if (supply.Description.Length == 0)
                    break;
                Statistic.AddSupply(printerDevice, supply);
                cnt++;
            }

            var OidColorantIndexInitial = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            // From here on, list position i is paired with SNMP row i + 1, which holds as long as
            // the list keeps the order in which the loop above added the supplies.
            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var item = printerDevice.SuppliesList[i];
                item.ColorantIndex = SnmpHelper.GetResponseInt32(OidColorantIndexInitial + Convert.ToString(i + 1), printerDevice);
                // Stores the description-column OID of this row, without a leading dot, as the
                // supply's control identifier.
                item.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
            }

            var OidColorantValueInitial = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var item = printerDevice.SuppliesList[i];
                // A colorant index of 0 means there is no entry in the colorant table to read, so
                // the colour is guessed from the supply description instead.
                if (item.ColorantIndex == 0)
                {
                    try
                    {
                        // Keywords are checked in a fixed order (black, cyan, magenta, yellow),
                        // each with English, Spanish or Portuguese spellings where listed, so a
                        // description holding two colour words takes the first that matches;
                        // anything else becomes "NoApply".
                        if ((item.Description.ToLower().IndexOf("black") > -1) || (item.Description.ToLower().Contains("negro")) || (item.Description.ToLower().Contains("preto")))
                            item.ColorantValue = "black";
                        else if (((item.Description.ToLower().IndexOf("cyan") > -1)) || (item.Description.ToLower().Contains("ciano")))
                            item.ColorantValue = "cyan";
                        else if ((item.Description.ToLower().IndexOf("magenta") > -1))
                            item.ColorantValue = "magenta";
                        else if ((item.Description.ToLower().IndexOf("yellow") > -1) || (item.Description.ToLower().Contains("amarillo")) || (item.Description.ToLower().Contains("amarelo")))
                            item.ColorantValue = "yellow";
                        else
                            item.ColorantValue = "NoApply";
                    }
                    catch
                    {
                        // Any failure while classifying, such as a null description, falls back to
                        // "NoApply".
                        item.ColorantValue = "NoApply";
                    }
                }
                else
                {
                    try
                    {
                        // The colorant table is indexed by the supply's colorant index, not by its
                        // row number; the text read there is normalised with the same keyword
                        // rules as above.
                        item.ColorantValue = SnmpHelper.GetResponse(OidColorantValueInitial + item.ColorantIndex, printerDevice).ToString().Trim();
                        if ((item.ColorantValue.ToLower().IndexOf("black") > -1) || (item.ColorantValue.ToLower().Contains("negro")) || (item.ColorantValue.ToLower().Contains("preto")))
                            item.ColorantValue = "black";
                        else if (((item.ColorantValue.ToLower().IndexOf("cyan") > -1)) || (item.ColorantValue.ToLower().Contains("ciano")))
                            item.ColorantValue = "cyan";
                        else if ((item.ColorantValue.ToLower().IndexOf("magenta") > -1))
                            item.ColorantValue = "magenta";
                        else if ((item.ColorantValue.ToLower().IndexOf("yellow") > -1) || (item.ColorantValue.ToLower().Contains("amarillo")) || (item.ColorantValue.ToLower().Contains("amarelo")))
                            item.ColorantValue = "yellow";
                        else
                            item.ColorantValue = "NoApply";
                    }
                    catch
                    {
                        item.ColorantValue = "NoApply";
                    }
                }
            }

            // These four Printer MIB supply columns are read per row, using the same i + 1 pairing
            // as before.
            var OidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            var OidCurrentLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            var OidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            var OidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                var item = printerDevice.SuppliesList[i];
                item.MaxCapacity = SnmpHelper.GetResponseInt32(OidMaxCapacity + Convert.ToString(i + 1), printerDevice);
                item.Type = (SupplyType)SnmpHelper.GetResponseInt32(OidType + Convert.ToString(i + 1), printerDevice);
                item.Level = SnmpHelper.GetResponseInt32(OidCurrentLevel + Convert.ToString(i + 1), printerDevice);
                item.Unit = SnmpHelper.GetResponseInt32(OidUnit + Convert.ToString(i + 1), printerDevice);
            }

            foreach (var item in printerDevice.SuppliesList)
            {
                try
                {
                    // The part number is taken as the last space-separated word of the
                    // description. For "Cartridge CE255X", the word "CE255X" has length 6 and
                    // matches two non-spaces, three digits and one non-space, so it is kept. With
                    // no space at all, LastIndexOf gives -1, Substring throws, and the part number
                    // becomes empty.
                    var start = item.Description.LastIndexOf(" ");
                    var length = item.Description.Length - start;
                    var tmp = item.Description.Substring(start, length).Trim();
                    var regEx = new System.Text.RegularExpressions.Regex(@"\S\S\d\d\d\S");
                    if (regEx.IsMatch(tmp) && tmp.Length == 6)
                    {
                        item.PartNumber = tmp;
                    }
                    else
                    {
                        item.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    item.PartNumber = string.Empty;
                }

                // A recognised part number replaces the capacity read over SNMP with a fixed page
                // count; for example "CE255X" is lowercased to "ce255x" and gives 12000. Unlisted
                // part numbers keep the SNMP value.
                if (item.PartNumber.Length > 0)
                {
                    switch (item.PartNumber.ToLower())
                    {
                        case "c4127x":
                            item.MaxCapacity = 10000;
                            break;
                        case "q1338a":
                            item.MaxCapacity = 12000;
                            break;
                        case "c8061x":
                            item.MaxCapacity = 10000;
                            break;
                        case "c8061a":
                            item.MaxCapacity = 6000;
                            break;
                        case "c7115a":
                            item.MaxCapacity = 2500;
                            break;
                        case "q2612a":
                            item.MaxCapacity = 2000;
                            break;
                        case "c4092a":
                            item.MaxCapacity = 2500;
                            break;
                        case "q2624a":
                            item.MaxCapacity = 2500;
                            break;
                        case "q5949a":
                            item.MaxCapacity = 2500;
                            break;
                        case "c7115x":
                            item.MaxCapacity = 3500;
                            break;
                        case "q2613a":
                            item.MaxCapacity = 2500;
                            break;
                        case "q2613x":
                            item.MaxCapacity = 4000;
                            break;
                        case "q5949x":
                            item.MaxCapacity = 6000;
                            break;
                        case "q7553a":
                            item.MaxCapacity = 3000;
                            break;
                        case "q7553x":
                            item.MaxCapacity = 7000;
                            break;
                        case "c4096a":
                            item.MaxCapacity = 5000;
                            break;
                        case "q2610a":
                            item.MaxCapacity = 6000;
                            break;
                        case "q6511a":
                            item.MaxCapacity = 6000;
                            break;
                        case "q6511x":
                            item.MaxCapacity = 12000;
                            break;
                        case "q7551a":
                            item.MaxCapacity = 6500;
                            break;
                        case "q7551x":
                            item.MaxCapacity = 13000;
                            break;
                        case "c3906a":
                            item.MaxCapacity = 2500;
                            break;
                        case "ce255a":
                            item.MaxCapacity = 6000;
                            break;
                        case "ce255x":
                            item.MaxCapacity = 12000;
                            break;
                        case "cc530a":
                            item.MaxCapacity = 3500;
                            break;
                        case "cc531a":
                            item.MaxCapacity = 2800;
                            break;
                        case "cc532a":
                            item.MaxCapacity = 2800;
                            break;
                        case "cc533a":
                            item.MaxCapacity = 2800;
                            break;
                        case "ce505a":
                            item.MaxCapacity = 2300;
                            break;
                        case "ce505x":
                            item.MaxCapacity = 6500;
                            break;
                    }
                }

                // Unit 19 is percent in the Printer MIB, so the level is already the remaining
                // percentage; other units let the supply compute its own status.
                if (item.Unit == 19)
                {
                    item.StatusRemain = item.Level;
                }
                else
                {
                    item.CalcStatusSupply();
                }
            }

            // Serial numbers are read per row number after capacities and levels are set; a failed
            // read leaves an empty string.
            for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                printerDevice.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
            }

            try
            {
                // Same two-namespace setup as for the usage document, here for consumable entries.
                var nsMgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                nsMgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
                var nsMgr1 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
                nsMgr1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
                foreach (XmlNode lstNodes in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsMgr))
                {
                    var supply = new Supply();
                    // The consumable type text is used both as a temporary description and to
                    // decide the supply type: any type containing "ink" becomes SupplyType.Ink.
                    var type = lstNodes.SelectSingleNode("dd:ConsumableTypeEnum", nsMgr1).InnerText;
                    supply.Description = type;

                    if (type.ToLower().Contains("ink"))
                    {
                        supply.Type = SupplyType.Ink;
                    }

                    // Only entries whose type lacks "print" get a serial number, product number
                    // and colour; the one-letter icon label k, c, m or y selects the colour name.
                    if (!type.ToLower().Contains("print"))
                    {
                        supply.SerialNumber = lstNodes.SelectSingleNode("dd:SerialNumber", nsMgr1).InnerText;
                        supply.PartNumber = lstNodes.SelectSingleNode("dd:ProductNumber", nsMgr1).InnerText;
                        switch (lstNodes.SelectSingleNode("dd:ConsumableIcon/dd:Label", nsMgr1).InnerText.ToLower())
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

                    foreach (var item in printerDevice.SuppliesList)
                    {
                        // Colours are compared lowercased, so "Black" here matches "black" from
                        // the SNMP pass; every SNMP supply with the same type and colour takes
                        // this entry's serial and part numbers, replacing the earlier values.
                        if ((item.Type == supply.Type) && (item.ColorantValue.ToLower() == supply.ColorantValue.ToLower()))
                        {
                            item.SerialNumber = supply.SerialNumber;
                            item.PartNumber = supply.PartNumber;
                            // The remaining percentage is worked out before the capacity is
                            // overwritten on the next line, so the order of these two lines
                            // matters. With Level 30 and MaxCapacity 40, this gives 3000 / 40 =
                            // 75.
                            item.StatusRemain = Convert.ToInt32((item.Level * 100) / item.MaxCapacity);
                            // After a match the capacity is set to -2, so later code sees this
                            // sentinel instead of the page count.
                            item.MaxCapacity = -2;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the vendor serial-number OID for a 1-based supply row and drops the first two
        /// characters of the reply; a failed query, or a reply shorter than two characters, returns
        /// an empty string.
        /// </summary>
        private string GetSerialNumberFromSupply(int supplyID)
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printerDevice).ToString().Substring(2);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
