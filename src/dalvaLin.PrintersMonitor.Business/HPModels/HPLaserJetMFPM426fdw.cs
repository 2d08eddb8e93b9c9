/*
 * Describes one mono multifunction model with fixed capability flags and an empty firmware string.
 * Counters come from a product usage XML document fetched once in the constructor, plus an SNMP
 * total. Print counters are read per printer subunit. Scanner counters are delegated to HPScanXml
 * instead of being read from this document.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPM426fdw : HPStatistics
    {
        /// <summary>
        /// Product usage snapshot taken at construction and reused by every LoadCountersList call.
        /// </summary>
        XmlDocument _xmlDoc;

        public HPLaserJetMFPM426fdw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }
        public override string GetFirmwareVersion()
        {
            // No firmware lookup is made for this model; callers always receive an empty string.
            return string.Empty;
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override void LoadCountersList()
        {
            var ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nsdd = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Only a positive SNMP total is recorded; zero or below adds no Total counter.
            if (counter.Total > 0)
            {
                Statistic.AddCounter(printerDevice, counter);
            }

            var nodesPS = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns);
            foreach (XmlNode node in nodesPS)
            {
                counter = new Counter(CounterType.PaperMonochrome);

                // Parse failures or missing elements throw out of the method uncaught, skipping
                // the remaining counters and the scanner step.
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", nsdd).InnerText);

                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsdd).InnerText);

                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.PaperA4Equivalent);

                // A4-equivalent values may carry decimals. They are read with the invariant
                // culture and truncated, so "980.5" becomes 980.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsdd).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsdd).InnerText, CultureInfo.InvariantCulture);
                if (counter.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counter);
                }

                counter = new Counter(CounterType.Duplex);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", nsdd).InnerText);
                // Duplex is added without the positive-total check used for the paper counters.
                Statistic.AddCounter(printerDevice, counter);
            }
            // Scanner counters come from HPScanXml for the same device, after all printer subunits
            // are processed.
            HPScanXml scan = new HPScanXml(printerDevice);
            scan.LoadCountersList();
        }
    }
}
