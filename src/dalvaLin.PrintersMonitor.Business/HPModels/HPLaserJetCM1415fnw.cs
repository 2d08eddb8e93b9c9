/*
 * Gathers page counters for one printer model by combining SNMP readings with per-subunit
 * impression counts parsed from an XML document. The constructor stores the device and fetches
 * that document once, so LoadCountersList depends on the constructor having run first. Every
 * counter built is passed to Statistic.AddCounter together with the device.
 */
using System;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetCM1415fnw : HPStatistics
    {
        /// <summary>
        /// Filled once in the constructor and only read afterwards, so each LoadCountersList call
        /// parses the same snapshot.
        /// </summary>
        private XmlDocument _xmlDoc;
        #region constructor
        public HPLaserJetCM1415fnw(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");

            Helpers.HPXmlHelper helper = new Helpers.HPXmlHelper(this._printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
        }

        #endregion


        public override void LoadCountersList()
        {
            //define xPath name space manager

            var pudyn_ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            pudyn_ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            // Both managers share the document's NameTable: the pudyn prefix finds subunits from
            // the root, and the dd prefix reads the fields inside each one.
            var hp_dictionary_ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            hp_dictionary_ns.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");



            Counter TotalPrinter = new Counter(CounterType.Printer);
            TotalPrinter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this._printerDevice);
            Statistic.AddCounter(this._printerDevice, TotalPrinter);

            foreach (XmlNode item in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", pudyn_ns))
            {
                Counter subunitCounter = new Counter(CounterType.Unknown);
                // Each subunit needs all three fields as integer text; a missing node or
                // non-numeric text throws and stops the remaining counters, including the scanner
                // one.
                subunitCounter.Total = Convert.ToInt32(item.SelectSingleNode("dd:TotalImpressions",hp_dictionary_ns).InnerText);
                subunitCounter.Mono = Convert.ToInt32(item.SelectSingleNode("dd:MonochromeImpressions", hp_dictionary_ns).InnerText);
                subunitCounter.Color = Convert.ToInt32(item.SelectSingleNode("dd:ColorImpressions", hp_dictionary_ns).InnerText);

                // Empty subunits are skipped; for example, Total 0 is dropped, while Total 150
                // with Mono 100 and Color 50 is added.
                if(subunitCounter.Total > 0)
                {
                    Statistic.AddCounter(this._printerDevice, subunitCounter);
                }

            }
            //scanner

            Counter ScannerTotal = new Counter(CounterType.Scanner);
            ScannerTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.74.0", this._printerDevice);
            // Added even when its total is zero, unlike the subunit counters.
            Statistic.AddCounter(this._printerDevice, ScannerTotal);
            
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }

}
