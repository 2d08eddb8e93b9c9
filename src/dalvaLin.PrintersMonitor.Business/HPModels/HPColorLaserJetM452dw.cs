/*
 * Collects page counters for one color laser model by combining an SNMP total with per-subunit
 * usage figures from an XML usage document. The constructor fetches that document once through
 * HPXmlHelper and keeps it in _xmlDoc, so LoadCountersList reads the snapshot taken at
 * construction rather than querying the device again. LoadCountersList first runs
 * HPAccentCountersRule for the same device. It then adds a Total counter and, for each printer
 * subunit element, page, A4-equivalent and duplex counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Xml;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetM452dw : HPStatistics
    {
        /// <summary>
        /// Usage document filled in the constructor; LoadCountersList reads it without checking it.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPColorLaserJetM452dw(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}") ;
            var hpHelper = new HPXmlHelper(this._printerDevice);
            this._xmlDoc = hpHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {

            new HPAccentCountersRule(this._printerDevice).LoadCountersList();

            // Subunit elements use the pudyn prefix and their children use the dd prefix, so two
            // managers are built over the same name table, one per prefix.
            var nsManager = new XmlNamespaceManager(this._xmlDoc.NameTable);
            nsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            var ddNsManager = new XmlNamespaceManager(this._xmlDoc.NameTable);
            ddNsManager.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var cTotal = new Counter(CounterType.Total);
            cTotal.Total = SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, this._printerDevice);

            Statistic.AddCounter(_printerDevice, cTotal);

            // Each matching subunit adds its own Paginas, PaginasA4 and PaginasDuplex counters;
            // with no match, only the SNMP Total counter is added here. A missing child element
            // makes SelectSingleNode return null, and the InnerText read then throws, which this
            // method does not catch.
            var printerSubunits = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsManager);
            foreach (XmlNode node in printerSubunits)
            {
                Counter c = new Counter(CounterType.Paginas);
                c.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", ddNsManager).InnerText);
                c.Color = Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", ddNsManager).InnerText);
                // Total is summed here rather than read: 100 mono plus 40 color gives 140.
                c.Total = c.Mono + c.Color;
                Statistic.AddCounter(this._printerDevice, c);

                Counter cA4 = new Counter(CounterType.PaginasA4);
                // A4-equivalent figures may carry decimals, so they are parsed with the invariant
                // culture and truncated: the text 1234.9 becomes 1234.
                cA4.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ddNsManager).InnerText, CultureInfo.InvariantCulture);
                cA4.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ddNsManager).InnerText, CultureInfo.InvariantCulture);
                cA4.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", ddNsManager).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(this._printerDevice, cA4);

                Counter cDuplex = new Counter(CounterType.PaginasDuplex);
                cDuplex.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", ddNsManager).InnerText);
                Statistic.AddCounter(this._printerDevice, cDuplex);
            }
        }
    }
}
