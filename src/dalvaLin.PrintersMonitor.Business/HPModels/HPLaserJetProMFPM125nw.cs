/*
 * Handles a multifunction monochrome model using three XML documents fetched in the constructor:
 * product usage, product configuration and consumable configuration. The firmware string is the
 * Date of a Version element in the product-configuration document. Counters come from the default
 * engine. The impressions counter is then treated as all-monochrome, and a copy of it is added as
 * a sheets-delivered counter. The supply list is built directly from the consumable document
 * without calling the base loader.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProMFPM125nw : HPStatistics
    {
        XmlDocument _xmlDoc;
        XmlDocument _xmlDocProductConfigDyn;
        XmlDocument _xmlDocConsumableConfigDyn;
        public HPLaserJetProMFPM125nw(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            HPXmlHelper helper = new HPXmlHelper(_printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
            _xmlDocProductConfigDyn = helper.GetProductConfigDyn();
            _xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        /// <summary>
        /// Returns the Date text of the last matching Version node. If there is no such node, it
        /// returns an empty string.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string firmwareRevision = string.Empty;

            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            // The root element and ProductInformation use two different dated namespaces, so both
            // prefixes are registered for the one path below.
            xmlNs.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            xmlNs.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            xmlNs.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList productInformation = _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", xmlNs);
            foreach (XmlNode productInfo in productInformation)
            {
                // A Version node without a Date child makes InnerText throw on null; this is not
                // caught.
                firmwareRevision = productInfo.SelectSingleNode("dd:Date", xmlNsDd).InnerText;
            }

            return firmwareRevision;
        }

        public override void LoadCountersList()
        {
            Engines.HPDefaultModel engineDefault = new Engines.HPDefaultModel(_printerDevice);
            engineDefault.LoadCountersList();

            // Only the first NumberOfImpressions counter from the default engine is used.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.NumberOfImpressions)
                {
                    // The whole impression count is treated as monochrome. For example, Total 1200
                    // sets Mono to 1200, and a new sheets-delivered counter with Total 1200 is
                    // added.
                    counter.Mono = counter.Total;

                    Counter totalImpressions = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo);
                    totalImpressions.Total = counter.Total;
                    Statistic.AddCounter(_printerDevice, totalImpressions);

                    // Leaving the loop straight after AddCounter stops at the first match, so at
                    // most one extra counter is added.
                    break;
                }
            }
        }

        /// <summary>
        /// The base loader is not called. Supplies come only from the ConsumableInfo nodes, each
        /// one added through Statistic.AddSupply.
        /// </summary>
        public override void LoadSuppliesList()
        {
            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNs.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList nodes = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", xmlNs);
            foreach (XmlNode node in nodes)
            {
                Supply supply = new Supply();

                var consumableTypeEnum = node.SelectSingleNode("dd:ConsumableTypeEnum", xmlNsDd).InnerText;
                supply.Description = consumableTypeEnum;

                // Type is set to Toner only when the type text contains "toner" in any letter
                // case; otherwise Type keeps the default set by Supply.
                if (consumableTypeEnum.ToLower().Contains("toner"))
                {
                    supply.Type = SupplyType.Toner;
                }

                // The label code maps k, c, m and y, in any letter case, to colour names; any
                // other code leaves ColorantValue untouched.
                switch (node.SelectSingleNode("dd:ConsumableLabelCode", xmlNsDd).InnerText.ToLower())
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

                // MaxCapacity is given the fixed value -2 instead of being read from the document.
                supply.MaxCapacity = -2;
                supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", xmlNsDd).InnerText;
                supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", xmlNsDd).InnerText;
                // The remaining percentage is stored both as StatusRemain and as Level.
                // Non-numeric text throws FormatException, which is not caught here.
                supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlNsDd).InnerText);
                supply.Level = supply.StatusRemain;

                Statistic.AddSupply(_printerDevice, supply);
            }
        }
    }
}
