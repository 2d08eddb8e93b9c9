/*
 * Reads the W850 counters by fetching the device statistics page, lowercasing it and cutting
 * values out between fixed Portuguese labels with IndexOf and Substring. The slice from the sides
 * heading to the next closing table tag, kept in html_pages, anchors the print, fax, copy and page
 * counters. If that slice or its first value cannot be read, the base reader's list is used
 * instead. Every later counter sits in its own try block, so a missing row is logged and skipped.
 * Scan rows are read from the whole page through GetCounterInHtmlWhere, and the final list is
 * stored in printerDevice.CountersList.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

using HtmlAgilityPack;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Net.Http;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Counter reader for the W850, which uses the Portuguese device statistics page without a
    /// language cookie.
    /// </summary>
    public class LexmarkW850 : LexmarkStatistics
    {
        #region "Objetos"

        /// <summary>
        /// Built once in the constructor from AddressName, and the only address LoadCountersList
        /// requests.
        /// </summary>
        private string _urlDeviceStatistics;

        #endregion

        #region "Propriedades"
        #endregion

        #region "Metodos/Funcoes"

        /// <summary>
        /// Only stores the device and builds the URL. The page is not fetched until
        /// LoadCountersList runs.
        /// </summary>
        public LexmarkW850(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            _urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        /// <summary>
        /// Supplies are handled entirely by the base reader.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        /// <summary>
        /// Only the URL is passed to HttpInspector, so this request supplies no cookie and no
        /// credential.
        /// </summary>
        public override void LoadCountersList()
        {
            HttpInspector http = new HttpInspector(this._urlDeviceStatistics);
            // The whole page is lowercased here, so every literal searched below must be
            // lowercase.
            string html = http.RequestHTML().ToLower();
            printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
        }

        /// <summary>
        /// Expects already lowercased HTML. Returns a new list, or on the fallback path the list
        /// the base reader left in printerDevice.CountersList.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese(String html)
        {
            List<Counter> ListCounter = new List<Counter>();
            Int32 posIni = 0;
            Int32 posFim = 0;

            String html_pages = String.Empty;

            #region "Parser lado duplex"

            try
            {
                // When the heading is absent, IndexOf returns -1. Passing -1 as the start index to
                // the next IndexOf throws ArgumentOutOfRangeException, which sends control to the
                // fallback catch.
                posIni = html.IndexOf("contagem lados de");
                posFim = html.IndexOf("</table>", posIni);
                html_pages = html.Substring(posIni, posFim - posIni);  // Grab the number of PAGES by print.

                // A missing label does not throw at IndexOf, because -1 plus the 34-character
                // literal still gives a valid start. The failure only shows up if the text at that
                // position fails Convert.ToInt32.
                posIni = html_pages.IndexOf("lados selecionados</p></td><td><p>") + "lados selecionados</p></td><td><p>".Length;
                posFim = html_pages.IndexOf("</p></td>", posIni);
                String paginasPorLado = html_pages.Substring(posIni, posFim - posIni).Replace(" ", "");

                var countersSheets = new Counter(CounterType.LexmarkSheetsByPage);
                countersSheets.Total = Convert.ToInt32(paginasPorLado);
                // Mono is set equal to Total, so this counter never carries a color part.
                countersSheets.Mono = countersSheets.Total;

                ListCounter.Add(countersSheets);
            }
            catch
            {
                // The base reader fills printerDevice.CountersList. Returning that list lets
                // LoadCountersList assign it back unchanged.
                base.LoadCountersList();
                return printerDevice.CountersList;
            }

            #endregion

            #region Parser do contador Impresso

            try
            {
                posIni = html_pages.ToLower().IndexOf("<b>imprimir</b></p></td><td><p>");
                // The extra 60 characters keep the value cell after the Total label inside the
                // slice. A shorter remainder throws, and the print counter is skipped.
                posFim = html_pages.ToLower().IndexOf("total</p></td><td><p>", posIni) + 60;


                String part = html_pages.Substring(posIni, posFim - posIni);

                // The match is the short prefix "monocrom", but the offset added is the full label
                // plus cell markup. This only lands on the value when the page label has the same
                // length as the literal.
                posIni = part.ToLower().IndexOf("monocrom") + "Monocromatica</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String PrintMono = (part.Substring(posIni, posFim - posIni)
                                        .Replace(" ", "")
                                            .Replace(">", ""));

                posIni = part.ToLower().IndexOf("total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String PrintTotal = part.Substring(posIni, posFim - posIni)
                                          .Replace(" ", "");

                Counter printCounter = new Counter();
                printCounter.Type = CounterType.Print;
                // Both values must parse. If either Convert throws, the whole print counter is
                // skipped, including the part that did parse.
                printCounter.Mono = Convert.ToInt32(PrintMono);
                printCounter.Total = Convert.ToInt32(PrintTotal);
                // A zero or negative total is treated as unread, so no print counter is added.
                if (printCounter.Total > 0)
                {
                    // Color is the rest after mono, for example Total 2000 and Mono 1500 give
                    // Color 500.
                    printCounter.Color = printCounter.Total - printCounter.Mono;
                }

                if(printCounter.Total > 0)
                    ListCounter.Add(printCounter);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Print Counter by Parser Web");
            }

            #endregion

            #region "Parser do Scanner Fax"

            try
            {
                // The fax slice ends at the copy heading, so the Total found inside it belongs to
                // the fax row.
                posIni = html_pages.IndexOf("<b>fax</b></p></td>");
                // The copy heading marks the end of the fax slice. If it is missing, IndexOf
                // returns -1, the length goes negative, Substring throws and the fax counter is
                // skipped.
                posFim = html_pages.IndexOf("pia</b></p>", posIni);
                String parse = html_pages.Substring(posIni, posFim - posIni);

                // Inside the fax slice the first "total" cell is the fax total, and the value runs
                // up to the next closing cell.
                posIni = parse.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                posFim = parse.IndexOf("</p></td>", posIni);
                String FaxTotal = parse.Substring(posIni, posFim - posIni)
                                          .Replace(" ", "");

                var faxCounter = new Counter(CounterType.FaxReceived);
                faxCounter.Total = Convert.ToInt32(FaxTotal);
                // Fax and copy are recorded as all mono.
                faxCounter.Mono = faxCounter.Total;

                ListCounter.Add(faxCounter);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Fax Counter by Parser Web");
            }

            #endregion

            #region "Parser Cópias"
            try
            {
                // The search starts at the beginning of html_pages, so the first row ending in
                // "pia" followed by a closing bold tag is taken as the copy row.
                posIni = html_pages.ToLower().IndexOf("pia</b></p></td>");
                // The 60-character margin keeps the value cell after the copy Total label inside
                // the slice, as in the print row.
                posFim = html_pages.ToLower().IndexOf("total</p></td>", posIni) + 60;


                String part = html_pages.Substring(posIni, posFim - posIni);

                posIni = part.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String CopyTotal = part.Substring(posIni, posFim - posIni)
                                          .Replace(" ", "");

                Counter copyCounter = new Counter();
                copyCounter.Type = CounterType.Copy;
                copyCounter.Total = Convert.ToInt32(CopyTotal);
                copyCounter.Mono = copyCounter.Total;

                ListCounter.Add(copyCounter);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Copy Counter by Parser Web");
            } 
            #endregion

            #region "Parser de paginas"

            // When their section is not found, these stay empty and are passed to ParseCounters as
            // they are.
            String monoContext = "";
            String colorContext = "";

            try
            {   
                try
                {
                        // The mono pages slice runs from its label to the next "total", which
                        // bounds the rows handed to ParseCounters.
                        posIni = html_pages.ToLower().IndexOf("ticos impressos</b></p></td><td><p>");
                        posFim = html_pages.ToLower().IndexOf("total", posIni);

                        monoContext = html_pages.Substring(posIni, posFim - posIni);
                }
                catch
                {
                    FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specific Counter Mono by Parser Web");

                }

                try
                {
                    // The color slice is cut the same way. It is read in its own try block, so it
                    // does not depend on the mono slice succeeding.
                    posIni = html_pages.ToLower().IndexOf("lados coloridos impressos</b></p></td><td><p>");
                        posFim = html_pages.ToLower().IndexOf("total", posIni);

                        colorContext = html_pages.Substring(posIni, posFim - posIni);
                }
                catch
                {
                    FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specific Counter Color by Parser Web");
                }
            }

            catch
            {
                return ListCounter;
            }

            // These counters are appended after the fixed ones, so the list holds sheets, print,
            // fax and copy first, then these, then the scan rows.
            ListCounter.AddRange(new LexmarkWebParser.CountersWebParser().ParseCounters(monoContext, colorContext));

            #endregion

            #region "Parser scanner"

            // Each scan usage row is looked up under this heading. Three different rows are all
            // recorded as ScanNetwork.
            var filter = "uso de digitaliza";

            // Scan rows are looked up in the full page rather than html_pages, so they do not
            // depend on the bounds of the sides table slice.
            GetCounterInHtmlWhere(html, filter, "pia", CounterType.ScanCopy, false, false, ListCounter);
            GetCounterInHtmlWhere(html, filter, "fax", CounterType.ScanEmail, false, false, ListCounter);
            GetCounterInHtmlWhere(html, filter, "rede", CounterType.ScanNetwork, false, false, ListCounter);
            GetCounterInHtmlWhere(html, filter, "usb direta", CounterType.ScanNetwork, false, false, ListCounter);
            GetCounterInHtmlWhere(html, filter, "local", CounterType.ScanNetwork, false, false, ListCounter);

            // This list becomes printerDevice.CountersList in LoadCountersList.
            return ListCounter;


            #endregion

        }

    }

    #endregion
}
