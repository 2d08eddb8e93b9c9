/*
 * Collects usage counters and supply statuses for one printer and stores them on the PrinterDevice
 * given to the constructor. LoadCountersList fetches the device statistics page over HTTP with a
 * language cookie. It then picks a language from marker words and passes the raw HTML to one of
 * three string-scanning parsers, whose returned list replaces the device's CountersList. Each
 * parser finds fixed label texts with IndexOf, cuts out the value cell that follows, converts it
 * with Convert.ToInt32 and keeps only counters whose Total is above zero. LoadSuppliesList lets
 * the base class build the supply list, then copies statuses from NpapHelper onto it by position.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkWebParser;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Reads usage counters from the device statistics web page and supply status, picking the parser
/// by the language the page is rendered in.
/// </summary>
public class LexmarkX644e : LexmarkStatistics
{
    private string _urlGeneralSettings;
    /// <summary>
    /// Absolute URL of the statistics page. LoadCountersList requests it on every call, so counters
    /// always come from a fresh fetch and nothing from the page is cached between calls.
    /// </summary>
    private string _urlDeviceStatistics;

    /// <summary>
    /// Stores the device and derives the page URLs from its AddressName. Apart from a debug log
    /// line, nothing happens here, so constructing the object makes no network request.
    /// </summary>
    public LexmarkX644e(PrinterDevice printerDevice)
    {
        // Set first because the log line right after reads the device's manufacturer, model and
        // resolved IP through this member.
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        // Both URLs are built from AddressName, not the resolved IP used in the log lines.
        this._urlGeneralSettings = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/gen/general.html";
        this._urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/reports/devicestatistics.html";
    }

    /// <summary>
    /// Runs in three steps: fetch, detect the language, parse. CountersList is assigned only after
    /// a parser returns. A fetch failure, an unguarded opening search in the English or Spanish
    /// parser, or an unknown language therefore leaves the device's previous counters as they were.
    /// </summary>
    public override void LoadCountersList()
    {
        // Starts empty. RequestHTML's result replaces it, and if the request throws, nothing after
        // the try runs.
        string stxHtml = String.Empty;
        // The same language cookie is passed both to the constructor and through the Cookies
        // property before the request is made.
        HttpInspector httpInspector = new HttpInspector(this._urlDeviceStatistics, new System.Net.Cookie[1]
        { new System.Net.Cookie("lexlang", "16")});
        httpInspector.Cookies = new System.Net.Cookie[1]
        { new System.Net.Cookie("lexlang", "16")};

        // Logged before the request, so the URL appears in the log even when the fetch then fails.
        AgentSDK.Log.Debug($"{this.printerDevice.Model} ({this.printerDevice.IpAddressResolved}) using parser web counters loader. Url: {this._urlDeviceStatistics}");

        try
        {
            // Network or HTTP failures are rethrown to the caller, so no counters are replaced
            // when the page cannot be fetched.
            stxHtml = httpInspector.RequestHTML();
        }
        catch
        {
            // A bare throw keeps the original exception and its stack trace for the caller.
            throw;
        }

        // The detected language decides which label texts are searched. Each parser returns a new
        // list that replaces CountersList as a whole.
        switch (this.GetLanguageHtmlParser(stxHtml))
        {
            // Every case passes the same HTML string. When a parser matches no blocks it still
            // returns an empty list, and that empty list clears the counters stored on the device.
            case Enums.Language.EN_EN:
                this.printerDevice.CountersList = this.GetCountersListHtmlParserInEnglish(stxHtml);
                break;
            // Selected when the page contains "impresos". That check comes first in
            // GetLanguageHtmlParser, so it takes priority over the Portuguese marker.
            case Enums.Language.ES_ES:
                this.printerDevice.CountersList = this.GetCountersListHtmlParserInEspanol(stxHtml);
                break;
            // The Portuguese parser may call the base loader itself and return whatever
            // CountersList holds afterwards. In that case this assignment writes the base loader's
            // result back onto the device.
            case Enums.Language.PT_BR:
                this.printerDevice.CountersList = this.GetCountersListHtmlParserInPortuguese(stxHtml);
                break;
            case Enums.Language.Unknown:
                // An unrecognised page is an error rather than an empty result, so the previous
                // CountersList is left unchanged.
                throw new LanguagueException("It will not be possible to perform the parser to search the list of counters because the HMTL page of the device is in non-approved language.");
        }
    }

    /// <summary>
    /// Parses the Portuguese page. Each block has its own try/catch, so a label that is absent or a
    /// value that will not convert skips only that counter. Counters whose Total is 0 are never
    /// added.
    /// </summary>
    private List<Counter> GetCountersListHtmlParserInPortuguese(String html)
    {
        // A new list on every call. It is the method's result unless the fallback path returns the
        // device's list instead.
        List<Counter> countersList = new List<Counter>();
        // iSP and iEP are reused as start and end indices by every block below. Each block sets
        // both before it cuts a substring, so values left over from an earlier block do not leak
        // into a later one.
        int iSP = 0, iEP = 0;
        // Holds the media side slice. If the first search fails, the method returns early through
        // the fallback, so later blocks only run with a non-empty slice.
        String T = String.Empty;
        // Placeholder only. Each block assigns a new typed Counter before filling it in.
        Counter counterTmp = new Counter();

        #region CONTAGEM DE LADOS DE MÍDIA

        try
        {
            // T covers the text from the media side count heading up to the first closing table
            // tag after it. Every later search, except the sheet count and scan usage, looks only
            // inside this slice.
            iSP = html.ToLower().IndexOf("contagem lados de m");
            // If the heading is missing, iSP is -1. IndexOf with a negative start index then
            // throws ArgumentOutOfRangeException, which reaches the catch below and triggers the
            // fallback.
            iEP = html.ToLower().IndexOf("</table>", iSP);
            // The indices come from the lowercased page, but the substring is cut from the
            // original text. This relies on lowercasing keeping the string length unchanged, which
            // holds for the tags and labels searched here.
            T = html.Substring(iSP, iEP - iSP);

            #region TOTAL DE LADOS DE MIDIAS SELECIONADOS

            // Adding the label length moves the start index to the first character of the value
            // cell.
            iSP = T.IndexOf("Lados selecionados</p></td><td><p>") + ("Lados selecionados</p></td><td><p>".Length);
            // Worked example: in "Lados selecionados</p></td><td><p>4 210</p></td>", iSP lands on
            // "4" and iEP on the following "<", so the substring is "4 210", which becomes 4210.
            iEP = T.IndexOf("</p></td>", iSP);
            // Spaces are removed so that a value written with spaced digit groups, such as "12
            // 345", still converts.
            String value = T.Substring(iSP, iEP - iSP).Replace(" ", "");
            // Only Total is set for this counter type. Mono and Color keep whatever the Counter
            // constructor gives them.
            counterTmp = new Counter(CounterType.MEDIA_SIDE_SELECT_COUNT);
            // Convert.ToInt32 throws FormatException on an empty or non-numeric value, such as one
            // using dots or commas as separators, and OverflowException above Int32.MaxValue.
            // Either one sends control to the fallback catch.
            counterTmp.Total = Convert.ToInt32(value);
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
            #endregion
        }
        catch
        {
            // If the media side table cannot be found, the base class loader runs instead. Its
            // result in CountersList is returned, so nothing from this parser is used.
            base.LoadCountersList();
            // Returns right away, so the print, fax, copy, paper size, duplex and scan sections do
            // not run after the fallback.
            return this.printerDevice.CountersList;
        }

        #endregion

        #region CONTAGENS DE IMPRESSÃO

        try
        {
            // This takes the print block from its heading to 60 characters past the "Total" label.
            // That is far enough to include the total's value cell, which the Total search below
            // needs.
            iSP = T.IndexOf("<b>Imprimir</b></p></td><td><p>");
            // When the Total label is absent, IndexOf returns -1 and the end becomes 59. If that
            // falls before iSP, or the 60-character margin runs past the end of T, Substring
            // throws and only this counter is lost.
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            // The length of the full label is added after matching only its unaccented prefix, so
            // the differing character is still counted and the index lands on the value.
            iSP = tmpT.IndexOf("Monocrom") + ("Monocrom?tica</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            // A stray ">" is removed as well, in case the skip lands one character short and
            // includes the tag end.
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            // tmpT begins at the print heading and stops just past the first Total label after it,
            // so the first "Total" in tmpT is that same label.
            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            // The closing tag must fall inside the 60-character margin. "Total</p></td><td><p>"
            // takes 21 characters, leaving 39 for the value and the 9-character "</p></td>", so
            // values of up to 30 characters fit.
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            counterTmp = new Counter(CounterType.PRINTER_USE);
            counterTmp.Total = Convert.ToInt32(totalValue);
            // Mono is converted after Total. If Mono fails, the counter is discarded entirely,
            // including a Total that converted correctly.
            counterTmp.Mono = Convert.ToInt32(monoValue);
            // Colour is derived rather than read. For example, Total 1500 and Mono 1200 give Color
            // 300.
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);

        }
        catch { }

        #endregion

        #region CONTAGENS FAX

        try
        {
            // Same window logic as the print block, keyed on the fax heading. Each block has its
            // own try, so a failure here does not affect the print or copy counters.
            iSP = T.IndexOf("<b>Fax</b></p></td><td><p>");
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            iSP = tmpT.IndexOf("Monocrom") + ("Monocrom?tica</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            // Stray ">" characters are not stripped from the total, only from the mono value. A
            // total cell that picks up a ">" fails conversion and drops the fax counter.
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            counterTmp = new Counter(CounterType.FAX_COUNT);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            // Color is not clamped at zero. Total 90 with Mono 100 would store Color -10.
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);

        }
        catch { }

        #endregion

        #region CONTAGENS COPIA

        try
        {
            // The search uses only the unaccented end of the copy heading.
            iSP = T.IndexOf("pia</b></p></td><td><p>");
            // The Total search starts at the copy heading, so a Total label belonging to the print
            // or fax block earlier in T is never picked up here.
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            // Here the added length comes from an unaccented spelling of the label. This works
            // only when it has the same character count as the label on the page.
            iSP = tmpT.IndexOf("Monocrom") + ("Monocromatica</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            // Created only after both values were cut out. If any cut fails, the exception skips
            // this line and nothing is added for copies.
            counterTmp = new Counter(CounterType.COPY_COUNT);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region TAMANHOS DE MIDIA

        // Both slices default to empty strings. When a heading is missing, CountersWebParser still
        // receives the empty string for that slice.
        String html_monoSidesPrinted = "";
        String html_colorSidesPrinted = "";

        #region GET MONOCROMÁTICO
        try
        {
            try
            {
                // The search is case-insensitive, but the slice is cut from the original-case
                // text. The slice ends at the first "total" after the heading, so it holds only
                // the per-size rows.
                iSP = T.ToLower().IndexOf("ticos impressos</b></p></td><td><p>");
                // If the heading is missing, iSP is -1. This IndexOf then throws, and
                // html_monoSidesPrinted stays empty.
                iEP = T.ToLower().IndexOf("total", iSP);
                html_monoSidesPrinted = T.Substring(iSP, iEP - iSP);
            }
            catch { }

            #region get color

            // A missing colour section leaves html_colorSidesPrinted empty. The inner catch keeps
            // that from affecting the mono slice.
            try
            {
                // The search starts at the beginning of T rather than after the mono slice, so the
                // mono and colour headings are found independently of the order in which they
                // appear.
                iSP = T.ToLower().IndexOf("lados coloridos impressos</b></p></td><td><p>");
                iEP = T.ToLower().IndexOf("total", iSP);
                html_colorSidesPrinted = T.Substring(iSP, iEP - iSP);
            }
            catch { }
            #endregion
        }
        catch
        {
            // Returns the counters collected so far, skipping the per-size, duplex and scan
            // sections that follow.
            return countersList;
        }
        #endregion

        // Used only by the duplex block below. Earlier blocks use counterTmp.
        Counter tmpCounter;

        // Per-size counters for Portuguese are built by CountersWebParser from the two slices.
        // Either slice may be empty.
        countersList.AddRange(new CountersWebParser().ParseCounters(html_monoSidesPrinted, html_colorSidesPrinted));

        #region MEDIA SHEET COUNT

        try
        {
            // This searches the whole page, not T, because the sheet count table lies outside the
            // media side slice.
            iSP = html.ToLower().IndexOf("contagem folhas de m"); // Contagem folhas
            // Chained search: each IndexOf starts where the previous one matched. If any label in
            // the chain is missing, the -1 start makes the next IndexOf throw, and the duplex
            // counter is skipped.
            iSP = html.ToLower().IndexOf("ginas usadas", iSP); // páginas usadas
            // 16 is the length of "</p></td><td><p>", so the index moves past the label cell to
            // the value.
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16; // <valor das páginas processadas>
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            // Spaces are stripped before conversion, as for the values inside T. Any other
            // separator makes Convert.ToInt32 throw and skips this block.
            Int32 qtdFolhas = Convert.ToInt32(html.Substring(iSP, iEP - iSP).Replace(" ", ""));

            // This finds the first "lados selecionados" on the page, the same picked-sides figure
            // read at the start of this method.
            iSP = html.ToLower().IndexOf("lados selecionados"); // lados selecionados
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16; // <valor dos lados processados>
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            Int32 qtdLadosFolha = Convert.ToInt32(html.Substring(iSP, iEP - iSP).Replace(" ", ""));

            // Each two-sided sheet adds one extra side, so sides minus sheets is the number of
            // duplex sheets. Multiplying by 2 gives the sides printed on them. For example, 1300
            // sides and 1000 sheets give 600. When sides do not exceed sheets, no duplex counter
            // is added.
            if (qtdLadosFolha > qtdFolhas) {
                tmpCounter = new Counter(CounterType.IDENTIFIED_DUPLEX_COUNT);
                tmpCounter.Total = (qtdLadosFolha - qtdFolhas)*2;
                if (tmpCounter.Total > 0)
                    countersList.Add(tmpCounter);
            }
        }
        catch { }

        #endregion

        #endregion

        #region USO DE DIGITALIZAÇÃO

        // Obs: o get encontra os valores pesquisados na última tabela da página
        String T_Lock = "uso de digitaliza";

        // The five scan rows are read from the table after the "uso de digitaliza" heading. Two
        // different rows are both mapped to USB_SCANNING_COUNT.
        GetCounterInHtmlWhere(html, T_Lock, "pia", CounterType.COLOR_SCANNING_COUNT, false, false, countersList); // cópia
        // Every call receives the full page, the same heading text and the list being built, so
        // any counters it produces go into this same list.
        GetCounterInHtmlWhere(html, T_Lock, "fax", CounterType.MONO_SCANNING_COUNT, false, false, countersList);
        GetCounterInHtmlWhere(html, T_Lock, "rede", CounterType.NETWORK_SCANNING_COUNT, false, false, countersList); // de rede
        GetCounterInHtmlWhere(html, T_Lock, "usb direta", CounterType.USB_SCANNING_COUNT, false, false, countersList); // usb direta
        GetCounterInHtmlWhere(html, T_Lock, "local", CounterType.USB_SCANNING_COUNT, false, false, countersList); // local
        #endregion

        // Returned to LoadCountersList, which stores it as the device's CountersList.
        return countersList;
    }

    /// <summary>
    /// Parses the English page. The opening search is outside any try, so a missing media side
    /// heading throws to the caller. The Portuguese parser falls back to the base loader in that
    /// case instead.
    /// </summary>
    private List<Counter> GetCountersListHtmlParserInEnglish(String html)
    {
        // Filled block by block. Every block has its own try, so one missing row does not stop the
        // others.
        List<Counter> countersList = new List<Counter>();
        // Case-sensitive search on the original text, so the heading must appear with exactly this
        // capitalisation and bold markup.
        int iSP = html.IndexOf("<b>Media Side Count</b></p></td><td><p>");
        // The closing table tag is found on the lowercased page. The index is then used on the
        // original text, which has the same length for these tags.
        int iEP = html.ToLower().IndexOf("</table>", iSP);
        String T = html.Substring(iSP, iEP - iSP);
        // Placeholder only. Each block assigns its own typed Counter before filling it in.
        Counter counterTmp = new Counter();

        #region TOTAL DE LADOS DE MIDIAS SELECIONADOS

        // Unlike the Portuguese parser, a failure here is swallowed and the remaining blocks still
        // run. There is no fallback to the base loader.
        try
        {
            iSP = T.IndexOf("Picked Sides</p></td><td><p>") + ("Picked Sides</p></td><td><p>".Length);
            iEP = T.IndexOf("</p></td>", iSP);
            String value = T.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");
            // Only Total is set for this counter type. A page value of 0 means no entry is added.
            counterTmp = new Counter(CounterType.MEDIA_SIDE_SELECT_COUNT);
            counterTmp.Total = Convert.ToInt32(value);
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region CONTAGENS DE IMPRESSÃO

        try
        {
            // If the print heading is missing, iSP is -1, and IndexOf with that start throws,
            // which skips the print counter.
            iSP = T.IndexOf("<b>Print</b></p></td><td><p>");
            // The window runs 60 characters past the "Total" label so that its value cell is
            // inside tmpT.
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            // The label has no accented characters, so its full length can be used directly,
            // unlike the Portuguese mono label.
            iSP = tmpT.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            // Worked example: "Total</p></td><td><p>1 500</p></td>" yields "1500" after spaces are
            // removed. With Mono 1200, Color becomes 300.
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            counterTmp = new Counter(CounterType.PRINTER_USE);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            // For example, Total 800 and Mono 800 give Color 0.
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            // Zero totals are not added, even when Mono converted correctly.
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);

        }
        catch { }

        #endregion

        #region CONTAGENS FAX

        try
        {
            // The Total search starts at the fax heading, so it finds the fax block's own Total
            // rather than the print block's.
            iSP = T.IndexOf("<b>Fax</b></p></td><td><p>");
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            // tmpT begins at the fax heading, so the first Mono label in it belongs to the fax
            // rows.
            iSP = tmpT.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            // Color is derived as in the print block, with no lower bound.
            counterTmp = new Counter(CounterType.FAX_COUNT);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);

        }
        catch { }

        #endregion

        #region CONTAGENS COPIA

        try
        {
            // The copy heading is matched case-sensitively on the original text, like every other
            // label in T.
            iSP = T.IndexOf("<b>Copy</b></p></td><td><p>");
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            // If the copy Total cannot be found within T, the computed end is invalid, Substring
            // throws, and no copy counter is added.
            String tmpT = T.Substring(iSP, iEP - iSP);

            iSP = tmpT.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            // The copy counter follows the same Total, Mono and derived Color rule as the print
            // and fax counters.
            counterTmp = new Counter(CounterType.COPY_COUNT);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region TAMANHOS DE MIDIA

        String html_monoSidesPrinted = "";
        String html_colorSidesPrinted = "";

        #region GET MONOCROMÁTICO
        try
        {
            try
            {
                // This search is case-sensitive, unlike the Portuguese one. The slice ends at the
                // first "Total" after the heading.
                iSP = T.IndexOf("Mono Sides Printed</b></p></td><td><p>");
                // The search is case-sensitive. A lowercase "total" among the per-size rows does
                // not end the slice; only a capitalised "Total" does.
                iEP = T.IndexOf("Total", iSP);
                html_monoSidesPrinted = T.Substring(iSP, iEP - iSP);
            }
            catch { }

            #region get color

            try
            {
                // The colour heading is searched from the start of T, so it is found whether it
                // appears before or after the mono section.
                iSP = T.IndexOf("Color Sides Printed</b></p></td><td><p>");
                iEP = T.IndexOf("Total", iSP);
                html_colorSidesPrinted = T.Substring(iSP, iEP - iSP);
            }
            catch { }
            #endregion
        }
        catch { return countersList; }
        #endregion

        #region A3

        // For each paper size, the plain paper row is required. If it is missing or unconvertible,
        // the whole size is skipped. Custom type and card stock rows are optional and added to it
        // when present.
        try
        {
            // If the label is missing, IndexOf returns -1 and the added length still gives a
            // positive offset. The value is then read from an unrelated position, and it counts
            // only if Substring and Convert succeed.
            iSP = html_monoSidesPrinted.IndexOf("A3-Plain Paper</p></td><td><p>") + ("A3-Plain Paper</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            // Worked example: "A3-Plain Paper</p></td><td><p>120</p></td>" gives "120", and Mono
            // starts at 120.
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_A3_MONO);
            // The plain paper value is converted before any optional row is read. A failure here
            // throws to the outer catch, so A3 gets no counter at all.
            counterTmp.Mono = Convert.ToInt32(value);
            try
            {
                // Each optional row has its own try. A missing or unconvertible row leaves the
                // Mono sum built so far untouched.
                iSP = html_monoSidesPrinted.IndexOf("A3-Custom Type 6</p></td><td><p>") + ("A3-Custom Type 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }
            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A3-Custom Type 2</p></td><td><p>") + ("A3-Custom Type 2</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }
            // Colour rows are read only when a colour section was found. Otherwise Total equals
            // Mono and Color keeps its default.
            if (html_colorSidesPrinted != "")
            {
                // The colour plain paper read has no try of its own. If it fails, the outer catch
                // drops the whole A3 counter, including its mono part.
                iSP = html_colorSidesPrinted.IndexOf("A3-Plain Paper</p></td><td><p>") + ("A3-Plain Paper</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Color = Convert.ToInt32(value);
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A3-Custom Type 6</p></td><td><p>") + ("A3-Custom Type 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    // Colour custom rows are added on top of the colour plain paper value, in the
                    // same way the mono rows are summed.
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A3-Custom Type 2</p></td><td><p>") + ("A3-Custom Type 2</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }

                // For example, Mono 120 + 30 + 5 and Color 40 give Total 195.
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region A4

        try
        {
            // A4 sums one more optional row than A3: card stock. This happens in both the mono and
            // colour sections.
            iSP = html_monoSidesPrinted.IndexOf("A4-Plain Paper</p></td><td><p>") + ("A4-Plain Paper</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            // Created after the plain paper value was cut out. If that cut fails, nothing is
            // created or added for A4.
            counterTmp = new Counter(CounterType.PAPER_SIZE_A4_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A4-Custom Type 6</p></td><td><p>") + ("A4-Custom Type 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A4-Custom Type 2</p></td><td><p>") + ("A4-Custom Type 2</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            try
            {
                // Card stock is added to Mono. A missing label is swallowed by its own catch.
                iSP = html_monoSidesPrinted.IndexOf("A4-Card Stock</p></td><td><p>") + ("A4-Card Stock</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }


            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("A4-Plain Paper</p></td><td><p>") + ("A4-Plain Paper</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // The colour plain paper value replaces Color. The optional colour rows are then
                // added to it.
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A4-Custom Type 6</p></td><td><p>") + ("A4-Custom Type 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A4-Custom Type 2</p></td><td><p>") + ("A4-Custom Type 2</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A4-Card Stock</p></td><td><p>") + ("A4-Card Stock</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                // Worked example: Mono 500 + 20 + 0 + 10 = 530 and Color 70 + 5 = 75 give Total
                // 605.
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region A5

        try
        {
            // A5 reads Custom Type 6 only for mono, but both custom types for colour.
            iSP = html_monoSidesPrinted.IndexOf("A5-Plain Paper</p></td><td><p>") + ("A5-Plain Paper</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            // A5 uses the same rule as the other sizes: the plain paper row is required, and the
            // colour rows are read only when a colour slice exists.
            counterTmp = new Counter(CounterType.PAPER_SIZE_A5_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A5-Custom Type 6</p></td><td><p>") + ("A5-Custom Type 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }


            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("A5-Plain Paper</p></td><td><p>") + ("A5-Plain Paper</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // A failure here drops the whole A5 counter through the outer catch, even though
                // the mono part was read correctly.
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A5-Custom Type 6</p></td><td><p>") + ("A5-Custom Type 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A5-Custom Type 2</p></td><td><p>") + ("A5-Custom Type 2</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region Legal

        try
        {
            // Legal reads only the plain paper and Custom Type 6 rows, in both the mono and colour
            // sections.
            iSP = html_monoSidesPrinted.IndexOf("Legal-Plain Paper</p></td><td><p>") + ("Legal-Plain Paper</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            // Stored under PAPER_SIZE_LEGAL_MONO even when colour values are added to its Total.
            counterTmp = new Counter(CounterType.PAPER_SIZE_LEGAL_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("Legal-Custom Type 6</p></td><td><p>") + ("Legal-Custom Type 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("Legal-Plain Paper</p></td><td><p>") + ("Legal-Plain Paper</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // Not guarded by its own try, so an unreadable colour plain paper row removes the
                // Legal counter.
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("Legal-Custom Type 6</p></td><td><p>") + ("Legal-Custom Type 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region Executivo

        try
        {
            // Executive uses the same two rows as Legal: plain paper and Custom Type 6.
            iSP = html_monoSidesPrinted.IndexOf("Executive-Plain Paper</p></td><td><p>") + ("Executive-Plain Paper</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            // Stored under PAPER_SIZE_EXEC_MONO. Its Total includes colour sides whenever a colour
            // slice was found.
            counterTmp = new Counter(CounterType.PAPER_SIZE_EXEC_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("Executive-Custom Type 6</p></td><td><p>") + ("Executive-Custom Type 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }


            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("Executive-Plain Paper</p></td><td><p>") + ("Executive-Plain Paper</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // Read only when the colour slice is non-empty. A conversion failure drops the
                // whole Executive counter.
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("Executive-Custom Type 6</p></td><td><p>") + ("Executive-Custom Type 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }

                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region Letter

        try
        {
            // Letter also reads only plain paper and Custom Type 6.
            iSP = html_monoSidesPrinted.IndexOf("Letter-Plain Paper</p></td><td><p>") + ("Letter-Plain Paper</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            // Stored under PAPER_SIZE_LETTER_MONO. Its Total combines mono and colour like the
            // other sizes.
            counterTmp = new Counter(CounterType.PAPER_SIZE_LETTER_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("Letter-Custom Type 6</p></td><td><p>") + ("Letter-Custom Type 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("Letter-Plain Paper</p></td><td><p>") + ("Letter-Plain Paper</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // A failure of this required colour row skips the Letter counter entirely.
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("Letter-Custom Type 6</p></td><td><p>") + ("Letter-Custom Type 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #endregion

        #region MEDIA SHEET COUNT

        try
        {
            // Sheets are read from the first "picked sheets" after the media sheet count heading.
            // Sides come from the first "picked sides" anywhere on the page.
            iSP = html.ToLower().IndexOf("media sheet count");
            // A missing heading gives -1, and this IndexOf then throws, so the duplex block is
            // skipped without affecting the counters already collected.
            iSP = html.ToLower().IndexOf("picked sheets", iSP);
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16;
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            Int32 qtdFolhas = Convert.ToInt32(html.Substring(iSP, iEP - iSP).Replace(" ", ""));

            // This search is not chained to the sheet count heading, so the first "picked sides"
            // anywhere on the page supplies the value.
            iSP = html.ToLower().IndexOf("picked sides");
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16;
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            Int32 qtdLadosFolha = Convert.ToInt32(html.Substring(iSP, iEP - iSP).Replace(" ", ""));

            // The guard keeps the derived count from going negative or zero when the page reports
            // at least as many sheets as sides.
            if (qtdLadosFolha > qtdFolhas)
            {
                counterTmp = new Counter(CounterType.IDENTIFIED_DUPLEX_COUNT);
                // For example, 2500 picked sides and 2000 picked sheets give 1000 duplex sides.
                counterTmp.Total = (qtdLadosFolha - qtdFolhas) * 2;
                if (counterTmp.Total > 0)
                    countersList.Add(counterTmp);
            }
        }
        catch { }

        #endregion

        #region USO DE DIGITALIZAÇÃO OU SCAN

        // Obs: o get encontra os valores pesquisados na última tabela da página
        try
        {
            // Only the network row after the "scan usage" heading is read for English. Other scan
            // rows are not counted.
            iSP = html.ToLower().IndexOf("scan usage");
            // If "scan usage" or "network" is missing, the -1 start makes the next IndexOf throw,
            // and no scan counter is added.
            iSP = html.ToLower().IndexOf("network", iSP);
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16;
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            String value = html.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.NETWORK_SCANNING_COUNT);
            // Only Total is set. A network scan count of 0 adds nothing.
            counterTmp.Total = Convert.ToInt32(value);
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }
        #endregion

        // Returned to LoadCountersList, which replaces the device's CountersList with it.
        return countersList;
    }

    /// <summary>
    /// Parses the Spanish page with the same layout and rules as the English parser. The opening
    /// search is likewise unguarded, so a missing media side heading throws to the caller.
    /// </summary>
    private List<Counter> GetCountersListHtmlParserInEspanol(String html)
    {
        // Filled block by block, as in the English parser, with one try per block.
        List<Counter> countersList = new List<Counter>();
        // The heading is matched without its accented character, so the page text must match this
        // spelling exactly.
        int iSP = html.IndexOf("<b>Cmputo de caras del papel</b></p></td><td><p>");
        // The closing table tag is located in the lowercased page and used on the original text,
        // as in the English parser.
        int iEP = html.ToLower().IndexOf("</table>", iSP);
        // If the heading or the closing tag is missing, Substring or IndexOf throws here, and the
        // exception propagates out of LoadCountersList.
        String T = html.Substring(iSP, iEP - iSP);
        Counter counterTmp = new Counter();

        #region TOTAL DE LADOS DE MIDIAS SELECIONADOS

        try
        {
            // This row is stored as MEDIA_SIDE_SELECT_COUNT, the same type the English parser uses
            // for its picked sides row.
            iSP = T.IndexOf("Caras cargadas</p></td><td><p>") + ("Caras cargadas</p></td><td><p>".Length);
            iEP = T.IndexOf("</p></td>", iSP);
            String value = T.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");
            counterTmp = new Counter(CounterType.MEDIA_SIDE_SELECT_COUNT);
            counterTmp.Total = Convert.ToInt32(value);
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region CONTAGENS DE IMPRESSÃO

        try
        {
            // The print heading text is Spanish, but the Mono and Total labels searched inside the
            // window are the same strings as in the English parser.
            iSP = T.IndexOf("<b>Impresas</b></p></td><td><p>");
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            iSP = tmpT.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            counterTmp = new Counter(CounterType.PRINTER_USE);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);

        }
        catch { }

        #endregion

        #region CONTAGENS FAX

        try
        {
            // Keyed on the same fax heading text as the other two parsers. The window again
            // extends 60 characters past the fax block's Total label.
            iSP = T.IndexOf("<b>Fax</b></p></td><td><p>");
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            iSP = tmpT.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            counterTmp = new Counter(CounterType.FAX_COUNT);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);

        }
        catch { }

        #endregion

        #region CONTAGENS COPIA

        try
        {
            // The Total search starts at this heading, so the copy counter reads its own Total
            // rather than an earlier block's.
            iSP = T.IndexOf("<b>Copia</b></p></td><td><p>");
            iEP = T.IndexOf("Total</p></td><td><p>", iSP) + 60;
            String tmpT = T.Substring(iSP, iEP - iSP);

            iSP = tmpT.IndexOf("Mono</p></td><td><p>") + ("Mono</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String monoValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "").Replace(">", "");

            iSP = tmpT.IndexOf("Total</p></td><td><p>") + ("Total</p></td><td><p>".Length);
            iEP = tmpT.IndexOf("</p></td>", iSP);
            String totalValue = tmpT.Substring(iSP, iEP - iSP).Replace(" ", "");

            // Color is Total minus Mono, with no lower bound.
            counterTmp = new Counter(CounterType.COPY_COUNT);
            counterTmp.Total = Convert.ToInt32(totalValue);
            counterTmp.Mono = Convert.ToInt32(monoValue);
            counterTmp.Color = counterTmp.Total - counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region TAMANHOS DE MIDIA

        String html_monoSidesPrinted = "";
        String html_colorSidesPrinted = "";

        #region GET MONOCROMÁTICO
        try
        {
            try
            {
                // Case-sensitive search. If the heading is absent, the mono slice stays empty and
                // every per-size block below fails at its plain paper read.
                iSP = T.IndexOf("Caras impresas en negro</b></p></td><td><p>");
                iEP = T.IndexOf("Total", iSP);
                html_monoSidesPrinted = T.Substring(iSP, iEP - iSP);
            }
            catch { }

            #region get color

            try
            {
                // Found independently of the mono heading because the search starts at the
                // beginning of T.
                iSP = T.IndexOf("Caras impresas en color</b></p></td><td><p>");
                iEP = T.IndexOf("Total", iSP);
                html_colorSidesPrinted = T.Substring(iSP, iEP - iSP);
            }
            catch { }
            #endregion
        }
        catch { return countersList; }
        #endregion

        #region A3

        try
        {
            // The plain paper row is required for A3. The two custom type rows are optional
            // additions to it.
            iSP = html_monoSidesPrinted.IndexOf("A3-Papel normal</p></td><td><p>") + ("A3-Papel normal</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_A3_MONO);
            // A conversion failure here throws to the outer catch, so no A3 counter is added.
            counterTmp.Mono = Convert.ToInt32(value);
            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + ("A3-Tipo personalizado 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }
            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + ("A3-Tipo personalizado 2</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }
            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("A3-Papel normal</p></td><td><p>") + ("A3-Papel normal</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // Not wrapped in its own try, so a failed colour plain paper read drops the whole
                // A3 counter.
                counterTmp.Color = Convert.ToInt32(value);
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + ("A3-Tipo personalizado 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + ("A3-Tipo personalizado 2</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }

                // Worked example: Mono 80 + 4 + 0 and Color 16 give Total 100.
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region A4

        try
        {
            // A4 reads four rows per colour section: plain paper, two custom types and one more
            // row.
            iSP = html_monoSidesPrinted.IndexOf("A4-Papel normal</p></td><td><p>") + ("A4-Papel normal</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_A4_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + ("A4-Tipo personalizado 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + ("A4-Tipo personalizado 2</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            try
            {
                // Read in the same position as the English A4 card stock row and summed into Mono.
                iSP = html_monoSidesPrinted.IndexOf("A4-Cartulina</p></td><td><p>") + ("A4-Cartulina</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }


            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("A4-Papel normal</p></td><td><p>") + ("A4-Papel normal</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                // Replaces Color, and the three optional colour rows below are then added to it.
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + ("A4-Tipo personalizado 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + ("A4-Tipo personalizado 2</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A4-Cartulina</p></td><td><p>") + ("A4-Cartulina</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region A5

        try
        {
            // A5 sums both custom type rows in mono and colour here. The English A5 block reads
            // only Custom Type 6 for mono.
            iSP = html_monoSidesPrinted.IndexOf("A5-Papel normal</p></td><td><p>") + ("A5-Papel normal</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_A5_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + ("A5-Tipo personalizado 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + ("A5-Tipo personalizado 2</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }


            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("A5-Papel normal</p></td><td><p>") + ("A5-Papel normal</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + ("A5-Tipo personalizado 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + ("A5-Tipo personalizado 2</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            // Zero totals are not added, so a size with all rows at 0 produces no counter.
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region Legal

        try
        {
            // Legal reads the plain paper and Custom Type 6 rows, as in the English parser.
            iSP = html_monoSidesPrinted.IndexOf("Legal-Papel normal</p></td><td><p>") + ("Legal-Papel normal</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_LEGAL_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + ("Legal-Tipo personalizado 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("Legal-Papel normal</p></td><td><p>") + ("Legal-Papel normal</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + ("Legal-Tipo personalizado 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region Executivo

        try
        {
            // Stored under PAPER_SIZE_EXEC_MONO, matching the English Executive block.
            iSP = html_monoSidesPrinted.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + ("Ejecutivo-Papel normal</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_EXEC_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + ("Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }


            // String.Empty and "" compare equal here, as in the other size blocks.
            if (html_colorSidesPrinted != String.Empty)
            {
                iSP = html_colorSidesPrinted.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + ("Ejecutivo-Papel normal</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + ("Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }

                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #region Letter

        try
        {
            // Stored under PAPER_SIZE_LETTER_MONO, matching the English Letter block.
            iSP = html_monoSidesPrinted.IndexOf("Carta-Papel normal</p></td><td><p>") + ("Carta-Papel normal</p></td><td><p>".Length);
            iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
            String value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.PAPER_SIZE_LETTER_MONO);
            counterTmp.Mono = Convert.ToInt32(value);

            try
            {
                iSP = html_monoSidesPrinted.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + ("Carta-Tipo personalizado 6</p></td><td><p>".Length);
                iEP = html_monoSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_monoSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Mono += Convert.ToInt32(value);
            }
            catch { }

            if (html_colorSidesPrinted != "")
            {
                iSP = html_colorSidesPrinted.IndexOf("Carta-Papel normal</p></td><td><p>") + ("Carta-Papel normal</p></td><td><p>".Length);
                iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                counterTmp.Color = Convert.ToInt32(value);

                try
                {
                    iSP = html_colorSidesPrinted.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + ("Carta-Tipo personalizado 6</p></td><td><p>".Length);
                    iEP = html_colorSidesPrinted.IndexOf("</p></td>", iSP);
                    value = html_colorSidesPrinted.Substring(iSP, iEP - iSP).Replace(" ", "");
                    counterTmp.Color += Convert.ToInt32(value);
                }
                catch { }
                counterTmp.Total = counterTmp.Mono + counterTmp.Color;
            }
            else
                counterTmp.Total = counterTmp.Mono;

            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }

        #endregion

        #endregion

        #region MEDIA SHEET COUNT

        try
        {
            // The sheet count heading is matched from its unaccented tail because the search runs
            // on lowercased text.
            iSP = html.ToLower().IndexOf("mputo de hojas de papel");
            // If either label in this chain is missing, the -1 start makes the next IndexOf throw,
            // and no duplex counter is added.
            iSP = html.ToLower().IndexOf("hojas cargadas", iSP);
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16;
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            Int32 qtdFolhas = Convert.ToInt32(html.Substring(iSP, iEP - iSP).Replace(" ", ""));

            // Sides come from the first "caras cargadas" anywhere on the page, the same row that
            // was read at the start of this parser.
            iSP = html.ToLower().IndexOf("caras cargadas");
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16;
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            Int32 qtdLadosFolha = Convert.ToInt32(html.Substring(iSP, iEP - iSP).Replace(" ", ""));

            if (qtdLadosFolha > qtdFolhas)
            {
                counterTmp = new Counter(CounterType.IDENTIFIED_DUPLEX_COUNT);
                // Worked example: 910 sides and 700 sheets give (910 - 700) * 2 = 420.
                counterTmp.Total = (qtdLadosFolha - qtdFolhas) * 2;
                if (counterTmp.Total > 0)
                    countersList.Add(counterTmp);
            }
        }
        catch { }

        #endregion

        #region USO DE DIGITALIZAÇÃO OU SCAN

        // Obs: o get encontra os valores pesquisados na última tabela da página
        try
        {
            // If this heading is missing, the -1 start makes the next IndexOf throw, and no scan
            // counter is added.
            iSP = html.ToLower().IndexOf("uso de esc");
            // "red" is searched after the scan usage heading. The first occurrence of those
            // letters, even inside a longer word, is taken as the network row.
            iSP = html.ToLower().IndexOf("red", iSP);
            iSP = html.ToLower().IndexOf("</p></td><td><p>", iSP) + 16;
            iEP = html.ToLower().IndexOf("</p></td>", iSP);
            String value = html.Substring(iSP, iEP - iSP).Replace(" ", "");
            counterTmp = new Counter(CounterType.NETWORK_SCANNING_COUNT);
            counterTmp.Total = Convert.ToInt32(value);
            if (counterTmp.Total > 0)
                countersList.Add(counterTmp);
        }
        catch { }
        #endregion

        // Returned to LoadCountersList, which stores it as the device's CountersList.
        return countersList;
    }

    /// <summary>
    /// The checks run in order and the first match wins, so a page containing both "impresos" and
    /// "impresso" is treated as Spanish. "job" is tested only when neither is found.
    /// </summary>
    private Enums.Language GetLanguageHtmlParser(String html)
    {
        // Each check lowercases the whole page again and tests for a substring. A page containing
        // none of the three words yields Unknown, and LoadCountersList then throws.
        if (html.ToLower().IndexOf("impresos") > -1) return Enums.Language.ES_ES;
        if (html.ToLower().IndexOf("impresso") > -1) return Enums.Language.PT_BR;
        // A plain substring test, so any word containing these three letters marks the page as
        // English.
        if (html.ToLower().IndexOf("job") > -1) return Enums.Language.EN_EN;
        return Enums.Language.Unknown;
    }

    /// <summary>
    /// The base class builds SuppliesList first. Statuses are then assigned by list position, so
    /// the i-th status goes to the i-th supply.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // Must run first, so that SuppliesList is filled before statuses are copied onto its
        // entries.
        base.LoadSuppliesList();

        // The helper is given the resolved IP, while the counter page URLs are built from
        // AddressName.
        NpapHelper helper = new NpapHelper(this.printerDevice.IpAddressResolved);
        // Called outside the try, so an exception here reaches the caller after the base supply
        // list has already been loaded.
        List<int> listStatus = helper.GetAllSuppliesStatus();

        try
        {
            // The loop runs over the supplies, not the statuses. Statuses beyond the supply count
            // are ignored.
            for (int i = 0; i < this.printerDevice.SuppliesList.Count; i++)
            {
                // The loop stops early when there are fewer statuses than supplies. The
                // surrounding catch stops it silently if an index goes out of range.
                if (i > listStatus.Count) break;
                // Worked example: with 4 supplies and 3 statuses, entries 0 to 2 receive statuses
                // 0 to 2. At i = 3 the break test is false, and listStatus[3] throws, which the
                // catch absorbs, so the fourth supply keeps its previous StatusRemain.
                this.printerDevice.SuppliesList[i].StatusRemain = listStatus[i];
            }
        }
        catch { }
    }
}
