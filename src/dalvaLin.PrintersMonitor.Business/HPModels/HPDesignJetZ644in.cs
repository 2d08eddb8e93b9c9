/*
 * Describes an HP DesignJet plotter whose data comes mostly from LEDM XML. The constructor fetches
 * the product usage document once. Supplies and base counters come from the plotter XML engine,
 * and supplies get small fixes. LoadCountersList then adds area counters from the square-inch
 * usage of media key "1000", plus an A4-equivalent Utility counter for each printer subunit.
 * Firmware is a 15-character slice of an SNMP string.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using System.Xml;
using System.Globalization;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPDesignJetZ644in : HPStatistics
    {
        /// <summary>
        /// Holds the product usage XML, fetched in the constructor and read only by
        /// LoadCountersList.
        /// </summary>
        XmlDocument _xmlDoc;

        public HPDesignJetZ644in(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var helper = new HPXmlHelper(this.printerDevice);
            _xmlDoc = helper.GetProductUsageDyn();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                var firmware = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.1.1.7.0", printerDevice).ToString();
                // Keeps the 15 characters that start at "jgr", ignoring case. If "jgr" is absent
                // or fewer than 15 characters follow it, Substring throws and the catch returns an
                // empty string.
                return firmware.Substring(firmware.ToLower().IndexOf("jgr"), 15);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            var helper = new HPPlotterXmlEngine(printerDevice);
            helper.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                supply.MaxCapacity = -2;

                // A supply the plotter engine marks "NoApply" is relabelled as the red
                // introductory cartridge.
                if (supply.ColorantValue == "NoApply")
                {
                    supply.Description = "HP INTRODUCTORY Chromatic-Red";
                    supply.ColorantValue = "Red";
                }
            }
        }

        public override void LoadCountersList()
        {
            var plotterHelper = new HPPlotterXmlEngine(printerDevice);
            plotterHelper.LoadCountersList();

            XmlNamespaceManager nsProductUsageDyn = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsProductUsageDyn.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager nsDD = new XmlNamespaceManager(_xmlDoc.NameTable);
            nsDD.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // Only the first usage entry whose MediaKey is "1000" and whose unit is square inches
            // is converted; the break stops the loop after it. Other entries add nothing.
            foreach (XmlNode xmlUtilUsageDyn in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMediaKey", nsProductUsageDyn))
            {
                var mediaKey = xmlUtilUsageDyn.SelectSingleNode("dd:MediaKey", nsDD).InnerText;

                var totalAreaUsed = xmlUtilUsageDyn.SelectSingleNode("pudyn:TotalAreaUsed", nsProductUsageDyn);
                var unit = totalAreaUsed.SelectSingleNode("dd:Unit", nsDD).InnerText;
                // The invariant culture makes the decimal point parse the same on any machine
                // locale.
                var valueInquareInch = double.Parse(totalAreaUsed.SelectSingleNode("dd:ValueFloat", nsDD).InnerText,CultureInfo.InvariantCulture);

                if (unit.ToLower().Equals("squareinches") && mediaKey.Equals("1000"))
                {
                    // 1in2 = 0.00064516m2
                    var convertM2 = valueInquareInch * 0.00064516;
                    var squareFeet = new Counter(CounterType.SquareFeet);
                    // 1ft2 == 144in2, rounded up: 10000 in² gives 69.4 ft², so 70.
                    squareFeet.Total = Convert.ToInt32(Math.Ceiling(valueInquareInch / 144));
                    Statistic.AddCounter(printerDevice, squareFeet);

                    //1m2 == 10000cm2
                    var convertCm2 = convertM2 * 10000;
                    var squareCentimeters = new Counter(CounterType.SquareCentimeters);
                    squareCentimeters.Total = Convert.ToInt32(Math.Ceiling(convertCm2));
                    Statistic.AddCounter(printerDevice, squareCentimeters);
                    break;
                }
            }

            // Adds one Utility counter per PrinterSubunit node, with its total, mono and colour
            // A4-equivalent impressions parsed in the invariant culture and truncated to int.
            foreach (XmlNode xmlUtilUsageDyn in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsProductUsageDyn))
            {
                //UTILITY Plotter
                var utility = new Counter(CounterType.Utility);
                utility.Total = (int)Convert.ToDouble(xmlUtilUsageDyn.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                utility.Mono = (int)Convert.ToDouble(xmlUtilUsageDyn.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                utility.Color = (int)Convert.ToDouble(xmlUtilUsageDyn.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsDD).InnerText, CultureInfo.InvariantCulture);
                Statistic.AddCounter(printerDevice, utility);
            }
        }
    }
}
