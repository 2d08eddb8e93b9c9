/*
 * Reads one printer model's supplies, usage counters and firmware version and stores them on the
 * shared printerDevice. The constructor fetches three XML documents once through HPXmlHelper and
 * keeps them in fields. The overridden load and get methods then query those stored snapshots with
 * XPath, so their values reflect the device at construction time. Click totals come from two SNMP
 * reads, and duplex counters come from HPDuplexEngine after the XML-based counters are added. The
 * copier, fax, colour, duplex and scan flags are set to true without asking the device.
 */
using System;
using System.Xml;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using System.Runtime.CompilerServices;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPOfficejetPro8500A910 : HPStatistics
    {
        /// <summary>
        /// Usage document, read only by LoadCountersList for impression, A4-equivalent, scan and
        /// per-media-size counters.
        /// </summary>
        private XmlDocument _xmlDocProductUsageDyn;
        /// <summary>
        /// Product configuration document, read only by GetFirmwareVersion.
        /// </summary>
        private XmlDocument _xmlDocProductConfigDyn;
        /// <summary>
        /// Consumables document, read only by LoadSuppliesList to match cartridges to supplies.
        /// </summary>
        private XmlDocument _xmlDocConsumableConfigDyn;

        /// <summary>
        /// Assigns printerDevice first, because the helper and the log line both read the device from it.
        /// </summary>
        public HPOfficejetPro8500A910(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            var helper = new HPXmlHelper(this.printerDevice);

            // Each document is fetched once here and never refreshed, so calling a load method
            // twice re-reads the same data rather than the device.
            _xmlDocProductConfigDyn = helper.GetProductConfigDyn();
            _xmlDocProductUsageDyn = helper.GetProductUsageDyn();
            _xmlDocConsumableConfigDyn = helper.GetConsumableConfigDyn();
        }

        public override void LoadSuppliesList()
        {
            // Both managers share the document's NameTable. The first one resolves the ccdyn path
            // to each ConsumableInfo, and the second resolves the dd child elements inside each
            // match.
            var nsmgr = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgr.AddNamespace("ccdyn", "http://www.hp.com/schemas/imaging/con/ledm/consumableconfigdyn/2007/11/19");

            var nsmgrdd = new XmlNamespaceManager(_xmlDocConsumableConfigDyn.NameTable);
            nsmgrdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The base call fills printerDevice.SuppliesList; the loop below only enriches those entries and
            // never adds new ones.
            base.LoadSuppliesList();

            // Declared outside the loop but cleared for each supply, so a supply whose colorant names
            // none of the four colours gets no code and no cartridge's values.
            string _consumableLabelCode = "";

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Every supply gets this fixed value whether or not a matching cartridge is found.
                supply.MaxCapacity = -2;
                _consumableLabelCode = "";

                // The checks are not exclusive, so the last matching colour wins: a colorant
                // naming both cyan and yellow gets "y". A colorant naming none keeps the empty
                // code, and no cartridge is expected to have that label code.
                if (supply.ColorantValue.ToLower().Contains("black"))
                    _consumableLabelCode = "k";
                if (supply.ColorantValue.ToLower().Contains("cyan"))
                    _consumableLabelCode = "c";
                if (supply.ColorantValue.ToLower().Contains("magenta"))
                    _consumableLabelCode = "m";
                if (supply.ColorantValue.ToLower().Contains("yellow"))
                    _consumableLabelCode = "y";

                //Get Levels
                XmlNodeList nodeList = _xmlDocConsumableConfigDyn.SelectNodes("/ccdyn:ConsumableConfigDyn/ccdyn:ConsumableInfo", nsmgr);
                // Every ConsumableInfo is scanned, not just the first hit, so if two cartridges
                // share a label code, the later one's values overwrite the earlier one's.
                foreach (XmlNode node in nodeList)
                {
                    // The label code is lowercased before comparing, so a "K" in the XML matches
                    // the "k" set above.
                    if (node.SelectSingleNode("dd:ConsumableLabelCode", nsmgrdd).InnerText.ToLower().Equals(_consumableLabelCode))
                    {
                        // StatusRemain mirrors the percentage, so both fields hold the same
                        // number, for example 45 for 45 percent remaining.
                        supply.Level = Convert.ToInt32(node.SelectSingleNode("dd:ConsumablePercentageLevelRemaining", nsmgrdd).InnerText);
                        supply.StatusRemain = supply.Level;
                        supply.PartNumber = Convert.ToString(node.SelectSingleNode("dd:ProductNumber", nsmgrdd).InnerText);
                        supply.SerialNumber = Convert.ToString(node.SelectSingleNode("dd:SerialNumber", nsmgrdd).InnerText);
                    }
                }
            }
        }
        public override void LoadCountersList()
        {
            var nsmgr = new XmlNamespaceManager(_xmlDocProductUsageDyn.NameTable);
            nsmgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            var nsmgrdd = new XmlNamespaceManager(_xmlDocProductUsageDyn.NameTable);
            nsmgrdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            Counter counter;
            dalvaLin.Monitor.Business.Counters.CounterType typecounter = new dalvaLin.Monitor.Business.Counters.CounterType();

            typecounter = dalvaLin.Monitor.Business.Counters.CounterType.CLICKS_TOTAL;

            counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
            // Colour and mono come from two SNMP values and are only used to build the total.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);

            // Only the sum is kept for CLICKS_TOTAL. With colour 120 and mono 380 the counter is
            // added as Total 500, Mono 0 and Color 0.
            counter.Total = counter.Mono + counter.Color;
            counter.Mono = 0;
            counter.Color = 0;
            Statistic.AddCounter(printerDevice, counter);



            // Each PrinterSubunit yields a MEDIA_SIZE_ALL counter and an A4_EQUIVALENTS counter.
            // Each one is added only when its total is positive, so an all-zero subunit adds
            // nothing.
            foreach (XmlNode node in _xmlDocProductUsageDyn.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
            {
                typecounter = dalvaLin.Monitor.Business.Counters.CounterType.MEDIA_SIZE_ALL;
                //Impressions
                counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                counter.Total = System.Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                counter.Mono = System.Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                counter.Color = System.Convert.ToInt32(node.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);

                if (counter.Total > 0)
                    Statistic.AddCounter(printerDevice, counter);

                typecounter = dalvaLin.Monitor.Business.Counters.CounterType.A4_EQUIVALENTS;

                //Impressions
                counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);

                // The A4-equivalent values can be fractional, so they are parsed as doubles with
                // the invariant culture, which reads "." as the decimal point on any machine
                // locale. The cast then truncates: "12.7" becomes 12. Total is summed from the
                // truncated parts, so 12.7 and 3.6 give 12 + 3 = 15.
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsmgrdd).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                counter.Color = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsmgrdd).InnerText, System.Globalization.CultureInfo.InvariantCulture);

                //Convert value to int, and discard the decimal value.
                counter.Total = counter.Mono + counter.Color;


                if (counter.Total > 0)
                    Statistic.AddCounter(printerDevice, counter);
            }

            // Unlike the printer counters, the three scan counters are added even when their value
            // is zero.
            foreach (XmlNode node in _xmlDocProductUsageDyn.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", nsmgr))
            {
                typecounter = dalvaLin.Monitor.Business.Counters.CounterType.SCAN_TOTAL;
                counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                counter.Total = System.Convert.ToInt32(node.SelectSingleNode("dd:ScanImages", nsmgrdd).InnerText);
                Statistic.AddCounter(printerDevice, counter);

                typecounter = dalvaLin.Monitor.Business.Counters.CounterType.SCAN_ADF;
                counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                counter.Total = System.Convert.ToInt32(node.SelectSingleNode("dd:AdfImages", nsmgrdd).InnerText);
                Statistic.AddCounter(printerDevice, counter);

                typecounter = dalvaLin.Monitor.Business.Counters.CounterType.SCAN_FLATBED;
                counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                counter.Total = System.Convert.ToInt32(node.SelectSingleNode("dd:FlatbedImages", nsmgrdd).InnerText);
                Statistic.AddCounter(printerDevice, counter);
            }

            string _mediasizename = System.String.Empty;
            // The PrinterSubunit nodes are walked a second time to read their per-media breakdown,
            // one UsageByMedia element per paper size.
            foreach (XmlNode node in _xmlDocProductUsageDyn.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", nsmgr))
                //Define the paper sizes counter list
                foreach (XmlNode subnode in node.SelectNodes("pudyn:UsageByMedia", nsmgr))
                { 
                    // The size name is lowercased before the switch, so case differences in the
                    // XML still match. A size outside these four cases, for example a photo size,
                    // adds no counter.
                    _mediasizename = subnode.SelectSingleNode("dd:MediaSizeName", nsmgrdd).InnerText.ToLower();
                    switch (_mediasizename)
                    {
                        case "na_letter_8.5x11in":
                            typecounter = dalvaLin.Monitor.Business.Counters.CounterType.MEDIA_US_LETTER;
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = System.Convert.ToInt32(subnode.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "iso_a4_210x297mm":
                            typecounter = dalvaLin.Monitor.Business.Counters.CounterType.MEDIA_A4;
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = System.Convert.ToInt32(subnode.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "na_legal_8.5x14in":
                            typecounter = dalvaLin.Monitor.Business.Counters.CounterType.MEDIA_US_LEGAL;
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = System.Convert.ToInt32(subnode.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                        case "custom":
                            typecounter = dalvaLin.Monitor.Business.Counters.CounterType.MEDIA_CUSTOM;
                            counter = new dalvaLin.Monitor.Business.Counters.Counter(typecounter);
                            counter.Total = System.Convert.ToInt32(subnode.SelectSingleNode("dd:TotalImpressions", nsmgrdd).InnerText);
                            counter.Mono = System.Convert.ToInt32(subnode.SelectSingleNode("dd:MonochromeImpressions", nsmgrdd).InnerText);
                            counter.Color = System.Convert.ToInt32(subnode.SelectSingleNode("dd:ColorImpressions", nsmgrdd).InnerText);
                            Statistic.AddCounter(printerDevice, counter);
                            break;
                    }
                }
               
            // Duplex counters are loaded last by a separate engine working on the same
            // printerDevice, after all XML-based counters have been added.
            HPDuplexEngine _hp8500Duplexband = new HPDuplexEngine(printerDevice);
            _hp8500Duplexband.LoadCountersList();
        }
        public override void GetIsCopier()
        {
            // Set unconditionally for this model. No query is made to the device.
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
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            string _Version = String.Empty;

            var nsmgr = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            nsmgr.AddNamespace("prdcfgdyn2", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2009/03/16");
            nsmgr.AddNamespace("prdcfgdyn", "http://www.hp.com/schemas/imaging/con/ledm/productconfigdyn/2007/11/05");
            nsmgr.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            var nsmgrdd = new XmlNamespaceManager(_xmlDocProductConfigDyn.NameTable);
            nsmgrdd.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The path mixes two product-config namespace versions: the root element is matched in
            // one and ProductInformation in the other, so both prefixes must be registered on this
            // manager.
            XmlNodeList nodeList = _xmlDocProductConfigDyn.SelectNodes("/prdcfgdyn2:ProductConfigDyn/prdcfgdyn:ProductInformation/dd:Version", nsmgr);
            // Each Version node overwrites _Version, so the result comes from the last match only.
            // With no match, the method returns an empty string.
            foreach (XmlNode node in nodeList)
            {
                // Revision and date are joined by a single "¬" character, so a caller can split on
                // it. For revision "R" and date "D" the result is "R¬D".
                _Version = node.SelectSingleNode("dd:Revision", nsmgrdd).InnerText + "¬";
                _Version += node.SelectSingleNode("dd:Date", nsmgrdd).InnerText;
            }

            return _Version;
        }
    }
}
