/*
 * Collects counters for a device by taking the base class counters and zeroing the mono and colour
 * split of the firmware page total. It then adds black-page and A4-equivalent total counters from
 * a product-usage XML document fetched once in the constructor. Supplies come unchanged from the
 * base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM402n : HPStatistics
    {
        #region Fields

        private XmlDocument _xmlDoc;

        #endregion Fields

        #region Constructor

        public HPLaserJetM402n(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var hpXmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        #endregion Constructor

        #region Public Methods

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Every TotalPagesFirmware counter is cleared, not just the first. Both Mono and Color
            // go to 0 while Total stays.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPagesFirmware)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }

            var ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            foreach (XmlNode page in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                Counter counter = new Counter(CounterType.BlackPages);
                // Black pages use the raw monochrome impressions, so they can differ from the
                // A4-equivalent Mono in the Total counter.
                counter.Mono = Convert.ToInt32(page.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                counter.Total = counter.Mono;
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.Total);
                // Parsed as double with the invariant culture and truncated, so "980.6" becomes
                // 980.
                counter.Total = (int)Convert.ToDouble(page.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(page.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(_printerDevice, counter);
            }
        }

        #endregion Public Methods
    }
}
