/*
 * Builds the statistics for one monochrome printer model from two sources: an XML product-usage
 * document fetched once when the object is built, and live SNMP queries. The capability methods
 * set fixed flags on the shared device object. The counter loader runs the default engine first
 * and then adds one counter per recognised media size from the stored document. The supplies
 * loader lets the base class fill the list and then queries SNMP for the serial number of the
 * black toner. LoadCountersList depends on the document fetched in the constructor, so it always
 * reads that snapshot rather than fresh data.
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
    public class HPLaserJetProM404dw : HPStatistics
    {
        /// <summary>
        /// Product-usage document read once in the constructor; every later LoadCountersList call
        /// parses this same snapshot.
        /// </summary>
        XmlDocument _xmlDoc;
        public HPLaserJetProM404dw(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            HPXmlHelper helper = new HPXmlHelper(_printerDevice);
            // The fetch happens during construction, so any failure inside the helper surfaces
            // when the object is created rather than when counters are loaded.
            _xmlDoc = helper.GetProductUsageDyn();
        }

        /// <summary>
        /// The capability flags are constants for this model and are never queried from the device.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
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
            _printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                string fwMain, fwAdditional;
                // If either SNMP query throws, or returns a null that then reaches ToString, the
                // catch below turns the whole result into an empty string.
                fwMain = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString();
                fwAdditional = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString();
                // The two parts are joined with '¬'. For example, a main value "A" and an
                // additional value "B" give "A¬B".
                return $"{fwMain}¬{fwAdditional}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Only entries of type Toner whose colorant reads "black" in any letter case receive a
            // serial number. Every such entry gets it from the same SNMP OID.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                if (supply.Type.Equals(SupplyType.Toner) && supply.ColorantValue.ToLower().Equals("black"))
                {
                    // A null ColorantValue on a toner entry would throw from ToLower.
                    supply.SerialNumber = SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", _printerDevice).ToString();
                }
            }
        }

        public override void LoadCountersList()
        {
            // The default engine's counters are loaded first, and the per-media counters below are
            // added on top of them.
            Engines.HPDefaultModel engineDefault = new Engines.HPDefaultModel(_printerDevice);
            engineDefault.LoadCountersList();

            // Two managers are used: the "pudyn" prefix resolves the path to the UsageByMedia
            // elements, and the "dd" prefix resolves their child counters.
            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNs.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counterLetter = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo_Letter);
            Counter counterLegal = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo_Legal);
            Counter counterA4 = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo_A4);
            Counter counterA5 = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo_A5);
            Counter counterPersonalized = new Counter(CounterType.NumberOfSheetsPerEntireJobDeliveredTo_PersonalizedPaper);

            // If the document has no UsageByMedia elements, the loop does nothing and only the
            // default counters remain.
            XmlNodeList nodes = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", xmlNs);
            foreach (XmlNode node in nodes)
            {
                // The media name is taken from the last child of each UsageByMedia element and
                // compared exactly, including case. Names that match none of the five cases are
                // ignored. A missing TotalImpressions or MonochromeImpressions child makes
                // SelectSingleNode return null, and InnerText then throws. Non-numeric text makes
                // Convert.ToInt32 throw FormatException. Neither exception is caught here.
                if (node.LastChild.InnerText.Equals("na_letter_8.5x11in"))
                {
                    counterLetter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                    counterLetter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlNsDd).InnerText);

                    Statistic.AddCounter(_printerDevice, counterLetter);
                }

                if (node.LastChild.InnerText.Equals("na_legal_8.5x14in"))
                {
                    counterLegal.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                    counterLegal.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlNsDd).InnerText);

                    Statistic.AddCounter(_printerDevice, counterLegal);
                }

                if (node.LastChild.InnerText.Equals("iso_a4_210x297mm"))
                {
                    counterA4.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                    counterA4.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlNsDd).InnerText);

                    Statistic.AddCounter(_printerDevice, counterA4);
                }

                if (node.LastChild.InnerText.Equals("iso_a5_148x210mm"))
                {
                    counterA5.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                    counterA5.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlNsDd).InnerText);

                    Statistic.AddCounter(_printerDevice, counterA5);
                }

                // Media reported as "custom" is counted under the personalized-paper counter type.
                if (node.LastChild.InnerText.Equals("custom"))
                {
                    counterPersonalized.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                    counterPersonalized.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlNsDd).InnerText);

                    Statistic.AddCounter(_printerDevice, counterPersonalized);
                }
            }
        }
    }
}
