/*
 * Reports on a printer that always claims copier, fax, color, duplex and scan support, without
 * asking the device. Firmware comes from a single SNMP value. The only document the constructor
 * fetches is product usage, which the counter pass reads. Supplies come from the base class, and
 * each one then gets MaxCapacity -2. Counters start from the base list, lose or clear some types,
 * and gain entries parsed from the usage XML.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Diagnostics;
using System.Xml;
using dalvaLin.Monitor.Business.Counters;

using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPPageWideManagedMFPP77750z : HPStatistics
    {
        /// <summary>
        /// Product usage document, fetched once in the constructor and read only by
        /// LoadCountersList.
        /// </summary>
        XmlDocument _xmlDoc;
        public HPPageWideManagedMFPP77750z(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            HPXmlHelper xmlHelper = new HPXmlHelper(this.printerDevice);
            this._xmlDoc = xmlHelper.GetProductUsageDyn();
        }


        public override string GetFirmwareVersion()
        {
            // Returns the text of one HP private OID as is. If the response is null, ToString
            // throws to the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString();
        }

        /// <summary>
        /// The capability overrides set their flags to true unconditionally for this model.
        /// </summary>
        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Replaces whatever capacity the base pass read with -2 on every supply.
                supply.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            //Zero empty printer counters 
            List<Counter> zeroedCounters = new List<Counter>(printerDevice.CountersList);
            // Walks the snapshot so that Remove on the live list does not break the enumeration.
            foreach (Counter count in zeroedCounters)
            {
                if (count.Type == CounterType.Printer)
                {
                    count.Mono = count.Color = 0;
                }

                // ScannerADF and the base PrinterTwoSide counters are removed. The XML pass adds a
                // new PrinterTwoSide counter from the duplex sheet count.
                if (count.Type == CounterType.ScannerADF)
                {
                    printerDevice.CountersList.Remove(count);
                }

                if (count.Type == CounterType.PrinterTwoSide)
                {
                    printerDevice.CountersList.Remove(count);
                }
            }

            // A missing element or a bad number ends the XML pass silently. Counters added before
            // the failure are kept.
            try
            {
                XmlNamespaceManager ns = new XmlNamespaceManager(_xmlDoc.NameTable);
                ns.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

                XmlNamespaceManager nsValue = new XmlNamespaceManager(_xmlDoc.NameTable);
                nsValue.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

                foreach (XmlNode xmlNode in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", ns))
                {
                    Counter count = new Counter(CounterType.PrinterImpressions);
                    count.Mono = Convert.ToInt32(xmlNode.SelectSingleNode("dd:MonochromeImpressions", nsValue).InnerText);
                    count.Color = Convert.ToInt32(xmlNode.SelectSingleNode("dd:ColorImpressions", nsValue).InnerText);
                    // Total is the sum of mono and color, for example 1200 + 800 gives 2000.
                    count.Total = count.Mono + count.Color;
                    Statistic.AddCounter(printerDevice, count);

                    count = new Counter(CounterType.PrinterOneSide);
                    // A4-equivalent values are parsed with the invariant culture and truncated by
                    // the cast, so "98.6" becomes 98.
                    count.Total = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", nsValue).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    count.Mono = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", nsValue).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    count.Color = (int)Convert.ToDouble(xmlNode.SelectSingleNode("dd:A4EquivalentImpressions/dd:ColorImpressions", nsValue).InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    Statistic.AddCounter(printerDevice, count);

                    count = new Counter(CounterType.PrinterTwoSide);
                    count.Total = Convert.ToInt32(xmlNode.SelectSingleNode("dd:DuplexSheets", nsValue).InnerText);
                    Statistic.AddCounter(printerDevice, count);
                }
            }
            catch
            {
            }

            // Visits only the counters captured in the snapshot before the XML pass, so counters
            // added by that pass are not zeroed here.
            foreach (Counter count in zeroedCounters)
            {
                if (count.Type == CounterType.PrinterTwoSide)
                {
                    count.Mono = count.Color = 0;
                }
            }
        }
    }
}
