/*
 * Reads page counters from a Lexmark C736 through its embedded web pages. LoadCountersList fetches
 * the general settings page with a language cookie and reads which interface language the page
 * reports. It then hands the page to one of three string-slicing parsers, for English, Spanish or
 * Portuguese. Each parser cuts the page into sections by searching fixed label and tag text,
 * converts the cell values with Convert.ToInt32, and returns a new list of Counter objects that
 * LoadCountersList stores in printerDevice.CountersList. Supplies come from the base class
 * loaders, and so do the counters when the Portuguese page lacks its first section.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using System.Net;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Overrides both loaders of LexmarkStatistics and reads everything through the inherited
    /// printerDevice member, so an instance serves exactly one device.
    /// </summary>
    public class LexmarkC736 : LexmarkStatistics
    {
        /// <summary>
        /// Page that holds both the language selector and the counter tables; LoadCountersList
        /// requests it once and parses the language and the counters from that same response.
        /// </summary>
        string _urlGeneralSettings;
        /// <summary>
        /// Address of the device statistics report page, formed the same way from the resolved IP
        /// address.
        /// </summary>
        string _urlDeviceStatistics;

        /// <summary>
        /// The device is assigned first because the debug log below reads it through
        /// this.printerDevice. Both URLs are built once here and only in the constructor, so a
        /// device whose IpAddressResolved changes needs a new instance.
        /// </summary>
        public LexmarkC736(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            // Plain http with no port in the URL, so the request goes to the default HTTP port of
            // the resolved address.
            _urlGeneralSettings = "http://" + printerDevice.IpAddressResolved + "/cgi-bin/dynamic/config/gen/general.html";
            _urlDeviceStatistics = "http://" + printerDevice.IpAddressResolved + "/cgi-bin/dynamic/config/reports/devicestatistics.html";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds nothing to the base behaviour; supplies are read entirely by LexmarkStatistics.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();//Get supplies with SNMP
        }

        /// <summary>
        /// Loads the general settings page, detects the page language from it and fills
        /// printerDevice.CountersList with the matching parser; an unsupported language throws
        /// LanguagueException instead of leaving the list empty.
        /// </summary>
        public override void LoadCountersList()
        {
            // printerDevice.HttpCredential is read here with no check, so it must be set on the
            // device before counters are loaded.
            HttpInspector httpInspector = new HttpInspector(_urlGeneralSettings, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
            //language fixed on English: english was the language with more features to read
            httpInspector.Cookies = new Cookie[] { new Cookie("lexlang", "16") };

            // Both copies start empty, but the parsers never see the empty values: either the
            // request below overwrites them or the rethrow leaves the method.
            string html = string.Empty;
            string rawHtml = string.Empty;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlGeneralSettings}");

            // A failed request is rethrown unchanged, so request errors reach the caller and
            // neither a parser nor the base-class counter loader runs.
            try
            {
                // The page is lowercased here for the English and Portuguese parsers; the Spanish
                // parser receives the page in its original case.
                rawHtml = httpInspector.RequestHTML();
                html = rawHtml.ToLower();
            }
            catch
            {
                throw;
            }

            // Detection uses the lowercased html of the same request as the parsers, so the
            // language is read from exactly the page being parsed.
            switch (GetLanguageHtmlParser(html))
            {
                // Each case replaces CountersList with the list its parser returns; parsers skip
                // counters they cannot read, so a shorter or empty list is a normal outcome.
                case Language.EN_EN:
                    printerDevice.CountersList = GetCountersListHtmlParserInEnglish(html);
                    break;
                // The Spanish parser matches mixed-case labels such as "Caras cargadas" and an
                // uppercase "</TABLE>", which is why it needs rawHtml rather than the lowercased
                // copy.
                case Language.ES_ES:
                    printerDevice.CountersList = GetCountersListHtmlParserInEspanol(rawHtml);
                    break;
                // The Portuguese parser may itself fall back to the network query and return
                // whatever the base class put in printerDevice.CountersList.
                case Language.PT_BR:
                    printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
                    break;
                // Unknown is what GetLanguageHtmlParser returns when the selected option names
                // none of the three languages; throwing here leaves CountersList as it was.
                case Language.Unknown:
                    throw new LanguagueException("It will not be possible to perform the parser to search the list of counters because the HMTL page of the device is in non-approved language.");
                // Any other Language value also leaves CountersList unchanged, but without an
                // exception.
                default:
                    break;
            }
        }

        /// <summary>
        /// Works inside the section that runs from "contagem lados de" to the next
        /// "&lt;/table&gt;"; only the digital-send counters search the whole page. If that section
        /// or its first value can't be read, the parse is abandoned in favour of the base-class
        /// counters. After that point each counter sits in its own try, so one unreadable value
        /// drops only that counter.
        /// </summary>
        List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            //Read the html returned from the printer and parser the counters list from the printer

            var countersList = new List<Counter>();

            // start, stop and chunk are shared by every block; chunk must keep the section cut by
            // the first block, because all later blocks slice it.
            int start = 0, stop = 0;
            string chunk = string.Empty;
            // Each block replaces counter with a typed one and adds it only after its value
            // converts, so a block that fails adds nothing.
            Counter counter = new Counter();

            #region Acessóriose
            //-1

            try
            {
                //------------------------- Acessóriose
                start = html.IndexOf("contagem lados de");
                // When the heading is missing, start is -1, and IndexOf with a negative start
                // index throws ArgumentOutOfRangeException, which sends control to the catch
                // below.
                stop = html.IndexOf("</table>", start);
                chunk = html.Substring(start, (stop - start));

                #region Acessóriose_lados_selected
                //---
                start = chunk.IndexOf("lados selecionados</p></td><td><p>") + "lados selecionados</p></td><td><p>".Length;
                // A missing label does not make start negative: IndexOf gives -1, and adding the
                // 34-character label gives 33, so the slice and conversion after it decide whether
                // the block fails.
                stop = chunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = chunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessóriose
                counter = new Counter(CounterType.Acessoriose_sides_selected);
                // Spaces were removed from val, so a value shown as "12 345" converts to 12345;
                // any other separator or text throws, and in this first block only that sends the
                // parse to the catch below.
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
                #endregion------------------------- Acessóriose
            }
            catch
            {
                // Any exception in the first block lands here, so none of the later Portuguese
                // counters are attempted in that case.
                base.LoadCountersList(); //Get counters with SNMP
                // Returns printerDevice.CountersList as the base class left it, so LoadCountersList assigns
                // the same list back to printerDevice.
                return printerDevice.CountersList;
            }


            #region Acessorioso_lados_impressos
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("<b>imprimir</b></p></td>");
                // The print subsection ends at the next fax heading; without a later "fax</b></p>"
                // stop is -1, the length is negative, Substring throws and this counter is
                // skipped.
                stop = chunk.IndexOf("fax</b></p>", start);
                string innerChunk = chunk.Substring(start, (stop - start));


                //---
                start = innerChunk.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessóriose
                counter = new Counter(CounterType.Acessoriose_sides);
                // Only the total is read for printed sides here; Mono and Color are not assigned.
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            #endregion------------------------- Acessorioso_lados_impressos


            #region Acessorioso_fax
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("<b>fax</b></p></td>");
                // The fax slice ends where the heading ending in "pia</b></p>" begins, and the
                // copies block below uses that same heading as its start.
                stop = chunk.IndexOf("pia</b></p>", start);
                string innerChunk = chunk.Substring(start, (stop - start));


                //---
                start = innerChunk.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessóriose
                counter = new Counter(CounterType.Fax);
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            #endregion------------------------- Acessorioso_fax


            #region Acessorioso_copias
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("pia</b></p></td>");
                // The copies section has no closing marker, so the slice ends 60 characters past
                // the start of its "total" label. The label and cell tags take 21 of those,
                // leaving 39 for the number and the "</p></td>" the next search needs; a missing
                // label gives stop 59.
                stop = chunk.IndexOf("total</p></td>", start) + 60;
                string innerChunk = chunk.Substring(start, (stop - start));

                //---
                start = innerChunk.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessóriose
                counter = new Counter(CounterType.Copiado);
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            #endregion------------------------- Acessorioso_copias



            #region Acessorioso_paginas
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("a3-papel comum</p></td><td><p>") + "a3-papel comum</p></td><td><p>".Length;
                // Plain A3 paper is recorded as Ledger_Media from the first matching row anywhere
                // in the section, with the total only.
                stop = chunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = chunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessóriose
                counter = new Counter(CounterType.Ledger_Media);
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            #endregion------------------------- Acessorioso_paginas


            #region Acessorioso_paginas
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("a4-papel comum</p></td><td><p>") + "a4-papel comum</p></td><td><p>".Length;
                // Plain A4 paper likewise becomes Letter_Media from its first row in the section.
                stop = chunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = chunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessóriose
                counter = new Counter(CounterType.Letter_Media);
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            #endregion------------------------- Acessorioso_paginas
            #endregion Acessóriose


            #region Acessóriose Digital Send
            // These five calls search the full page under the "uso de digitaliza" heading instead
            // of chunk, and they are not wrapped in try blocks, so an exception from
            // GetCounterInHtmlWhere leaves this parser.
            string start2 = "uso de digitaliza";
            GetCounterInHtmlWhere(html, start2, "pia", CounterType.Acessoriose_digital_send_email, false, false, countersList);
            GetCounterInHtmlWhere(html, start2, "fax", CounterType.Acessoriose_digital_send_fax, false, false, countersList);
            GetCounterInHtmlWhere(html, start2, "rede", CounterType.Acessoriose_digital_send_FTP, false, false, countersList);
            // The "rede", "usb direta" and "local" rows all pass Acessoriose_digital_send_FTP; how
            // entries of one type are combined is up to GetCounterInHtmlWhere.
            GetCounterInHtmlWhere(html, start2, "usb direta", CounterType.Acessoriose_digital_send_FTP, false, false, countersList);
            GetCounterInHtmlWhere(html, start2, "local", CounterType.Acessoriose_digital_send_FTP, false, false, countersList);
            #endregion Acessóriose Digital Send

            // The list is returned even if only the first counter was read.
            return countersList;
        }

        /// <summary>
        /// Reads from the lowercased page, using the section from "media side count" to the next
        /// "&lt;/table&gt;" and the mono and color printed-sides tables found in the whole page.
        /// Unlike the Portuguese parser it has no base-class path: a missing section heading throws
        /// out of LoadCountersList, while each later counter is read in its own try and dropped on
        /// failure.
        /// </summary>
        List<Counter> GetCountersListHtmlParserInEnglish(string html)
        {
            //Read the html returned from the printer and parser the counters list from the printer

            var countersList = new List<Counter>();

            // Both searches run outside any try; a -1 from the first IndexOf makes the second
            // throw ArgumentOutOfRangeException for a negative start index.
            int start = html.IndexOf("media side count"), stop = html.IndexOf("</table>", start);
            string chunk = html.Substring(start, (stop - start));

            #region Acessorioso
            //1
            try
            {
                //L1
                start = chunk.IndexOf("picked sides</p></td><td><p>") + "picked sides</p></td><td><p>".Length;
                // A missing label gives start equal to the label length minus one, here 27, rather
                // than -1, so failure only shows up in the slice or the conversion.
                stop = chunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = chunk.Substring(start, (stop - start)).Replace(" ", "");
                //C
                Counter counter = new Counter(CounterType.Acessoriose_sides_selected);
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            //-2
            try
            {
                //1
                start = chunk.IndexOf("<b>print</b></p></td>");
                // The print subsection is bounded by the heading of the mono-sides table; both
                // Total and Mono are read from inside this slice.
                stop = chunk.IndexOf("mono sides printed</b></p>", start);
                string innerChunk = chunk.Substring(start, (stop - start));
                //L1
                start = innerChunk.IndexOf("total</p></td><td><p>") + "total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //L2
                start = innerChunk.IndexOf("mono</p></td><td><p>") + "mono</p></td><td><p>".Length;
                // Mono is searched from the start of innerChunk again, independent of where Total
                // was found, so the order of the two rows does not matter.
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val2 = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //C
                Counter counter = new Counter(CounterType.Acessoriose_sides);
                counter.Total = Convert.ToInt32(val);
                counter.Mono = Convert.ToInt32(val2);
                // Color is derived, not read: Total 1500 and Mono 1200 give Color 300.
                counter.Color = counter.Total - counter.Mono;
                countersList.Add(counter);
            }
            catch { }
            //-3
            try
            {
                //1
                start = html.IndexOf("mono sides printed</b></p></td><td><p>");
                // Searches the full html rather than chunk; each slice runs from its heading to
                // the later "supply information" text, so a page without that text drops this
                // counter.
                stop = html.IndexOf("supply information", start);
                string innerChunk = html.Substring(start, (stop - start));
                //L1
                start = innerChunk.IndexOf("a4-plain paper</p></td><td><p>") + "a4-plain paper</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //2
                start = html.IndexOf("color sides printed</b></p></td><td><p>");
                // The color slice is cut afresh from html, so its first "a4-plain paper" row is
                // the first one after the color heading.
                stop = html.IndexOf("supply information", start);
                string innerChunk2 = html.Substring(start, (stop - start));
                //L1
                start = innerChunk2.IndexOf("a4-plain paper</p></td><td><p>") + "a4-plain paper</p></td><td><p>".Length;
                stop = innerChunk2.IndexOf("</p></td>", start);
                //InnerHTML
                string val2 = innerChunk2.Substring(start, (stop - start)).Replace(" ", "");

                //C
                Counter counter = new Counter(CounterType.Letter_Media);
                // A4 plain-paper sides become Letter_Media: Mono 800 and Color 200 give Total
                // 1000. If either value can't be read, the whole counter is skipped.
                counter.Mono = Convert.ToInt32(val);
                counter.Color = Convert.ToInt32(val2);
                counter.Total = counter.Mono + counter.Color;

                countersList.Add(counter);
            }
            catch { }

            #endregion Acessorioso

            // The list can be empty when every block fails after the section heading was found.
            return countersList;
        }

        /// <summary>
        /// Works on the original-case page and matches mixed-case Spanish labels. Counts by paper
        /// size come from two slices, the black and the color printed sides. For each size, Mono is
        /// the plain-paper row plus any "Tipo personalizado" rows that convert, and Color is built
        /// the same way. Total is Mono plus Color, or Mono alone when no color slice was found. A
        /// missing main heading throws out of the method, while every later counter has its own
        /// try.
        /// </summary>
        List<Counter> GetCountersListHtmlParserInEspanol(string html)
        {
            //Read the html returned from the printer and parser the counters list from the printer

            var countersList = new List<Counter>();

            // Case-sensitive search for the heading and an uppercase "</TABLE>", since this page
            // is not lowercased; a missing heading makes the second IndexOf throw.
            int start = html.IndexOf("<b>Cmputo de caras del papel</b></p></td><td><p>"), stop = html.IndexOf("</TABLE>", start);
            string chunk = html.Substring(start, (stop - start));

            #region Acessoriose


            #region Acessoriose-Paginas
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("Caras cargadas</p></td><td><p>") + "Caras cargadas</p></td><td><p>".Length;
                stop = chunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = chunk.Substring(start, (stop - start)).Replace(" ", "").Replace(">", "");
                //---Acessoriose
                Counter counter = new Counter();
                counter.Type = CounterType.Acessoriose_sides_selected;
                // val has had spaces and any '>' removed, so a slice carrying a stray '>' still
                // converts.
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Acessoriose-Copias
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("<b>Impresas</b></p></td><td><p>");
                // Uses the same 60-character window as the Portuguese copies block: the Total
                // label is 21 characters, leaving 39 for the value and its closing tags, and Mono
                // must appear inside that window.
                stop = chunk.IndexOf("Total</p></td><td><p>", start) + 60;
                string innerChunk = chunk.Substring(start, (stop - start));

                //---
                start = innerChunk.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "").Replace(">", "");
                //---
                start = innerChunk.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val2 = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                counter.Type = CounterType.Acessoriose_sides;
                counter.Total = Convert.ToInt32(val2);
                // Only Mono's text has '>' removed; Total's text has spaces removed only. Color is
                // Total minus Mono, so 5000 and 3200 give 1800.
                counter.Mono = Convert.ToInt32(val);
                counter.Color = counter.Total - counter.Mono;
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Acessoriose-Fax
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("<b>Fax</b></p></td><td><p>");
                // The fax section is read with the same window and the same Total minus Mono rule.
                stop = chunk.IndexOf("Total</p></td><td><p>", start) + 60;
                string innerChunk = chunk.Substring(start, (stop - start));

                //---
                start = innerChunk.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "").Replace(">", "");
                //---
                start = innerChunk.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val2 = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                counter.Type = CounterType.Fax;
                counter.Total = Convert.ToInt32(val2);
                counter.Mono = Convert.ToInt32(val);
                counter.Color = counter.Total - counter.Mono;
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Acessorioso-Scan
            //-1
            try
            {
                //------------------------- Acessóriose
                start = chunk.IndexOf("<b>Copia</b></p></td><td><p>");
                // The "Copia" heading feeds CounterType.Copiado, again with Color derived as Total
                // minus Mono.
                stop = chunk.IndexOf("Total</p></td><td><p>", start) + 60;
                string innerChunk = chunk.Substring(start, (stop - start));

                //---
                start = innerChunk.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val = innerChunk.Substring(start, (stop - start)).Replace(" ", "").Replace(">", "");
                //---
                start = innerChunk.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                stop = innerChunk.IndexOf("</p></td>", start);
                //InnerHTML
                string val2 = innerChunk.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                counter.Type = CounterType.Copiado;
                counter.Total = Convert.ToInt32(val2);
                counter.Mono = Convert.ToInt32(val);
                counter.Color = counter.Total - counter.Mono;
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Acessoriose-Ledger_Media
            // Both start empty. The media blocks below treat an empty impresoColor as a page
            // without color counts, while an empty impresoMono makes every media block fail,
            // because IndexOf on an empty string with a start past its end throws.
            string impresoMono = "", impresoColor = "";

            #region Adquisicao dos dados Mono/Color
            try
            {
                try
                {
                    // The slice runs from this heading up to the next "Total" after it, so the
                    // per-size rows must all come before that word; a missing heading throws
                    // inside the inner try and leaves impresoMono empty.
                    start = chunk.IndexOf("Caras impresas en negro</b></p></td><td><p>");
                    stop = chunk.IndexOf("Total", start);
                    impresoMono = chunk.Substring(start, (stop - start));
                }
                catch { }
                try
                {
                    start = chunk.IndexOf("Caras impresas en color</b></p></td><td><p>");
                    stop = chunk.IndexOf("Total", start);
                    // Cut the same way as the black slice; a page without this heading leaves
                    // impresoColor empty, and the media blocks then use Mono as Total.
                    impresoColor = chunk.Substring(start, (stop - start));
                }
                catch { }
            }
            catch
            {
                return countersList; //then exist only Total
            }
            #endregion

            #region Ledger
            //-1
            try
            {
                //------------------------- Acessóriose
                start = impresoMono.IndexOf("A3-Papel normal</p></td><td><p>") + "A3-Papel normal</p></td><td><p>".Length;
                // The plain-paper value must convert, or the whole Ledger counter is skipped; the
                // custom-type rows below each have their own try and only add to it.
                stop = impresoMono.IndexOf("</p></td>", start);
                //InnerHTML
                string val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                counter.Type = CounterType.Ledger_Media;
                counter.Mono = Convert.ToInt32(val);


                #region mono custom
                // Custom type 6 and custom type 2 rows are added to Mono when they convert; one
                // that fails leaves Mono as it was.
                try
                {
                    //------------------------- Acessóriose
                    start = impresoMono.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                try
                {
                    //------------------------- Acessóriose
                    start = impresoMono.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                #endregion

                #region color
                // A non-empty impresoColor means the color slice exists. Its plain-paper value is
                // read outside any inner try, so a failure there drops the whole counter, mono
                // part included.
                if (impresoColor != "")
                {
                    start = impresoColor.IndexOf("A3-Papel normal</p></td><td><p>") + "A3-Papel normal</p></td><td><p>".Length;
                    stop = impresoColor.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Color = Convert.ToInt32(val);

                    #region color custom
                    try
                    {
                        start = impresoColor.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    try
                    {
                        start = impresoColor.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    #endregion
                    // Example: mono 100 + 5 + 0 = 105 and color 40 give Total 145.
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    // Without a color slice Color is not assigned, and Total equals Mono.
                    counter.Total = counter.Mono;
                }
                #endregion
                countersList.Add(counter);
            }
            catch { }
            #endregion
            #endregion


            #region Letter
            //-1
            try
            {
                //------------------------- Acessóriose
                start = impresoMono.IndexOf("A4-Papel normal</p></td><td><p>") + "A4-Papel normal</p></td><td><p>".Length;
                stop = impresoMono.IndexOf("</p></td>", start);
                //InnerHTML
                string val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                // A4 rows become Letter_Media; unlike A3, the A4 sums also include the "Cartulina"
                // rows.
                counter.Type = CounterType.Letter_Media;
                counter.Mono = Convert.ToInt32(val);

                #region mono custom
                try
                {
                    start = impresoMono.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                try
                {
                    start = impresoMono.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                // The "Cartulina" row is a third optional addition to Mono, mirrored on the color
                // side below.
                try
                {
                    start = impresoMono.IndexOf("A4-Cartulina</p></td><td><p>") + "A4-Cartulina</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                #endregion

                #region color
                if (impresoColor != "")
                {
                    start = impresoColor.IndexOf("A4-Papel normal</p></td><td><p>") + "A4-Papel normal</p></td><td><p>".Length;
                    stop = impresoColor.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Color = Convert.ToInt32(val);

                    #region color custom
                    try
                    {
                        start = impresoColor.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    try
                    {
                        start = impresoColor.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    try
                    {
                        start = impresoColor.IndexOf("A4-Cartulina</p></td><td><p>") + "A4-Cartulina</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    #endregion

                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                #endregion
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region A5
            //-1
            try
            {
                //------------------------- Acessóriose
                start = impresoMono.IndexOf("A5-Papel normal</p></td><td><p>") + "A5-Papel normal</p></td><td><p>".Length;
                stop = impresoMono.IndexOf("</p></td>", start);
                //InnerHTML
                string val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                // A5 follows the A3 pattern, with custom types 6 and 2 added on both sides.
                counter.Type = CounterType.A5;
                counter.Mono = Convert.ToInt32(val);
                #region mono custom
                try
                {
                    start = impresoMono.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                try
                {
                    start = impresoMono.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + "A5-Tipo personalizado 2</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                #endregion

                #region color
                if (impresoColor != "")
                {
                    start = impresoColor.IndexOf("A5-Papel normal</p></td><td><p>") + "A5-Papel normal</p></td><td><p>".Length;
                    stop = impresoColor.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Color = Convert.ToInt32(val);
                    #region color custom
                    try
                    {
                        start = impresoColor.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    try
                    {
                        start = impresoColor.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + "A5-Tipo personalizado 2</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    #endregion

                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                #endregion

                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Legal
            //-1
            try
            {
                //------------------------- Acessóriose
                start = impresoMono.IndexOf("Legal-Papel normal</p></td><td><p>") + "Legal-Papel normal</p></td><td><p>".Length;
                stop = impresoMono.IndexOf("</p></td>", start);
                //InnerHTML
                string val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                // Legal adds only custom type 6, in both mono and color.
                counter.Type = CounterType.Legal_Media;
                counter.Mono = Convert.ToInt32(val);
                try
                {
                    start = impresoMono.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + "Legal-Tipo personalizado 6</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                #region color
                if (impresoColor != "")
                {
                    start = impresoColor.IndexOf("Legal-Papel normal</p></td><td><p>") + "Legal-Papel normal</p></td><td><p>".Length;
                    stop = impresoColor.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Color = Convert.ToInt32(val);
                    try
                    {
                        start = impresoColor.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + "Legal-Tipo personalizado 6</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                #endregion
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Executive
            //-1
            try
            {
                //------------------------- Acessóriose
                start = impresoMono.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + "Ejecutivo-Papel normal</p></td><td><p>".Length;
                stop = impresoMono.IndexOf("</p></td>", start);
                //InnerHTML
                string val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                // Executive uses the "Ejecutivo" rows, again adding only custom type 6.
                counter.Type = CounterType.Executive_Media;
                counter.Mono = Convert.ToInt32(val);

                #region mono
                try
                {
                    start = impresoMono.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + "Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                #endregion

                #region color
                if (impresoColor != "")
                {
                    start = impresoColor.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + "Ejecutivo-Papel normal</p></td><td><p>".Length;
                    stop = impresoColor.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Color = Convert.ToInt32(val);
                    try
                    {
                        start = impresoColor.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + "Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                #endregion
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Statement
            //-1
            try
            {
                //------------------------- Acessóriose
                start = impresoMono.IndexOf("Carta-Papel normal</p></td><td><p>") + "Carta-Papel normal</p></td><td><p>".Length;
                stop = impresoMono.IndexOf("</p></td>", start);
                //InnerHTML
                string val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                //---Acessoriose
                Counter counter = new Counter();
                // Rows labelled "Carta" are stored as Statement_Media; Letter_Media is filled by
                // the A4 rows above.
                counter.Type = CounterType.Statement_Media;
                counter.Mono = Convert.ToInt32(val);

                #region mono
                try
                {
                    start = impresoMono.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                    stop = impresoMono.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoMono.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Mono = counter.Mono + Convert.ToInt32(val);
                }
                catch { }
                #endregion

                #region color
                if (impresoColor != "")
                {
                    start = impresoColor.IndexOf("Carta-Papel normal</p></td><td><p>") + "Carta-Papel normal</p></td><td><p>".Length;
                    stop = impresoColor.IndexOf("</p></td>", start);
                    //InnerHTML
                    val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                    //---Acessoriose
                    counter.Color = Convert.ToInt32(val);
                    try
                    {
                        start = impresoColor.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                        stop = impresoColor.IndexOf("</p></td>", start);
                        //InnerHTML
                        val = impresoColor.Substring(start, (stop - start)).Replace(" ", "");
                        //---Acessoriose
                        counter.Color = counter.Color + Convert.ToInt32(val);
                    }
                    catch { }
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                #endregion
                countersList.Add(counter);
            }
            catch { }
            #endregion


            #region Acessoriose-Duplex
            //-1 
            try
            {
                // Searches a lowercased copy but cuts html at the positions found, so this relies
                // on ToLower keeping every character at the same index. The sheet count is the
                // "hojas cargadas" row after the sheet-count heading.
                start = html.ToLower().IndexOf("mputo de hojas de papel");
                start = html.ToLower().IndexOf("hojas cargadas", start);
                // 16 is the length of "</p></td><td><p>", so start lands on the first character of
                // the value cell.
                start = html.ToLower().IndexOf("</p></td><td><p>", start) + 16;
                stop = html.ToLower().IndexOf("</p></td>", start);
                //InnerHTML
                int hojasansi = Convert.ToInt32(html.Substring(start, (stop - start)).Replace(" ", ""));

                //InnerHTML
                start = html.ToLower().IndexOf("caras cargadas");
                // The "caras cargadas" search starts from the beginning of the page, so it takes
                // the first such row on the page rather than one after the sheet row.
                start = html.ToLower().IndexOf("</p></td><td><p>", start) + 16;
                stop = html.ToLower().IndexOf("</p></td>", start);
                //InnerHTML
                int carasnsi = Convert.ToInt32(html.Substring(start, (stop - start)).Replace(" ", ""));

                // The counter is twice the excess of sides over sheets: 800 sheets and 1000 sides
                // give (1000 - 800) * 2 = 400.
                if (carasnsi > hojasansi)
                {
                    //C
                    Counter counter = new Counter(CounterType.Duplex_Media);
                    counter.Total = (carasnsi - hojasansi) * 2;
                    countersList.Add(counter);
                }
                else
                {
                    // When sides do not exceed sheets, a Duplex_Media counter of 0 is still added,
                    // so a page where both values convert always yields this counter.
                    Counter counter = new Counter(CounterType.Duplex_Media);
                    counter.Total = 0;
                    countersList.Add(counter);
                }
            }
            catch { }
            #endregion


            #region Oso
            //-1
            try
            {
                //L1
                start = html.ToLower().IndexOf("uso de esc");
                // The "red" row is searched after the "uso de esc" heading and stored as
                // Copiado_FTP with the total only; positions again come from a lowercased copy
                // applied to html.
                start = html.ToLower().IndexOf("red", start);
                start = html.ToLower().IndexOf("</p></td><td><p>", start) + 16;
                stop = html.ToLower().IndexOf("</p></td>", start);
                //InnerHTML
                string val = html.Substring(start, (stop - start)).Replace(" ", "");
                //C
                Counter counter = new Counter(CounterType.Copiado_FTP);
                counter.Total = Convert.ToInt32(val);
                countersList.Add(counter);
            }
            catch
            { }
            #endregion
            #endregion Acessoriose

            return countersList;
        }

        /// <summary>
        /// Expects the lowercased page: it finds the select named "0.printer.1.14", then the option
        /// marked selected inside it, and matches that option's text against three language names.
        /// A missing select or selected option makes IndexOf return -1 and a later call throw
        /// ArgumentOutOfRangeException, which LoadCountersList does not catch.
        /// </summary>
        Enums.Language GetLanguageHtmlParser(string html)
        {
            //Read HTML and try to find the language
            int start = html.IndexOf("<select name=\"0.printer.1.14\">");
            int stop = html.IndexOf("</select>", start);
            string langFoundChunk = html.Substring(start, (stop - start));

            start = langFoundChunk.IndexOf("<option selected value=");
            stop = langFoundChunk.IndexOf("</option>", start);
            // resultLang begins with "<option selected value=", so a language name is never at
            // index 0 and each > 0 test acts as "contains". The tests run English, Spanish,
            // Portuguese in that order, and the first match wins.
            string resultLang = langFoundChunk.Substring(start, (stop - start));

            //EnglishTerms
            if (resultLang.ToLower().IndexOf("english") > 0)

                return Enums.Language.EN_EN;

            //EspanholTesm
            else if (resultLang.ToLower().IndexOf("español") > 0)
                return Enums.Language.ES_ES;

            //BrasilberoTerms
            else if (resultLang.ToLower().IndexOf("português") > 0)
                return Enums.Language.PT_BR;

            //FallBackEnd
            return Enums.Language.Unknown;
        }
    }
}
