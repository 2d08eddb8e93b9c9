/*
 * Collects usage counters for one device by combining an SNMP read of the total page count with
 * counters parsed from a product-usage XML document. The constructor fetches that document once
 * through HPXmlHelper and keeps it in _xmlDoc, so LoadCountersList works only on the snapshot
 * taken at construction. Each counter is built as a new Counter, filled, and handed to
 * Statistic.AddCounter with the device. Print, copy, scan and fax counters are added only when
 * their total is above zero, while duplex is added whatever its value.
 */
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Xml;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM1536dnf : HPStatistics
    {
        #region Fields

        /// <summary>
        /// Product-usage XML read in the constructor; every XPath query in LoadCountersList runs
        /// against it.
        /// </summary>
        private XmlDocument _xmlDoc;

        #endregion Fields

        #region Constructor

        public HPLaserJetM1536dnf(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var hpXmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }

        #endregion Constructor

        #region Public Methods

        public override void LoadCountersList()
        {
            // Two managers are used: ns holds the pudyn prefix for the absolute subunit paths, and
            // ns1 holds the dd prefix for child elements. Each query must be given the manager
            // that defines its prefix, or XPath evaluation fails on an undefined prefix.
            var ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var ns1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counter = new Counter(CounterType.TotalPagesFirmware);
            // OidGeneral comes from HPStatistics; a reading of zero or less leaves this counter
            // out.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);

            if (counter.Total > 0)
            {
                Statistic.AddCounter(_printerDevice, counter);
            }

            foreach (XmlNode page in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                counter = new Counter(CounterType.Prints);
                // A missing child element makes SelectSingleNode return null, so reading InnerText
                // throws and stops the whole method.
                counter.Total = Convert.ToInt32(page.SelectSingleNode("dd:TotalImpressions", ns1).InnerText);
                counter.Mono = Convert.ToInt32(page.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                // Colour is derived, not read: 1200 total and 900 mono impressions give 300
                // colour.
                counter.Color = counter.Total - counter.Mono;
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(_printerDevice, counter);
                }

                counter = new Counter(CounterType.Duplex);
                counter.Total = Convert.ToInt32(page.SelectSingleNode("dd:DuplexSheets", ns1).InnerText);
                Statistic.AddCounter(_printerDevice, counter);

                // The scanner, copy and fax loops sit inside the PrinterSubunit loop, so their
                // counters are added once for each PrinterSubunit node found.
                foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", ns))
                {
                    counter = new Counter(CounterType.ScansTotal);
                    counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", ns1).InnerText);
                    // The scans total is ADF plus flatbed images, so 40 and 15 give 55.
                    counter.Total += Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", ns1).InnerText);
                    if (counter.Total > 0)
                    {
                        Statistic.AddCounter(_printerDevice, counter);
                    }
                }

                foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:CopyApplicationSubunit", ns))
                {
                    counter = new Counter(CounterType.Copies);
                    counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", ns1).InnerText);
                    counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", ns1).InnerText);
                    counter.Color = counter.Total - counter.Mono;
                    if (counter.Total > 0)
                    {
                        Statistic.AddCounter(_printerDevice, counter);
                    }
                }

                foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:FaxApplicationSubunit", ns))
                {
                    counter = new Counter(CounterType.Fax);
                    counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", ns1).InnerText);
                    if (counter.Total > 0)
                    {
                        Statistic.AddCounter(_printerDevice, counter);
                    }
                }
            }
        }


        #endregion Public Methods
    }
}
