/*
 * Reads usage counters, ink cartridge details and the firmware revision for one printer model from
 * three HP LEDM XML documents that the constructor fetches once and keeps in fields. Each override
 * first runs the base HPStatistics version and then adjusts its result. Supplies get the serial,
 * part number and percentage remaining of the cartridge that matches their colour. For counters,
 * some base entries are zeroed or removed before counters built from the XML are passed to
 * Statistic.AddCounter. Every later call sees the printer state from construction time, and a
 * missing XML element shows up as an exception in the method that queries it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJetPro8710 : HPStatistics
    {
        /// <summary>
        /// Usage document, queried under the ProductUsageDyn root for the printer and scanner
        /// subunit counters in LoadCountersList.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable document, whose ConsumableInfo entries supply cartridge data in
        /// LoadSuppliesList.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;
        /// <summary>
        /// Product configuration document, read only by GetFirmwareVersion for the revision string.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;

        public HPOfficeJetPro8710(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // All three documents are fetched here, once per instance, so the GET methods below
            // work on that snapshot and make no further requests.
            HPXmlHelper XmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = XmlHelper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = XmlHelper.GetConsumableConfigDyn();
            _xmlDocProductConfigDyn = XmlHelper.GetProductConfigDyn();
        }

        #region [ GET METHODS ]

        public override string GetFirmwareVersion()
        {
            string firmwareVersion = string.Empty;

            // The root and ProductInformation are queried under different prefixes bound to
            // different namespace URIs, so both bindings are needed for the path to match
            // anything.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);

            nsmgr.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            nsmgr.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNamespaceManager nsmgrversion = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            nsmgrversion.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // When several Version nodes match, each one overwrites the result, so the last one
            // wins; when none match, the empty string is returned.
            foreach (XmlNode node in _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", nsmgr))
            {
                // A Version element without a Revision child makes SelectSingleNode return null,
                // and reading InnerText then throws NullReferenceException.
                firmwareVersion = node.SelectSingleNode("dd:Revision", nsmgrversion).InnerText;
            }

            return firmwareVersion;
        }

        public override void LoadSuppliesList()
        {
            // The base list is built first, and everything below only edits or enriches the
            // entries it created.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Drum and marking-supply entries get MaxCapacity -2, and other supply types keep
                // the value the base set.
                if (supply.Type == SupplyType.Drum || supply.Type == SupplyType.SupplyIsMarkingSupply)
                {
                    supply.MaxCapacity = -2;
                }
            }

            XmlNamespaceManager nsmgrConsumableConfigDyn = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgrConsumableConfigDyn.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager nsmgrConsumableInfo = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgrConsumableInfo.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Every supply is checked against every ConsumableInfo node. A supply matches when its
            // colorant name, compared case-insensitively, pairs with a single-letter label code:
            // black with k, cyan with c, magenta with m, yellow with y. When two nodes carry the
            // same code, the later one overwrites the earlier values, and supplies with no match
            // keep what the base set.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                foreach (XmlNode node in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgrConsumableConfigDyn))
                {
                    // Every ConsumableInfo node needs a label code, even one no supply will match,
                    // or the InnerText access throws.
                    string colorLabelCode = node.SelectSingleNode("dd:ConsumableLabelCode", nsmgrConsumableInfo).InnerText;

                    if ((supply.ColorantValue.ToLower() == "black") && (colorLabelCode.ToLower() == "k"))
                    {
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nsmgrConsumableInfo).InnerText;
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", nsmgrConsumableInfo).InnerText;
                        // The percentage text must be a whole number, because Convert.ToInt32
                        // throws FormatException on a value such as 45.5.
                        supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgrConsumableInfo).InnerText);
                    }

                    if ((supply.ColorantValue.ToLower() == "cyan") && (colorLabelCode.ToLower() == "c"))
                    {
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nsmgrConsumableInfo).InnerText;
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", nsmgrConsumableInfo).InnerText;
                        supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgrConsumableInfo).InnerText);
                    }

                    if ((supply.ColorantValue.ToLower() == "magenta") && (colorLabelCode.ToLower() == "m"))
                    {
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nsmgrConsumableInfo).InnerText;
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", nsmgrConsumableInfo).InnerText;
                        supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgrConsumableInfo).InnerText);
                    }
                    
                    if ((supply.ColorantValue.ToLower() == "yellow") && (colorLabelCode.ToLower() == "y"))
                    {
                        supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nsmgrConsumableInfo).InnerText;
                        supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", nsmgrConsumableInfo).InnerText;
                        supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgrConsumableInfo).InnerText);
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first DuplexImpressions entry is zeroed, because the loop breaks right
            // after it.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.DuplexImpressions)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    break;
                }
            }

            // Each removal loop breaks right after Remove, because enumerating a List after
            // changing it throws InvalidOperationException. As a result, only the first entry of
            // each type is removed.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ImprimeFrenteVerso)
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            // The base TotalSheets and ScannedImages entries are dropped here, and counters of the
            // same types are recreated below from the XML values.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalSheets)
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.ScannedImages)
                {
                    printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsmgrCounters = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgrCounters.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counterPageGeral = null;
            // Each PrinterSubunit yields up to three counters, and a counter whose Total is zero
            // or less is not passed to Statistic.AddCounter.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                counterPageGeral = new Counter(CounterType.Impressions);
                counterPageGeral.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgrCounters).InnerText);
                counterPageGeral.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgrCounters).InnerText);
                // Total is computed rather than read, so 1200 mono plus 300 colour gives 1500.
                counterPageGeral.Total = counterPageGeral.Mono + counterPageGeral.Color;

                if (counterPageGeral.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counterPageGeral);
                }

                counterPageGeral = new Counter(CounterType.TotalA4E);
                // A4-equivalent values can carry decimals, so they are parsed as double with the
                // invariant culture, which always uses a dot separator. They are then truncated
                // toward zero, so 1234.9 becomes 1234.
                counterPageGeral.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgrCounters).InnerText, CultureInfo.InvariantCulture);
                counterPageGeral.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgrCounters).InnerText, CultureInfo.InvariantCulture);
                counterPageGeral.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgrCounters).InnerText, CultureInfo.InvariantCulture);

                if (counterPageGeral.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counterPageGeral);
                }

                counterPageGeral = new Counter(CounterType.TotalSheets);
                // TotalSheets takes DuplexSheets as its total and leaves Mono and Color unset.
                counterPageGeral.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsmgrCounters).InnerText);

                if (counterPageGeral.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counterPageGeral);
                }
            }

            // Scanned images sum the flatbed and ADF counts, so 40 plus 25 gives 65, and each
            // scanner subunit must contain both elements.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr))
            {
                counterPageGeral = new Counter(CounterType.ScannedImages);
                counterPageGeral.Total = Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", nsmgrCounters).InnerText);
                counterPageGeral.Total += Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", nsmgrCounters).InnerText);

                if (counterPageGeral.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counterPageGeral);
                }
            }
        }

        #endregion [ GET METHODS ]
    }
}
