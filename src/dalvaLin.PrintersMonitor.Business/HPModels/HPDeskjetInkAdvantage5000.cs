/*
 * Describes an HP DeskJet multifunction model that prints, copies, faxes and scans in colour. The
 * constructor fetches the product usage XML once, and both list loaders read it. Supplies from the
 * base load get their remaining percentage by matching descriptions against marker colours in the
 * XML. Counters come from the FutureSmart engine, plus one Utility counter built from
 * A4-equivalent impressions. Both loaders swallow any failure and keep whatever was set before it.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using System.Xml;
using System.Globalization;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDeskjetInkAdvantage5000 : HPStatistics
    {
        /// <summary>
        /// Holds the product usage XML. The constructor sets it before either list loader can read
        /// it.
        /// </summary>
        XmlDocument _xmlDoc;

        public HPDeskjetInkAdvantage5000(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            var helper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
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
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            return SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Any failure below, such as a missing node or bad number, is swallowed. Supplies keep
            // whatever was set up to that point.
            try
            {
                XmlNamespaceManager nsProductUsageDyn = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

                XmlNamespaceManager nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode xmlUtilProductUsageDyn in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit", nsProductUsageDyn))
                {
                    // Each child of a ConsumableSubunit is treated as one consumable. A child
                    // without dd:MarkerColor makes InnerText throw, which ends the whole update.
                    foreach (XmlNode utilizationByMediaKey in xmlUtilProductUsageDyn.ChildNodes)
                    {
                        var markerColor = utilizationByMediaKey.SelectSingleNode("dd:MarkerColor", nsDD).InnerText;

                        // Every supply is revisited for each consumable node, so the last matching
                        // node sets StatusRemain. A supply with no match keeps its earlier
                        // StatusRemain, which is then copied into Level as well.
                        foreach (var supply in printerDevice.SuppliesList)
                        {
                            supply.MaxCapacity = -2;
                            supply.Type = Monitor.Business.Supplies.SupplyType.Ink;

                            // The "color" test comes first, so the "black" branch applies only to
                            // descriptions without "color". A black reading needs a marker colour
                            // containing "black".
                            if (supply.Description.ToLower().Contains("color") && markerColor.ToLower().Contains("cyanmagentayellow"))
                            {
                                supply.StatusRemain = int.Parse(utilizationByMediaKey.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsDD).InnerText);
                            }
                            else if (supply.Description.ToLower().Contains("black") && markerColor.ToLower().Contains("black"))
                            {
                                supply.StatusRemain = int.Parse(utilizationByMediaKey.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", nsDD).InnerText);
                            }
                            supply.Level = supply.StatusRemain;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        public override void LoadCountersList()
        {
            var engine = new HPFutureSmartDefault(printerDevice);
            engine.LoadCountersList();

            // Created before the try, so with several PrinterSubunit nodes the last one's totals
            // stay, and with none the counter keeps its initial totals.
            var counter = new Counter(CounterType.Utility);

            try
            {
                XmlNamespaceManager nsProductUsageDyn = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

                XmlNamespaceManager nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode xmlUtilProductUsageDyn in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsProductUsageDyn))
                {
                    counter.Total = (int)Convert.ToDouble(xmlUtilProductUsageDyn.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                    counter.Mono = (int)Convert.ToDouble(xmlUtilProductUsageDyn.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                }

                // Reached only when every node parsed. Any exception skips this call, leaving only
                // the engine's counters. Color is not set on this counter.
                Statistic.AddCounter(printerDevice, counter);
            }
            catch
            {

            }
        }
    }
}
