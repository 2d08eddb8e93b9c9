/*
 * Reads usage counters for this printer model by downloading its device-statistics page and
 * cutting values out of the HTML with fixed marker strings. The constructor builds the page URL.
 * LoadCountersList fetches and lowercases the page, passes it to the parser and stores the
 * resulting list on printerDevice. The parser first slices out the side-count table; if that slice
 * or its first value fails, the base class reading is used instead. The print, received-fax, copy,
 * A3 and A4 values each have their own try block, so a missing one only logs a warning and is left
 * out.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkX850 : LexmarkStatistics
    {

        #region Variables Global

        private readonly string _urlDeviceStatistics;

        #endregion

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public LexmarkX850(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // Plain HTTP to the configured AddressName. The path includes a /printer segment that
            // the X850e class does not use.
            _urlDeviceStatistics = "http://" + printerDevice.AddressName + @"/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Methods

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        public override void LoadCountersList()
        {

            var httpInspector = new HttpInspector(_urlDeviceStatistics);
            // The page is lowercased once here, which is why every marker in the parser is written
            // in lowercase; a marker containing capitals would never match.
            var contentWebpage = httpInspector.RequestHTML().ToLower();

            printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(contentWebpage);
        }

        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            // Counters are appended in a fixed order: side count, print, received fax, copy, A3,
            // A4, then the scan entries.
            List<Counter> newCounterList = new List<Counter>();


            int indexIni = 0;
            int indexEnd = 0;

            // Only the first block sets this slice, and every later block searches inside it. The
            // early return on failure keeps the later blocks from running on an empty string.
            string htmlCounterTotal = string.Empty;

            #region PrintNote
            try
            {
                // The slice runs from the side-count heading to the first </table> after it. If
                // the heading is missing, IndexOf returns -1, and the next IndexOf throws on that
                // negative start, which sends control to the fallback catch.
                indexIni = html.IndexOf("contagem lados de");
                indexEnd = html.IndexOf("</table>", indexIni);
                htmlCounterTotal = html.Substring(indexIni, indexEnd - indexIni);

                // Adding the marker's length moves past the marker to the first character of the
                // value, which ends at the next </p></td>. For example, a cell reading "12 345"
                // loses its spaces and parses as 12345.
                indexIni = htmlCounterTotal.IndexOf("lados selecionados</p></td><td><p>") + "lados selecionados</p></td><td><p>".Length;
                indexEnd = htmlCounterTotal.IndexOf("</p></td>", indexIni);
                string printNote = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counterPrintNote = new Counter(CounterType.PrintNote);
                // Non-digit text or a value above Int32.MaxValue throws here and also triggers the
                // fallback. Only Total is set for this counter, not Mono.
                counterPrintNote.Total = System.Convert.ToInt32(printNote);

                newCounterList.Add(counterPrintNote);
            }
            catch
            {
                // This replaces printerDevice.CountersList with the generic reading and returns it,
                // discarding any partial results from this method.
                base.LoadCountersList();
                return printerDevice.CountersList;
            }
            #endregion

            #region Print
            try
            {
                // The print block runs from the bold print heading to the next bold fax heading.
                // The first total cell inside it becomes both Total and Mono.
                indexIni = htmlCounterTotal.ToLower().IndexOf("<b>imprimir</b></p></td>");
                indexEnd = htmlCounterTotal.ToLower().IndexOf("fax</b></p>", indexIni);
                string html_Print = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni);

                indexIni = html_Print.ToLower().IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                indexEnd = html_Print.ToLower().IndexOf("</p></td>", indexIni);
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
                // The end marker is searched only after the fax heading, so this block needs the
                // fax section to come before the copy section. Otherwise IndexOf gives -1, the
                // length goes negative, Substring throws and the counter is skipped.
                indexIni = htmlCounterTotal.IndexOf("<b>fax</b></p></td>");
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
                // No heading follows the copy block, so the slice ends 60 characters past the
                // start of the total label. After the 21-character label and the 9-character
                // </p></td>, that leaves room for a value of up to 30 characters.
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

            #region A3
            try
            {
                // A3 and A4 each take the cell right after their label, searched anywhere in the
                // slice.
                indexIni = htmlCounterTotal.IndexOf("a3-papel comum</p></td><td><p>") + "a3-papel comum</p></td><td><p>".Length;
                indexEnd = htmlCounterTotal.IndexOf("</p></td>", indexIni);
                string counterValue = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counter = new Counter(CounterType.A3);
                counter.Total = System.Convert.ToInt32(counterValue);
                counter.Mono = counter.Total;

                newCounterList.Add(counter);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture A3 Counter by Parser Web");
            }
            #endregion

            #region A4
            try
            {
                indexIni = htmlCounterTotal.IndexOf("a4-papel comum</p></td><td><p>") + "a4-papel comum</p></td><td><p>".Length;
                indexEnd = htmlCounterTotal.IndexOf("</p></td>", indexIni);
                string counterValue = htmlCounterTotal.Substring(indexIni, indexEnd - indexIni).Replace(" ", "");

                Counter counter = new Counter(CounterType.A4);
                counter.Total = System.Convert.ToInt32(counterValue);
                counter.Mono = counter.Total;

                newCounterList.Add(counter);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture A4 Counter by Parser Web");
            }
            #endregion

            // The scan counters search the whole page rather than htmlCounterTotal, so they are
            // not limited to the table that ends the slice.
            string textBaseScan = "uso de digitaliza";

            #region Scan
            GetCounterInHtmlWhere(html, textBaseScan, "pia", CounterType.Scanner, false, false, newCounterList);
            GetCounterInHtmlWhere(html, textBaseScan, "fax", CounterType.ScannerFax, false, false, newCounterList);
            // Three labels feed the same ScannerNetwork type; whether they add up or appear
            // separately depends on GetCounterInHtmlWhere.
            GetCounterInHtmlWhere(html, textBaseScan, "rede", CounterType.ScannerNetwork, false, false, newCounterList);
            GetCounterInHtmlWhere(html, textBaseScan, "usb direta", CounterType.ScannerNetwork, false, false, newCounterList);
            GetCounterInHtmlWhere(html, textBaseScan, "local", CounterType.ScannerNetwork, false, false, newCounterList); 
            #endregion

            // Returned even when some of the later counters were skipped; only a failed first
            // block triggers the base reading.
            return newCounterList;
        }

        #endregion

    }
}
