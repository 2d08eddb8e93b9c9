/*
 * Reads usage counters and supply states for one printer model from its built-in web pages and
 * from a separate status helper. LoadCountersList fetches the statistics page whose URL the
 * constructor builds. It picks an English, Spanish or Portuguese parser from marker words in the
 * HTML and stores the returned list on Device. Each parser cuts the page into substrings by
 * searching for fixed label text and table-cell markup, converts the cell text to integers, and
 * adds a Counter only when its Total is above zero. Most blocks sit in their own try with an empty
 * catch, so a missing or non-numeric cell drops only that counter. LoadSuppliesList lets the base
 * class build the supply list first, then copies statuses onto it by position.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkWebParser;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Reader for one device model, built on LexmarkStatistics. It keeps the Device given to its
    /// constructor and overrides the counter and supply loading steps with page scraping and a
    /// status lookup of its own.
    /// </summary>
    public class LexmarkE250DN : LexmarkStatistics
    {
        /// <summary>
        /// Full address of the statistics page. It is set once in the constructor and requested
        /// again on every LoadCountersList call, so a change to the device's AddressName afterwards
        /// is not picked up.
        /// </summary>
        private string _urlDeviceStatistics;

        /// <summary>
        /// Binds the reader to one device and prepares the stats URL; nothing is fetched here, and
        /// the first network access happens in LoadCountersList or LoadSuppliesList.
        /// </summary>
        public LexmarkE250DN(PrinterDevice printerDevice)
        {
            this.Device = printerDevice;
            // The host part comes from AddressName exactly as stored, whether that holds a host
            // name or an address. The fixed CGI path and query select the printer stats view.
            _urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/information.html?path=/printer/stats";
            // The log entry shows IpAddressResolved, which is a different property from the
            // AddressName placed in the URL above.
            AgentSDK.Log.Debug($"Reading => {this.Device.Manufacturer}, {this.Device.Model}, {this.Device.IpAddressResolved}");

        }

        /// <summary>
        /// Fetches the stats page once and routes it to exactly one language parser. The parser's
        /// list replaces Device.CountersList wholesale; nothing from a previous load is merged in.
        /// </summary>
        public override void LoadCountersList()
        {
            string html = string.Empty;
            AgentSDK.Log.Debug($"{Device.Model} ({Device.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}");
            Events.HtmlHelpers.HttpInspector _webInspector;
            // The request carries a lexlang cookie with the value shown. The page language is
            // still detected from the returned text below rather than assumed from this cookie.
            var cookieList = new Cookie("lexlang", "16");
            _webInspector = new Events.HtmlHelpers.HttpInspector(this._urlDeviceStatistics, new Cookie[1] { cookieList });
            // A failed request is rethrown unchanged, so HTTP or network errors reach the caller,
            // and Device.CountersList keeps whatever value it had before this call.
            try
            {
                html = _webInspector.RequestHTML();
            }
            catch { throw; }

            // GetLanguageHtmlParser tests Spanish, then Portuguese, then English marker words.
            // Only those three and Unknown have cases here, and any other enum value would leave
            // the counter list untouched.
            switch (GetLanguageHtmlParser(html))
            {
                case Language.Unknown:
                    // An unrecognised page stops the load with an exception instead of storing an
                    // empty list, so callers can tell "no language match" apart from "no counters
                    // above zero".
                    throw new LanguagueException("It will not be possible to perform the parser to search the list of counters because the HMTL page of the device is in non-approved language.");
                case Language.EN_EN:
                    // The English parser's first table lookup is not guarded by a try, so a page
                    // that passed language detection but lacks that table makes this call throw.
                    Device.CountersList = GetCountersListHtmlParserInEnglish(html);

                    break;
                case Language.ES_ES:
                    Device.CountersList = GetCountersListHtmlParserInEspanol(html);
                    break;
                case Language.PT_BR:
                    // The Portuguese parser may itself run base.LoadCountersList and return
                    // Device.CountersList. In that case this assignment writes back the list the
                    // base loader left.
                    Device.CountersList = GetCountersListHtmlParserInPortuguese(html);
                    break;
            }
        }

        /// <summary>
        /// Portuguese parser. It isolates the media side count table and reads the picked-sides
        /// total. It then reads mono and total pairs for print, fax and copy, hands the mono and
        /// colour sides fragments to CountersWebParser, derives duplex ADF pages, and finally reads
        /// the scan usage rows through GetCounterInHtmlWhere. Unlike the other two parsers, a
        /// failure in the first block abandons HTML parsing and falls back to the base loader.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            var result = new List<Counter>();

            int posicaoInicial = 0;
            int posicaoFinal = 0;
            var tableHtml = string.Empty;
            // Initial placeholder only. Every block below replaces it with a fresh Counter of the
            // right type before filling it, so no values carry over between blocks.
            var newCounter = new Counter();

            #region "Printed sheets"

            try
            {
                // Searching a lowercased copy makes the label match regardless of case. ToLower
                // maps character by character, so indices from the copy line up with the original
                // text, which is why Substring is applied to html itself.
                posicaoInicial = html.ToLower().IndexOf("contagem lados de m");
                posicaoFinal = html.ToLower().IndexOf("</table>", posicaoInicial);
                // tableHtml runs from the label up to, but not including, the next closing
                // </table>. The print, fax, copy and sides lookups below search only inside this
                // slice.
                tableHtml = html.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                // The start index is moved past the whole label-and-markup string so the slice
                // begins at the number. Spaces are stripped next, so a grouped value such as "12
                // 345" converts as 12345.
                posicaoInicial = tableHtml.IndexOf("Lados selecionados</p></td><td><p>") + ("Lados selecionados</p></td><td><p>".Length);
                posicaoFinal = tableHtml.IndexOf("</p></td>", posicaoInicial);
                var value = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T20_SheetsPrinted);
                // Convert.ToInt32 throws on empty or non-numeric text, and that sends control to
                // the catch below rather than storing a zero.
                newCounter.Total = Convert.ToInt32(value);
                // Zero means "nothing to report" throughout this file: the counter is built but
                // only added when its Total is positive.
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch
            {
                // If the sheets row cannot be read, the whole Portuguese page is given up. The
                // base class loader runs, and its Device.CountersList becomes this parser's
                // result, so none of the later sections are attempted.
                base.LoadCountersList();
                return Device.CountersList;
            }

            try
            {
                // Each section slice starts at its bold heading and ends 60 characters past the
                // start of the first following "Total" label. That label is 21 characters long, so
                // the slice reaches 39 characters into the Total value cell, and the Mono and
                // Total values are then read from within this short slice.
                posicaoInicial = tableHtml.IndexOf("<b>Imprimir</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                string subKeyImprimir = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                // The search uses a short prefix of the row label, but the offset added is the
                // length of the full literal. The value is therefore located correctly only while
                // that literal is as long as the label text on the page.
                posicaoInicial = subKeyImprimir.IndexOf("Monocrom") + ("Monocrom?tica</p></td><td><p>".Length);
                posicaoFinal = subKeyImprimir.IndexOf("</p></td>", posicaoInicial);
                // Both spaces and any leftover ">" from the markup are removed before conversion,
                // so a value cell that begins with a stray bracket still parses.
                string monoPages = subKeyImprimir.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyImprimir.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyImprimir.IndexOf("</p></td>", posicaoInicial);
                // Total is searched from the start of the slice. Because the slice ends shortly
                // after the first Total label, this finds that section's own total.
                var totalPages = subKeyImprimir.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T1_Printed);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                // Colour is not read from the page but derived as the remainder. For example,
                // Total 1 000 and Mono 850 give Color 150.
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            try
            {
                // The fax section follows the same slice-then-read pattern as print. Its Mono and
                // Total are found only within the fax slice, so they cannot pick up the print
                // section's values.
                posicaoInicial = tableHtml.IndexOf("<b>Fax</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                string subKeyFax = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                // Same prefix-plus-literal-length offset as the print block. The literal used here
                // is a different string, and its length decides where the value is cut.
                posicaoInicial = subKeyFax.IndexOf("Monocrom") + ("Monocromatica</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                string monoPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyFax.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T3_SentFax);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                // Color is again the remainder: a fax total of 40 with 40 mono gives Color 0.
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);

            }
            catch { }

            try
            {
                // The copy heading is matched by the tail of its word plus the cell markup. The
                // slice variable below holds the copy section, and the result is stored as
                // T2_Copy.
                posicaoInicial = tableHtml.IndexOf("pia</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                string subKeyFax = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                posicaoInicial = subKeyFax.IndexOf("Monocrom") + ("Monocromatica</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                string monoPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyFax.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T2_Copy);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                // As in the other sections, a Total of 300 with Mono 300 yields Color 0, and a
                // Total of 0 keeps the counter out of the list.
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            // Both fragments start empty. If a sides section is not found, the inner catch below
            // leaves its fragment empty, and it is passed on to CountersWebParser that way.
            var monoSides = string.Empty;
            var colorSides = string.Empty;
            #endregion

            #region "Sides printed"

            try
            {
                try
                {
                    // Each fragment runs from its section heading to the next "total" in the
                    // lowercased text. It keeps the per-paper-type rows of that section and
                    // excludes the word "total" and everything after it.
                    posicaoInicial = tableHtml.ToLower().IndexOf("ticos impressos</b></p></td><td><p>");
                    posicaoFinal = tableHtml.ToLower().IndexOf("total", posicaoInicial);
                    monoSides = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);
                }
                catch { }

                try
                {
                    // The colour fragment is searched independently of the mono one. A device page
                    // without a colour section still yields the mono fragment.
                    posicaoInicial = tableHtml.ToLower().IndexOf("lados coloridos impressos</b></p></td><td><p>");
                    posicaoFinal = tableHtml.ToLower().IndexOf("total", posicaoInicial);
                    colorSides = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);
                }
                catch { }
            }
            catch { return result; }

            #region "Loading counters"

            // The Portuguese paper-size breakdown is delegated. CountersWebParser receives the raw
            // mono and colour fragments, and every counter it returns is appended; no zero filter
            // is applied at this point.
            var counterWebParser = new CountersWebParser();
            result.AddRange(counterWebParser.ParseCounters(monoSides, colorSides));

            #endregion


            #endregion

            #region "Sheets used in ADF Scan"

            try
            {
                // Three chained searches walk forward: to the sheet count section, to the row
                // inside it, then to the next cell boundary. The +16 is the length of
                // "</p></td><td><p>", so the index lands on the value itself.
                posicaoInicial = html.ToLower().IndexOf("contagem folhas de m");
                posicaoInicial = html.ToLower().IndexOf("ginas usadas", posicaoInicial);
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                // This value is read from the whole page, not from tableHtml, because the sheet
                // count table lies outside the side count table sliced earlier.
                var pagesScanned = Convert.ToInt32(html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", ""));

                // This lookup starts from the top of the page, not from the sheet section, so it
                // takes the first occurrence of the label anywhere in html. That is the same label
                // the printed-sheets block read.
                posicaoInicial = html.ToLower().IndexOf("lados selecionados");
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var sideScanned = Convert.ToInt32(html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", ""));

                var sidesADFScan = 0;
                // Sides beyond sheets are counted as duplex pages. For example, 1 200 sides
                // against 1 000 sheets gives (1 200 − 1 000) × 2 = 400; when sides do not exceed
                // sheets, nothing is added.
                if (sideScanned > pagesScanned)
                {
                    newCounter = new Counter(CounterType.T12_DigitalizationDuplex_Pages);
                    sidesADFScan = (sideScanned - pagesScanned) * 2;
                    newCounter.Total = sidesADFScan;

                    if (newCounter.Total > 0) result.Add(newCounter);
                }
            }
            catch { }
            #endregion

            #region "Scans Used"
            // One section keyword is shared by the five row lookups below. The last three labels
            // all feed T35_ScanToNetwork, so those rows are reported under the same counter type.
            var keySearch = "uso de digitaliza";
            // Each call passes the page, the section keyword, a row label, the counter type, two
            // false flags and the result list, which the helper receives to add to.
            GetCounterInHtmlWhere(html, keySearch, "pia", CounterType.T33_Copy, false, false, result);
            GetCounterInHtmlWhere(html, keySearch, "fax", CounterType.T34_SentFax, false, false, result);
            GetCounterInHtmlWhere(html, keySearch, "rede", CounterType.T35_ScanToNetwork, false, false, result);
            GetCounterInHtmlWhere(html, keySearch, "usb direta", CounterType.T35_ScanToNetwork, false, false, result);
            GetCounterInHtmlWhere(html, keySearch, "local", CounterType.T35_ScanToNetwork, false, false, result);

            #endregion
            // Counters appear in the order their sections were parsed; sections that failed or
            // read zero are simply absent.
            return result;
        }

        /// <summary>
        /// English parser. It reads the paper-size counters itself from the mono and colour sides
        /// fragments, where the Portuguese parser delegates them, and reads a single network scan
        /// count instead of several scan rows. It has no fallback to the base loader: failures
        /// inside blocks are swallowed, but the initial table lookup is outside any try.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInEnglish(string html)
        {
            var result = new List<Counter>();

            // The anchor is searched case-sensitively in the original text, while </table> is
            // searched in the lowercased copy; both give positions in the same string. If the
            // anchor is missing, the IndexOf with a start of −1 or the Substring throws here and
            // the exception leaves LoadCountersList.
            int posicaoInicial = html.IndexOf("<b>Media Side Count</b></p></td><td><p>");
            int posicaoFinal = html.ToLower().IndexOf("</table>", posicaoInicial);
            string tableHtml = html.Substring(posicaoInicial, posicaoFinal - posicaoInicial);


            #region "Printed sheets"

            Counter newCounter = new Counter();
            try
            {
                // Reads the first Picked Sides cell in the table as T20_SheetsPrinted. A failure
                // here only skips this counter and parsing continues.
                posicaoInicial = tableHtml.IndexOf("Picked Sides</p></td><td><p>") + ("Picked Sides</p></td><td><p>".Length);
                posicaoFinal = tableHtml.IndexOf("</p></td>", posicaoInicial);
                var value = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                newCounter = new Counter(CounterType.T20_SheetsPrinted);
                newCounter.Total = Convert.ToInt32(value);

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            try
            {
                // Print section slice: from the bold Print heading to 39 characters past the
                // 21-character "Total" label cell, so both Mono and Total are read inside it.
                posicaoInicial = tableHtml.IndexOf("<b>Print</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                var subKeyImprimir = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                // Mono is found by its full label here, so the offset added matches the text
                // actually searched for.
                posicaoInicial = subKeyImprimir.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
                posicaoFinal = subKeyImprimir.IndexOf("</p></td>", posicaoInicial);
                var monoPages = subKeyImprimir.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyImprimir.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyImprimir.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyImprimir.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T1_Printed);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                // Color is derived, not read: on a mono-only device a Total of 500 and Mono of 500
                // give Color 0.
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            try
            {
                // Same pattern for the fax section. Its Mono and Total come only from the fax
                // slice, so the print values found earlier cannot be reused by mistake.
                posicaoInicial = tableHtml.IndexOf("<b>Fax</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                var subKeyFax = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                posicaoInicial = subKeyFax.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                var monoPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyFax.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T3_SentFax);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);

            }
            catch { }

            try
            {
                // Copy section, identical in shape to print and fax, stored as T2_Copy.
                posicaoInicial = tableHtml.IndexOf("<b>Copy</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                var subKeyCopy = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                posicaoInicial = subKeyCopy.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
                posicaoFinal = subKeyCopy.IndexOf("</p></td>", posicaoInicial);
                var monoPages = subKeyCopy.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyCopy.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyCopy.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyCopy.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T2_Copy);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);

            }
            catch { }

            // These fragments feed the paper-size blocks below. colorSides staying empty is the
            // signal that switches each block to a mono-only total.
            var monoSides = string.Empty;
            var colorSides = string.Empty;
            #endregion

            #region "Sides printed"

            try
            {
                try
                {
                    // Case-sensitive search, unlike the lowercased search in the Portuguese
                    // parser. The slice ends at the first "Total" after the heading.
                    posicaoInicial = tableHtml.IndexOf("Mono Sides Printed</b></p></td><td><p>");
                    posicaoFinal = tableHtml.IndexOf("Total", posicaoInicial);
                    monoSides = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);
                }
                catch { }

                try
                {
                    // The colour heading is looked up on its own. If it is absent, the catch keeps
                    // colorSides empty and the size blocks skip their colour branch.
                    posicaoInicial = tableHtml.IndexOf("Color Sides Printed</b></p></td><td><p>");
                    posicaoFinal = tableHtml.IndexOf("Total", posicaoInicial);
                    colorSides = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);
                }
                catch { }

            }
            catch { return result; }

            #region "A3"
            // Plain paper is required: if its row cannot be read, the whole A3 counter is skipped.
            // The Custom Type 6 and Custom Type 2 rows are optional additions, each in its own
            // try, so a missing row adds nothing.
            try
            {
                posicaoInicial = monoSides.IndexOf("A3-Plain Paper</p></td><td><p>") + ("A3-Plain Paper</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                // The counter is created only after the plain-paper value is found, so a skipped
                // size leaves no half-filled counter in the list.
                newCounter = new Counter(CounterType.T5_PrintedA3);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("A3-Custom Type 6</p></td><td><p>") + ("A3-Custom Type 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    posicaoInicial = monoSides.IndexOf("A3-Custom Type 2</p></td><td><p>") + ("A3-Custom Type 2</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                // Colour is read only when the colour fragment was found. Its plain-paper row is
                // not in a nested try, so if that row fails, the outer catch drops the entire A3
                // counter, mono values included.
                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("A3-Plain Paper</p></td><td><p>") + ("A3-Plain Paper</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A3-Custom Type 6</p></td><td><p>") + ("A3-Custom Type 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A3-Custom Type 2</p></td><td><p>") + ("A3-Custom Type 2</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }


                    // Total here is the sum of the parts. For example, mono 300 + 40 + 0 and
                    // colour 120 + 0 + 0 give Total 460.
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    // Without a colour fragment the counter is mono-only, and Color is left as the
                    // constructor set it.
                    newCounter.Total = newCounter.Mono;
                }

                // An A3 counter whose summed Total is 0 is not added, even though all of its rows
                // were read successfully.
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "A4"

            // Same scheme as A3, with one more optional row, Card Stock, on both the mono and the
            // colour side.
            try
            {
                posicaoInicial = monoSides.IndexOf("A4-Plain Paper</p></td><td><p>") + ("A4-Plain Paper</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T6_PrintedA4);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("A4-Custom Type 6</p></td><td><p>") + ("A4-Custom Type 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    posicaoInicial = monoSides.IndexOf("A4-Custom Type 2</p></td><td><p>") + ("A4-Custom Type 2</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }
                // Card Stock is optional like the custom types. A value of 5 here turns a mono
                // plain-plus-custom sum of 520 into 525.
                try
                {
                    posicaoInicial = monoSides.IndexOf("A4-Card Stock</p></td><td><p>") + ("A4-Card Stock</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                // When the colour fragment exists, a failure on its A4 plain-paper row discards
                // the whole A4 counter through the outer catch.
                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("A4-Plain Paper</p></td><td><p>") + ("A4-Plain Paper</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A4-Custom Type 6</p></td><td><p>") + ("A4-Custom Type 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A4-Custom Type 2</p></td><td><p>") + ("A4-Custom Type 2</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A4-Card Stock</p></td><td><p>") + ("A4-Card Stock</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }


                    // Example: mono 525 plus colour 100 + 0 + 0 + 0 gives an A4 Total of 625.
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "A5"
            // A5 adds only Custom Type 6 on the mono side, while the colour side adds both Custom
            // Type 6 and Custom Type 2, so the two sides are not summed over the same set of rows.
            try
            {
                posicaoInicial = monoSides.IndexOf("A5-Plain Paper</p></td><td><p>") + ("A5-Plain Paper</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                // Stored as T7_PrintedA5 once the mono plain-paper value has parsed.
                newCounter = new Counter(CounterType.T7_PrintedA5);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("A5-Custom Type 6</p></td><td><p>") + ("A5-Custom Type 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("A5-Plain Paper</p></td><td><p>") + ("A5-Plain Paper</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A5-Custom Type 6</p></td><td><p>") + ("A5-Custom Type 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A5-Custom Type 2</p></td><td><p>") + ("A5-Custom Type 2</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "Legal"
            // Legal adds only Custom Type 6 beyond plain paper, on each side.
            try
            {
                posicaoInicial = monoSides.IndexOf("Legal-Plain Paper</p></td><td><p>") + ("Legal-Plain Paper</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T8_Legal);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("Legal-Custom Type 6</p></td><td><p>") + ("Legal-Custom Type 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("Legal-Plain Paper</p></td><td><p>") + ("Legal-Plain Paper</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("Legal-Custom Type 6</p></td><td><p>") + ("Legal-Custom Type 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "Executive"
            // Executive follows the Legal pattern, with plain paper plus Custom Type 6 per side,
            // stored as T9_Executive.
            try
            {
                posicaoInicial = monoSides.IndexOf("Executive-Plain Paper</p></td><td><p>") + ("Executive-Plain Paper</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T9_Executive);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("Executive-Custom Type 6</p></td><td><p>") + ("Executive-Custom Type 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("Executive-Plain Paper</p></td><td><p>") + ("Executive-Plain Paper</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("Executive-Custom Type 6</p></td><td><p>") + ("Executive-Custom Type 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            #endregion

            #region "Letter"
            // Letter follows the same pattern and is stored as T11_PrintedLetter. A missing Letter
            // plain-paper row on the mono side means no Letter counter at all.
            try
            {
                posicaoInicial = monoSides.IndexOf("Letter-Plain Paper</p></td><td><p>") + ("Letter-Plain Paper</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T11_PrintedLetter);
                newCounter.Mono = Convert.ToInt32(value);
                try
                {
                    posicaoInicial = monoSides.IndexOf("Letter-Custom Type 6</p></td><td><p>") + ("Letter-Custom Type 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }


                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("Letter-Plain Paper</p></td><td><p>") + ("Letter-Plain Paper</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("Letter-Custom Type 6</p></td><td><p>") + ("Letter-Custom Type 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion
            #endregion

            #region "Sheets used in ADF Scan"
            // Holds the computed duplex value; it is set only when sides exceed sheets.
            var Total = 0;
            try
            {
                // Same duplex derivation as the Portuguese parser, keyed on English labels. The
                // +16 skips the 16-character cell boundary to reach the value.
                posicaoInicial = html.ToLower().IndexOf("media sheet count");
                posicaoInicial = html.ToLower().IndexOf("picked sheets", posicaoInicial);
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var pagesScanned = Convert.ToInt32(html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", ""));

                // The sides count is taken from the first "picked sides" anywhere on the page,
                // searched from the start rather than from the sheet section.
                posicaoInicial = html.ToLower().IndexOf("picked sides");
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var sideScanned = Convert.ToInt32(html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", ""));

                // For example, 800 sheets and 950 sides give (950 − 800) × 2 = 300 duplex pages;
                // equal counts give no counter.
                if (sideScanned > pagesScanned)
                {
                    newCounter = new Counter(CounterType.T12_DigitalizationDuplex_Pages);
                    Total = (sideScanned - pagesScanned) * 2;
                    newCounter.Total = Total;

                    if (newCounter.Total > 0) result.Add(newCounter);
                }
            }
            catch { }
            #endregion

            #region "Scans Used"
            try
            {
                // Scan usage section: the first "network" after the heading is taken, and its next
                // cell is read as T4_Scanned. Because the match is a plain substring, the first
                // row whose text contains that word decides the value.
                posicaoInicial = html.ToLower().IndexOf("scan usage");
                posicaoInicial = html.ToLower().IndexOf("network", posicaoInicial);
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var networkScans = html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T4_Scanned);
                newCounter.Total = Convert.ToInt32(networkScans);

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }


            #endregion
            // Returns the counters in parse order: sheets, print, fax, copy, paper sizes, duplex,
            // then scans.
            return result;


        }

        /// <summary>
        /// Spanish parser, the English one with Spanish labels. Its A5 mono side adds both custom
        /// types, and the scan count comes from the "red" row of the scan usage section.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInEspanol(string html)
        {
            var result = new List<Counter>();

            // The anchor must match the page text exactly, case included. As in the English
            // parser, a missing anchor or closing tag throws outside any try and the exception
            // reaches the caller.
            int posicaoInicial = html.IndexOf("<b>Cmputo de caras del papel</b></p></td><td><p>");
            int posicaoFinal = html.ToLower().IndexOf("</table>", posicaoInicial);
            string tableHtml = html.Substring(posicaoInicial, posicaoFinal - posicaoInicial);


            #region "Printed sheets"

            Counter newCounter = new Counter();
            try
            {
                // Reads the first "Caras cargadas" cell in the table as T20_SheetsPrinted; only a
                // positive value is added.
                posicaoInicial = tableHtml.IndexOf("Caras cargadas</p></td><td><p>") + ("Caras cargadas</p></td><td><p>".Length);
                posicaoFinal = tableHtml.IndexOf("</p></td>", posicaoInicial);
                var value = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                newCounter = new Counter(CounterType.T20_SheetsPrinted);
                newCounter.Total = Convert.ToInt32(value);

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            try
            {
                // Print section under the "Impresas" heading, sliced to 39 characters past the
                // 21-character Total label so that its value is included.
                posicaoInicial = tableHtml.IndexOf("<b>Impresas</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                var subKeyImprimir = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                posicaoInicial = subKeyImprimir.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
                posicaoFinal = subKeyImprimir.IndexOf("</p></td>", posicaoInicial);
                var monoPages = subKeyImprimir.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyImprimir.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyImprimir.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyImprimir.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T1_Printed);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                // Color is the remainder of Total minus Mono; for example, 2 000 and 1 600 give
                // 400.
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            try
            {
                // The fax block mirrors the English one. Its Mono label is the same string "Mono"
                // in this language.
                posicaoInicial = tableHtml.IndexOf("<b>Fax</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                var subKeyFax = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                posicaoInicial = subKeyFax.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                var monoPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyFax.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyFax.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyFax.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");


                newCounter = new Counter(CounterType.T3_SentFax);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);

            }
            catch { }

            try
            {
                // Copy section under the "Copia" heading, stored as T2_Copy.
                posicaoInicial = tableHtml.IndexOf("<b>Copia</b></p></td><td><p>");
                posicaoFinal = tableHtml.IndexOf("Total</p></td><td><p>", posicaoInicial) + 60;
                var subKeyCopy = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);

                posicaoInicial = subKeyCopy.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
                posicaoFinal = subKeyCopy.IndexOf("</p></td>", posicaoInicial);
                var monoPages = subKeyCopy.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "").Replace(">", "");

                posicaoInicial = subKeyCopy.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
                posicaoFinal = subKeyCopy.IndexOf("</p></td>", posicaoInicial);
                var totalPages = subKeyCopy.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T2_Copy);
                newCounter.Total = Convert.ToInt32(totalPages);
                newCounter.Mono = Convert.ToInt32(monoPages);
                newCounter.Color = newCounter.Total - newCounter.Mono;
                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            var monoSides = string.Empty;
            var colorSides = string.Empty;
            #endregion

            #region "Sides printed"

            try
            {
                try
                {
                    // The mono sides fragment runs from its heading to the next "Total". Found
                    // case-sensitively, it holds the per-paper-type rows used below.
                    posicaoInicial = tableHtml.IndexOf("Caras impresas en negro</b></p></td><td><p>");
                    posicaoFinal = tableHtml.IndexOf("Total", posicaoInicial);
                    monoSides = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);
                }
                catch { }

                try
                {
                    // An empty colorSides after this step makes every size block below fall back
                    // to a mono-only Total.
                    posicaoInicial = tableHtml.IndexOf("Caras impresas en color</b></p></td><td><p>");
                    posicaoFinal = tableHtml.IndexOf("Total", posicaoInicial);
                    colorSides = tableHtml.Substring(posicaoInicial, posicaoFinal - posicaoInicial);
                }
                catch { }

            }
            catch { return result; }

            #region "A3"
            try
            {
                // A3 plain paper is required; the two custom types are optional additions in
                // nested tries.
                posicaoInicial = monoSides.IndexOf("A3-Papel normal</p></td><td><p>") + ("A3-Papel normal</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T5_PrintedA3);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + ("A3-Tipo personalizado 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    posicaoInicial = monoSides.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + ("A3-Tipo personalizado 2</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                // The colour branch mirrors the mono one. A failure on its plain-paper row
                // discards the whole A3 counter, not just its colour part.
                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("A3-Papel normal</p></td><td><p>") + ("A3-Papel normal</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + ("A3-Tipo personalizado 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + ("A3-Tipo personalizado 2</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }


                    // Example: mono 200 + 10 + 0 and colour 50 + 0 + 0 give Total 260.
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "A4"

            try
            {
                // A4 adds the "Cartulina" row on each side besides the two custom types.
                posicaoInicial = monoSides.IndexOf("A4-Papel normal</p></td><td><p>") + ("A4-Papel normal</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T6_PrintedA4);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + ("A4-Tipo personalizado 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    posicaoInicial = monoSides.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + ("A4-Tipo personalizado 2</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    // Optional like the custom types: when present, its value is added to the mono
                    // A4 sum; when absent, the sum is unchanged.
                    posicaoInicial = monoSides.IndexOf("A4-Cartulina</p></td><td><p>") + ("A4-Cartulina</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("A4-Papel normal</p></td><td><p>") + ("A4-Papel normal</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + ("A4-Tipo personalizado 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + ("A4-Tipo personalizado 2</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A4-Cartulina</p></td><td><p>") + ("A4-Cartulina</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }


                    // Total for A4 is the full mono sum plus the full colour sum.
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "A5"
            try
            {
                // Unlike the English A5 block, the Spanish A5 mono side also adds Custom Type 2,
                // matching its colour side.
                posicaoInicial = monoSides.IndexOf("A5-Papel normal</p></td><td><p>") + ("A5-Papel normal</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T7_PrintedA5);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + ("A5-Tipo personalizado 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    posicaoInicial = monoSides.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + ("A5-Tipo personalizado 2</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("A5-Papel normal</p></td><td><p>") + ("A5-Papel normal</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + ("A5-Tipo personalizado 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + ("A5-Tipo personalizado 2</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "Legal"
            try
            {
                // Legal: plain paper plus Custom Type 6 on each side.
                posicaoInicial = monoSides.IndexOf("Legal-Papel normal</p></td><td><p>") + ("Legal-Papel normal</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T8_Legal);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + ("Legal-Tipo personalizado 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("Legal-Papel normal</p></td><td><p>") + ("Legal-Papel normal</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + ("Legal-Tipo personalizado 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion

            #region "Executive"
            try
            {
                // The Executive rows use the "Ejecutivo" prefix. The counter is still stored as
                // T9_Executive.
                posicaoInicial = monoSides.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + ("Ejecutivo-Papel normal</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T9_Executive);
                newCounter.Mono = Convert.ToInt32(value);

                try
                {
                    posicaoInicial = monoSides.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + ("Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }

                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + ("Ejecutivo-Papel normal</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + ("Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }

            #endregion

            #region "Letter"
            try
            {
                // The Letter rows use the "Carta" prefix and are stored as T11_PrintedLetter.
                posicaoInicial = monoSides.IndexOf("Carta-Papel normal</p></td><td><p>") + ("Carta-Papel normal</p></td><td><p>".Length);
                posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                var value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T11_PrintedLetter);
                newCounter.Mono = Convert.ToInt32(value);
                try
                {
                    posicaoInicial = monoSides.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + ("Carta-Tipo personalizado 6</p></td><td><p>".Length);
                    posicaoFinal = monoSides.IndexOf("</p></td>", posicaoInicial);
                    value = monoSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Mono += Convert.ToInt32(value);
                }
                catch { }


                if (colorSides != string.Empty)
                {
                    posicaoInicial = colorSides.IndexOf("Carta-Papel normal</p></td><td><p>") + ("Carta-Papel normal</p></td><td><p>".Length);
                    posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                    value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                    newCounter.Color = Convert.ToInt32(value);

                    try
                    {
                        posicaoInicial = colorSides.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + ("Carta-Tipo personalizado 6</p></td><td><p>".Length);
                        posicaoFinal = colorSides.IndexOf("</p></td>", posicaoInicial);
                        value = colorSides.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");
                        newCounter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    newCounter.Total = newCounter.Mono + newCounter.Color;
                }
                else
                {
                    newCounter.Total = newCounter.Mono;
                }

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }
            #endregion
            #endregion

            #region "Sheets used in ADF Scan"
            var Total = 0;
            try
            {
                // Duplex derivation keyed on the Spanish sheet and side labels. The section label
                // is matched from partway into its text, and the +16 skips the cell boundary to
                // reach the value.
                posicaoInicial = html.ToLower().IndexOf("mputo de hojas de papel");
                posicaoInicial = html.ToLower().IndexOf("hojas cargadas", posicaoInicial);
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var pagesScanned = Convert.ToInt32(html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", ""));

                // As in the English parser, the sides value comes from the first occurrence of
                // this label anywhere on the page.
                posicaoInicial = html.ToLower().IndexOf("caras cargadas");
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var sideScanned = Convert.ToInt32(html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", ""));

                // For example, 400 sheets and 500 sides give (500 − 400) × 2 = 200 duplex pages.
                if (sideScanned > pagesScanned)
                {
                    newCounter = new Counter(CounterType.T12_DigitalizationDuplex_Pages);
                    Total = (sideScanned - pagesScanned) * 2;
                    newCounter.Total = Total;

                    if (newCounter.Total > 0) result.Add(newCounter);
                }
            }
            catch { }
            #endregion

            #region "Scans Used"
            try
            {
                // The section label is matched from partway into its text. "red" is then matched
                // as a bare substring of the lowercased page after that point, so the first
                // occurrence of those three letters after the heading decides which row is read.
                posicaoInicial = html.ToLower().IndexOf("uso de esc");
                posicaoInicial = html.ToLower().IndexOf("red", posicaoInicial);
                posicaoInicial = html.ToLower().IndexOf("</p></td><td><p>", posicaoInicial) + 16;
                posicaoFinal = html.ToLower().IndexOf("</p></td>", posicaoInicial);
                var networkScans = html.Substring(posicaoInicial, posicaoFinal - posicaoInicial).Replace(" ", "");

                newCounter = new Counter(CounterType.T4_Scanned);
                newCounter.Total = Convert.ToInt32(networkScans);

                if (newCounter.Total > 0) result.Add(newCounter);
            }
            catch { }


            #endregion
            // Returns the same counter order as the English parser.
            return result;
        }

        /// <summary>
        /// Returns the first language whose marker word appears in the lowercased page, testing
        /// Spanish "impresos", then Portuguese "impresso", then English "job". A page containing
        /// several markers is classified by this order, and a page with none yields Unknown.
        /// </summary>
        private Language GetLanguageHtmlParser(string html)
        {
            if (html.ToLower().IndexOf("impresos") > -1) return Language.ES_ES;
            if (html.ToLower().IndexOf("impresso") > -1) return Language.PT_BR;
            if (html.ToLower().IndexOf("job") > -1) return Language.EN_EN;
            return Language.Unknown;
        }

        /// <summary>
        /// The base loader must run first because it fills Device.SuppliesList. This override then
        /// sets StatusRemain on those entries from the status helper, pairing them purely by list
        /// position: supply 0 with status 0, and so on.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

           var  npap = new NpapHelper(Device.IpAddressResolved);
            // The status fetch sits outside the try. If it throws, the exception leaves the method
            // after the base list has already been loaded, with no statuses applied.
            var statusSupplies = npap.GetAllSuppliesStatus();
            try
            {
                for (var i = 0; i < Device.SuppliesList.Count; i++)
                {
                    // The count check and the surrounding empty catch together end the loop. Once
                    // the index runs past the status list or any assignment throws, the remaining
                    // supplies keep whatever StatusRemain the base loader gave them.
                    if (i > statusSupplies.Count) break;
                    Device.SuppliesList[i].StatusRemain = statusSupplies[i];
                }
            }
            catch { }
        }
    }
}
