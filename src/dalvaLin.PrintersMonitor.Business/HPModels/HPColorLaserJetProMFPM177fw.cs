/*
 * Reads page and scan counters for one printer from a product usage XML document fetched once in
 * the constructor, and narrows supply part numbers from the base supply list. Each PrinterSubunit
 * element yields an impressions counter and, when its total is positive, a mono/colour split. Each
 * ScannerEngineSubunit element yields one scan counter. All counters come from the cached
 * document, so they reflect the device at construction time.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetProMFPM177fw : HPStatistics
    {
        private XmlDocument _xmlDoc;
        public HPColorLaserJetProMFPM177fw(PrinterDevice printerDevice) : base()
        {
            this.Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.Printer.Manufacturer}, {this.Printer.Model}, {this.Printer.IpAddressResolved}");
            HPXmlHelper xmlHelper = new HPXmlHelper(this.Printer);
            this._xmlDoc = xmlHelper.GetProductUsageDyn();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var s in Printer.SuppliesList)
            {
                try
                {
                    string nome = s.Description;
                    // A part number is kept only if the entire description is six characters: two
                    // non-space characters, three digits and one non-space character, e.g.
                    // "AB123C". Otherwise, or when the description is null, the part number is
                    // cleared.
                    Regex regex = new Regex("\\S\\S\\d\\d\\d\\S");
                    if (regex.IsMatch(nome) && nome.Length == 6)
                    {
                        s.PartNumber = nome;
                    }
                    else
                    {
                        s.PartNumber = string.Empty;
                    }

                }
                catch
                {
                    s.PartNumber = string.Empty;
                }

            }
        }
        public override void LoadCountersList()
        {
           
            // pudyn selects subunits from the document root, and dd resolves counter elements
            // within each subunit; both managers share the document's name table.
            XmlNamespaceManager xmlnsmanager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsmanager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xmlnsmanager2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsmanager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            var nodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlnsmanager);

            foreach (XmlNode printerSubunit in nodeList)
            {
                var counter = new Counter(CounterType.IMPRINTED_IMPRESSIONS);
                // Invariant-culture doubles are truncated to int, e.g. "1234.0" gives 1234. A
                // missing total or mono node throws out of the method.
                counter.Total = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:TotalImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture));
                Statistic.AddCounter(Printer, counter);


                var counter0 = new Counter(CounterType.SEPARATED_IMPRESSIONS);
                counter0.Total = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:TotalImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture));
                counter0.Mono = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:MonochromeImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture));
                // A missing colour node is swallowed, and Color keeps its default.
                try { counter0.Color = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:ColorImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture)); }catch { }
                
               // The split counter is skipped for a zero total; the plain counter above is always
               // added.
               if (counter0.Total > 0)
                {
                    Statistic.AddCounter(Printer, counter0);
                }
                
            }

            //Digital Send
            foreach (XmlNode printerSubunit in _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:ScannerEngineSubunit", xmlnsmanager))
            {
                // The scan count is the sum of ADF and flatbed images, e.g. 40 and 60 give 100.
                // These values use Convert.ToInt32 without a culture, so non-integer text such as
                // "12.0" throws out of the method.
                var counterScan = new Counter(CounterType.SCAN_IMPRESSIONS_BLACK_AND_WHITE);

                counterScan.Total = Convert.ToInt32(printerSubunit.SelectSingleNode("dd:AdfImages", xmlnsmanager2).InnerText);
                counterScan.Total += Convert.ToInt32(printerSubunit.SelectSingleNode("dd:FlatbedImages", xmlnsmanager2).InnerText);
                Statistic.AddCounter(Printer, counterScan);
            }
        }
    }
}
