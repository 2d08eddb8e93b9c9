/*
 * Reads counters for one printer from a product usage XML document fetched once in the
 * constructor, and narrows supply part numbers from the base supply list. LoadCountersList works
 * only from that cached document, so the counters reflect the device at construction time rather
 * than at the call.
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
    public class HPColorLaserJetProMFPM176n : HPStatistics
    {
        private XmlDocument _xmlDoc;
        public HPColorLaserJetProMFPM176n(PrinterDevice printerDevice) : base()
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
                    // A part number is accepted only when the whole description is six characters:
                    // two non-space characters, three digits and one more non-space, e.g.
                    // "AB123C". "Black AB123C" fails the length test, and its part number is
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
                    // A null description makes IsMatch throw, which also leaves an empty part
                    // number.
                    s.PartNumber = string.Empty;
                }

            }
        }
        public override void LoadCountersList()
        {
           
            // Two managers share the same name table: pudyn selects subunit elements from the
            // root, and dd resolves the counter elements inside each subunit.
            XmlNamespaceManager xmlnsmanager = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsmanager.AddNamespace("pudyn", "http://www.hp.com/schemas/imaging/con/ledm/productusagedyn/2007/12/11");

            XmlNamespaceManager xmlnsmanager2 = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlnsmanager2.AddNamespace("dd", "http://www.hp.com/schemas/imaging/con/dictionaries/1.0/");
            var nodeList = _xmlDoc.SelectNodes("/pudyn:ProductUsageDyn/pudyn:PrinterSubunit", xmlnsmanager);

            foreach (XmlNode printerSubunit in nodeList)
            {
                var counter = new Counter(CounterType.IMPRINTED_IMPRESSIONS);
                // Values are parsed as invariant-culture doubles and truncated, e.g. "1234.0"
                // becomes 1234. A missing TotalImpressions or MonochromeImpressions node throws
                // out of the method.
                counter.Total = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:TotalImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture));
                Statistic.AddCounter(Printer, counter);


                var counter0 = new Counter(CounterType.SEPARATED_IMPRESSIONS);
                counter0.Total = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:TotalImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture));
                counter0.Mono = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:MonochromeImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture));
                // Colour is optional: a missing node throws inside the empty catch, and Color
                // keeps its default.
                try { counter0.Color = (int)(Convert.ToDouble(printerSubunit.SelectSingleNode("dd:ColorImpressions", xmlnsmanager2).InnerText, CultureInfo.InvariantCulture)); }catch { }
                
               // The split counter is added only for a positive total, while the plain impressions
               // counter above is added even at zero.
               if (counter0.Total > 0)
                {
                    Statistic.AddCounter(Printer, counter0);
                }
                
            }
            
        }
    }
}
