/*
 * Adjusts the counters of a monochrome model using the XML product-usage document fetched at
 * construction. The base class loads the standard counters first. Its sheets-delivered counters
 * then have their Mono and Color parts cleared. Each PrinterSubunit in the document then adds an
 * impressions counter and an A4-equivalent impressions counter, both with Color set to 0.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetProM501n : HPStatistics
    {
        /// <summary>
        /// Product-usage snapshot taken in the constructor and read by LoadCountersList.
        /// </summary>
        XmlDocument _xmlDoc;
        public HPLaserJetProM501n(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            HPXmlHelper helper = new HPXmlHelper(_printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // The base counters must already be in CountersList so the loop below can find the
            // sheets-delivered entries.
            base.LoadCountersList();

            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.NumberOfSheetsPerEntireJobDeliveredTo)
                {
                    // Only Total is kept on these counters. For example, Total 500, Mono 480 and
                    // Color 20 become Total 500, Mono 0 and Color 0.
                    counter.Mono = counter.Color = 0;
                }
            }

            XmlNamespaceManager xmlNs = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNs.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xmlNsDd = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNsDd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            XmlNodeList nodes = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlNs);
            foreach (XmlNode node in nodes)
            {
                // A new Counter is created for each PrinterSubunit node, so several subunits
                // produce several impressions counters.
                Counter counter = new Counter(CounterType.NumberOfImpressions);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", xmlNsDd).InnerText);
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", xmlNsDd).InnerText);
                counter.Color = 0;
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.NumberOfImpressionsA4Equivalent);
                // A4-equivalent values may be decimals, so they are parsed with the invariant
                // culture, which expects '.' as the separator, and then cast to int, which
                // truncates. For example, "1234.9" becomes 1234.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", xmlNsDd).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", xmlNsDd).InnerText, CultureInfo.InvariantCulture);
                counter.Color = 0;
                Statistic.AddCounter(_printerDevice, counter);
            }
        }
    }
}
