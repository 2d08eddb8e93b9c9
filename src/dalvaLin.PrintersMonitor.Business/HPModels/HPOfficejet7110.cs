/*
 * Collects counters and supply details for one printer from two HP XML documents and an SNMP
 * query. The constructor fetches a product-usage document and a consumable-configuration document
 * once. LoadCountersList reads only the first document, and LoadSuppliesList reads only the
 * second. LoadSuppliesList creates no supplies itself: it calls the base implementation, then
 * fills serial number, part number and remaining percentage on entries of
 * printerDevice.SuppliesList by matching a color label to the colorant name.
 */
using System;
using System.Xml;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejet7110 : HPStatistics
    {
        /// <summary>
        /// Product-usage document, which feeds LoadCountersList only.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable-configuration document, which feeds LoadSuppliesList only.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;
        

        public HPOfficejet7110(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper hpXmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
            // Both documents are fetched here, at construction, and the Load methods do not fetch
            // again.
            _xmlDocConsumableConfigDyn = hpXmlHelper.GetConsumableConfigDyn();
            
        }

        public override void LoadCountersList()
        {
            var nmsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nmsmgrBase = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgrBase.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var counterModel = new Counter(CounterType.General);
            counterModel.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterModel);


            XmlNodeList printersubUnitNodeList;

            printersubUnitNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nmsmgr);

            foreach (XmlNode node in printersubUnitNodeList)
            {
                
                // ColorImpressions is read directly here rather than derived. Total is the sum,
                // for example Mono 700 and Color 300 give Total 1000.
                var mono = node.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText;
                var color = node.SelectSingleNode("dd:ColorImpressions", nmsmgrBase).InnerText;

                // One BlancoNegro counter is added per PrinterSubunit; with no subunit, only the
                // General counter is added.
                counterModel = new Counter(CounterType.BlancoNegro);
                counterModel.Mono = Convert.ToInt32(mono);
                counterModel.Color = Convert.ToInt32(color);
                counterModel.Total = counterModel.Mono + counterModel.Color;
                Statistic.AddCounter(printerDevice, counterModel);

                
            }

           
        }

        


        public override void LoadSuppliesList()
        {
            // The prefixes ccdyn and dd are kept in separate managers, so each XPath below must
            // use the manager holding its prefix.
            var nmsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nmsmgr.AddNamespace("ccdyn",
                "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            var nmsmgrBase = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nmsmgrBase.AddNamespace("dd",
                "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");


            // The base call runs first, and the loop below works on printerDevice.SuppliesList as
            // it stands afterwards. An empty list means nothing is enriched.
            base.LoadSuppliesList();
            foreach (var supplyModel in printerDevice.SuppliesList)
            {
                // Every supply gets MaxCapacity -2, whether or not a consumable node matches it.
                supplyModel.MaxCapacity = -2;

                // The node list is selected again for each supply, so every supply is compared
                // against every ConsumableInfo.
                var consumableList = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nmsmgr);

                foreach (XmlNode node in consumableList)
                {
                    
                    // Consumables whose type contains print, in any case, are skipped before label
                    // matching.
                    if (!node.SelectSingleNode("dd:ConsumableTypeEnum", nmsmgrBase).InnerText.ToLower().Contains("print"))
                    {
                        
                        var colorCode = node.SelectSingleNode("dd:ConsumableIcon/dd:Label", nmsmgrBase).InnerText;
                        // Both sides are lowercased, so label K matches ColorantValue Black. A
                        // null ColorantValue throws here. If several nodes match one supply, the
                        // last node's values remain.
                        if (colorCode.ToLower() == "k" && supplyModel.ColorantValue.ToLower() == "black")    
                        {
                            supplyModel.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nmsmgrBase).InnerText;
                            supplyModel.PartNumber = node.SelectSingleNode("dd:ProductNumber", nmsmgrBase).InnerText;
                            // ConsumablePercentageLevelRemaining must be integer text, or
                            // Convert.ToInt32 throws FormatException. Each of the four color
                            // blocks follows this same three-field pattern.
                            supplyModel.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nmsmgrBase).InnerText);
                        }

                        if (colorCode.ToLower() == "c" && supplyModel.ColorantValue.ToLower() == "cyan")        
                        {
                            supplyModel.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nmsmgrBase).InnerText;
                            supplyModel.PartNumber = node.SelectSingleNode("dd:ProductNumber", nmsmgrBase).InnerText;
                            supplyModel.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nmsmgrBase).InnerText);
                        }

                        if (colorCode.ToLower() == "m" && supplyModel.ColorantValue.ToLower() == "magenta")      
                        {
                            supplyModel.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nmsmgrBase).InnerText;
                            supplyModel.PartNumber = node.SelectSingleNode("dd:ProductNumber", nmsmgrBase).InnerText;
                            supplyModel.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nmsmgrBase).InnerText);
                        }

                        if (colorCode.ToLower() == "y" && supplyModel.ColorantValue.ToLower() == "yellow")       
                        {
                            supplyModel.SerialNumber = node.SelectSingleNode("dd:SerialNumber", nmsmgrBase).InnerText;
                            supplyModel.PartNumber = node.SelectSingleNode("dd:ProductNumber", nmsmgrBase).InnerText;
                            supplyModel.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nmsmgrBase).InnerText);
                        }
                    }
                }
            }
        }
    }
}
