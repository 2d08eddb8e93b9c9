/*
 * Reads counters for a mono duplex printer from a product-usage XML document fetched once in the
 * constructor, on top of whatever counters the base class adds. Capability flags are fixed values
 * rather than queries. The firmware version comes from a single SNMP value decoded by HexToString.
 * For each PrinterSubunit node it adds black pages, an A4-equivalent total and duplex sheets.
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
    public class HPLaserJetM402dn : HPStatistics
    {
        #region Fields

        private XmlDocument _xmlDoc;

        #endregion Fields

        #region Constructor

        public HPLaserJetM402dn(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var hpXmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        #endregion Constructor

        #region Public Methods

        public override string GetFirmwareVersion()
        {
            var version = string.Empty;

            try
            {
                // The decoded version loses its first two characters, and any exception from the
                // read, the decoding or Remove yields an empty string.
                version = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice));
                version = version.Remove(0, 2);
            }
            catch { version = string.Empty; }

            return version;
        }

        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            _printerDevice.IsFax = false;
        }

        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = false;
        }

        public override void GetIsScan()
        {
            _printerDevice.IsScan = false;
        }

        public override void LoadCountersList()
        {
            var ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            base.LoadCountersList();

            // Only the first TotalPagesFirmware counter found gets Mono cleared, because the break
            // ends the loop. Its Total and Color stay as the base class set them.
            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.TotalPagesFirmware)
                {
                    counter.Mono = 0;
                    break;
                }
            }

            foreach (XmlNode page in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                Counter counter = new Counter(CounterType.BlackPages);
                // BlackPages takes the raw monochrome impressions, while the Total counter below
                // uses the A4-equivalent figures, so the two can differ.
                counter.Mono = Convert.ToInt32(page.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                counter.Total = counter.Mono;
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.Total);
                // A4-equivalent values may be fractional, so they are parsed as double with the
                // invariant culture and truncated by the cast: "1234.7" becomes 1234.
                counter.Total = (int)Convert.ToDouble(page.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(page.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", ns1).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(_printerDevice, counter);

                counter = new Counter(CounterType.Duplex);
                // Duplex sheets are added even when zero. A missing element makes SelectSingleNode
                // return null, and the InnerText read then throws.
                counter.Total = Convert.ToInt32(page.SelectSingleNode("dd:DuplexSheets", ns1).InnerText);
                Statistic.AddCounter(_printerDevice, counter);
            }
        }

        #endregion Public Methods
    }
}
