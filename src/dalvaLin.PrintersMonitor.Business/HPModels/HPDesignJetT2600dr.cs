/*
 * Reads statistics for one colour plotter by combining three sources. The constructor fetches the
 * product usage XML page once. Supplies come from the plotter XML engine, and ink capacities are
 * then set to -2. Counters start from the default HP model's list, which is pruned, gets a linear
 * usage counter for each linear plotting counter, and gets one area usage counter from the product
 * usage page. Firmware is cut from an SNMP text reply between "fw:" and the next ";".
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetT2600dr : HPStatistics
    {
        /// <summary>
        /// Fetched only in the constructor and read only by LoadCountersList, so counters reflect
        /// the page as it was when this object was built.
        /// </summary>
        private XmlDocument _xmlDoc { get; set; }

        /// <summary>
        /// Only the product usage page is loaded, since supplies are read through the plotter XML
        /// engine.
        /// </summary>
        public HPDesignJetT2600dr(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(this.printerDevice);

            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = false;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                //chamando OID que retorn o firmware no formato (FW: B2.03.3926;   SRVC: B2.03.3924;   MODEL: H5M86B)
                var result = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.7.0", printerDevice).ToString().ToLower();
                // IndexOf("fw:") gives -1 when it is absent, so start becomes 2; a missing ";"
                // makes Substring throw, which returns empty.
                var start = result.IndexOf("fw:") + 3;
                // Example: the reply "fw: b2.03.3926; srvc: ..." gives start just past "fw:", and
                // end at the first ";" after it.
                var end = result.IndexOf(";", start);
                // Nothing trims the result, so the example above returns " b2.03.3926" with its
                // leading space.
                return result.Substring(start, end - start);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The loop below only edits entries already in SuppliesList, so it must run after this
            // call.
            new HPPlotterXmlEngine(printerDevice).LoadSuppliesList();

            // Every ink supply gets -2 capacity.
            foreach (var item in printerDevice.SuppliesList.ToList())
            {
                if (item.Type == SupplyType.Ink)
                {
                    item.MaxCapacity = -2;
                }
            }
        }

        public override void LoadCountersList()
        {
            // The default model's counters must be in place first, because the loop below removes
            // some of them and derives new ones from the rest.
            new HPDefaultModel(printerDevice).LoadCountersList();

            var multiplyFactor = 16;

            // ToList iterates over a copy, so removing from the live CountersList inside the loop
            // does not break the enumeration.
            foreach (var counter in printerDevice.CountersList.ToList())
            {
                // Only monochrome percentage counters are removed; every other type, including
                // area counters from the default model, stays in the list.
                if (counter.Type == CounterType.MonochromePercentage)
                    printerDevice.CountersList.Remove(counter);

                else if (counter.Type == CounterType.PlottingByLinear)
                {
                    var countertemp = new Counter(CounterType.UsoLinear);
                    // Same divide-by-16 linear conversion as the counters loop, with banker's
                    // rounding.
                    decimal result1 = decimal.Divide(counter.Total, multiplyFactor);
                    decimal result2 = decimal.Divide(counter.Mono, multiplyFactor);
                    decimal result3 = decimal.Divide(counter.Color, multiplyFactor);

                    // Example: a Total of 248 divides to 15.5 and rounds to 16, while 232 divides
                    // to 14.5 and rounds to 14.
                    countertemp.Total = (int)Math.Round(result1);
                    countertemp.Mono = (int)Math.Round(result2);
                    countertemp.Color = (int)Math.Round(result3);

                    Statistic.AddCounter(printerDevice, countertemp);
                }
            }

            var xmlNamespaceManager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNamespaceManager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var xmlNamespaceManager2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNamespaceManager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            // If the page has no subunits, or none of them parses, no area usage counter is added.
            foreach (XmlNode selectNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlNamespaceManager))
            {
                try
                {
                    var countertemp = new Counter(CounterType.UsoArea);
                    // Parsed with the invariant culture so "." is the decimal separator on any
                    // host, then truncated, so "1234.9" gives 1234. A missing node or unparsable
                    // text throws, and the empty catch below moves on to the next subunit.
                    countertemp.Total = (int)Convert.ToDouble(selectNode.SelectSingleNode("dd:TotalImpressions", xmlNamespaceManager2).InnerText, CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice, countertemp);
                    // Stops after the first subunit that parses, so only one area counter is
                    // added; subunits that fail are skipped until one succeeds.
                    return;
                }
                catch
                {
                    // Method intentionally left empty.
                }
            }
        }
    }
}
