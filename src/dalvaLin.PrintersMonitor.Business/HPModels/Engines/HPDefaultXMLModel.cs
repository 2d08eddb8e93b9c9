/*
 * Reads per-subunit impression counts from the printer's ProductUsageDyn XML document, plus one
 * SNMP value. The document is fetched once, in the constructor, through HPXmlHelper.
 * LoadCountersList first adds a Sheets_Dispatched counter from SNMP. If there is no document it
 * stops there. Otherwise it adds three counters for each PrinterSubunit element.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    public class HPDefaultXMLModel : HPStatistics
    {
        /// <summary>
        /// Filled during construction, so the network fetch happens when the engine is created, not
        /// when counters are loaded.
        /// </summary>
        private XmlDocument _xmlDoc;
        public HPDefaultXMLModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            HPXmlHelper _xmlHelper = new HPXmlHelper(this.printerDevice);
            // A load failure throws out of the constructor, which is why HPDefaultModel wraps both
            // creation and use in a try.
            _xmlDoc = _xmlHelper.GetProductUsageDyn();
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 3 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            Counter counter = null;
            counter = new Counter(CounterType.Sheets_Dispatched);
            // Added before the document check, so this counter is reported even when no XML is
            // available.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            if (_xmlDoc == null) { return; }

            // The subunit path uses the pudyn namespace and the values below it use dd, so each
            // gets its own manager.
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDoc.NameTable);
            xnm.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager xnm1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xnm1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xnm))
            {
                Counter counterA4Equivalent = new Counter(CounterType.Hp_Subunit);
                try
                {
                    // Values are parsed as doubles with the invariant culture and then truncated,
                    // so "1234.9" becomes 1234. A missing element makes SelectSingleNode return
                    // null, and the exception is caught. Fields set before the failure keep their
                    // values, and the counter is still added.
                    counterA4Equivalent.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:TotalImpressions", xnm1).InnerText, CultureInfo.InvariantCulture);
                    counterA4Equivalent.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:MonochromeImpressions", xnm1).InnerText, CultureInfo.InvariantCulture);
                    counterA4Equivalent.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:ColorImpressions", xnm1).InnerText, CultureInfo.InvariantCulture);
                }
                catch
                {
                }

                Statistic.AddCounter(printerDevice, counterA4Equivalent);

                Counter counterHp_A4_Equivalent = new Counter(CounterType.Hp_A4_Equivalent);
                try
                {
                    // Same three values, read from the A4EquivalentImpressions child element.
                    counterHp_A4_Equivalent.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", xnm1).InnerText, CultureInfo.InvariantCulture);
                    counterHp_A4_Equivalent.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", xnm1).InnerText, CultureInfo.InvariantCulture);
                    counterHp_A4_Equivalent.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", xnm1).InnerText, CultureInfo.InvariantCulture);
                }
                catch
                {
                }

                Statistic.AddCounter(printerDevice, counterHp_A4_Equivalent);


                Counter counterSheets_Duplex = new Counter(CounterType.Sheets_Duplex);
                try
                {
                    // Only whole numbers parse here; text such as "12.0" throws, and Total is left
                    // unset.
                    counterSheets_Duplex.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", xnm1).InnerText);
                }
                catch { };

                // With more than one subunit, each counter type is added once per subunit;
                // HPDefaultModel's merge keeps only the first of each type.
                Statistic.AddCounter(printerDevice, counterSheets_Duplex);
            }
        }
    }
}
