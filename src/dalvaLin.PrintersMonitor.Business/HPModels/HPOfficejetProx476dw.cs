/*
 * Builds counter and supply statistics for another printer model from one product-usage XML
 * document fetched in the constructor, plus SNMP reads. LoadCountersList adds the SNMP impressions
 * total, page, A4-equivalent and duplex counts per PrinterSubunit, six media sizes and scanner
 * image counts, and skips each of these except duplex when its total is not positive.
 * LoadSuppliesList adds ink supplies from the same document. It then walks
 * _printerDevice.SuppliesList by position, pairing the nth entry with SNMP description index n to
 * fill in a part number.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Counterpart of the X451dw reader that needs only the product-usage document. It also reports
    /// scanner counts, and it filters out zero totals.
    /// </summary>
    public class HPOfficeJetProx476dw : HPStatistics
    {
      

        /// <summary>
        /// Product-usage document, fetched once in the constructor and shared by both Load methods.
        /// </summary>
        private XmlDocument _xmlDoc;

        #region LoadCountersList
        /// <summary>
        /// _printerDevice is assigned before the log line and before HPXmlHelper, since both read
        /// it. The document is fetched here, not on demand.
        /// </summary>
        public HPOfficeJetProx476dw(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
          
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");

            var xmlHelper = new HPXmlHelper(_printerDevice);
            _xmlDoc = xmlHelper.GetProductUsageDyn();
        }

        public override void LoadCountersList()
        {
            XmlNamespaceManager mgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager mgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            // The SNMP impressions total is added only when positive, so a zero or negative
            // reading produces no recto counter.
            Counter counter = new Counter(CounterType.ImpressionsRecto);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);

            if (counter.Total > 0)
            {
                Statistic.AddCounter(_printerDevice, counter);
            }

            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", mgr))
            {
                // The page total is read directly and color is derived. For example, 1000 total
                // and 640 mono give 360 color.
                counter = new Counter(CounterType.ImpressionPage);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                counter.Mono = Convert.ToInt32(node.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                counter.Color = counter.Total - counter.Mono;

                if (counter.Total > 0)
                {
                    Statistic.AddCounter(_printerDevice, counter);
                }

                counter = new Counter(CounterType.ImpressionDocument);
                // A4-equivalent values are parsed as invariant-culture doubles and truncated, so
                // "512.9" becomes 512. Color is derived as total minus mono.
                counter.Total = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:TotalImpressions", mgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Mono = (int)Convert.ToDouble(node.SelectSingleNode("dd:A4EquivalentImpressions/dd:MonochromeImpressions", mgr2).InnerText, CultureInfo.InvariantCulture);
                counter.Color = counter.Total - counter.Mono;

                if (counter.Total > 0)
                {
                    Statistic.AddCounter(_printerDevice, counter);
                }

                // The duplex count is added without the positive check that the other counters
                // use.
                counter = new Counter(CounterType.BothSidesImpressions);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:DuplexSheets", mgr2).InnerText);
                Statistic.AddCounter(_printerDevice, counter);

                // The absolute path is evaluated from the root, so each PrinterSubunit pass
                // returns the UsageByMedia elements of the whole document.
                foreach (XmlNode node1 in node.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit/pudyn:UsageByMedia", mgr))
                {
                    // Only the six lower-cased size names below produce counters. Any other media
                    // entry is ignored.
                    var page = node1.SelectSingleNode("dd:MediaSizeName", mgr2).InnerText.ToLower();

                    switch (page)
                    {
                        case "na_letter_8.5x11in":
                            counter = new Counter(CounterType.Letter);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            if (counter.Total > 0)
                            {
                                Statistic.AddCounter(_printerDevice, counter);
                            }
                            break;
                        case "na_legal_8.5x14in":
                            counter = new Counter(CounterType.Legal);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            if (counter.Total > 0)
                            {
                                Statistic.AddCounter(_printerDevice, counter);
                            }
                            break;
                        case "iso_a4_210x297mm":
                            counter = new Counter(CounterType.A4);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            if (counter.Total > 0)
                            {
                                Statistic.AddCounter(_printerDevice, counter);
                            }
                            break;
                        case "iso_a3_297x420mm":
                            counter = new Counter(CounterType.A3);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            if (counter.Total > 0)
                            {
                                Statistic.AddCounter(_printerDevice, counter);
                            }
                            break;
                        case "iso_a5_148x210mm":
                            counter = new Counter(CounterType.A5);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            if (counter.Total > 0)
                            {
                                Statistic.AddCounter(_printerDevice, counter);
                            }
                            break;
                        case "na_executive_7.25x10.5in":
                            counter = new Counter(CounterType.Executive);
                            counter.Total = Convert.ToInt32(node1.SelectSingleNode("dd:TotalImpressions", mgr2).InnerText);
                            counter.Mono = Convert.ToInt32(node1.SelectSingleNode("dd:MonochromeImpressions", mgr2).InnerText);
                            counter.Color = counter.Total - counter.Mono;
                            if (counter.Total > 0)
                            {
                                Statistic.AddCounter(_printerDevice, counter);
                            }
                            break;
                      

                    }
                }
            }


            // Each ScannerEngineSubunit contributes its ScanImages count as a scanner counter, but
            // only when that count is positive.
            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", mgr))
            {
                counter = new Counter(CounterType.ImpressionScanner);
                counter.Total = Convert.ToInt32(node.SelectSingleNode("dd:ScanImages", mgr2).InnerText);

                if (counter.Total > 0)
                {
                    Statistic.AddCounter(_printerDevice, counter);
                }
            }
        }
        /// <summary>
        /// Supplies come from two passes: ink entries parsed from XML, then part numbers taken from
        /// SNMP descriptions for whatever supplies the device list holds.
        /// </summary>
        public override void LoadSuppliesList()
        {
            XmlNamespaceManager mgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");
            XmlNamespaceManager mgr2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            mgr2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");

            double calc = 0;

            foreach (XmlNode node in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ConsumableSubunit/pudyn:Consumable", mgr))
            {
                var description = node.SelectSingleNode("dd:ConsumableTypeEnum", mgr2).InnerText;

                if (description.Contains("ink"))
                {
                    Supply supply = new Supply();
                    supply.Description = node.SelectSingleNode("dd:MarkerColor", mgr2).InnerText + " " + node.SelectSingleNode("dd:ConsumableTypeEnum", mgr2).InnerText;
                    // Unlike the X451dw reader, the full description is kept as the colorant, so
                    // "Cyan ink" becomes "cyan ink".
                    supply.ColorantValue = supply.Description.ToLower();

                    supply.MaxCapacity = Convert.ToInt32(node.SelectSingleNode("dd:SupplyFillLevel", mgr2).InnerText);
                    supply.StatusRemain = Convert.ToInt32(node.SelectSingleNode("dd:ConsumableRawPercentageLevelRemaining", mgr2).InnerText);

                    supply.Type = SupplyType.Tonner;
                    supply.Unit = 15;
                    supply.SerialNumber = node.SelectSingleNode("dd:SupplySerialNumber", mgr2).InnerText;

                    // Level is computed only for a positive percentage and a nonzero capacity. For
                    // example, capacity 150 at 40 percent gives 150 × 40 / 100 = 60.
                    if (supply.StatusRemain > 0 && supply.MaxCapacity != 0)
                    {
                        calc = ((supply.MaxCapacity * ((double)supply.StatusRemain) / 100));
                        if (calc.GetType().IsValueType)
                        {
                            supply.Level = (int)calc;
                        }
                        else
                        {
                            supply.Level = supply.StatusRemain;
                        }
                    }

                    // The real capacity is overwritten with -2 once Level has been derived from
                    // it.
                    supply.MaxCapacity = -2;

                    Statistic.AddSupply(_printerDevice, supply);
                }
            }

            // The index is incremented before use, so the first supply in the list reads
            // description index 1.
            int index = 0;
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                index++;

                string descricao = (string)SnmpHelper.GetResponse(OidDescriptionInitial + index, _printerDevice);

                try
                {
                    // The last word of the SNMP description becomes PartNumber when it has six
                    // characters in the pattern two non-space, three digits, one non-space. A
                    // description with no space makes Substring throw, and the catch then leaves
                    // PartNumber empty.
                    int lastIndex = descricao.LastIndexOf(" ");
                    int length = descricao.Length - lastIndex;
                    string temp = descricao.Substring(lastIndex, length).Trim();

                    Regex regex = new Regex(@"\S\S\d\d\d\S");

                    if (regex.IsMatch(temp) && temp.Length == 6)
                    {
                        supply.PartNumber = temp;
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }
                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }
            }
        }
        #endregion
    }
}
