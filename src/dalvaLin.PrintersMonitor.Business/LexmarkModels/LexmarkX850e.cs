/*
 * Reads usage counters for this printer model from its device-statistics page, cutting values out
 * of the lowercased HTML with fixed marker strings. LoadCountersList fetches the page and stores
 * the parser's list on printerDevice. The parser slices out the side-count table and falls back to
 * the base class reading if that slice or its first value fails. Next come the print, received-fax
 * and copy totals in separate try blocks. Two further slices then go to CountersWebParser, and the
 * scan counters are read from the whole page last.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkWebParser;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkX850e : LexmarkStatistics
    {

        #region Variables Global

        private readonly string _urlDeviceStatistics;

        #endregion

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public LexmarkX850e(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

            // Unlike the path in the X850 class, this one has no /printer segment.
            _urlDeviceStatistics = "http://" + printerDevice.AddressName + @"/cgi-bin/dynamic/config/reports/devicestatistics.html";
        }



        #region Methods

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        public override void LoadCountersList()
        {
            var httpInspector = new HttpInspector(_urlDeviceStatistics);
            // Lowercasing here is what lets the parser's lowercase markers match.
            var contentWebpage = httpInspector.RequestHTML().ToLower();

            printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(contentWebpage);
        }

        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {

            List<Counter> newCounterList = new List<Counter>();


            int indexIni = 0;
            int indexEnd = 0;

            string htmlCounterTotal = string.Empty;

            #region PrintNote
            try
            {
                indexIni = html.IndexOf("contagem lados de");
                indexEnd = html.IndexOf("</table>", indexIni);
                // If the heading or the </table> after it is missing, IndexOf yields -1 and the
                // following call throws, which selects the fallback below.
                htmlCounterTotal = html.Substring(indexIni, indexEnd - indexIni);

                indexIni = htmlCounterTotal.IndexOf("lados selecionados</p></td><td><p>") + "lados selecionados</p></td><td><p>".Length;
                indexEnd = htmlCounterTotal.IndexOf("</p></td>", indexIni);
                string printNote = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counterPrintNote = new Counter(CounterType.PrintNote);
                counterPrintNote.Total = System.Convert.ToInt32(printNote);

                newCounterList.Add(counterPrintNote);
            }
            catch
            {
                base.LoadCountersList();
                // Returns the list the base call just stored, so LoadCountersList reassigns it
                // unchanged.
                return printerDevice.CountersList;
            }
            #endregion

            #region Print
            try
            {
                // The print total is the first total cell between the bold print and fax headings,
                // and it is stored as both Total and Mono.
                indexIni = htmlCounterTotal.IndexOf("<b>imprimir</b></p></td>");
                indexEnd = htmlCounterTotal.IndexOf("fax</b></p>", indexIni);
                string html_Print = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni);

                indexIni = html_Print.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                indexEnd = html_Print.IndexOf("</p></td>", indexIni);
                string printTotal = html_Print.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counterPrint = new Counter(CounterType.Print);
                counterPrint.Total = System.Convert.ToInt32(printTotal);
                counterPrint.Mono = counterPrint.Total;

                newCounterList.Add(counterPrint);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Print Counter by Parser Web");
            }
            #endregion

            #region FaxReceived
            try
            {
                indexIni = htmlCounterTotal.IndexOf("<b>fax</b></p></td>");
                // Searched only after the fax heading, so the fax section must precede the copy
                // section or this counter is skipped.
                indexEnd = htmlCounterTotal.IndexOf("pia</b></p>", indexIni);
                string html_FaxReceived = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni);

                indexIni = html_FaxReceived.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                indexEnd = html_FaxReceived.IndexOf("</p></td>", indexIni);
                string faxReceivedTotal = html_FaxReceived.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counterFaxReceived = new Counter(CounterType.FaxReceived);
                counterFaxReceived.Total = System.Convert.ToInt32(faxReceivedTotal);
                counterFaxReceived.Mono = counterFaxReceived.Total;

                newCounterList.Add(counterFaxReceived);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture FaxReceived Counter by Parser Web");
            }
            #endregion

            #region Copy
            try
            {
                indexIni = htmlCounterTotal.IndexOf("pia</b></p></td>");
                // The slice ends 60 characters past the start of the total label. That leaves room
                // for the 21-character label, the value and its closing </p></td>, so a value over
                // 30 characters is cut off and skipped.
                indexEnd = htmlCounterTotal.IndexOf("total</p></td>", indexIni) + 60;
                string html_Copy = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni);

                indexIni = html_Copy.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                indexEnd = html_Copy.IndexOf("</p></td>", indexIni);
                string copyTotal = html_Copy.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counterCopy = new Counter(CounterType.Copy);
                counterCopy.Total = System.Convert.ToInt32(copyTotal);
                counterCopy.Mono = counterCopy.Total;

                newCounterList.Add(counterCopy);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Copy Counter by Parser Web");
            }
            #endregion

            string htmlA3 = "";
            string htmlA4 = "";

            #region Copy A3 A4

            try
            {
                // The first slice runs from its bold label up to the next total label, and it is
                // required. If it is missing, the catch below returns what has been parsed so far,
                // and the scan counters are never read.
                indexIni = htmlCounterTotal.IndexOf("ticos impressos</b></p></td><td><p>");
                indexEnd = htmlCounterTotal.ToLower().IndexOf("total</p></td>", indexIni);
                htmlA3 = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni);
                
                try
                {
                    // The second slice is optional: a missing label makes IndexOf throw on the -1
                    // start, and htmlA4 is left empty rather than aborting.
                    indexIni = htmlCounterTotal.IndexOf("lados coloridos impressos</b></p></td><td><p>");
                    indexEnd = htmlCounterTotal.ToLower().IndexOf("total</p></td>", indexIni);
                    htmlA4 = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni);
                }
                catch
                {
                    htmlA4 = "";
                }
            }
            catch
            {
                return newCounterList;
            }

            var lexmarkCountersWebParser = new CountersWebParser();
            // Both slices are passed as cut, starting at their label and ending just before the
            // following total label. Whatever counters CountersWebParser returns are appended.
            newCounterList.AddRange(lexmarkCountersWebParser.ParseCounters(htmlA3, htmlA4));
            #endregion

            // The scan counters search the whole page, not htmlCounterTotal, so they are not
            // limited to the table that ends the slice.
            string textBaseScan = "uso de digitaliza";

            #region Scan
            GetCounterInHtmlWhere(html, textBaseScan, "pia", CounterType.Scanner, false, false, newCounterList);
            GetCounterInHtmlWhere(html, textBaseScan, "fax", CounterType.ScannerFax, false, false, newCounterList);
            // Three labels all feed ScannerNetwork, so how repeated types combine depends on
            // GetCounterInHtmlWhere.
            GetCounterInHtmlWhere(html, textBaseScan, "rede", CounterType.ScannerNetwork, false, false, newCounterList);
            GetCounterInHtmlWhere(html, textBaseScan, "usb direta", CounterType.ScannerNetwork, false, false, newCounterList);
            GetCounterInHtmlWhere(html, textBaseScan, "local", CounterType.ScannerNetwork, false, false, newCounterList);
            #endregion
            
            // Reached only when the first slice succeeded; any later counter that failed is simply
            // absent.
            return newCounterList;
        }

        #endregion

    }
}
