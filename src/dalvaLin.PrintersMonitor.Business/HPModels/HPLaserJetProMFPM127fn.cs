/*
 * Builds every counter and supply for a monochrome multifunction model from two XML documents
 * fetched at construction: product usage and consumable configuration. LoadCountersList reads
 * print, scan and copy subunits and adds counters that are all-monochrome, without calling the
 * default engine. LoadSuppliesList replaces the supply list and adds only those consumables whose
 * numeric and identity fields all parse. The firmware version is cut out of one SNMP string at
 * fixed character offsets.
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
    /// <summary>
    /// With no access modifier, this class is internal to its assembly.
    /// </summary>
    class HPLaserJetProMFPM127fn : HPStatistics
    {
        XmlDocument _xmlDoc;
        XmlDocument _xmlDocConsumableConfigDyn;
        public HPLaserJetProMFPM127fn(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            HPXmlHelper helper = new HPXmlHelper(_printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        /// <summary>
        /// All counters come from the stored document; neither the base class nor the default
        /// engine loads any here.
        /// </summary>
        public override void LoadCountersList()
        {
            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNs.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList nodesTotalImpressions = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlNs);
            foreach (XmlNode node in nodesTotalImpressions)
            {
                // The sheets-delivered counter and the impressions counter are both fed from the
                // same TotalImpressions value of each PrinterSubunit.
                Counter totalImpressions = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo);
                totalImpressions.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                Statistic.AddCounter(_printerDevice, totalImpressions);

                Counter counterPage = new Counter(CounterType.NumberOfImpressions);
                // The chained assignment sets Mono equal to Total. For example, 3400 impressions
                // give Total 3400 and Mono 3400.
                counterPage.Mono = counterPage.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                Statistic.AddCounter(_printerDevice, counterPage);
            }

            // Each ScanApplicationSubunit adds one flatbed scan counter and one ADF scan counter,
            // both all-monochrome.
            XmlNodeList nodesFlatBedScanImages = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScanApplicationSubunit", xmlNs);
            foreach (XmlNode node in nodesFlatBedScanImages)
            {
                Counter counterFlatbedScanImages = new Counter(CounterType.Copy_Number_OfFlatbedScanImages);
                counterFlatbedScanImages.Mono = counterFlatbedScanImages.Total = Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", xmlNsDd).InnerText);
                Statistic.AddCounter(_printerDevice, counterFlatbedScanImages);

                Counter counterAdfScanImages = new Counter(CounterType.Copy_Number_OfAdfScanImages);
                counterAdfScanImages.Mono = counterAdfScanImages.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", xmlNsDd).InnerText);
                Statistic.AddCounter(_printerDevice, counterAdfScanImages);
            }

            // Each CopyApplicationSubunit adds the matching flatbed and ADF copy counters in the
            // same way.
            XmlNodeList nodesFlatBedCopyImages = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:CopyApplicationSubunit", xmlNs);
            foreach (XmlNode node in nodesFlatBedCopyImages)
            {
                Counter counterFlatbedCopyImages = new Counter(CounterType.Copy_Number_OfFlatbedCopyImages);
                counterFlatbedCopyImages.Mono = counterFlatbedCopyImages.Total = Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", xmlNsDd).InnerText);
                Statistic.AddCounter(_printerDevice, counterFlatbedCopyImages);

                Counter counterAdfCopyImages = new Counter(CounterType.Copy_Number_OfAdfCopyImages);
                counterAdfCopyImages.Mono = counterAdfCopyImages.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", xmlNsDd).InnerText);
                Statistic.AddCounter(_printerDevice, counterAdfCopyImages);
            }
        }

        public override void LoadSuppliesList()
        {
            // Any supplies loaded earlier are discarded, so the list holds only what this document
            // yields.
            _printerDevice.SuppliesList = new System.Collections.Generic.List<Supply>();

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

                // Type and colorant are parsed outside the try block below. A ConsumableTypeEnum
                // or ConsumableLabelCode child that is missing therefore still throws out of this
                // method.
                if (consumableTypeEnum.ToLower().Contains("toner"))
                {
                    supply.Type = SupplyType.Toner;
                }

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
                // If any of the four values is missing or not numeric, the empty catch skips the
                // rest of the block. AddSupply is then never reached, and that consumable is left
                // out of the list.
                try
                {
                    // MaxCapacity is the integer estimated page count under
                    // ConsumableEstimatedPages/ValueInt.
                    supply.MaxCapacity = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableEstimatedPages/dd:ValueInt", xmlNsDd).InnerText);
                    supply.SerialNumber = node.SelectSingleNode("dd:SerialNumber", xmlNsDd).InnerText;
                    supply.PartNumber = node.SelectSingleNode("dd:ProductNumber", xmlNsDd).InnerText;
                    supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", xmlNsDd).InnerText);
                    supply.Level = supply.StatusRemain;
                    Statistic.AddSupply(_printerDevice, supply);
                }
                catch { }
            }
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

        /// <summary>
        /// Unlike the other multifunction models here, duplex is set to false.
        /// </summary>
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // The SNMP string is trimmed by position. The first Remove drops characters 0 to 122.
            // The second then drops 39 characters starting at index 14 of what is left. The result
            // is original characters 123 to 136 followed by everything from index 176 on. A
            // response shorter than 176 characters throws ArgumentOutOfRangeException, which
            // nothing here catches.
            return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.7.0", _printerDevice).ToString().Remove(0, 123).Remove(14, 39);
        }
    }
}
