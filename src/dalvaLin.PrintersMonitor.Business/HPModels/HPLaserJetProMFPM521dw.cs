/*
 * Reads a monochrome MFP by running the base supply and counter loads and then adding figures from
 * two XML reports, product usage and consumable config. Both reports are fetched once in the
 * constructor, and the Load methods only read those snapshots, so they depend on construction
 * having finished. LoadSuppliesList overwrites cartridge capacity and level from the consumable
 * report. LoadCountersList keeps the base counters, clears the split of AllPrinted, and appends
 * impression, A4-equivalent, duplex and scanner counters read from the usage report.
 */
using System;
using System.Globalization;
using System.Xml;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Uses the base counters and supplies, then adds figures from the usage and consumable XML
    /// reports.
    /// </summary>
    public class HPLaserJetProMFPM521dw : HPStatistics
    {
        /// <summary>
        /// Usage report snapshot; LoadCountersList reads its PrinterSubunit and
        /// ScannerEngineSubunit nodes.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Cartridge levels come from this consumable report, not from SNMP.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        public HPLaserJetProMFPM521dw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
            // Both reports are read here and never refreshed, so repeated Load calls see data from
            // construction time.
            _xmlDocConsumableConfigDyn = xmlHelper.GetConsumableConfigDyn();
        }

        public override void LoadSuppliesList()
        {
            // The base load has to run first, because the loop below only edits supplies already
            // in SuppliesList. If the list has no cartridge, the consumable report is never
            // queried.
            base.LoadSuppliesList();

            // Two managers share one NameTable: "ccdyn" prefixes the path elements and "dd" the
            // fields inside each ConsumableInfo.
            var nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            var namespaceManager = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            namespaceManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Cartridge)
                {
                    // The same MaxCapacity value, -2, is set on every hand-filled supply in these
                    // models.
                    supply.MaxCapacity = -2;
                    // Each ConsumableInfo node overwrites StatusRemain in turn, so the cartridge
                    // ends up with the last node's percentage whatever that consumable is.
                    foreach (XmlNode nodeConsumable in _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr))
                    {
                        // A missing level element throws on the "!" dereference, and text that is
                        // not an integer throws in Convert.ToInt32, so the supply load stops.
                        supply.StatusRemain = Convert.ToInt32(nodeConsumable.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", namespaceManager)!.InnerText);
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            // The base load fills CountersList before the loop walks it, and every XML counter
            // below is appended after those base entries.
            base.LoadCountersList();

            // The base AllPrinted counter keeps its Total, but its Mono and Color split is set to
            // zero.
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.AllPrinted)
                {
                    counter.Mono = counter.Color = 0;
                }
            }

            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var namespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            namespaceManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each PrinterSubunit node produces three counters: impressions, A4-equivalent
            // impressions and duplex sheets.
            foreach (XmlNode nodePrinterSubunit in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                //Impression
                var counter = new Counter(CounterType.DefaultCounter1000);
                counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                // Added whatever its value, zero included, unlike M521dn, which skips totals that
                // are not positive.
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.DefaultCounter1001);
                // The text is parsed as a double with the invariant culture and then truncated, so
                // "1500.6" becomes 1500 whatever the machine's locale.
                counter.Total = (int)Convert.ToDouble(nodePrinterSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", namespaceManager)!.InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(nodePrinterSubunit.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", namespaceManager)!.InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Duplex);
                // Only Total is set here, so Mono keeps whatever value Counter starts with.
                counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:DuplexSheets", namespaceManager)!.InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }

            // Counter ADF
            foreach (XmlNode nodeScannerEngine in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr))
            {
                var counter2 = new Counter(CounterType.ADFScannerPages);
                // Here ADF and flatbed images are summed, without the scan-to-card count that the
                // M521dn adds.
                counter2.Total = Convert.ToInt32(nodeScannerEngine.SelectSingleNode("dd:AdfImages", namespaceManager)!.InnerText);
                // For example, 120 ADF images and 30 flatbed images give a Total of 150.
                counter2.Total += Convert.ToInt32(nodeScannerEngine.SelectSingleNode("dd:FlatbedImages", namespaceManager)!.InnerText);
                Statistic.AddCounter(printerDevice, counter2);
            }
        }
    }
}
