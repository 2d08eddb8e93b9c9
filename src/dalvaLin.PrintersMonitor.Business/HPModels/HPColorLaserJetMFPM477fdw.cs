/*
 * Builds usage counters for one printer from two sources: an SNMP total read when counters are
 * loaded, and a product-usage XML document fetched once in the constructor and kept in _xmlDoc.
 * LoadCountersList then walks each printer subunit in that document and adds physical-feed,
 * A4-equivalent and duplex counters to the Statistic store for the device.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetMFPM477fdw : HPStatistics
    {
        private XmlDocument _xmlDoc;


        public HPColorLaserJetMFPM477fdw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper _xmlHelper = new(this.printerDevice);
            // The document is fetched only here, so every later LoadCountersList call reads this
            // same snapshot instead of querying the printer again.
            this._xmlDoc = _xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            // Both managers share the document's NameTable. The pudyn prefix resolves the outer
            // ProductUsageDyn and PrinterSubunit elements, and the dd prefix resolves the
            // dictionary elements inside each subunit.
            XmlNamespaceManager nsManager = new(_xmlDoc.NameTable);
            nsManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsManager2 = new(_xmlDoc.NameTable);
            nsManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            //Total
            Counter c = new(CounterType.Total);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // A zero or negative total is not recorded.
            if (c.Total > 0) { Statistic.AddCounter(printerDevice, c); }

            //Physical Feeding
            var subUnitNodes = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsManager); 
            foreach (XmlNode subUnitNode in subUnitNodes)
            {
                Counter count = new(CounterType.TotalPhysicalFeed);
                // If a subunit lacks one of these elements, SelectSingleNode returns null, so
                // reading InnerText throws and the loop stops. Counters added before that point
                // are kept.
                count.Mono = Convert.ToInt32(subUnitNode.SelectSingleNode("dd:MonochromeImpressions", nsManager2).InnerText);
                count.Color = Convert.ToInt32(subUnitNode.SelectSingleNode("dd:ColorImpressions", nsManager2).InnerText);
                // The physical-feed total is computed here as a sum; for example, 1200 mono plus
                // 300 color gives 1500.
                count.Total = count.Mono + count.Color;
                if (count.Total > 0) { Statistic.AddCounter(printerDevice, count); }

                //Impress√£o A4 (Total, Mono, Color)
                Counter cA4Equivalent = new(CounterType.A4Equivalent);
                // A4-equivalent values can be fractional, so they are parsed with the invariant
                // culture and then truncated, turning "1234.7" into 1234. Unlike the physical-feed
                // counter, Total comes from its own element rather than from Mono plus Color.
                cA4Equivalent.Total = (int)Convert.ToDouble(subUnitNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsManager2).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                cA4Equivalent.Mono = (int)Convert.ToDouble(subUnitNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsManager2).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                cA4Equivalent.Color = (int)Convert.ToDouble(subUnitNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsManager2).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                if (cA4Equivalent.Total > 0) { Statistic.AddCounter(printerDevice, cA4Equivalent); }

                Counter count3 = new(CounterType.DuplexSide);
                count3.Total = Convert.ToInt32(subUnitNode.SelectSingleNode("dd:DuplexSheets", nsManager2).InnerText);
                // Unlike the counters above, the duplex count is added even when it is zero.
                Statistic.AddCounter(printerDevice, count3);
            }
        }
    }
}
