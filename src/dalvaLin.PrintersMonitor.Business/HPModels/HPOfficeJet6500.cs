/*
 * Collects usage counters and ink supply readings for one printer from an HP product-usage XML
 * document and one SNMP query. The constructor fetches the XML once through HPXmlHelper and keeps
 * it in _xmlDoc, which both LoadCountersList and LoadSuppliesList read, so new device data needs a
 * new instance. LoadCountersList adds a General counter from SNMP first. It then adds total,
 * duplex, paper-size, scanner, copy and fax counters for each PrinterSubunit. LoadSuppliesList
 * turns each ink consumable into a Supply. Every result goes to Statistic with the inherited
 * printerDevice.
 */
using System;
using System.Xml;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficeJet6500 : HPStatistics
    {
        /// <summary>
        /// Product-usage snapshot fetched once in the constructor; being readonly, every later Load
        /// call parses this same document.
        /// </summary>
        private readonly XmlDocument _xmlDoc;
        

        public HPOfficeJet6500(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper hpXmlHelper = new HPXmlHelper(this.printerDevice);
            // The document is fetched here, during construction, not inside the Load methods.
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Two managers share the document's NameTable. The pudyn prefix resolves the
            // ProductUsageDyn element paths and dd resolves the child value elements. Each XPath
            // must be run with the manager that defines its prefix, or XPath raises an
            // undefined-prefix error.
            var nmsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nmsmgrBase = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgrBase.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var counterModel = new Counter(CounterType.General);
            // The General counter comes from SNMP rather than the XML, and it is added once per
            // call before any subunit is read.
            counterModel.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterModel);


            XmlNodeList printersubUnitNodeList;

            // Each PrinterSubunit found yields one set of counters. With no subunit, only the
            // General counter is added, because the scanner, copy and fax reads also sit inside
            // this loop.
            printersubUnitNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nmsmgr);

            foreach (XmlNode node in printersubUnitNodeList)
            {
                // SelectSingleNode returns null for a missing element, so an absent
                // TotalImpressions or MonochromeImpressions makes InnerText throw and ends the
                // method.
                var total = node.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText;
                var mono = node.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText;

                
                counterModel = new Counter(CounterType.Total);
                counterModel.Total = Convert.ToInt32(total);
                counterModel.Mono = Convert.ToInt32(mono);
                // Color is derived, not read: TotalImpressions 1200 and MonochromeImpressions 900
                // give Color 300.
                counterModel.Color = counterModel.Total - counterModel.Mono;
                Statistic.AddCounter(printerDevice, counterModel);

                
                counterModel = new Counter(CounterType.Duplex);
                // The duplex counter carries only a Total; Mono and Color are not set.
                counterModel.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nmsmgrBase).InnerText);
                Statistic.AddCounter(printerDevice, counterModel);
                
                

                // The path starts at the document root, so this list holds UsageByMedia entries
                // under every PrinterSubunit in the document, not only those under node.
                var paperNodeList = node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", nmsmgr);

                foreach (XmlNode nodePaper in paperNodeList)
                {
                    // Lowercasing makes the match case-insensitive, so ISO_A4_210x297mm hits the
                    // A4 case. A size not listed below adds no counter.
                    var nodePaperSize = nodePaper.SelectSingleNode("dd:MediaSizeName", nmsmgrBase).InnerText.ToLower();
                    switch (nodePaperSize)
                    {
                        // Each case builds the same Total, Mono and derived Color counter and
                        // differs only in CounterType. Convert.ToInt32 throws FormatException on
                        // empty or non-numeric text.
                        case "na_letter_8.5x11in":
                            counterModel = new Counter(CounterType.PaperCarta);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "na_legal_8.5x14in":
                            counterModel = new Counter(CounterType.PaperOficio);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_a3_297x420mm":
                            counterModel = new Counter(CounterType.PaperA3);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_a4_210x297mm":
                            counterModel = new Counter(CounterType.PaperA4);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "iso_a5_148x210mm":
                            counterModel = new Counter(CounterType.PaperA5);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;

                        case "na_executive_7.25x10.5in":
                            counterModel = new Counter(CounterType.PaperExecutive);
                            counterModel.Total = Convert.ToInt32(nodePaper.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                            counterModel.Mono = Convert.ToInt32(nodePaper.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                            counterModel.Color = counterModel.Total - counterModel.Mono;
                            Statistic.AddCounter(printerDevice, counterModel);
                            break;
                    }
                }


                
                // Scanner, copy and fax nodes are selected from the document root inside the
                // PrinterSubunit loop, so they are added once per PrinterSubunit. With two
                // subunits, each scanner counter is added twice.
                var scannerEngineList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nmsmgr);
                foreach (XmlNode scannerNode in scannerEngineList)
                {
                    counterModel = new Counter(CounterType.Scanner);
                    counterModel.Total = Convert.ToInt32(scannerNode.SelectSingleNode("dd:ScanImages", nmsmgrBase).InnerText);
                    Statistic.AddCounter(printerDevice, counterModel);
                }


                
                var copyAppNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:CopyApplicationSubunit", nmsmgr);
                foreach (XmlNode copyNode in copyAppNodeList)
                {
                    counterModel = new Counter(CounterType.Copy);
                    counterModel.Total = Convert.ToInt32(copyNode.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                    counterModel.Mono = Convert.ToInt32(copyNode.SelectSingleNode("dd:MonochromeImpressions", nmsmgrBase).InnerText);
                    // Copy color is derived the same way as printer color: Total minus Mono.
                    counterModel.Color = counterModel.Total - counterModel.Mono;
                    Statistic.AddCounter(printerDevice, counterModel);
                    
                }

                
                
                var faxAppNodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:FaxApplicationSubunit", nmsmgr);
                foreach (XmlNode faxNode in faxAppNodeList)
                {
                    counterModel = new Counter(CounterType.Fax);
                    counterModel.Total = Convert.ToInt32(faxNode.SelectSingleNode("dd:TotalImpressions", nmsmgrBase).InnerText);
                    Statistic.AddCounter(printerDevice, counterModel);

                    // FaxJob takes its Total from TotalImagesSent, while the Fax counter above
                    // uses TotalImpressions.
                    counterModel = new Counter(CounterType.FaxJob);
                    counterModel.Total = Convert.ToInt32(faxNode.SelectSingleNode("dd:TotalImagesSent", nmsmgrBase).InnerText);
                    Statistic.AddCounter(printerDevice, counterModel);
                }
            }
            
        }

        /// <summary>
        /// Reads Consumable entries from the same stored document and adds one Supply per ink
        /// consumable; other consumables add nothing.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var nmsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgr.AddNamespace("pudyn",
                "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nmsmgrBase = new XmlNamespaceManager(_xmlDoc.NameTable);
            nmsmgrBase.AddNamespace("dd",
                "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            
            // level is declared once and shared across iterations, and it is assigned only inside
            // the capacity check.
            var level = 0.0;
            Supply supplyModel = null;
            var consumableList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable",
                nmsmgr);

            foreach (XmlNode node in consumableList)
            {
                // Contains is case-sensitive, so only type text holding lowercase ink qualifies.
                // The same ConsumableTypeEnum text is reused in the description.
                if (node.SelectSingleNode("dd:ConsumableTypeEnum", nmsmgrBase).InnerText.Contains("ink"))
                {
                    supplyModel = new Supply(SupplyType.InkCartridge);
                    supplyModel.Description = node.SelectSingleNode("dd:MarkerColor", nmsmgrBase).InnerText + " " +
                                              node.SelectSingleNode("dd:ConsumableTypeEnum", nmsmgrBase).InnerText;
                    // ColorantValue is the lowercased description, for example MarkerColor Cyan
                    // and type ink give cyan ink.
                    supplyModel.ColorantValue = supplyModel.Description.ToLower();
                    supplyModel.MaxCapacity =
                        Convert.ToInt32(node.SelectSingleNode("dd:SupplyFillLevel", nmsmgrBase).InnerText);
                    supplyModel.StatusRemain =
                        Convert.ToInt32(
                            node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nmsmgrBase).InnerText);
                    supplyModel.Unit = 15;
                    supplyModel.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", nmsmgrBase).InnerText;

                    // Level is computed only when some ink remains and the capacity is non-zero.
                    // Otherwise the Supply is still added, with Level not assigned here.
                    if (supplyModel.StatusRemain > 0 && supplyModel.MaxCapacity != 0)
                    {
                        // Example: SupplyFillLevel 80 and a raw percentage of 45 give 80 * 45 /
                        // 100.0 = 36.0. Dividing by 100.0 keeps the fraction until the cast.
                        level = supplyModel.MaxCapacity * supplyModel.StatusRemain / 100.0;
                        // level is a double, which is a value type, so the cast branch is taken
                        // and the fraction is truncated: 36.6 becomes 36.
                        supplyModel.Level = level.GetType().IsValueType ? (int)level : supplyModel.StatusRemain;
                    }

                    Statistic.AddSupply(printerDevice, supplyModel);
                }
            }

           
        }
    }
}
