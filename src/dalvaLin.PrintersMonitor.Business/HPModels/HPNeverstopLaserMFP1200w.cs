/*
 * Reads a monochrome HP model's statistics from SNMP and two XML documents, one for product usage
 * and one for consumable configuration. Both are fetched once in the constructor and kept in
 * fields. LoadCountersList adds total and duplex counts from SNMP, then impression and flatbed
 * scan counts from the usage document. LoadSuppliesList keeps the base class's supplies, blanks
 * cartridge serial numbers and adds one imaging-drum supply filled from the consumable document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPNeverstopLaserMFP1200w : HPStatistics
    {
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Consumable configuration document, read only by LoadSuppliesList to fill the
        /// imaging-drum entry.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPNeverstopLaserMFP1200w(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        public override string GetFirmwareVersion()
        {
            // Drops the first two characters of the HexToString result. There is no try block
            // here, so an exception from the query or a result that is too short reaches the
            // caller.
            return $"{HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2)}";
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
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
            // Total Pages
            var counter = new Counter(CounterType.AllPrinted);
            // Added even when the SNMP total is zero, unlike the impression counter below.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Duplex
            counter = new Counter(CounterType.Duplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            // Mono copies Total, so 500 duplex sheets give Total 500 and Mono 500.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var namespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            namespaceManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Impression
            foreach (XmlNode nodePrinterSubunit in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                counter = new Counter(CounterType.DefaultCounter1000);
                // Parsed as a decimal with the invariant culture and truncated, so "980.6" gives
                // 980; only totals above zero are added.
                counter.Total = (int)Convert.ToDouble(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }
            }

            // Scan
            foreach (XmlNode nodeScannerEngine in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr))
            {
                // Only flatbed images are counted, stored under FlatbedImages.
                var counter2 = new Counter(CounterType.FlatbedImages);
                // A new counter is added for each ScannerEngineSubunit node, so several nodes give
                // several FlatbedImages entries.
                counter2.Total += Convert.ToInt32(nodeScannerEngine.SelectSingleNode("dd:FlatbedImages", namespaceManager)!.InnerText);
                Statistic.AddCounter(printerDevice, counter2);
            }
        }

        public override void LoadSuppliesList()
        {
            var nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            var namespaceManager = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            namespaceManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // All
            base.LoadSuppliesList();

            // Remove invalid serial number
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Cartridge)
                {
                    supply.SerialNumber = string.Empty;
                }
            }

            // The drum entry is built before the search and added after it. It is therefore added
            // once even when no consumable matches, keeping only the type, capacity and colour set
            // here.
            var supplyOpcDrum = new Supply();
            supplyOpcDrum.Type = SupplyType.ImagingDrum;
            supplyOpcDrum.MaxCapacity = -2;
            supplyOpcDrum.ColorantValue = "Black";

            foreach (XmlNode nodeConsumable in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
            {
                // The type text is lower-cased before matching. If several nodes are image drums,
                // each overwrites the fields and the last one wins.
                if (nodeConsumable.SelectSingleNode("dd:ConsumableTypeEnum", namespaceManager)!.InnerText.ToLower() == "imagedrum")
                {
                    supplyOpcDrum.Description = "imagedrum";
                    supplyOpcDrum.SerialNumber = nodeConsumable.SelectSingleNode("dd:SerialNumber", namespaceManager)!.InnerText;
                    supplyOpcDrum.PartNumber = nodeConsumable.SelectSingleNode("dd:ProductNumber", namespaceManager)!.InnerText;
                    // Level takes the same remaining percentage as StatusRemain, so a node
                    // reporting 73 sets both to 73. Non-numeric text makes Convert.ToInt32 throw
                    // before the drum is added.
                    supplyOpcDrum.StatusRemain = Convert.ToInt32(nodeConsumable.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", namespaceManager)!.InnerText);
                    supplyOpcDrum.Level = supplyOpcDrum.StatusRemain;
                }
            }

            Statistic.AddSupply(printerDevice, supplyOpcDrum);
        }
    }
}
