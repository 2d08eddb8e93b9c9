/*
 * Reads supply statuses and page counters for one printer model into the PrinterDevice record
 * passed to the constructor. LoadSuppliesList lets the base class build the supply list and then
 * copies statuses from the NPAP helper onto it by position. LoadCountersList fetches the device
 * statistics page with the device's HTTP credentials, picks a parser from keywords found in the
 * page, and stores that parser's list as CountersList. Each of the three parsers cuts the page
 * into table slices by fixed label text and turns rows into Counter objects. A row it cannot read
 * is skipped, and a missing side count table sends the work to the base loader.
 */
using System;
using System.Collections.Generic;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Monitoring;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Class for Counters monitor and supplies for Lexmark models T644 .
/// </summary>
public class LexmarkT644 : LexmarkStatistics
{
    /// <summary>
    /// URLs for counters
    /// </summary>
    private string _urlGeneralSettings;
    /// <summary>
    /// Address of the statistics report page that LoadCountersList requests. It is built once in
    /// the constructor, so a later change to the device's AddressName does not reach this instance.
    /// </summary>
    private string _urlDeviceStatistics;

    /// <summary>
    /// contructors
    /// </summary>
    public LexmarkT644(PrinterDevice printerDevice)
    {

        // printerDevice is the device record this class reads from and writes to. LoadSuppliesList and
        // LoadCountersList fill its SuppliesList and CountersList in place.
        base.printerDevice = printerDevice;
        // Because the log reads the device's properties, a null printerDevice fails here with
        // NullReferenceException, before either URL is built.
        AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {base.printerDevice.IpAddressResolved}");
        // AddressName is inserted as it stands between the plain http scheme and the fixed path.
        // It must therefore carry no scheme of its own.
        _urlGeneralSettings = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/gen/general.html";
        // Both URLs use AddressName, while the log lines and the NPAP helper use
        // IpAddressResolved.
        _urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/reports/devicestatistics.html";

    }

    /// <summary>
    /// Load the supplies list.
    /// </summary>
    public override void LoadSuppliesList()
    {
        // The base class builds SuppliesList first, so the loop below only sets StatusRemain on
        // entries it created.
        base.LoadSuppliesList();
        // A new helper is created on every call, so no status data is kept between loads.
        var npap = new NpapHelper(base.printerDevice.IpAddressResolved);
        // Statuses are matched to supplies by position. Entry i of this list is taken as the
        // status of SuppliesList[i].
        List<int> suppliesStatusList = npap.GetAllSuppliesStatus();
        // This requires the status list to have at least as many entries as SuppliesList. A
        // shorter list throws ArgumentOutOfRangeException here and stops the load.
        for (int i = 0; i < base.printerDevice.SuppliesList.Count; i++)
        {
            // StatusRemain is overwritten for every supply on each call, so nothing from an
            // earlier read survives.
            base.printerDevice.SuppliesList[i].StatusRemain = suppliesStatusList[i];
        }
    }


    /// <summary>
    /// Load the counters.
    /// </summary>
    public override void LoadCountersList()
    {
        // html stays empty only when the request throws, and in that case the method leaves before
        // html is used.
        string html = string.Empty;
        // Credentials come from HttpCredential, which must be set. A null credential object throws
        // NullReferenceException here, before any request is made.
        HttpInspector httpInspector = new HttpInspector(_urlDeviceStatistics, base.printerDevice.HttpCredential.UserName, base.printerDevice.HttpCredential.Password);
        // The lexlang cookie is sent with the request. The language is still detected from the
        // returned HTML, so all three parsers are needed whatever page comes back.
        httpInspector.Cookies = new System.Net.Cookie[] 
        { 
            new System.Net.Cookie("lexlang", "16")
        };
        // The entry is written before the request, so it appears even when the request fails.
        AgentSDK.Log.Debug($"{base.printerDevice.Model} ({base.printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}" );
        try
        {
            // A failed request ends the method with the exception, and CountersList is left as it
            // was before the call.
            html = httpInspector.RequestHTML();
        }
        catch
        {
            // The bare throw passes the original exception on with its stack trace, so callers see
            // the HTTP failure itself and not a wrapper.
            throw;
        }
        // The detected language picks the parser, and the parser replaces CountersList as a whole.
        switch (GetLanguageHtmlParser(html))
        {
            // When a parser falls back, it returns base.printerDevice.CountersList after the base
            // loader has set it. This assignment then stores that same list back into the
            // property.
            case Language.EN_EN:
                base.printerDevice.CountersList = GetCountersListHtmlParserInEnglish(html);
                break;
            case Language.ES_ES:
                base.printerDevice.CountersList = GetCountersListHtmlParserInEspanol(html);
                break;
            case Language.PT_BR:
                base.printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
                break;
            // An Unknown language raises LanguagueException and leaves CountersList unchanged.
            case Language.Unknown:
                // The exception type is used with the spelling LanguagueException, and callers
                // that catch it must use that name.
                throw new LanguagueException("It will not be possible to perform the parser to search the list of counters because the HMTL page of the device is in non-approved language.");
        }
    }

    /// <summary>
    /// Get the counters HTML parser.
    /// </summary>
    private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
    {
        // Blocks run in a fixed order: picked sides, print, fax, copy, the paper sizes, duplex,
        // then the scan rows. A block that fails adds nothing, and the next block still runs.
        List<Counter> countersList = new List<Counter>();
        // ini and fin are shared start and end positions that every lookup reassigns. Each block
        // sets both before it slices, so no position carries over from one block to the next.
        int ini = 0;
        int fin = 0;
        // subhtml stays empty only if the side count table is not found, and that path returns at
        // once, so every later block sees the table slice.
        string subhtml = string.Empty;
        string subhtmlTemp = string.Empty;
        // Every block below creates its own Counter before it adds one, so this first instance
        // only gives the variable a value.
        Counter counter = new Counter();

        //COUNTER - BLOCO: "Lados selecionados"
        try
        {
            //...START
            ini = html.IndexOf("Contagem lados de m");
            // The search runs on the lower-cased copy, but the index is applied to the original
            // html. This only lines up while lowercasing keeps the string length unchanged.
            fin = html.ToLower().IndexOf("</table>", ini);
            // subhtml covers the media side count table, from its heading up to the first closing
            // table tag after it. Every block below except duplex and scan searches only inside
            // this slice.
            subhtml = html.Substring(ini, (fin - ini));

            //Lados selecionados
            ini = subhtml.IndexOf("Lados selecionados</p></td><td><p>") + "Lados selecionados</p></td><td><p>".Length;
            // If the value cell has no closing tag after ini, IndexOf returns -1 and Substring
            // gets a negative length. That throws and sends the method to the base loader.
            fin = subhtml.IndexOf("</p></td>", ini);
            // Spaces are removed before conversion so that digit groups separated by spaces still
            // parse with Convert.ToInt32.
            string pickedSides = subhtml.Substring(ini, fin - ini).Replace(" ", "");

            // The picked sides counter carries only Total. Mono and Color are not set for it.
            counter = new Counter(CounterType.TOTAL_PICKED_SIDES_VALUE);
            // A value that is not a plain integer after spaces are removed, such as one with a dot
            // or comma group separator, throws here as well. This parse shares its try with the
            // table lookup, so such a value also sends the whole parse to the base loader.
            counter.Total = Convert.ToInt32(pickedSides);
            // A zero reading adds nothing, so a device with no picked sides gives the same list as
            // a page without the row.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        {
            // If the side count table cannot be found, the base loader fills CountersList and its
            // list is returned in place of this parser's result.
            base.LoadCountersList();
            // No counter has been added yet when this path runs, so nothing gathered in this
            // method is lost.
            return base.printerDevice.CountersList;
        }

        //COUNTER - BLOCO: "Imprimir"
        try
        {
            //impressoras e copiadoras...
            ini = subhtml.IndexOf("<b>Imprimir</b></p></td><td><p>");
            // The 60 extra characters carry the slice past the "Total" label, so the Total value
            // cell falls inside repPrint. For example, a label starting at 500 gives an end of 560
            // and a slice that covers the number. Values long enough to reach past this margin are
            // cut off.
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            // If the Imprimir heading is missing, ini is -1 and the IndexOf call above throws
            // ArgumentOutOfRangeException on that start index, so the print counter is skipped.
            string repPrint = subhtml.Substring(ini, fin - ini);

            // Only the prefix "Monocrom" is searched for, which lets the label match whatever way
            // the accented letter comes through. The fixed length is then added to reach the value
            // cell.
            ini = repPrint.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length;
            // The first closing cell tag after the start ends the mono value. That tag lies inside
            // repPrint as long as the mono row comes before the Total row.
            fin = repPrint.IndexOf("</p></td>", ini);
            // The ">" is stripped as well as spaces, in case the computed start lands on the tail
            // of the opening tag.
            string printMono = repPrint.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            // The first Total label in repPrint is the one that bounded the slice, because the
            // slice starts at the print heading and ends just past that label.
            ini = repPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            // Only spaces are stripped from the total, not ">". A stray ">" at its start makes the
            // parse fail and the block is skipped.
            string printTotal = repPrint.Substring(ini, fin - ini).Replace(" ", "");

            counter = new Counter(CounterType.PRINT_VALUE);
            // Total is parsed before Mono. If Mono then fails, the half-filled counter is dropped
            // with the block, since it is added only at the end.
            counter.Total = Convert.ToInt32(printTotal);
            counter.Mono = Convert.ToInt32(printMono);
            // Color is not read from the page. It is derived, for example Total 1200 and Mono 900
            // give Color 300.
            counter.Color = counter.Total - counter.Mono;
            // With a zero Total the block adds nothing, even when Mono was read.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Fax"
        try
        {
            // The fax heading is searched from the start of subhtml, whatever the print block
            // found.
            ini = subhtml.IndexOf("<b>Fax</b></p></td><td><p>");
            // Like the print block, this slice runs from the Fax heading to 60 characters past the
            // next Total label.
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            // A missing fax heading throws at the Total search on start index -1, so a device page
            // without a fax table simply yields no FAX_VALUE counter.
            string repFax = subhtml.Substring(ini, fin - ini);

            // The mono row is searched from the start of repFax, which begins at the fax heading,
            // so the print table's mono row cannot be taken here.
            ini = repFax.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length;
            fin = repFax.IndexOf("</p></td>", ini);
            // In this block the variables printMono and copyTotal hold the fax values.
            string printMono = repFax.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repFax.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repFax.IndexOf("</p></td>", ini);
            string copyTotal = repFax.Substring(ini, fin - ini).Replace(" ", "");

            // FAX_VALUE gets its Color the same way as the print counter, as Total minus Mono.
            counter = new Counter(CounterType.FAX_VALUE);
            counter.Total = Convert.ToInt32(copyTotal);
            counter.Mono = Convert.ToInt32(printMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Cpia"
        try
        {
            // Only the end of the heading ("pia") is searched for, so the match does not depend on
            // how the accented first part of the word is encoded.
            ini = subhtml.IndexOf("pia</b></p></td><td><p>");
            // Because the Total search starts at the copy heading, it finds the copy table's Total
            // and not the print or fax Total above it.
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            // The slice again ends 60 characters past the copy table's Total label, so the copy
            // total value falls inside repPrint.
            string repPrint = subhtml.Substring(ini, fin - ini);

            // The label is matched by prefix here too. The added length is that of the unaccented
            // spelling.
            ini = repPrint.IndexOf("Monocrom") + "Monocromatica</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string copyMono = repPrint.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string copyTotal = repPrint.Substring(ini, fin - ini).Replace(" ", "");

            // The copy counter is stored as COPY_VALUE. Its Color is derived as in the print
            // block, so for example Total 70 and Mono 70 give Color 0.
            counter = new Counter(CounterType.COPY_VALUE);
            counter.Total = Convert.ToInt32(copyTotal);
            counter.Mono = Convert.ToInt32(copyMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTERS - PAPERS USED:
        string blockNameMark1 = "";
        // Both slices start empty. An empty blockNameMark1 makes each mono lookup throw, because
        // IndexOf then gets a start index past the end of the empty string. Every size except
        // Ofício is then dropped, since Ofício wraps each mono lookup in its own try. An empty
        // blockNameMark2 is tested directly and means mono only.
        string blockNameMark2 = "";
        try
        {
            // Each slice has its own try, so a missing mono table does not stop the colour table
            // from being read, and the reverse also holds.
            try
            {
                // Like the copy heading, this heading is matched by its tail only.
                ini = subhtml.IndexOf("ticos impressos</b></p></td><td><p>");
                // The search is for the bare word Total, so the slice ends at its first appearance
                // after the heading, wherever that word falls.
                fin = subhtml.IndexOf("Total", ini);
                // The mono slice stops at the first "Total" after its heading, so every per-paper
                // lookup in blockNameMark1 stays inside the mono table.
                blockNameMark1 = subhtml.Substring(ini, fin - ini);
            }
            catch
            { }
            try
            {
                // The colour heading is matched whole, tags included, in exact case.
                ini = subhtml.IndexOf("Lados coloridos impressos</b></p></td><td><p>");
                // The colour slice is bounded the same way. If the colour heading is absent, the
                // slice fails, blockNameMark2 stays empty and colour is treated as zero.
                fin = subhtml.IndexOf("Total", ini);
                blockNameMark2 = subhtml.Substring(ini, fin - ini);
            }
            catch
            { }
        }
        catch
        {
            // Both inner blocks catch their own exceptions, so the method returns here only if
            // something outside them throws.
            return countersList;
        }

        //A3
        try
        {
            // Each paper-size counter starts from the plain paper row. The custom and special
            // types that follow are added to it, and each one is optional.
            ini = blockNameMark1.IndexOf("A3-Papel comum</p></td><td><p>") + "A3-Papel comum</p></td><td><p>".Length;
            // The plain paper row must exist. If it is missing, the exception leaves this outer
            // try and the A3 counter is dropped, optional rows included.
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A3 sheets are reported under COPY_LEGAL_VALUE.
            counter = new Counter(CounterType.COPY_LEGAL_VALUE);
            // Mono is set, not added, from the plain paper row, and the optional rows below add to
            // it. For example, plain 120 with type 6 at 8 and no type 2 row gives Mono 128.
            counter.Mono = Convert.ToInt32(value);

            try
            {
                // A missing type 6 row throws inside this inner try and leaves Mono as it was, and
                // the type 2 row is still tried.
                ini = blockNameMark1.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }

            try
            {
                ini = blockNameMark1.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }

            // When there is no colour table, Color is never assigned and Total equals Mono.
            if (blockNameMark2 != "")
            {
                // This colour plain paper read has no inner try. A colour table without the A3 row
                // drops the whole A3 counter, its mono part included.
                ini = blockNameMark2.IndexOf("A3-Papel comum</p></td><td><p>") + "A3-Papel comum</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                // Color is set here and then grows with the optional colour rows, in the same way
                // Mono was built.
                counter.Color = Convert.ToInt32(value);

                try
                {
                    ini = blockNameMark2.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }

                try
                {
                    ini = blockNameMark2.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }

                // Total sums both tables. For example, mono 40 plus 5 and colour 10 give Total 55.
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            // A3 is added only with a positive Total, so a size that was never used leaves no
            // entry.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //A4
        try
        {
            // A4 reads more optional mono rows than any other size: custom types 1 to 6 and the
            // Etiquetas, Timbrado, Pré-impresso, Transparência and card stock rows, each in its
            // own try.
            ini = blockNameMark1.IndexOf("A4-Papel comum</p></td><td><p>") + "A4-Papel comum</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            // A4 is the only size whose plain paper value feeds PRINT_RESUME_1_VALUE. A missing
            // plain row drops the counter before any optional row is tried.
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A4 goes to PRINT_RESUME_1_VALUE, A5 to _2, the Ofício/Legal rows to _3 and
            // Executivo/Executive to _4.
            counter = new Counter(CounterType.PRINT_RESUME_1_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                // The custom types are read in the order 1, 3, 4, 5, 6, 2. Since each one is only
                // added, the order does not change the sum.
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 1</p></td><td><p>") + "A4-Tipo personalizado 1</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 3</p></td><td><p>") + "A4-Tipo personalizado 3</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 4</p></td><td><p>") + "A4-Tipo personalizado 4</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 5</p></td><td><p>") + "A4-Tipo personalizado 5</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Etiquetas</p></td><td><p>") + "A4-Etiquetas</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Timbrado</p></td><td><p>") + "A4-Timbrado</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                // The search uses only the unaccented prefix, and the added length is that of the
                // full accented label.
                ini = blockNameMark1.IndexOf("A4-Pr") + "A4-Pré-impresso</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Transpar") + "A4-Transparência</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                // The card stock row is found by the "es" ending of its label, searched from the
                // unaccented "A4-Cart", so a row of another size ending in "es" is not read for it.
                ini = blockNameMark1.IndexOf("es</p></td><td><p>", blockNameMark1.IndexOf("A4-Cart")) + "es</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            //COLOR:
            if (blockNameMark2 != "")
            {
                // The colour side reads custom types 1 to 6, Etiquetas, Timbrado and card stock.
                // It does not read the pre-printed or transparency rows that the mono side reads.
                ini = blockNameMark2.IndexOf("A4-Papel comum</p></td><td><p>") + "A4-Papel comum</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                // As in A3, a colour table without the A4 plain paper row drops the A4 counter.
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 1</p></td><td><p>") + "A4-Tipo personalizado 1</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 3</p></td><td><p>") + "A4-Tipo personalizado 3</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 4</p></td><td><p>") + "A4-Tipo personalizado 4</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 5</p></td><td><p>") + "A4-Tipo personalizado 5</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Etiquetas</p></td><td><p>") + "A4-Etiquetas</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Timbrado</p></td><td><p>") + "A4-Timbrado</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    // If A4-Cart is missing, the inner IndexOf returns -1 and the outer IndexOf
                    // throws on that start index, so the card stock row is skipped. The mono
                    // lookup behaves the same way.
                    ini = blockNameMark2.IndexOf("es</p></td><td><p>", blockNameMark2.IndexOf("A4-Cart")) + "es</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = (counter.Mono + counter.Color);
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //A5
        try
        {
            // A5 adds only the type 6 row to the plain paper count, on both the mono and the
            // colour side.
            ini = blockNameMark1.IndexOf("A5-Papel comum</p></td><td><p>") + "A5-Papel comum</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A5 is stored as PRINT_RESUME_2_VALUE.
            counter = new Counter(CounterType.PRINT_RESUME_2_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("A5-Papel comum</p></td><td><p>") + "A5-Papel comum</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            // Values from several A5 rows are summed into one counter, so the list holds at most
            // one PRINT_RESUME_2_VALUE from this parser.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Ofcio
        string blockNameMark3 = "";
        // Each Ofício row, the plain paper one included, is optional, so the counter is made
        // before the first lookup.
        counter = new Counter(CounterType.PRINT_RESUME_3_VALUE);
        // Unlike the other sizes, the plain paper lookup has its own try. A missing Ofício plain
        // row leaves Mono as the new Counter set it, and the extra rows still add to it.
        try
        {
            // The label is matched from its tail "cio-", so the accented start of the word does
            // not need to match.
            ini = blockNameMark1.IndexOf("cio-Papel comum</p></td><td><p>") + "cio-Papel comum</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            // blockNameMark3 is reused here as the text of each value, not as a slice of the page.
            blockNameMark3 = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // Mono is assigned from the plain paper row, and the three lookups that follow add to
            // whatever value it holds.
            counter.Mono = Convert.ToInt32(blockNameMark3);
        }
        catch
        { }
        try
        {
            // "cio-Tipo personalizado 6" does not match the "cio 2-" row, because a space and a
            // digit come before that row's hyphen, so the two rows are read separately.
            ini = blockNameMark1.IndexOf("cio-Tipo personalizado 6</p></td><td><p>") + "cio-Tipo personalizado 6</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            blockNameMark3 = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter.Mono += Convert.ToInt32(blockNameMark3);
        }
        catch
        { }
        try
        {
            // This second Ofício row is added to the same Mono. The colour side reads neither this
            // row nor the pre-printed row.
            ini = blockNameMark1.IndexOf("cio 2-Tipo personalizado 6</p></td><td><p>") + "cio 2-Tipo personalizado 6</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            blockNameMark3 = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter.Mono += Convert.ToInt32(blockNameMark3);
        }
        catch
        { }
        try
        {
            // As for A4, the pre-printed row is found by its unaccented prefix, and the full
            // accented label length is added.
            ini = blockNameMark1.IndexOf("cio-Pr") + "cio-Pré-impresso</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            blockNameMark3 = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter.Mono += Convert.ToInt32(blockNameMark3);
        }
        catch
        { }
        // As for the other paper sizes, a colour table without the Ofício plain paper row drops
        // the Ofício counter and the parser goes on with the next size.
        try
        {
            // The colour read and the add share this try, so a failure here loses the Ofício
            // counter even when its mono rows were read.
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("cio-Papel comum</p></td><td><p>") + "cio-Papel comum</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                blockNameMark3 = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                // The colour plain paper value is required once a colour table exists, and type 6
                // is the only optional colour row for Ofício.
                counter.Color = Convert.ToInt32(blockNameMark3);
                try
                {
                    ini = blockNameMark2.IndexOf("cio-Tipo personalizado 6</p></td><td><p>") + "cio-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    blockNameMark3 = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(blockNameMark3);
                }
                catch
                { }
                // For example, Mono 30 and Color 12 give a PRINT_RESUME_3_VALUE Total of 42.
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            // The Ofício counter is added only after the colour part, if any, has completed.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Executivo
        try
        {
            // Executivo maps to PRINT_RESUME_4_VALUE. As with A3, its plain paper row is required
            // and only the type 6 row is optional.
            ini = blockNameMark1.IndexOf("Executivo-Papel comum</p></td><td><p>") + "Executivo-Papel comum</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.PRINT_RESUME_4_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Executivo-Tipo personalizado 6</p></td><td><p>") + "Executivo-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Executivo-Papel comum</p></td><td><p>") + "Executivo-Papel comum</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Executivo-Tipo personalizado 6</p></td><td><p>") + "Executivo-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Carta
        try
        {
            // Carta goes to PRINT_LETTER_VALUE and follows the same pattern as Executivo: the
            // plain row is required and type 6 is optional on each side.
            ini = blockNameMark1.IndexOf("Carta-Papel comum</p></td><td><p>") + "Carta-Papel comum</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.PRINT_LETTER_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Carta-Papel comum</p></td><td><p>") + "Carta-Papel comum</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            // A Carta counter whose Total is zero is left out, like every other paper size.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //DUPLEX...
        try
        {
            //s folha...
            ini = html.ToLower().IndexOf("contagem folhas de m");
            // The sheet count is taken from the page-count row found after the sheet count
            // heading. That heading is located first so the row from another table is not picked
            // up.
            ini = html.ToLower().IndexOf("ginas usadas", ini);
            // A missing sheet heading makes the search above throw on start index -1, so the
            // duplex block is skipped without a counter. Otherwise the first cell boundary after
            // the page count label marks where the sheet value starts.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + "</p></td><td><p>".Length;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            // The sheet and side values are parsed from the full page, not from subhtml.
            int repDuplexSheet = Convert.ToInt32(html.Substring(ini, fin - ini).Replace(" ", ""));

            //lados selecionados...
            ini = html.ToLower().IndexOf("lados selecionados");
            // Unlike the sheet row, this search starts at the top of the page, so the first "lados
            // selecionados" row anywhere on it supplies the side count.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + "</p></td><td><p>".Length;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            // Both values must parse before the comparison runs, and either one failing skips the
            // duplex counter.
            int repDuplexSides = Convert.ToInt32(html.Substring(ini, fin - ini).Replace(" ", ""));

            // Each sheet printed on both sides adds one side more than sheets. For example, 1000
            // sides and 800 sheets mean 200 duplex sheets, recorded as 400 duplex sides.
            if (repDuplexSides > repDuplexSheet)
            {
                // Equal counts mean no sheet had a second side, so no duplex counter is created.
                counter = new Counter(CounterType.PRINT_DUPLEX_VALUE);
                // The multiplication by 2 records sides, not sheets.
                counter.Total = (repDuplexSides - repDuplexSheet) * 2;
                if (counter.Total > 0)
                    countersList.Add(counter);
            }
        }
        catch
        { }
        // The scan rows share this heading prefix, and each call below picks a row by its own
        // label. Three different rows all feed SCAN2ETHERNET_VALUE.
        string prefix_marks = "uso de digitaliza";
        // The scan rows go to the inherited GetCounterInHtmlWhere with the whole page and the same
        // countersList that is returned below. The label "pia" matches the tail of the copy label,
        // in the same way as the copy heading above.
        GetCounterInHtmlWhere(html, prefix_marks, "pia", CounterType.SCAN_USAGE_VALUE, false, false, countersList);
        GetCounterInHtmlWhere(html, prefix_marks, "fax", CounterType.SCAN2FAX_VALUE, false, false, countersList);
        GetCounterInHtmlWhere(html, prefix_marks, "rede", CounterType.SCAN2ETHERNET_VALUE, false, false, countersList);
        GetCounterInHtmlWhere(html, prefix_marks, "usb direta", CounterType.SCAN2ETHERNET_VALUE, false, false, countersList);
        GetCounterInHtmlWhere(html, prefix_marks, "local", CounterType.SCAN2ETHERNET_VALUE, false, false, countersList);
        // The list is returned even when empty. The caller stores it as CountersList, replacing
        // any earlier counters.
        return countersList;
    }

    /// <summary>
    /// Get the counters HTML parser
    /// </summary>
    private List<Counter> GetCountersListHtmlParserInEnglish(string html)
    {
        // Blocks run in the same order as in the Portuguese parser, but picked sides, print, fax
        // and copy failures only skip their own block.
        List<Counter> countersList = new List<Counter>();
        int ini = 0;
        int fin = 0;
        string subhtml = string.Empty;
        // Here the fallback guards only the search for the side count table. A picked sides value
        // that fails to parse just skips that counter, which differs from the Portuguese parser.
        try
        {
            // The heading is matched with its bold and cell tags, in exact case. If it is not
            // found, ini is -1, the next search throws, and the parse goes to the base loader.
            ini = html.IndexOf("<b>Media Side Count</b></p></td><td><p>");
            fin = html.ToLower().IndexOf("</table>", ini);
            // The slice runs from the heading to the first closing table tag after it, and every
            // block up to the paper sizes searches only inside it.
            subhtml = html.Substring(ini, (fin - ini));
        }
        catch
        {
            // As in the Portuguese parser, a page without the side count table is read by the
            // base loader, whose list is returned.
            base.LoadCountersList();
            return base.printerDevice.CountersList;
        }
        // Every block below creates its own Counter before it adds one, so this instance only
        // gives the variable a value.
        Counter counter = new Counter();

        //COUNTER - BLOCO: "Picked Sides"
        try
        {
            //Picked Sides
            ini = subhtml.IndexOf("Picked Sides</p></td><td><p>") + "Picked Sides</p></td><td><p>".Length;
            fin = subhtml.IndexOf("</p></td>", ini);
            // The ">" is stripped as well, in case the start lands on the tail of the opening tag.
            string picked_sides = subhtml.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");


            // As in the other parsers, picked sides fills only Total.
            counter = new Counter(CounterType.TOTAL_PICKED_SIDES_VALUE);
            counter.Total = Convert.ToInt32(picked_sides);
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Print"
        try
        {
            //impressoras e copiadoras...
            ini = subhtml.IndexOf("<b>Print</b></p></td><td><p>");
            // The slice ends 60 characters past the Total label so that the Total value is
            // included.
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            // A missing Print heading leaves ini at -1, so the Total search throws and the print
            // counter is skipped.
            string repPrint = subhtml.Substring(ini, fin - ini);

            // The mono row is matched by its full label, so no prefix matching is needed as on the
            // Portuguese page.
            ini = repPrint.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string printMono = repPrint.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string printTotal = repPrint.Substring(ini, fin - ini).Replace(" ", "");

            counter = new Counter(CounterType.PRINT_VALUE);
            counter.Total = Convert.ToInt32(printTotal);
            counter.Mono = Convert.ToInt32(printMono);
            // The colour figure is derived, not read. For example, Total 500 and Mono 480 give
            // Color 20.
            counter.Color = counter.Total - counter.Mono;
            // A zero print Total adds nothing, even when Mono was parsed.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Fax"
        try
        {
            ini = subhtml.IndexOf("<b>Fax</b></p></td><td><p>");
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            string repFax = subhtml.Substring(ini, fin - ini);

            // The mono search starts at the top of repFax, which begins at the fax heading, so the
            // print table's Mono row is not taken.
            ini = repFax.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
            fin = repFax.IndexOf("</p></td>", ini);
            string printMono = repFax.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repFax.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repFax.IndexOf("</p></td>", ini);
            string copyTotal = repFax.Substring(ini, fin - ini).Replace(" ", "");

            counter = new Counter(CounterType.FAX_VALUE);
            counter.Total = Convert.ToInt32(copyTotal);
            counter.Mono = Convert.ToInt32(printMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Copy"
        try
        {
            // The copy heading is matched in full, tags included. Searching for Total from there
            // finds the copy table's own Total.
            ini = subhtml.IndexOf("<b>Copy</b></p></td><td><p>");
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            string repPrint = subhtml.Substring(ini, fin - ini);

            ini = repPrint.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string copyMono = repPrint.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string copyTotal = repPrint.Substring(ini, fin - ini).Replace(" ", "");

            // COPY_VALUE gets Color as Total minus Mono, like print and fax.
            counter = new Counter(CounterType.COPY_VALUE);
            counter.Total = Convert.ToInt32(copyTotal);
            counter.Mono = Convert.ToInt32(copyMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTERS - PAPERS USED:
        string blockNameMark1 = "";
        string blockNameMark2 = "";
        try
        {
            try
            {
                // The mono table heading is matched with its tags in exact case. If it is missing,
                // the slice stays empty and no mono-dependent size is added.
                ini = subhtml.IndexOf("Mono Sides Printed</b></p></td><td><p>");
                // The mono slice stops at the first "Total" after its heading.
                fin = subhtml.IndexOf("Total", ini);
                blockNameMark1 = subhtml.Substring(ini, fin - ini);
            }
            catch
            { }
            try
            {
                // If the colour heading is missing, blockNameMark2 stays empty and every size
                // below is treated as mono only.
                ini = subhtml.IndexOf("Color Sides Printed</b></p></td><td><p>");
                fin = subhtml.IndexOf("Total", ini);
                blockNameMark2 = subhtml.Substring(ini, fin - ini);
            }
            catch
            { }
        }
        catch
        {
            // This is reached only if something outside the two inner tries throws. The counters
            // gathered so far are then returned without the paper sizes, duplex or scan counters.
            return countersList;
        }

        //A3
        try
        {
            // A3 is reported as COPY_LEGAL_VALUE, the same as in the other languages.
            ini = blockNameMark1.IndexOf("A3-Plain Paper</p></td><td><p>") + "A3-Plain Paper</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.COPY_LEGAL_VALUE);
            counter.Mono = Convert.ToInt32(value);

            try
            {
                ini = blockNameMark1.IndexOf("A3-Custom Type 6</p></td><td><p>") + "A3-Custom Type 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }

            try
            {
                ini = blockNameMark1.IndexOf("A3-Custom Type 2</p></td><td><p>") + "A3-Custom Type 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }

            if (blockNameMark2 != "")
            {
                // The colour plain paper row is required here too. A colour table without the A3
                // row drops the A3 counter.
                ini = blockNameMark2.IndexOf("A3-Plain Paper</p></td><td><p>") + "A3-Plain Paper</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);

                try
                {
                    ini = blockNameMark2.IndexOf("A3-Custom Type 6</p></td><td><p>") + "A3-Custom Type 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }

                try
                {
                    ini = blockNameMark2.IndexOf("A3-Custom Type 2</p></td><td><p>") + "A3-Custom Type 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }

                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            // A3 is added as COPY_LEGAL_VALUE only when mono and colour together exceed zero.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //A4
        try
        {
            // A4 adds Custom Type 6, Custom Type 2 and Card Stock to the plain paper count.
            ini = blockNameMark1.IndexOf("A4-Plain Paper</p></td><td><p>") + "A4-Plain Paper</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A4 becomes PRINT_RESUME_1_VALUE, the same type the other parsers use for A4.
            counter = new Counter(CounterType.PRINT_RESUME_1_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("A4-Custom Type 6</p></td><td><p>") + "A4-Custom Type 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Custom Type 2</p></td><td><p>") + "A4-Custom Type 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Card Stock</p></td><td><p>") + "A4-Card Stock</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            //COLOR:
            if (blockNameMark2 != "")
            {
                // The colour side reads the same three optional rows as the mono side, so the two
                // are built symmetrically.
                ini = blockNameMark2.IndexOf("A4-Plain Paper</p></td><td><p>") + "A4-Plain Paper</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Custom Type 6</p></td><td><p>") + "A4-Custom Type 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Custom Type 2</p></td><td><p>") + "A4-Custom Type 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Card Stock</p></td><td><p>") + "A4-Card Stock</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                // For example, Mono 200 and Color 50 give an A4 Total of 250.
                counter.Total = (counter.Mono + counter.Color);
            }
            else
            {
                counter.Total = counter.Mono;
            }


            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //A5
        try
        {
            ini = blockNameMark1.IndexOf("A5-Plain Paper</p></td><td><p>") + "A5-Plain Paper</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A5 mono adds Custom Type 6 only, while the colour side below adds both Custom Type 6
            // and Custom Type 2.
            counter = new Counter(CounterType.PRINT_RESUME_2_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("A5-Custom Type 6</p></td><td><p>") + "A5-Custom Type 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("A5-Plain Paper</p></td><td><p>") + "A5-Plain Paper</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("A5-Custom Type 6</p></td><td><p>") + "A5-Custom Type 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A5-Custom Type 2</p></td><td><p>") + "A5-Custom Type 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            // A5 is added as PRINT_RESUME_2_VALUE only with a positive Total.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Legal
        try
        {
            // English Legal maps to PRINT_RESUME_3_VALUE, which the Portuguese parser fills from
            // Ofício.
            ini = blockNameMark1.IndexOf("Legal-Plain Paper</p></td><td><p>") + "Legal-Plain Paper</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // Legal is stored as PRINT_RESUME_3_VALUE, and its plain paper row is required on both
            // sides.
            counter = new Counter(CounterType.PRINT_RESUME_3_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Legal-Custom Type 6</p></td><td><p>") + "Legal-Custom Type 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Legal-Plain Paper</p></td><td><p>") + "Legal-Plain Paper</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Legal-Custom Type 6</p></td><td><p>") + "Legal-Custom Type 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Executive
        try
        {
            ini = blockNameMark1.IndexOf("Executive-Plain Paper</p></td><td><p>") + "Executive-Plain Paper</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // Executive maps to PRINT_RESUME_4_VALUE, the type the Portuguese parser fills from
            // Executivo.
            counter = new Counter(CounterType.PRINT_RESUME_4_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Executive-Custom Type 6</p></td><td><p>") + "Executive-Custom Type 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Executive-Plain Paper</p></td><td><p>") + "Executive-Plain Paper</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Executive-Custom Type 6</p></td><td><p>") + "Executive-Custom Type 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Letter
        try
        {
            ini = blockNameMark1.IndexOf("Letter-Plain Paper</p></td><td><p>") + "Letter-Plain Paper</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // Letter goes to PRINT_LETTER_VALUE, the type the Portuguese and Spanish parsers fill
            // from Carta.
            counter = new Counter(CounterType.PRINT_LETTER_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Letter-Custom Type 6</p></td><td><p>") + "Letter-Custom Type 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Letter-Plain Paper</p></td><td><p>") + "Letter-Plain Paper</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Letter-Custom Type 6</p></td><td><p>") + "Letter-Custom Type 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //DUPLEX...
        try
        {
            //s folha...
            ini = html.ToLower().IndexOf("media sheet count");
            // Picked sheets are searched for after the sheet count heading so that the row from
            // the sides table is not matched.
            ini = html.ToLower().IndexOf("picked sheets", ini);
            // A missing sheet heading makes the search above throw on start index -1, so the
            // duplex block is skipped.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + "</p></td><td><p>".Length;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            // The sheet value is parsed from the full page, not from subhtml, because the sheet
            // count table lies outside that slice.
            int repDuplexSheet = Convert.ToInt32(html.Substring(ini, fin - ini).Replace(" ", ""));

            //lados selecionados...
            ini = html.ToLower().IndexOf("picked sides");
            // The "picked sides" search starts at the top of the page, so the first such row
            // anywhere supplies the side count.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + "</p></td><td><p>".Length;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            int repDuplexSides = Convert.ToInt32(html.Substring(ini, fin - ini).Replace(" ", ""));

            if (repDuplexSides > repDuplexSheet)
            {
                counter = new Counter(CounterType.PRINT_DUPLEX_VALUE);
                // The duplex count is twice the difference between sides and sheets. For example,
                // 300 sides and 250 sheets give 100.
                counter.Total = (repDuplexSides - repDuplexSheet) * 2;
                if (counter.Total > 0)
                    countersList.Add(counter);
            }

        }
        catch
        { }

        //SCAN...
        try
        {
            // Only the network row of the scan usage table is read, and it is stored as
            // SCAN_USAGE_VALUE.
            ini = html.ToLower().IndexOf("scan usage");
            // "network" is searched from the scan usage heading on, so an earlier "network"
            // elsewhere on the page is not used. A missing heading makes this search throw on
            // start index -1, so no scan counter is added.
            ini = html.ToLower().IndexOf("network", ini);
            // 16 is the length of "</p></td><td><p>", which moves the index to the start of the
            // value.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + 16;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            string counterValue = html.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.SCAN_USAGE_VALUE);
            // Only Total is set for the scan counter, and a zero value adds nothing.
            counter.Total = Convert.ToInt32(counterValue);
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        // English pages yield at most one scan counter, while the Portuguese parser passes five
        // rows to the inherited helper.
        return countersList;
    }

    /// <summary>
    /// Get the counters HTML parser
    /// </summary>
    private List<Counter> GetCountersListHtmlParserInEspanol(string html)
    {
        // Blocks run in the same order as the English parser, with Spanish labels. Only the search
        // for the side count table falls back to the base loader.
        List<Counter> countersList = new List<Counter>();
        int ini = 0;
        int fin = 0;
        string subhtml = string.Empty;
        try
        {
            // The heading is matched from after its accented letter, as the sheet count heading
            // is below.
            ini = html.IndexOf("mputo de caras del papel</b></p></td><td><p>");
            // The closing table tag is searched from the heading's position, so the slice holds
            // only that table.
            fin = html.ToLower().IndexOf("</table>", ini);
            subhtml = html.Substring(ini, (fin - ini));
        }
        catch
        {
            // As in the Portuguese parser, a page without the side count table is read by the
            // base loader, whose list is returned.
            base.LoadCountersList();
            return base.printerDevice.CountersList;
        }
        // Every block below creates its own Counter before it adds one, so this instance only
        // gives the variable a value.
        Counter counter = new Counter();

        //COUNTER - BLOCO: "Caras cargadas"
        try
        {
            //Caras cargadas
            ini = subhtml.IndexOf("Caras cargadas</p></td><td><p>") + "Caras cargadas</p></td><td><p>".Length;
            fin = subhtml.IndexOf("</p></td>", ini);
            string picked_sides = subhtml.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");


            // Picked sides fills only Total, and a parse failure here only skips this counter.
            counter = new Counter(CounterType.TOTAL_PICKED_SIDES_VALUE);
            counter.Total = Convert.ToInt32(picked_sides);
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Impresas"
        try
        {
            //impressoras e copiadoras...
            ini = subhtml.IndexOf("<b>Impresas</b></p></td><td><p>");
            // The print heading Impresas is matched with its tags, while the mono row uses the
            // label Mono, as in the English parser.
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            string repPrint = subhtml.Substring(ini, fin - ini);

            ini = repPrint.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string printMono = repPrint.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string printTotal = repPrint.Substring(ini, fin - ini).Replace(" ", "");

            counter = new Counter(CounterType.PRINT_VALUE);
            counter.Total = Convert.ToInt32(printTotal);
            counter.Mono = Convert.ToInt32(printMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Fax"
        try
        {
            // The fax block matches the same heading text as the English page and reads the Mono
            // and Total rows the same way.
            ini = subhtml.IndexOf("<b>Fax</b></p></td><td><p>");
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            string repFax = subhtml.Substring(ini, fin - ini);

            ini = repFax.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
            fin = repFax.IndexOf("</p></td>", ini);
            string printMono = repFax.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repFax.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repFax.IndexOf("</p></td>", ini);
            string copyTotal = repFax.Substring(ini, fin - ini).Replace(" ", "");

            counter = new Counter(CounterType.FAX_VALUE);
            counter.Total = Convert.ToInt32(copyTotal);
            counter.Mono = Convert.ToInt32(printMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTER - BLOCO: "Copia"
        try
        {
            // The copy heading is matched as "Copia" without an accent. If it is absent, the Total
            // search throws on start index -1 and the copy counter is skipped.
            ini = subhtml.IndexOf("<b>Copia</b></p></td><td><p>");
            fin = subhtml.IndexOf("Total</p></td><td><p>", ini) + 60;
            string repPrint = subhtml.Substring(ini, fin - ini);

            ini = repPrint.IndexOf("Mono</p></td><td><p>") + "Mono</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string copyMono = repPrint.Substring(ini, fin - ini).Replace(" ", "").Replace(">", "");

            ini = repPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            fin = repPrint.IndexOf("</p></td>", ini);
            string copyTotal = repPrint.Substring(ini, fin - ini).Replace(" ", "");

            // COPY_VALUE gets Color as Total minus Mono, for example Total 90 and Mono 60 give
            // Color 30.
            counter = new Counter(CounterType.COPY_VALUE);
            counter.Total = Convert.ToInt32(copyTotal);
            counter.Mono = Convert.ToInt32(copyMono);
            counter.Color = counter.Total - counter.Mono;
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //COUNTERS - PAPERS USED:
        string blockNameMark1 = "";
        string blockNameMark2 = "";
        try
        {
            try
            {
                // The mono and colour tables are found through their own headings. Each one ends
                // at its first "Total".
                ini = subhtml.IndexOf("Caras impresas en negro</b></p></td><td><p>");
                fin = subhtml.IndexOf("Total", ini);
                blockNameMark1 = subhtml.Substring(ini, fin - ini);
            }
            catch
            { }
            try
            {
                // If the colour heading is missing, blockNameMark2 stays empty and every size
                // below is read as mono only.
                ini = subhtml.IndexOf("Caras impresas en color</b></p></td><td><p>");
                fin = subhtml.IndexOf("Total", ini);
                blockNameMark2 = subhtml.Substring(ini, fin - ini);
            }
            catch
            { }
        }
        catch
        {
            // This is reached only if something outside the inner tries throws, and it returns the
            // counters gathered so far.
            return countersList;
        }

        //A3
        try
        {
            // The Spanish plain paper label is "Papel normal". As elsewhere, this row is required
            // and A3 maps to COPY_LEGAL_VALUE.
            ini = blockNameMark1.IndexOf("A3-Papel normal</p></td><td><p>") + "A3-Papel normal</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.COPY_LEGAL_VALUE);
            counter.Mono = Convert.ToInt32(value);

            try
            {
                ini = blockNameMark1.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }

            try
            {
                ini = blockNameMark1.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }

            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("A3-Papel normal</p></td><td><p>") + "A3-Papel normal</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);

                try
                {
                    ini = blockNameMark2.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }

                try
                {
                    ini = blockNameMark2.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }

                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            // A3 is added only when mono and colour together exceed zero.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //A4
        try
        {
            ini = blockNameMark1.IndexOf("A4-Papel normal</p></td><td><p>") + "A4-Papel normal</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A4 adds the type 6, type 2 and Cartulina rows to the plain paper count, on both the
            // mono and the colour side.
            counter = new Counter(CounterType.PRINT_RESUME_1_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A4-Cartulina</p></td><td><p>") + "A4-Cartulina</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            //COLOR:
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("A4-Papel normal</p></td><td><p>") + "A4-Papel normal</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A4-Cartulina</p></td><td><p>") + "A4-Cartulina</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                // For example, Mono 150 and Color 0 give an A4 Total of 150, and the counter is
                // still added.
                counter.Total = (counter.Mono + counter.Color);
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //A5
        try
        {
            ini = blockNameMark1.IndexOf("A5-Papel normal</p></td><td><p>") + "A5-Papel normal</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // A5 here reads types 6 and 2 on both sides, unlike the English parser, whose mono
            // side reads only type 6.
            counter = new Counter(CounterType.PRINT_RESUME_2_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            try
            {
                ini = blockNameMark1.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + "A5-Tipo personalizado 2</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("A5-Papel normal</p></td><td><p>") + "A5-Papel normal</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                try
                {
                    ini = blockNameMark2.IndexOf("A5-Tipo personalizado 2</p></td><td><p>") + "A5-Tipo personalizado 2</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Legal
        try
        {
            ini = blockNameMark1.IndexOf("Legal-Papel normal</p></td><td><p>") + "Legal-Papel normal</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // Legal is stored as PRINT_RESUME_3_VALUE, and its plain paper row is required on both
            // sides.
            counter = new Counter(CounterType.PRINT_RESUME_3_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + "Legal-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Legal-Papel normal</p></td><td><p>") + "Legal-Papel normal</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Legal-Tipo personalizado 6</p></td><td><p>") + "Legal-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Executivo
        try
        {
            // The row label searched is "Ejecutivo-Papel normal", and the counter is
            // PRINT_RESUME_4_VALUE.
            ini = blockNameMark1.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + "Ejecutivo-Papel normal</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.PRINT_RESUME_4_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + "Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Ejecutivo-Papel normal</p></td><td><p>") + "Ejecutivo-Papel normal</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Ejecutivo-Tipo personalizado 6</p></td><td><p>") + "Ejecutivo-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }

            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //Carta
        try
        {
            ini = blockNameMark1.IndexOf("Carta-Papel normal</p></td><td><p>") + "Carta-Papel normal</p></td><td><p>".Length;
            fin = blockNameMark1.IndexOf("</p></td>", ini);
            string value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
            // Carta is stored as PRINT_LETTER_VALUE, with type 6 as its only optional row.
            counter = new Counter(CounterType.PRINT_LETTER_VALUE);
            counter.Mono = Convert.ToInt32(value);
            try
            {
                ini = blockNameMark1.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                fin = blockNameMark1.IndexOf("</p></td>", ini);
                value = blockNameMark1.Substring(ini, fin - ini).Replace(" ", "");
                counter.Mono += Convert.ToInt32(value);
            }
            catch
            { }
            if (blockNameMark2 != "")
            {
                ini = blockNameMark2.IndexOf("Carta-Papel normal</p></td><td><p>") + "Carta-Papel normal</p></td><td><p>".Length;
                fin = blockNameMark2.IndexOf("</p></td>", ini);
                value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                counter.Color = Convert.ToInt32(value);
                try
                {
                    ini = blockNameMark2.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                    fin = blockNameMark2.IndexOf("</p></td>", ini);
                    value = blockNameMark2.Substring(ini, fin - ini).Replace(" ", "");
                    counter.Color += Convert.ToInt32(value);
                }
                catch
                { }
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            // A Carta counter whose Total is zero is left out.
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        //DUPLEX...
        try
        {
            //s folha...
            ini = html.ToLower().IndexOf("mputo de hojas de papel");
            // "hojas cargadas" is searched after the sheet count heading, so the sides table's
            // rows are not taken. A missing heading makes this search throw on start index -1 and
            // skips the duplex block.
            ini = html.ToLower().IndexOf("hojas cargadas", ini);
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + "</p></td><td><p>".Length;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            int repDuplexSheet = Convert.ToInt32(html.Substring(ini, fin - ini).Replace(" ", ""));

            //lados selecionados...
            ini = html.ToLower().IndexOf("caras cargadas");
            // "caras cargadas" is searched from the top of the page, so the first such row
            // anywhere supplies the side count.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + "</p></td><td><p>".Length;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            int repDuplexSides = Convert.ToInt32(html.Substring(ini, fin - ini).Replace(" ", ""));

            // For example, 500 loaded sides and 450 loaded sheets give a duplex Total of 100.
            if (repDuplexSides > repDuplexSheet)
            {
                counter = new Counter(CounterType.PRINT_DUPLEX_VALUE);
                // The duplex count is twice the difference between loaded sides and loaded sheets.
                counter.Total = (repDuplexSides - repDuplexSheet) * 2;
                if (counter.Total > 0)
                    countersList.Add(counter);
            }

        }
        catch
        { }

        //SCAN...
        try
        {
            // The scan heading is matched by a short prefix. If it is absent, the next search
            // throws on start index -1 and no scan counter is added.
            ini = html.ToLower().IndexOf("uso de esc");
            // This takes the first "red" after the scan usage heading. Any earlier word containing
            // "red" after that point would match first.
            ini = html.ToLower().IndexOf("red", ini);
            // 16 skips the closing and opening cell tags to reach the value.
            ini = html.ToLower().IndexOf("</p></td><td><p>", ini) + 16;
            fin = html.ToLower().IndexOf("</p></td>", ini);
            string counterValue = html.Substring(ini, fin - ini).Replace(" ", "");
            counter = new Counter(CounterType.SCAN_USAGE_VALUE);
            counter.Total = Convert.ToInt32(counterValue);
            if (counter.Total > 0)
                countersList.Add(counter);
        }
        catch
        { }

        // The list is returned even when empty, and the caller stores it as CountersList.
        return countersList;
    }

    /// <summary>
    /// Get the language in HTML parser
    /// </summary>
    private Language GetLanguageHtmlParser(string html)
    {
        //ESPANHOL
        if (html.ToLower().IndexOf("impresos") > -1)
        {
            // Spanish is tested first, so a page that contains both "impresos" and "impresso" is
            // parsed as Spanish.
            return Language.ES_ES;
        }
        else if (html.ToLower().IndexOf("impresso") > -1)
        {
            // Portuguese is chosen whenever "impresso" appears and "impresos" does not, even if
            // "job" also appears.
            return Language.PT_BR;
        }
        else if (html.ToLower().IndexOf("job") > -1)
        {
            // "job" is tested last and may appear anywhere on the page, in any case. An empty page
            // matches none of the three words and ends as Unknown.
            return Language.EN_EN;
        }
        else
        {
            // Unknown makes LoadCountersList throw instead of parsing.
            return Language.Unknown;
        }
    }
}
