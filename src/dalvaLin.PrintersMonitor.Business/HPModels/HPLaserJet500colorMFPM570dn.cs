/*
 * Reads page counters for an HP colour MFP from an XML product-usage document as well as SNMP. The
 * constructor fetches that document once through HPXmlHelper and keeps it in _xmlDoc.
 * LoadCountersList then adds an SNMP total-impressions counter, and for each printer subunit in
 * the XML it adds impression, A4-equivalent and duplex counters. The colour, duplex and copier
 * flags are fixed to true; all other behaviour comes from HPStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Xml;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet500colorMFPM570dn : HPStatistics
    {
        /// <summary>
        /// Loaded once in the constructor; LoadCountersList reads it directly on each call without
        /// fetching it again.
        /// </summary>
        private XmlDocument _xmlDoc;

        public HPLaserJet500colorMFPM570dn(PrinterDevice printerDevice)
        {
            device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
            var helper = new HPXmlHelper(device);
            _xmlDoc = helper.GetProductUsageDyn();
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void LoadCountersList()
        {
            // Both managers share the document's name table. The pudyn prefix resolves the subunit
            // path and the dd prefix resolves the fields inside each subunit.
            var nsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nsmgr1 = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsmgr1.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var pagesCount = new Counter(CounterType.TOTAL_IMP_ALL);
            pagesCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, pagesCount);

            // One set of counters is added per PrinterSubunit element; if there is none, only the
            // total counter is added. If a child element is absent, SelectSingleNode returns null
            // and reading InnerText throws.
            foreach (XmlNode item in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                var printerMono = new Counter(CounterType.COUNTER_PROTO_20_PRINTER_PAGECOUNT);
                // Values are parsed as invariant-culture doubles and then truncated, so "1234.0"
                // becomes 1234 whatever the machine's decimal separator is.
                printerMono.Total = (int)Convert.ToDouble(item.SelectSingleNode("dd:TotalImpressions", nsmgr1).InnerText, CultureInfo.InvariantCulture);
                printerMono.Mono = (int)Convert.ToDouble(item.SelectSingleNode("dd:MonochromeImpressions", nsmgr1).InnerText, CultureInfo.InvariantCulture);
                printerMono.Color = (int)Convert.ToDouble(item.SelectSingleNode("dd:ColorImpressions", nsmgr1).InnerText, CultureInfo.InvariantCulture);

                // A zero total skips the impression and A4 counters, but the duplex counter below
                // is always added.
                if (printerMono.Total > 0)
                {
                    Statistic.AddCounter(device, printerMono);
                }

                var a4Mono = new Counter(CounterType.A4_PROTO_20_PRINTER_PAGECOUNT);
                a4Mono.Total = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsmgr1).InnerText, CultureInfo.InvariantCulture);
                a4Mono.Mono = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgr1).InnerText, CultureInfo.InvariantCulture);
                a4Mono.Color = (int)Convert.ToDouble(item.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgr1).InnerText, CultureInfo.InvariantCulture);

                if (a4Mono.Total > 0)
                {
                    Statistic.AddCounter(device, a4Mono);
                }

                var duplex = new Counter(CounterType.PRINTER_DUPLEX);
                // Unlike the impression fields, this value is parsed directly as an integer, so
                // text with a decimal part fails here.
                duplex.Total = Convert.ToInt32(item.SelectSingleNode("dd:DuplexSheets", nsmgr1).InnerText);
                Statistic.AddCounter(device, duplex);
            }
        }
    }
}
