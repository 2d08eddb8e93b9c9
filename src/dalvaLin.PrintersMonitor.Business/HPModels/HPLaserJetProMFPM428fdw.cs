/*
 * Reports statistics for one monochrome HP multifunction model. It combines fixed capability
 * flags, SNMP queries and a product-usage XML document that is fetched once in the constructor and
 * kept in _xmlDoc. LoadCountersList builds on shared engines: the default HP engine adds general
 * counters, the scan counters already in the device's list are dropped, and the HP scan engine
 * adds its own. Counters per paper size are then read from the XML. LoadSuppliesList lets the base
 * class build the supply list and then adds identifiers read over SNMP to the first cartridge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProMFPM428fdw : HPStatistics
    {
        /// <summary>
        /// Product-usage XML read once at construction; LoadCountersList queries it on each call
        /// without fetching it again.
        /// </summary>
        private readonly XmlDocument _xmlDoc;

        public HPLaserJetProMFPM428fdw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        /// <summary>
        /// The capability methods set fixed flags instead of probing the device: copier, fax,
        /// duplex and scan are on, and colour is off.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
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

        public override string GetFirmwareVersion()
        {
            // Joins two SNMP responses with the '¬' character, so responses "A" and "B" give
            // "A¬B". Nothing is caught here.
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()}¬{SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()}";
        }

        /// <summary>
        /// Order matters: the default engine runs first, the listed scan counters are removed, and
        /// only then does HPScan run, so whatever HPScan adds is not touched by the clean-up step.
        /// </summary>
        public override void LoadCountersList()
        {
            // ALL
            new Engines.HPDefaultModel(printerDevice).LoadCountersList();

            // Remove scan counters
            RemoveExistingScanCounters();
            new Engines.HPScan(printerDevice).LoadCountersList();

            // Both managers share the document's name table. nsmgr resolves the pudyn prefix for
            // the outer path, and namespaceManager resolves the dd prefix for the elements inside
            // each node.
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var namespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            namespaceManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Each UsageByMedia node is identified by the text of its last child. The five checks
            // are independent ifs, but one text can equal only one name, so a node yields at most
            // one counter and unlisted media names yield none.
            foreach (XmlNode nodePrinterSubunit in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nsmgr))
            {
                // NA Letter
                if (nodePrinterSubunit.LastChild!.InnerText.Equals("na_letter_8.5x11in"))
                {
                    var counter = new Counter(CounterType.PaperNALetter);
                    // A missing element ends in a NullReferenceException despite the ! operator,
                    // and non-numeric text makes Convert.ToInt32 throw, which stops the whole
                    // loop.
                    counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                    counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                }

                // Legal
                if (nodePrinterSubunit.LastChild!.InnerText.Equals("na_legal_8.5x14in"))
                {
                    var counter = new Counter(CounterType.PaperNALegal);
                    counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                    counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                }

                // A4
                if (nodePrinterSubunit.LastChild!.InnerText.Equals("iso_a4_210x297mm"))
                {
                    // For example, a node ending in the A4 name with TotalImpressions 1200 and
                    // MonochromeImpressions 1200 gives a PaperA4 counter with Total 1200 and Mono
                    // 1200.
                    var counter = new Counter(CounterType.PaperA4);
                    counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                    counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                }

                // A5
                if (nodePrinterSubunit.LastChild!.InnerText.Equals("iso_a5_148x210mm"))
                {
                    var counter = new Counter(CounterType.PaperA5);
                    counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                    counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                }

                // Custom
                if (nodePrinterSubunit.LastChild!.InnerText.Equals("custom"))
                {
                    var counter = new Counter(CounterType.PaperCustom);
                    counter.Total = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:TotalImpressions", namespaceManager)!.InnerText);
                    counter.Mono = Convert.ToInt32(nodePrinterSubunit.SelectSingleNode("dd:MonochromeImpressions", namespaceManager)!.InnerText);
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Runs after base.LoadSuppliesList fills the list. Because of the break, only the
            // first Cartridge gets the serial and part number, and a list without cartridges is
            // left unchanged.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.Cartridge))
                {
                    supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", printerDevice).ToString();
                    // The part number is derived from the SNMP response by the inherited
                    // GetPartNumberFromDescription rather than stored as returned.
                    supply.PartNumber = GetPartNumberFromDescription(SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString());

                    break;
                }
            }
        }

        /// <summary>
        /// Drops the twelve listed scan-related counter types; a null CountersList is left alone.
        /// </summary>
        private void RemoveExistingScanCounters()
        {
            if (printerDevice.CountersList != null)
            {
                // Iterates a ToList copy so that removing from CountersList inside the loop does
                // not disturb the enumeration.
                foreach (var counter in printerDevice.CountersList!.ToList())
                {
                    if (counter.Type == CounterType.FlatbedScannerPages ||
                        counter.Type == CounterType.CopiedScans ||
                        counter.Type == CounterType.CopiedScansColor ||
                        counter.Type == CounterType.ScanCountColor ||
                        counter.Type == CounterType.ScanColor ||
                        counter.Type == CounterType.ScanFromDeviceSentToFolder ||
                        counter.Type == CounterType.ScanFromDeviceSentToFolderColor ||
                        counter.Type == CounterType.ADFScannerPages ||
                        counter.Type == CounterType.ScanFromDeviceSentToEmailColor ||
                        counter.Type == CounterType.ScanFromDeviceSentToEmail ||
                        counter.Type == CounterType.OtherScanToDevice ||
                        counter.Type == CounterType.CopiedScansFromDocumentFeeder)
                    {
                        printerDevice.CountersList.Remove(counter);
                    }
                }
            }
        }
    }
}
