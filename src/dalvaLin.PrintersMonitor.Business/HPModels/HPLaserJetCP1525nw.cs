/*
 * Gathers page counters for one printer from an SNMP total and from an HP usage XML document
 * fetched once at construction. LoadCountersList reads that stored document, so it needs the
 * constructor to have loaded it. Only counters whose total is positive reach the statistic.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Xml;
using System.Xml.XPath;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetCP1525nw: HPStatistics
    {
        private XmlDocument _xmlDoc;
        public HPLaserJetCP1525nw(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            HPXmlHelper hpXmlHelper = new HPXmlHelper(this.printerDevice);
            // Later LoadCountersList calls reuse this one document, so their subunit counters
            // reflect the device state when the object was built.
            _xmlDoc = hpXmlHelper.GetProductUsageDyn();
        }
        public override void LoadCountersList()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
            ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            // A second manager is needed because subunit paths use the pudyn prefix while their
            // child counters use dd.
            XmlNamespaceManager nsdd = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");


            // Create counter Total
            Counter total = new Counter(CounterType.Copied);
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            if (total.Total > 0)
            {
                Statistic.AddCounter(printerDevice, total);
            }

            // Cycles through all PrinterSubunit
            foreach (XmlNode pprinterSubunit in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
            {
                Counter counterPages = new Counter(CounterType.Copied2);
                // A missing child makes SelectSingleNode return null and InnerText throw, and
                // non-numeric text makes Convert.ToInt32 throw, which stops the remaining
                // subunits.
                counterPages.Total = Convert.ToInt32(pprinterSubunit.SelectSingleNode("dd:TotalImpressions", nsdd).InnerText);
                counterPages.Mono = Convert.ToInt32(pprinterSubunit.SelectSingleNode("dd:MonochromeImpressions", nsdd).InnerText);
                counterPages.Color = Convert.ToInt32(pprinterSubunit.SelectSingleNode("dd:ColorImpressions", nsdd).InnerText);
                // Only Total is checked, so a subunit with Total 0 is dropped even if Mono or
                // Color is nonzero.
                if (counterPages.Total > 0)
                {
                    Statistic.AddCounter(printerDevice, counterPages);
                }
                
            }
        }
    }
}
