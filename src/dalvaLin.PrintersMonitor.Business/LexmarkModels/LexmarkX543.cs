/*
 * Reads page counters and supply statuses from one printer model. The constructor builds the
 * address of the device's statistics page and keeps the device. LoadCountersList downloads that
 * page, checks that it is in Portuguese, and passes it to the parser. The parser's list then
 * replaces the device's CountersList. The parser reads the general sides count first: that
 * section's failure ends the whole read, and its lowercased table text feeds most later sections.
 * Every other section fails on its own and is logged and skipped. LoadSuppliesList lets the base
 * class fill the supplies and then copies statuses onto them by position.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Statistics reader for one device at a time. Counters come only from the Portuguese version
    /// of the device statistics page, so a device showing its pages in any other language makes
    /// LoadCountersList throw instead of returning counters.
    /// </summary>
    public class LexmarkX543 : LexmarkStatistics
    {
        /// <summary>
        /// Full address of the statistics report page. It is fixed in the constructor from the
        /// device's resolved IP address and reused by every counter read. It uses plain http, and
        /// the device's credentials are sent with each request made to it.
        /// </summary>
        string _urlDeviceStatistics;
        /// <summary>
        /// Needs a device whose IpAddressResolved is already set, because the page address is built
        /// from it here and never rebuilt. A device whose address changes needs a new instance of
        /// this class.
        /// </summary>
        public LexmarkX543(PrinterDevice printerDevice)
        {
            _urlDeviceStatistics = @"http://" + printerDevice.IpAddressResolved + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
            // Stores the device in the inherited printerDevice member. The counter and supply
            // methods read the address and credentials through it and write their results back
            // into it.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Fetches the statistics page with the device's HTTP user name and password, then sets
        /// CountersList to the parsed counters. Nothing is assigned when the language check fails
        /// or when the parser throws out of its first section.
        /// </summary>
        public override void LoadCountersList()
        {
            HttpInspector httpInspector = new HttpInspector(_urlDeviceStatistics, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
            // The whole page is held as one string. All later parsing is index arithmetic over
            // this text, with no HTML parser involved.
            string html = httpInspector.RequestHTML();
            // Both labels must be present, compared in lowercase so their capitalisation on the
            // page does not matter. Their presence is taken as the sign of the Portuguese page,
            // which every search literal in the parser assumes.
            if (html.ToLower().IndexOf("contagem folhas de") > -1 && html.ToLower().IndexOf("imprimir") > -1)
            {
                // The parsed list replaces any earlier list on the device wholesale rather than
                // being merged into it.
                printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
            }
            else
            {
                // Raised when either label is missing, leaving the device's CountersList as it was
                // before the call.
                throw new Exception("Pagina html do equipamento não encontra-se em portugues");
            }
        }

        /// <summary>
        /// Every value is found with one pattern: locate a label, step past it by the length of a
        /// label literal, find the next "&lt;p&gt;" and step past it, read up to the next
        /// "&lt;/p&gt;&lt;/td&gt;", drop spaces, and convert with Convert.ToInt32. Sections after
        /// the first search a lowercased slice, so their labels are lowercase. A missing label
        /// gives IndexOf -1, so the next search starts near the beginning of the text. A bad slice
        /// or non-numeric text throws, and each section catches that itself.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            List<Counter> counters = new List<Counter>();
            int startIndex = 0;
            int finalIndex = 0;
            // Lowercased table text set by the first section and read by the print, copy and mono
            // and colour summary sections. A failure while setting it throws out of the method, so
            // the later sections always have it when they run.
            string html_summary = "";
            // One variable reused by all sections. Each section assigns a fresh Counter before
            // filling it, so values never carry from one section into the next.
            Counter counterObject = new Counter();

            #region Resumo de Lados Utilizados
            try
            {
                // The only search in this section that runs on the page in its original casing.
                // The slice ends at the first upper-case "</TABLE>" after the label, which limits
                // it to the table holding that label.
                startIndex = html.IndexOf("Contagem lados de");
                finalIndex = html.IndexOf("</TABLE>", startIndex);
                // Lowercasing here is why every later search over html_summary and the slices cut
                // from it uses lowercase literals.
                html_summary = html.Substring(startIndex, finalIndex - startIndex).ToLower();
                // The lowercase label searched and the literal whose length is added have the same
                // number of characters, so the position lands just after the label cell, before
                // the value cell.
                startIndex = html_summary.IndexOf("lados selecionados</p></td>") + "Lados selecionados</P></TD>".Length;
                startIndex = html_summary.IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = html_summary.IndexOf("</p></td>", startIndex);
                // Spaces are removed before conversion, so a value written with spaced digit
                // groups still converts; for example "12 345" becomes 12345.
                string counterValue = html_summary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                counterObject = new Counter(CounterType.GeneralSidesUsed);
                // Convert.ToInt32 throws on an empty value, a non-numeric value or one above
                // int.MaxValue. Any of these reaches the handler below and ends the whole parse.
                counterObject.Total = Convert.ToInt32(counterValue);

                // Zero counts are not reported. Every section below applies the same rule before
                // adding its counter.
                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch (Exception ex)
            {
                // Logs a warning and raises a new exception that keeps only the original message,
                // not the original exception. LoadCountersList then ends without setting
                // CountersList, so sides, print, copy and all later counters are lost together.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture General Counter by Parser Web");
                throw new System.Exception("Falha ao buscar contador geral via web: " + ex.Message);
            }
            //PRINT
            try
            {
                //LADOS IMPRESSOS
                startIndex = html_summary.IndexOf("<b>imprimir</b></p></td>");
                // The end is the first "total" label after the print header plus a fixed 60
                // characters, so the slice reaches past the total's value cell. If fewer than 60
                // characters remain in html_summary, Substring throws and only the print counter
                // is skipped.
                finalIndex = html_summary.IndexOf("total</p></td>", startIndex) + 60;
                // A print-only slice, so the mono and total labels that belong to the copy rows
                // further down cannot be matched here.
                string summary = html_summary.Substring(startIndex, finalIndex - startIndex);

                // The row is found by the "monocrom" prefix alone. The skip length is that of the
                // full mono label literal, and the next "<p>" after that point begins the value.
                startIndex = summary.IndexOf("monocrom") + "Monocrom?tica</p></td>".Length;
                startIndex = summary.IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = summary.IndexOf("</p></td>", startIndex);
                // A stray ">" is removed along with spaces, so a value cell that picks up part of
                // a tag still converts.
                string counterValueMono = summary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "").Replace(">", "");

                // The first "total" label in the slice. It belongs to the print rows because the
                // slice starts at the print header.
                startIndex = summary.IndexOf("total</p></td>") + "Total</p></td>".Length;
                startIndex = summary.IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = summary.IndexOf("</p></td>", startIndex);
                string counterValueTotal = summary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                counterObject = new Counter(CounterType.Print);
                counterObject.Total = Convert.ToInt32(counterValueTotal);
                counterObject.Mono = Convert.ToInt32(counterValueMono);
                // Colour is not read from the page but derived: a total of 1500 with mono 1200
                // gives Color 300.
                counterObject.Color = counterObject.Total - counterObject.Mono;

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // A print failure is only logged, and the parse goes on with the copy section.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Print Counter by Parser Web");
            }
            #endregion

            #region Aba de cópia
            try
            {
                // The copy header is found by the ending of its label inside a bold cell. The
                // search starts from the beginning of html_summary, so it relies on that ending
                // not appearing in an earlier bold header.
                startIndex = html_summary.IndexOf("pia</b></p></td>");
                // Unlike print, the copy slice starts at the first value paragraph after the
                // header rather than at the header itself.
                startIndex = html_summary.IndexOf("<p>", startIndex) + "<p>".Length;
                // The same fixed 60-character extension past the first "total" after the start, so
                // the slice reaches the copy total's value cell.
                finalIndex = html_summary.IndexOf("total</p></td>", startIndex) + 60;
                string summary = html_summary.Substring(startIndex, finalIndex - startIndex);

                startIndex = summary.IndexOf("monocrom") + "Monocromatica</p></td>".Length;
                startIndex = summary.IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = summary.IndexOf("</p></td>", startIndex);
                // Read the same way as the print mono value, on the copy slice, with spaces and
                // stray ">" removed.
                string counterValueMono = summary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "").Replace(">", "");

                startIndex = summary.IndexOf("total</p></td>") + "Total</p></td>".Length;
                startIndex = summary.IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = summary.IndexOf("</p></td>", startIndex);
                string counterValueTotal = summary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                counterObject = new Counter(CounterType.Copy);
                counterObject.Total = Convert.ToInt32(counterValueTotal);
                counterObject.Mono = Convert.ToInt32(counterValueMono);
                // Colour is again derived as total minus mono; for example, 800 total and 650 mono
                // give 150.
                counterObject.Color = counterObject.Total - counterObject.Mono;

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // A copy failure is logged, and the parse continues with the per-size summaries.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Copy Counter by Parser Web");
            }
            #endregion


            //Obter valores específicos
            #region Resumo de Lados Monocromáticos
            string monoSummary = "";
            // An empty value means no colour section was cut. Each paper-size section tests it to
            // choose between Mono plus Color and Mono alone as its Total.
            string colorSummary = "";
            // The outer handler would return only the sides, print and copy counters gathered so
            // far, skipping every later section. The inner handlers below already catch each
            // summary failure on their own.
            try
            {
                try
                {
                    // The slice runs from the mono sides label to the next "total" after it.
                    // Per-size row labels are searched only inside this slice, so rows of the
                    // colour section are never read as mono.
                    startIndex = html_summary.IndexOf("lados monocrom");
                    finalIndex = html_summary.IndexOf("total", startIndex);
                    // On failure monoSummary stays empty. Every mono row lookup below then throws
                    // inside its own handler and adds nothing.
                    monoSummary = html_summary.Substring(startIndex, finalIndex - startIndex);
                }
                catch
                {
                    // Only logged, so the colour summary is still attempted after a mono failure.
                    AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specific Mono Counter by Parser Web");
                }
                try
                {
                    // Same cut for the colour rows. If the label is missing, colorSummary stays
                    // empty and the paper-size totals fall back to mono only.
                    startIndex = html_summary.IndexOf("lados coloridos");
                    finalIndex = html_summary.IndexOf("total", startIndex);
                    colorSummary = html_summary.Substring(startIndex, finalIndex - startIndex);
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specific Color Counter by Parser Web");
                }
            }
            catch
            {
                return counters;
            }
            #endregion
            #region Resumo de Lados Monocromáticos A3
            try
            {
                string counterValue = "";
                // Created before any lookup, so the additions and the Total below have an object
                // even when the plain-paper row is missing.
                counterObject = new Counter(CounterType.Envelope_A3_Mono);
                try
                {
                    // The plain-paper row's value sets Mono, and each A3 row type that follows
                    // adds to it.
                    startIndex = monoSummary.IndexOf("a3-papel comum</p></td>") + "A3-Papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                    // The A3 counter object is created again here, after the plain-paper value has
                    // parsed.
                    counterObject = new Counter(CounterType.Envelope_A3_Mono);
                    counterObject.Mono = Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // Each row type sits in its own try, so a missing row drops only that row. For
                    // example, plain paper 100 with custom type 6 at 20 and the other rows missing
                    // gives Mono 120.
                    startIndex = monoSummary.IndexOf("a3-tipo personalizado 6</p></td>") + "A3-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a3-tipo personalizado 2</p></td>") + "A3-Tipo personalizado 2</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // Labels row. The skip length comes from the literal as written, and the next
                    // "<p>" after that point starts the value.
                    startIndex = monoSummary.IndexOf("a3-etiquetas</p></td>") + "A3-etiqutas</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }


                // Colour rows are read only when a colour summary was cut above.
                if (colorSummary != "")
                {
                    try
                    {
                        startIndex = colorSummary.IndexOf("a3-papel comum</p></td>") + "A3-Papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                        // Colour is assigned here, not added, so the plain-paper colour row starts
                        // the colour sum that the following rows add to.
                        counterObject.Color = Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a3-tipo personalizado 6</p></td>") + "A3-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a3-tipo personalizado 2</p></td>") + "A3-Tipo personalizado 2</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a3-etiquetas</p></td>") + "A3-etiquetas</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    // With a colour section, Total is the sum: Mono 120 and Color 30 give Total
                    // 150, stored with both parts under this counter type.
                    counterObject.Total = counterObject.Mono + counterObject.Color;
                }
                else
                {
                    // Without a colour section, Total equals Mono and Color is left as the new
                    // Counter holds it.
                    counterObject.Total = counterObject.Mono;
                }

                // A size with a zero total is not reported.
                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // Only an exception outside the per-row handlers reaches here, so this warning is
                // rare compared with silently skipped rows.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture A3 Counter by Parser Web");
            }
            #endregion

            #region Resumo de Lados Monocromáticos A4
            try
            {
                string counterValue = "";
                // Created up front for the same reason as the A3 counter: the additions and Total
                // below need an object even without a plain-paper row.
                counterObject = new Counter(CounterType.Envelope_A4_Mono);
                try
                {
                    // A4 reads more rows than A3: plain paper, custom types 1 to 6, labels,
                    // timbrado and the card stock row, all summed into Mono.
                    startIndex = monoSummary.IndexOf("a4-papel comum</p></td>") + "A4-Papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                    // The A4 counter object is created again after its plain-paper value has
                    // parsed.
                    counterObject = new Counter(CounterType.Envelope_A4_Mono);
                    counterObject.Mono = Convert.ToInt32(counterValue);
                }
                catch { }

                //A4 - Tipo Personalizado:

                try
                {
                    // Each custom type row is searched from the start of the mono slice, so the
                    // order of these additions does not change the sum.
                    startIndex = monoSummary.IndexOf("a4-tipo personalizado 1</p></td>") + "A4-Tipo personalizado 1</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a4-tipo personalizado 3</p></td>") + "A4-Tipo personalizado 3</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // The skip uses the lowercase literal, which has the same length as the label
                    // searched.
                    startIndex = monoSummary.IndexOf("a4-tipo personalizado 4</p></td>") + "a4-tipo personalizado 4</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a4-tipo personalizado 5</p></td>") + "A4-Tipo personalizado 5</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a4-tipo personalizado 6</p></td>") + "A4-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a4-tipo personalizado 2</p></td>") + "A4-Tipo personalizado 2</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a4-etiquetas</p></td>") + "A4-Etiquetas</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // Letterhead-style row, added like the others; if it is absent its handler
                    // skips it.
                    startIndex = monoSummary.IndexOf("a4-timbrado</p></td>") + "a4-Timbrado</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // The card stock row is found by the "es" ending of its label, searched from the
                    // unaccented "a4-cart", so a row of another size ending in "es" is not read for it.
                    startIndex = monoSummary.IndexOf("es</p></td>", monoSummary.IndexOf("a4-cart")) + "es</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }

                //Cor - A4:

                if (colorSummary != "")
                {
                    try
                    {
                        // The plain-paper colour row sets Color, and the A4 colour rows below add
                        // to it in the same pattern as mono.
                        startIndex = colorSummary.IndexOf("a4-papel comum</p></td>") + "A4-Papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                        counterObject.Color = Convert.ToInt32(counterValue);
                    }
                    catch { }

                    //A4 - Tipo Personalizado:
                    try
                    {
                        // Custom types 1 to 6 are read for colour too, each in its own handler, so
                        // a missing type only drops that value.
                        startIndex = colorSummary.IndexOf("a4-tipo personalizado 1</p></td>") + "A4-Tipo personalizado 1</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-tipo personalizado 2</p></td>") + "A4-Tipo personalizado 2</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-tipo personalizado 3</p></td>") + "A4-Tipo personalizado 3</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-tipo personalizado 4</p></td>") + "A4-Tipo personalizado 4</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-tipo personalizado 5</p></td>") + "a4-tipo personalizado 5</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-tipo personalizado 6</p></td>") + "A4-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-etiquetas</p></td>") + "A4-Etiquetas</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a4-timbrado</p></td>") + "A4-Timbrado</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        // The same card stock lookup as for mono, applied to the colour section.
                        startIndex = colorSummary.IndexOf("es</p></td>", colorSummary.IndexOf("a4-cart")) + "es</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }

                    // For example, Mono 2000 and Color 500 give an A4 Total of 2500.
                    counterObject.Total = counterObject.Mono + counterObject.Color;
                }
                else
                {
                    // Mono-only devices or pages report Total equal to the mono sum.
                    counterObject.Total = counterObject.Mono;
                }

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }


            }
            catch
            {
                // The A4 counter is lost only when an exception escapes the per-row handlers.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture A4 Counter by Parser Web");
            }
            #endregion

            #region Resumo de Lados Monocromáticos A5
            try
            {
                string counterValue = "";
                // A5 reads only the plain-paper and custom type 6 rows, in both mono and colour.
                counterObject = new Counter(CounterType.Envelope_A5_Mono);
                try
                {
                    // The lowercase literal has the same length as the searched label, so the skip
                    // lands right after it.
                    startIndex = monoSummary.IndexOf("a5-papel comum</p></td>") + "a5-papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                    // The A5 counter object is created again after its plain-paper value has
                    // parsed.
                    counterObject = new Counter(CounterType.Envelope_A5_Mono);
                    counterObject.Mono = Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("a5-tipo personalizado 6</p></td>") + "A5-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                // Same colour switch as the larger sizes.
                if (colorSummary != "")
                {
                    try
                    {
                        startIndex = colorSummary.IndexOf("a5-papel comum</p></td>") + "a5-papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        // Set, not added, so the A5 colour sum starts from the plain-paper colour
                        // row.
                        counterObject.Color = Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("a5-tipo personalizado 6</p></td>") + "A5-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    // Total for A5 combines both sums, e.g. Mono 40 and Color 10 give 50.
                    counterObject.Total = counterObject.Mono + counterObject.Color;
                }
                else
                {
                    counterObject.Total = counterObject.Mono;
                }

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // Logged only; the parse continues with the legal size.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture A5 Counter by Parser Web");
            }
            #endregion

            #region Resumo de Lados Monocromáticos Legal

            try
            {
                string counterValue = "";
                // Created up front, so a missing plain-paper row still leaves an object for the
                // rows that follow.
                counterObject = new Counter(CounterType.Envelope_Legal_Mono);
                try
                {
                    // Legal rows are matched by the end of their label. "cio-papel comum" does not
                    // match the "cio 2-" row because the hyphen must follow "cio" directly, so the
                    // two plain-paper rows are read separately and summed.
                    startIndex = monoSummary.IndexOf("cio-papel comum</p></td>") + "cio-Papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                    // The legal counter object is created again after its plain-paper value has
                    // parsed.
                    counterObject = new Counter(CounterType.Envelope_Legal_Mono);
                    counterObject.Mono = Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // The second plain-paper legal row, added to the first.
                    startIndex = monoSummary.IndexOf("cio 2-papel comum</p></td>") + "cio 2-Papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // Custom type 6 row for this size, added like the plain-paper rows.
                    startIndex = monoSummary.IndexOf("cio-tipo personalizado 6</p></td>") + "cio-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                if (colorSummary != "")
                {
                    try
                    {
                        // Colour reads mirror the three mono rows: the first plain-paper row sets
                        // Color, and the other two add to it.
                        startIndex = colorSummary.IndexOf("cio-papel comum</p></td>") + "cio-Papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("cio 2-papel comum</p></td>") + "cio 2-Papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("cio-tipo personalizado 6</p></td>") + "cio-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }

                    // Total is the mono and colour sum when a colour summary exists.
                    counterObject.Total = counterObject.Mono + counterObject.Color;
                }
                else
                {
                    counterObject.Total = counterObject.Mono;
                }

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // Only an escape from the per-row handlers reaches here.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Legal Counter by Parser Web");
            }
            #endregion

            #region Resumo de Lados Monocromáticos Executivo
            try
            {
                string counterValue = "";
                // Created up front for the same reason as the other sizes.
                counterObject = new Counter(CounterType.Envelope_Exec_Mono);
                try
                {
                    // Executive rows read are plain paper and custom type 6.
                    startIndex = monoSummary.IndexOf("executivo-papel comum</p></td>") + "Executivo-Papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                    // Recreated after its value parses, as in the other paper sizes.
                    counterObject = new Counter(CounterType.Envelope_Exec_Mono);
                    counterObject.Mono = Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("executivo-tipo personalizado 6</p></td>") + "Executivo-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }

                // Colour rows are read only with a colour summary present.
                if (colorSummary != "")
                {
                    try
                    {
                        startIndex = colorSummary.IndexOf("executivo-papel comum</p></td>") + "Executivo-Papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        // Set, not added, so this starts the executive colour sum.
                        counterObject.Color = Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("executivo-tipo personalizado 6</p></td>") + "Executivo-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }

                    // Sum of both parts; for example, 30 mono and 5 colour give 35.
                    counterObject.Total = counterObject.Mono + counterObject.Color;
                }
                else
                {
                    counterObject.Total = counterObject.Mono;
                }

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // Logged only; the letter section still runs.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Executive Counter by Parser Web");
            }
            #endregion

            #region Resumo de Lados Monocromáticos Carta
            try
            {
                string counterValue = "";
                // Created before any lookup, so later additions always have an object.
                counterObject = new Counter(CounterType.Envelope_Letter_Mono);
                try
                {
                    // Letter rows read are plain paper and custom types 6 and 4.
                    startIndex = monoSummary.IndexOf("carta-papel comum</p></td>") + "Carta-Papel comum</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");

                    counterObject = new Counter(CounterType.Envelope_Letter_Mono);
                    counterObject.Mono = Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    startIndex = monoSummary.IndexOf("carta-tipo personalizado 6</p></td>") + "Carta-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                try
                {
                    // The skip uses the type 6 literal, which has the same length as the type 4
                    // label searched, so the position lands after the searched row.
                    startIndex = monoSummary.IndexOf("carta-tipo personalizado 4</p></td>") + "Carta-Tipo personalizado 6</p></td>".Length;
                    startIndex = monoSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                    finalIndex = monoSummary.IndexOf("</p></td>", startIndex);
                    counterValue = monoSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                    counterObject.Mono = counterObject.Mono + Convert.ToInt32(counterValue);
                }
                catch { }
                // Colour mirror of the three letter rows.
                if (colorSummary != "")
                {
                    try
                    {
                        startIndex = colorSummary.IndexOf("carta-papel comum</p></td>") + "Carta-Papel comum</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        // Set, not added, so this starts the letter colour sum.
                        counterObject.Color = Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        startIndex = colorSummary.IndexOf("carta-tipo personalizado 6</p></td>") + "carta-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }
                    try
                    {
                        // Same equal-length skip as the mono type 4 row.
                        startIndex = colorSummary.IndexOf("carta-tipo personalizado 4</p></td>") + "carta-Tipo personalizado 6</p></td>".Length;
                        startIndex = colorSummary.IndexOf("<p>", startIndex) + "<p>".Length;
                        finalIndex = colorSummary.IndexOf("</p></td>", startIndex);
                        counterValue = colorSummary.Substring(startIndex, finalIndex - startIndex).Replace(" ", "");
                        counterObject.Color = counterObject.Color + Convert.ToInt32(counterValue);
                    }
                    catch { }

                    // Sum of both parts; for example, 60 mono and 15 colour give 75.
                    counterObject.Total = counterObject.Mono + counterObject.Color;
                }
                else
                {
                    counterObject.Total = counterObject.Mono;
                }

                if (counterObject.Total > 0)
                {
                    counters.Add(counterObject);
                }
            }
            catch
            {
                // Logged only; the duplex section still runs.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Letter Counter by Parser Web");
            }
            #endregion

            #region Duplex
            try
            {
                // Reads from the full page, not html_summary, starting at the sheet count section
                // so that the pages-used label found is the one inside that section.
                startIndex = html.ToLower().IndexOf("contagem folhas de");
                // Positions are found in the lowercased page, and the digits are then cut from the
                // original page at those same positions.
                startIndex = html.ToLower().IndexOf("ginas usadas</p></td>", startIndex) + "ginas usadas </p></td>".Length;
                startIndex = html.ToLower().IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = html.ToLower().IndexOf("</p></td>", startIndex);

                // Each html.ToLower() call lowercases the whole page again. A missing label or
                // non-numeric cell throws into the handler below.
                int pagesWithQuantityOfSlides = Convert.ToInt32(html.Substring(startIndex, finalIndex - startIndex).Replace(" ", ""));

                // The selected sides label is searched from the start of the page and gives the
                // same figure the first section read.
                startIndex = html.ToLower().IndexOf("lados selecionados</p></td>");
                startIndex = html.ToLower().IndexOf("<p>", startIndex) + "<p>".Length;
                finalIndex = html.ToLower().IndexOf("</p></td>", startIndex);

                int fileWithQuantityOfSlides = Convert.ToInt32(html.Substring(startIndex, finalIndex - startIndex).Replace(" ", ""));

                // A duplex count is produced only when there are more sides than sheets.
                if (fileWithQuantityOfSlides > pagesWithQuantityOfSlides)
                {
                    counterObject = new Counter(CounterType.Duplex);
                    // Derived count: 1300 sides on 1000 sheets give (1300 - 1000) * 2 = 600.
                    counterObject.Total = (fileWithQuantityOfSlides - pagesWithQuantityOfSlides) * 2;
                    if (counterObject.Total > 0)
                    {
                        counters.Add(counterObject);
                    }
                }
                else
                {
                    // Equal or fewer sides than sheets lands in the handler below, so no duplex
                    // counter is added in that case.
                    throw new Exception("Valores inválidos para calculo de contador duplex.");
                }
            }
            catch
            {
                // Logged only; the general counters are still read.
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Duplex Counter by Parser Web");
            }
            #endregion

            #region Contadores Gerais

            //CONTADORES GERAIS
            string strHtmlTotal = "usodedigitaliza";

            // Line breaks and spaces are removed so the markers, written without spaces, match
            // regardless of the page's formatting. This runs after every earlier section, all of
            // which used the unaltered page.
            html = html.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            //CONTADORES GERAIS FROM WEB PAGE
            GetCounterInHtmlWhere(html, strHtmlTotal, "pia", CounterType.TotalPaginasCopia, false, false, counters);
            // Every call gets the same whitespace-free page, the same marker string, its own row
            // label and counter type, and the shared counters list.
            GetCounterInHtmlWhere(html, strHtmlTotal, "fax", CounterType.TotalPaginasFax, false, false, counters);
            // Three calls pass TotalPaginasLAN, with the row labels rede, usbdireta and local.
            GetCounterInHtmlWhere(html, strHtmlTotal, "rede", CounterType.TotalPaginasLAN, false, false, counters);
            GetCounterInHtmlWhere(html, strHtmlTotal, "usbdireta", CounterType.TotalPaginasLAN, false, false, counters);
            GetCounterInHtmlWhere(html, strHtmlTotal, "local", CounterType.TotalPaginasLAN, false, false, counters);
            #endregion
            // Holds only the counters that parsed with a positive total, plus whatever the helper
            // calls placed in the list.
            return counters;
        }

        /// <summary>
        /// Supplies come in two steps: the base class loads them, then statuses from a separate
        /// helper are copied onto them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Runs first, so SuppliesList holds the entries whose statuses are set below.
            base.LoadSuppliesList();
            // Built from the resolved IP address alone; none of the device's HTTP credentials are
            // passed to it.
            NpapHelper s = new NpapHelper(printerDevice.IpAddressResolved);

            // The returned statuses are read by position, with the same index as the supplies
            // list.
            var suppliesBySnmpStatus = s.GetAllSuppliesStatus();

            // i runs from 0 to Count - 2, pairing each supply with the status at the same index.
            // Both lists must therefore be in the same order, and the last supply's status is not
            // set here. With an empty list the loop does not run.
            for (int i = 0; i < printerDevice.SuppliesList.Count - 1; i++)
            {
                printerDevice.SuppliesList[i].StatusRemain = suppliesBySnmpStatus[i];
            }
        }
    }
}
