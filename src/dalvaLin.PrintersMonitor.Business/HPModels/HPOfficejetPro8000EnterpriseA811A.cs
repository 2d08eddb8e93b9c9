/*
 * Builds the full statistics for one printer model from three XML status documents plus a few SNMP
 * reads, without calling the base loaders. The constructor fetches all three documents. The
 * capability getters return fixed answers, and GetFirmwareVersion reads the product configuration.
 * LoadCountersList puts together impression, A4-equivalent, scan, duplex and per-media counters,
 * and finishes by copying the A4-equivalent totals into one more counter. LoadSuppliesList takes
 * each consumable from the configuration document, fills in its remaining percentage from the list
 * that SuppliesList builds out of the usage document, and adds the result to the printer.
 * GetSupply holds a separate per-index SNMP read of one supply.
 */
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
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejetPro8000EnterpriseA811A : HPStatistics
    {
        #region [ Constructors ]

        /// <summary>
        /// Product usage document, read for counters and by SuppliesList for ink levels.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Product configuration document, read only for the firmware revision.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;
        /// <summary>
        /// Consumable configuration document, the source of the supplies that are actually added.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// All three documents are fetched here, so every later call reads the state as it was when
        /// the object was built.
        /// </summary>
        public HPOfficejetPro8000EnterpriseA811A(PrinterDevice printerDevice)
        {

            this.Printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
            var helper = new HPXmlHelper(this.Printer);
            this._xmlDoc = helper.GetProductUsageDyn();
            this._xmlDocProductConfigDyn = helper.GetProductConfigDyn();
            this._xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// The capability getters return fixed values for this model and do not query the device.
        /// </summary>
        public override void GetIsColor()
        {
            this.Printer.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.Printer.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            this.Printer.IsFax = false;
        }

        public override void GetIsScan()
        {
            this.Printer.IsScan = false;
        }

        public override void GetIsCopier()
        {
            this.Printer.IsCopier = false;
        }

        /// <summary>
        /// Returns an empty string when no Version node matches. When several match, the last one's
        /// Revision is returned.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmware = string.Empty;

            // This manager holds all three prefixes because the absolute path mixes them. The
            // second manager holds only the dictionary prefix, for the relative Revision lookup.
            XmlNamespaceManager prdcfgdyn2 = new XmlNamespaceManager(this._xmlDocProductConfigDyn.NameTable);
            prdcfgdyn2.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            prdcfgdyn2.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            prdcfgdyn2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNamespaceManager namespaceManager0Revision = new XmlNamespaceManager(this._xmlDocProductConfigDyn.NameTable);
            namespaceManager0Revision.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            foreach (XmlNode item in this._xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", prdcfgdyn2))
            {
                firmware = item.SelectSingleNode("dd:Revision", namespaceManager0Revision).InnerText;
            }
            return firmware;
        }

        public override void LoadCountersList()
        {
            XmlNamespaceManager namespaceManagerDocProductUsageDyn = new XmlNamespaceManager(this._xmlDoc.NameTable);
            namespaceManagerDocProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager namespaceManagerDD = new XmlNamespaceManager(this._xmlDoc.NameTable);
            namespaceManagerDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // newCounter is reused for each counter, and every one is built fresh before it is
            // added.
            Counter newCounter = null;

            newCounter = new Counter(CounterType.IBMTotal);
            newCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", this.Printer);
            newCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", this.Printer);
            // The two SNMP values are summed and then the parts are cleared, so only the total is
            // stored. For example, 1200 color and 3400 mono give a Total of 4600 with Mono and
            // Color set to 0.
            newCounter.Total = newCounter.Mono + newCounter.Color;
            newCounter.Mono = 0;
            newCounter.Color = 0;
            Statistic.AddCounter(this.Printer, newCounter);

            XmlNodeList xmlNodeListPrinter = this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", namespaceManagerDocProductUsageDyn);
            foreach (XmlNode node in xmlNodeListPrinter)
            {
                newCounter = new Counter(CounterType.Total);
                newCounter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", namespaceManagerDD).InnerText);
                newCounter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", namespaceManagerDD).InnerText);
                newCounter.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", namespaceManagerDD).InnerText);
                // A subunit that reports zero total impressions adds no Total counter.
                if (newCounter.Total > 0)
                {
                    Statistic.AddCounter(this.Printer, newCounter);
                }

                newCounter = new Counter(CounterType.Total_eq_A4);
                newCounter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", namespaceManagerDD).InnerText, CultureInfo.InvariantCulture);
                newCounter.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", namespaceManagerDD).InnerText, CultureInfo.InvariantCulture);
                // The A4 total is the sum of the truncated parts rather than a value that is read.
                // For example, mono "10.7" and color "5.6" give 10 + 5 = 15, and a total of 0 is
                // not added.
                newCounter.Total = newCounter.Color + newCounter.Mono;
                if (newCounter.Total > 0)
                {
                    Statistic.AddCounter(this.Printer, newCounter);
                }

            }

            // Each scanner subunit adds a scan counter. A missing ScanImages node throws because
            // nothing here catches it.
            XmlNodeList xmlNodeListScanner = this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", namespaceManagerDocProductUsageDyn);
            foreach (XmlNode node in xmlNodeListScanner)
            {
                Counter scanCounter = new Counter(CounterType.ScanCount);
                scanCounter.Total = Convert.ToInt32(node.SelectSingleNode("dd:ScanImages", namespaceManagerDD).InnerText);
                Statistic.AddCounter(this.Printer, scanCounter);
            }

            // Duplex counters are loaded by a separate engine bound to the same printer.
            HPDuplexEngine hpDuplexEngine = new HPDuplexEngine(this.Printer);
            hpDuplexEngine.LoadCountersList();

            // The printer subunits are walked a second time, for usage broken down by media size.
            foreach (XmlNode item in this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", namespaceManagerDocProductUsageDyn))
            {
                XmlNodeList nodeListUsage = item.SelectNodes("pudyn:UsageByMedia", namespaceManagerDocProductUsageDyn);
                foreach (XmlNode nodeUsage in nodeListUsage)
                {
                    // Media size names are compared in lower case. Only these two sizes produce
                    // counters, and every other size is ignored.
                    switch (nodeUsage.SelectSingleNode("dd:MediaSizeName", namespaceManagerDD).InnerText.ToLower())
                    {
                        case "na_letter_8.5x11in":
                            newCounter = new Counter(CounterType.Page_Letter);
                            newCounter.Total = Convert.ToInt32(nodeUsage.SelectSingleNode("dd:TotalImpressions", namespaceManagerDD).InnerText);
                            newCounter.Mono = Convert.ToInt32(nodeUsage.SelectSingleNode("dd:MonochromeImpressions", namespaceManagerDD).InnerText);
                            newCounter.Color = Convert.ToInt32(nodeUsage.SelectSingleNode("dd:ColorImpressions", namespaceManagerDD).InnerText);
                            Statistic.AddCounter(this.Printer, newCounter);
                            break;
                        case "iso_a4_210x297mm":
                            newCounter = new Counter(CounterType.Page_ISO_A4);
                            newCounter.Total = Convert.ToInt32(nodeUsage.SelectSingleNode("dd:TotalImpressions", namespaceManagerDD).InnerText);
                            newCounter.Mono = Convert.ToInt32(nodeUsage.SelectSingleNode("dd:MonochromeImpressions", namespaceManagerDD).InnerText);
                            newCounter.Color = Convert.ToInt32(nodeUsage.SelectSingleNode("dd:ColorImpressions", namespaceManagerDD).InnerText);
                            Statistic.AddCounter(this.Printer, newCounter);
                            break;
                    }
                }
            }

            // Copies the first Total_eq_A4 counter found in the printer's list into one more
            // counter type. The break limits this to a single copy, and nothing is added if no
            // such counter exists.
            foreach (var item in this.Printer.CountersList)
            {
                if (item.Type.Equals(CounterType.Total_eq_A4))
                {
                    Counter counter = new Counter(CounterType.A4ConvertedPrintsTotalCount)
                    {
                        Total = item.Total,
                        Color = item.Color,
                        Mono = item.Mono,
                    };
                    Statistic.AddCounter(this.Printer, counter);
                    break;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            XmlNamespaceManager namespaceManagerDocProductUsageDyn = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
            namespaceManagerDocProductUsageDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager namespaceManagerDD = new XmlNamespaceManager(this._xmlDocConsumableConfigDyn.NameTable);
            namespaceManagerDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The usage-based ink list must be built first, because its percentages replace the
            // ones set below.
            var suppliesList = this.SuppliesList();

            foreach (XmlNode item in this._xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", namespaceManagerDocProductUsageDyn))
            {
                Supply supply = new Supply();
                string typeDescription = item.SelectSingleNode("dd:ConsumableTypeEnum", namespaceManagerDD).InnerText;
                supply.Description = typeDescription;
                // The match is case-insensitive here. If the type also contains "printhead", the
                // branch below overrides the type with PrintHead.
                if (typeDescription.ToLower().Contains("ink"))
                {
                    supply.Type = SupplyType.Ink;
                }

                string tipo = item.SelectSingleNode("dd:ConsumableLabelCode", namespaceManagerDD).InnerText.ToLower();
                switch (tipo)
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
                        // An unrecognised label becomes "NoApply" rather than null, so the
                        // lower-case comparison further down always has a value.
                        supply.ColorantValue = "NoApply";
                        break;
                }

                if (typeDescription.ToLower().Contains("printhead"))
                {
                    supply.Type = SupplyType.PrintHead;

                    string aux = item.SelectSingleNode("dd:ProductNumber", namespaceManagerDD).InnerText;
                    // A product number such as "AB12C (DE34F)" keeps only the text inside the
                    // brackets, giving "DE34F". A value without "(" is used as it is.
                    if (aux.Contains("("))
                    {
                        supply.PartNumber = aux.Substring(aux.IndexOf('(') + 1).Replace(")", "");
                    }
                    else
                    {
                        supply.PartNumber = aux;
                    }

                    // Print heads have no percentage, so StatusRemain takes -3 when the life state
                    // contains "ok" and -2 otherwise.
                    if (item.SelectSingleNode("dd:ConsumableLifeState/dd:ConsumableState", namespaceManagerDD).InnerText.ToLower().Contains("ok"))
                    {
                        supply.StatusRemain = -3;
                    }
                    else
                    {
                        supply.StatusRemain = -2;
                    }
                }
                else
                {
                    supply.PartNumber = item.SelectSingleNode("dd:ProductNumber", namespaceManagerDD).InnerText;
                }

                supply.MaxCapacity = -2;
                supply.SerialNumber = item.SelectSingleNode("dd:SerialNumber", namespaceManagerDD).InnerText;

                // Only the first usage entry with the same type and colorant is used. Usage
                // entries are all Ink, so print heads keep the state value set above.
                foreach (var supplyAux in suppliesList)
                {
                    if (supply.Type == supplyAux.Type && supply.ColorantValue.ToLower() == supplyAux.ColorantValue.ToLower())
                    {
                        supply.StatusRemain = supplyAux.StatusRemain;
                        break;
                    }
                }

                // Level copies the final StatusRemain, whether that came from the usage list or
                // from the print head state.
                supply.Level = supply.StatusRemain;

                Statistic.AddSupply(this.Printer, supply);
            }
        }

        /// <summary>
        /// Builds an ink-only list from the usage document, and LoadSuppliesList uses it only to
        /// look up StatusRemain by type and colorant.
        /// </summary>
        private List<Supply> SuppliesList()
        {
            List<Supply> suppliesList = new List<Supply>();

            XmlNamespaceManager namespaceManagerDocProductUsageDyn = new XmlNamespaceManager(this._xmlDoc.NameTable);
            namespaceManagerDocProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager namespaceManagerDD = new XmlNamespaceManager(this._xmlDoc.NameTable);
            namespaceManagerDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            double diference = 0;

            foreach (XmlNode item in this._xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", namespaceManagerDocProductUsageDyn))
            {
                Supply supply = new Supply();
                // This check is case-sensitive, unlike the lower-cased checks in LoadSuppliesList.
                if (item.SelectSingleNode("dd:ConsumableTypeEnum", namespaceManagerDD).InnerText.Contains("ink"))
                {
                    supply.Description = item.SelectSingleNode("dd:MarkerColor", namespaceManagerDD).InnerText + " " + item.SelectSingleNode("dd:ConsumableTypeEnum", namespaceManagerDD).InnerText;
                    // The colorant is the marker colour taken from the description: "Cyan ink"
                    // becomes "cyan", which matches the "Cyan" label in LoadSuppliesList once both
                    // are lower-cased.
                    supply.ColorantValue = supply.Description.ToLower().Replace("ink", "").Trim();
                    supply.MaxCapacity = Convert.ToInt32(item.SelectSingleNode("dd:SupplyFillLevel", namespaceManagerDD).InnerText);
                    supply.StatusRemain = Convert.ToInt32(item.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", namespaceManagerDD).InnerText);
                    supply.Type = SupplyType.Ink;
                    supply.Unit = 15;
                    supply.SerialNumber = item.SelectSingleNode("dd:SupplySerialNumber", namespaceManagerDD).InnerText;

                    // Level is set only when both values are non-zero. For example, a fill level
                    // of 200 at 45 percent gives 90. Otherwise Level keeps its default.
                    if (supply.StatusRemain > 0 && supply.MaxCapacity != 0)
                    {
                        diference = (supply.MaxCapacity * supply.StatusRemain) / 100;
                        if (diference.GetType().IsValueType)
                        {
                            supply.Level = (int)diference;
                        }
                        else
                        {
                            supply.Level = supply.StatusRemain;
                        }
                    }

                    // The raw fill level is needed only for the Level calculation above, and is
                    // then replaced by the -2 marker.
                    supply.MaxCapacity = -2;

                    //HP can provide the value in percentage, so when we receive the percentage we have to make sure that MaxCapacity is -2
                    //and we need to calculate the Remaining quantity base on the percentage. If we can't the we will use the percentage in the
                    //Remaining quantity and discard it.
                    suppliesList.Add(supply);
                }
            }
            return suppliesList;
        }

        /// <summary>
        /// Reads one supply entry over SNMP by its index, with each field coming from the OID
        /// labelled beside it.
        /// </summary>
        private Supply GetSupply(int index)
        {

            Supply supply = new Supply();

            //Colorant Index
            supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + index.ToString(), this.Printer);

            //Colorant Value
            supply.ColorantValue = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + index.ToString(), this.Printer).ToString();

            //Description
            supply.Description = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), this.Printer).ToString();
            // ClientControlID keeps the OID that the description was read from.
            supply.ClientControlID = OidDescriptionInitial + index.ToString();

            //Level
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + index.ToString(), this.Printer);

            //MaxCapacity
            supply.MaxCapacity = -2;

            // The status is calculated after Level and MaxCapacity are set but before Type and
            // Unit are read, so only the values set before this line are available to it.
            supply.CalcStatusSupply();

            supply.PartNumber = string.Empty;
            supply.SerialNumber = string.Empty;

            //Type
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + index.ToString(), this.Printer);

            //Unit
            supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + index.ToString(), this.Printer);


            try
            {
                // The part number is the last word of the description. A description with no space
                // gives -1 here, Substring then throws, and the catch leaves the part number
                // empty.
                int i = supply.Description.LastIndexOf(" ");
                int j = supply.Description.Length - i;
                string aux = supply.Description.Substring(i, j).Trim();

                Regex regEx = new Regex(@"\S\S\d\d\d\S");
                // The pattern may match anywhere in the word, so the length check requires the
                // whole word to have the shape: two non-space characters, three digits and one
                // more non-space, as in "AB123C".
                if (regEx.IsMatch(aux) && aux.Length == 6)
                {
                    supply.PartNumber = aux;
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

            return supply;

        }

        #endregion
    }
}
