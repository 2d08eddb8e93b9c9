/*
 * Gathers counters and supply records for one printer from SNMP and from two XML documents fetched
 * once in the constructor: a product usage document and a consumable configuration document.
 * LoadCountersList combines SNMP totals with printer and scanner subunit values from the usage
 * document. LoadSuppliesList builds a Supply for each consumable in the configuration document. It
 * then copies the remaining percentage from the ink entries that SuppliesList extracts from the
 * usage document, matched by type and colorant. GetSupply reads one row of the standard printer
 * MIB supplies table by its index.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJet8500 : HPStatistics
    {
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable configuration XML. LoadSuppliesList runs its loop over this document, while
        /// the usage document provides the levels.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPOfficeJet8500(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            var hpXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
            // Both documents are taken at construction, so every later load call works from that
            // snapshot.
            _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
        }

        public override void LoadCountersList()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            Counter counter = null;

            //Total de Copias
            counter = new Counter(CounterType.Pony_Scans);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
            // Only the combined value is kept: Color 50 and Mono 700 give Total 750, and Mono and
            // Color are then reset to 0.
            counter.Total = counter.Mono + counter.Color; counter.Mono = 0; counter.Color = 0;
            Statistic.AddCounter(printerDevice, counter);

            //Paginas Impresas
            XmlNodeList xmlPrinterSubunit = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr);
            foreach (XmlNode n in xmlPrinterSubunit)
            {
                counter = new Counter(CounterType.Impressions_Prints);
                // Unlike the SNMP counters, Total comes from the document rather than being summed
                // from Mono and Color.
                counter.Total = Convert.ToInt32(n.SelectSingleNode("dd:TotalImpressions", nsmgr2).InnerText);
                counter.Mono = Convert.ToInt32(n.SelectSingleNode("dd:MonochromeImpressions", nsmgr2).InnerText);
                counter.Color = Convert.ToInt32(n.SelectSingleNode("dd:ColorImpressions", nsmgr2).InnerText);
                // A counter with a zero or negative total is not added, so a device that reports
                // no prints leaves no entry of this type.
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }
                counter = new Counter(CounterType.A4eq_Print_total);
                // A4-equivalent values may be fractional; they are parsed with the invariant
                // culture and truncated, so 987.6 becomes 987.
                counter.Total = (int)Convert.ToDouble(n.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(n.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(n.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr2).InnerText, CultureInfo.InvariantCulture);
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }
            }

            //Escaneos
            XmlNodeList lsSE = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr);
            foreach (XmlNode nSE in lsSE)
            {
                // One counter is added per scanner engine subunit, so several subunits add the
                // same counter type several times.
                Counter counterE = new Counter(CounterType.SendDCdisplay_Scanned);
                counterE.Total = Convert.ToInt32(nSE.SelectSingleNode("dd:ScanImages", nsmgr2).InnerText);
                Statistic.AddCounter(printerDevice, counterE);
            }
            //Paginas escaneadas
            counter = new Counter(CounterType.Top_Pane_2_Docs_Digitalized);
            // This value comes from SNMP, independently of the scanner subunits above.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");
            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            // The ink entries from the usage document are built first, so that each configuration
            // consumable can look up its remaining percentage among them.
            List<Supply> tmpConsumable = SuppliesList();
            XmlNodeList lp = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr);
            foreach (XmlNode n in lp)
            {
                Supply consumable = new Supply();
                string type = n.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText;
                consumable.Description = type;
                // This check ignores case, whereas SuppliesList requires a lowercase ink in the
                // type text.
                if (type.ToLower().Contains("ink"))
                {
                    consumable.Type = SupplyType.Ink;
                }
                string label = n.SelectSingleNode("dd:ConsumableLabelCode", nsmgr2).InnerText.ToLower();
                // Single-letter label codes become colour names that are compared, ignoring case,
                // with the trimmed MarkerColor values from SuppliesList. A label c becomes Cyan,
                // which matches an entry whose ColorantValue is cyan. Any other label gets
                // NoApply.
                switch (label)
                {
                    case "k":
                        consumable.ColorantValue = "Black";
                        break;

                    case "c":
                        consumable.ColorantValue = "Cyan";
                        break;

                    case "m":
                        consumable.ColorantValue = "Magenta";
                        break;

                    case "y":
                        consumable.ColorantValue = "Yellow";
                        break;

                    default:
                        consumable.ColorantValue = "NoApply";
                        break;
                }
                // Printheads are given the Toner type, so they never match the Ink-only entries
                // from SuppliesList and keep the -3 or -2 status set here.
                if (type.ToLower().Contains("printhead"))
                {
                    consumable.Type = SupplyType.Toner;
                    string prodNumber = n.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;
                    if (prodNumber.Contains("("))
                    {
                        // The part number is the text after the first opening parenthesis, with
                        // closing parentheses removed: Printhead (AB123) gives AB123.
                        consumable.PartNumber = prodNumber.Substring(prodNumber.IndexOf('(') + 1).Replace(")", "");
                    }
                    else
                    {
                        consumable.PartNumber = prodNumber;
                    }
                    // Any state text containing ok gives -3; anything else gives -2.
                    if (n.SelectSingleNode("dd:ConsumableLifeState/dd:ConsumableState", nsmgr2).InnerText.ToLower().Contains("ok"))
                    {
                        consumable.StatusRemain = -3;
                    }
                    else
                    {
                        consumable.StatusRemain = -2;
                    }
                }
                else
                {
                    consumable.PartNumber = n.SelectSingleNode("dd:ProductNumber", nsmgr2).InnerText;
                }
                consumable.MaxCapacity = -2;
                consumable.SerialNumber = n.SelectSingleNode("dd:SerialNumber", nsmgr2).InnerText;

                // The first entry with the same Type and an equal ColorantValue, ignoring case,
                // supplies StatusRemain. Without a match, the value set above, or the one the
                // Supply was created with, stays.
                foreach (Supply item in tmpConsumable)
                {
                    if (consumable.Type == item.Type && consumable.ColorantValue.ToLower() == item.ColorantValue.ToLower())
                    {
                        consumable.StatusRemain = item.StatusRemain;
                        break;
                    }
                }
                // Level mirrors StatusRemain, so for printheads it holds -3 or -2 rather than an
                // amount, and the Level computed in SuppliesList is never copied.
                consumable.Level = consumable.StatusRemain;

                Statistic.AddSupply(printerDevice, consumable);
            }
        }

        /// <summary>
        /// Builds ink supplies from the usage document's consumables. LoadSuppliesList reads only
        /// Type, ColorantValue and StatusRemain from each entry.
        /// </summary>
        private List<Supply> SuppliesList()
        {
            List<Supply> suppliesTotal = new List<Supply>();
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            double niveltotal = 0;
            XmlNodeList lpPE = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", nsmgr);
            foreach (XmlNode nPE in lpPE)
            {
                Supply consumable = new Supply();
                if (nPE.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText.Contains("ink"))
                {
                    consumable.Description = nPE.SelectSingleNode("dd:MarkerColor", nsmgr2).InnerText + " " + nPE.SelectSingleNode("dd:ConsumableTypeEnum", nsmgr2).InnerText;
                    // Trim removes the space left after dropping ink, so "Cyan ink" becomes cyan
                    // and can equal a lowercased label colour.
                    consumable.ColorantValue = consumable.Description.ToLower().Replace("ink", "").Trim();
                    consumable.MaxCapacity = Convert.ToInt32(nPE.SelectSingleNode("dd:SupplyFillLevel", nsmgr2).InnerText);
                    consumable.StatusRemain = Convert.ToInt32(nPE.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsmgr2).InnerText);
                    consumable.Type = SupplyType.Ink;
                    consumable.Unit = 15;
                    consumable.SerialNumber = nPE.SelectSingleNode("dd:SupplySerialNumber", nsmgr2).InnerText;

                    if (consumable.StatusRemain > 0 && consumable.MaxCapacity != 0)
                    {
                        // Fill level 60 at 50 percent gives a Level of 30.
                        niveltotal = (consumable.MaxCapacity * consumable.StatusRemain / 100);
                        if (niveltotal.GetType().IsValueType)
                        {
                            consumable.Level = (int)niveltotal;
                        }
                        else
                        {
                            consumable.Level = consumable.StatusRemain;
                        }
                    }

                    consumable.MaxCapacity = -2;
                    suppliesTotal.Add(consumable);
                }
            }

            return suppliesTotal;
        }

        /// <summary>
        /// Reads one supply from the printer MIB supplies and colorant tables by appending the row
        /// index as the last OID arc.
        /// </summary>
        private Supply GetSupply(int index)
        {
            Supply supply = new Supply();
            // Descriptions
            supply.ColorantIndex = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.3.1." + index.ToString(), printerDevice);
            supply.ColorantValue = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.12.1.1.4.1." + index.ToString(), printerDevice).ToString();
            supply.Description = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printerDevice).ToString();
            // The description OID also serves as the client control identifier for this supply.
            supply.ClientControlID = OidDescriptionInitial + index.ToString();

            // Levels
            supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + index.ToString(), printerDevice);
            // MaxCapacity is fixed at -2 before CalcStatusSupply runs; Type and Unit are assigned
            // only after that call.
            supply.MaxCapacity = -2;
            // Status
            supply.CalcStatusSupply();

            // Part Number
            supply.PartNumber = string.Empty;
            supply.SerialNumber = string.Empty;
            // The cast keeps the raw number from the device whether or not SupplyType has a member
            // with that value.
            supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.5.1." + index.ToString(), printerDevice);
            supply.Unit = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.7.1." + index.ToString(), printerDevice);

            // Part Number from the last word of the description
            try
            {
                // If the description has no space, LastIndexOf returns -1, Substring then throws,
                // and the catch leaves PartNumber empty.
                int preIndex = supply.Description.LastIndexOf(" ");
                int lenghText = supply.Description.Length - preIndex;
                string strPN = supply.Description.Substring(preIndex, lenghText).Trim();
                // The pattern is unanchored, but with the length check of 6 it requires the whole
                // word to be two non-space characters, three digits and one non-space character.
                // Black Cartridge XY123Z gives XY123Z.
                var regex = new Regex(@"\S\S\d\d\d\S");
                var match = regex.IsMatch(strPN);
                if (match && strPN.Length == 6)
                {
                    supply.PartNumber = strPN;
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
    }
}
