/*
 * Reads page counters from a Lexmark device's web statistics page and stores them as Counter
 * entries on the PrinterDevice. The constructor builds the page URL from the resolved IP address.
 * LoadCountersList calls one long parser that fetches the HTML, removes whitespace and &nbsp;,
 * cuts out sections by searching for fixed label markers, and reads the number in the table cell
 * after each label. Each counter family (total, prints, A4, A5, CIO, Executivo, Carta, duplex,
 * scan) is parsed inside its own try blocks, so a missing or malformed row drops or zeroes that
 * counter while the later ones are still attempted. SendPacket is a separate TCP request/response
 * helper that uses none of the parser's state.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrinterDataCollector.Domain.Exceptions.Communication;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Parser for one Lexmark model that reads its counters over HTTP; printerDevice and
    /// GetCounterInHtmlWhere are not declared here and come from the LexmarkStatistics hierarchy.
    /// </summary>
    public class LexmarkCS410dn : LexmarkStatistics
    {
        /// <summary>
        /// Absolute URL of the statistics page, set once in the constructor and read again on every
        /// parser call.
        /// </summary>
        private string _urlDeviceStatistics;
        /// <summary>
        /// Stores the device before building the URL, because both the debug line and the URL read
        /// its resolved address.
        /// </summary>
        public LexmarkCS410dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            // Plain HTTP on the default port; IpAddressResolved is inserted unchanged, so it must
            // already be text that is valid as a URL host.
            _urlDeviceStatistics = "http://" + printerDevice.IpAddressResolved + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
        }

        /// <summary>
        /// Appends with AddRange rather than replacing, so calling this twice on the same device
        /// adds every parsed counter twice.
        /// </summary>
        public override void LoadCountersList()
        {
           printerDevice.CountersList.AddRange(GetCountersListHtmlParserInPortuguese());
        }

        /// <summary>
        /// Fetches the page once and returns a new list; the only state shared between sections is
        /// the stripped page text, the two slices reportMonoPrinted and reportColorPrinted, and the
        /// counter variable that each section reassigns before use.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese()
        {
            string countersReport = string.Empty;
            List<System.Net.Cookie> cookies = new();
            // The lexlang cookie travels with the request, and every label marker below is written
            // for the page text that comes back.
            cookies.Add(new Cookie("lexlang", "16"));
            // HttpInspector receives the URL and the cookie array; the request itself is only sent
            // by RequestHTML below.
            Events.HtmlHelpers.HttpInspector manager = new Events.HtmlHelpers.HttpInspector(_urlDeviceStatistics, cookies.ToArray());
            

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}");
            try
            {
                countersReport = manager.RequestHTML();
                // Whitespace and &nbsp; are removed before any search because every marker below
                // is written without spaces, e.g. a cell "Lados selecionados" is matched as
                // "Ladosselecionados".
                countersReport = RemoveChars(countersReport, "\n", "\r", " ", "\t", "&nbsp;");

            }
            catch
            {
                // Request failures are rethrown unchanged, so a page that cannot be fetched ends
                // the method and no counters are added.
                throw;
            }

            List<Counter> counters = new List<Counter>();
            // Placeholder only; every section assigns a new Counter before it writes to this
            // variable.
            Counter counter = new Counter();

            // These three lines are outside any try: if "ontagemladosde" is missing, IndexOf
            // returns -1, the next IndexOf with a start of -1 throws, and the whole method fails.
            int indexStart = countersReport.IndexOf("ontagemladosde");
            int indexEnd = countersReport.IndexOf("Infodesuprimentos", indexStart);
            // report holds only the text between the two markers; the Total and print sections
            // below search inside it, while the duplex and scan sections search the full
            // countersReport.
            string report = countersReport.Substring(indexStart, indexEnd - indexStart);

            #region Total
            try
            {
                // Adding the marker length moves the start past the label and the opening cell
                // tags; e.g. "Ladosselecionados</p></td><td><p>12345</p></td>" yields "12345".
                indexStart = report.IndexOf("Ladosselecionados</p></td><td><p>") + "Ladosselecionados</p></td><td><p>".Length;
                indexEnd = report.IndexOf("</p></td>", indexStart);
                string total = report.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                counter = new Counter(CounterType.TotalPrinted);
                counter.Total = Convert.ToInt32(total);
                // A zero or negative value is not stored, so the list never carries a zero
                // TotalPrinted.
                if (counter.Total > 0)
                {
                    counters.Add(counter);
                }
            }
            catch { }
            #endregion

            #region MonoTotal
            try
            {
                // Starts the print slice at the bold "Imprimir" row so that the "Mono" and "Total"
                // searches below cannot match rows elsewhere in the report.
                indexStart = report.IndexOf("<b>Imprimir</b></p></td><td><p>");
                // The 60 extra characters extend the slice past the "Total" label and its cell
                // tags so that the Total value and its closing "</p></td>" fall inside
                // reportPrints.
                indexEnd = report.IndexOf("Total</p></td><td><p>", indexStart) + 60;
                string reportPrints = report.Substring(indexStart, indexEnd - indexStart);
               

                // Finds the first "Mono" in the slice but skips the length of
                // "Mono</p></td><td><p>", so the value cell must follow that label directly; the
                // doubled semicolon is an empty statement.
                indexStart = reportPrints.IndexOf("Mono") + "Mono</p></td><td><p>".Length; ;
                indexEnd = reportPrints.IndexOf("</p></td>", indexStart);
                // Besides spaces, any stray ">" left in the cut text is removed before conversion.
                string mono = reportPrints.Substring(indexStart, indexEnd - indexStart).Replace(" ", "").Replace(">", "");

                indexStart = reportPrints.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                indexEnd = reportPrints.IndexOf("</p></td>", indexStart);
                string totalMono = reportPrints.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                counter = new Counter(CounterType.MonoPrinted);
                counter.Mono = Convert.ToInt32(mono);
                counter.Total = Convert.ToInt32(totalMono);
                // Color is derived rather than read: a Total of 1200 with Mono 900 gives Color
                // 300.
                if (counter.Total>0)
                {
                    counter.Color = counter.Total - counter.Mono;
                }
                if (counter.Total > 0)
                {
                    counters.Add(counter);
                }
            }
            catch
            {

            }
            #endregion

            #region Ajustar counter
            // Both slices default to empty; later sections test for empty to decide whether a
            // color part exists.
            string reportMonoPrinted="";
            string reportColorPrinted = "";
            try
            {
                // The mono section runs from "Ladosmonocrom" up to the next "Total", so every
                // media row searched below must lie before that word.
                indexStart = report.IndexOf("Ladosmonocrom");
                indexEnd = report.IndexOf("Total", indexStart);
                // If either marker is missing the substring throws, the catch leaves
                // reportMonoPrinted empty, and every mono read below then fails inside its own
                // try.
                reportMonoPrinted= report.Substring(indexStart, indexEnd- indexStart);
            }
            catch
            {

            }
            try
            {
                // Same cut for the color section; when it fails reportColorPrinted stays empty and
                // the color branches below are skipped.
                indexStart = report.IndexOf("Ladoscoloridosimpressos");
                indexEnd = report.IndexOf("Total", indexStart);
                reportColorPrinted = report.Substring(indexStart, indexEnd - indexStart);
            }
            catch
            {

            }
            #endregion

            #region A4 Mono
            string valueString = string.Empty;
            counter = new Counter(CounterType.A4Mono);
            try
            {
                // Searching a lowercased copy makes the label match case-insensitive; the offset
                // still fits the original string because ToLower keeps the length, and the
                // mixed-case literal has the same length as the lowercase one.
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-papelcomum</p></td><td><p>") + "A4-Papelcomum</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
               
                // This one A4 counter collects every A4 media type below, first in Mono and then
                // in Color. If this plain-paper read fails, the later lines add to the fresh A4
                // counter created before this block.
                counter = new Counter(CounterType.A4Mono);
                counter.Mono= Convert.ToInt32(valueString);
            }
            catch { }

            try
            {
                // Each additional A4 media row is added onto Mono; a row whose text cannot be cut
                // or converted changes nothing because the exception is caught before the += runs.
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-tipopersonalizado1</p></td><td><p>") + "A4-Tipopersonalizado1</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-tipopersonalizado3</p></td><td><p>") + "A4-Tipopersonalizado3</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-tipopersonalizado4</p></td><td><p>") + "A4-Tipopersonalizado4</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-tipopersonalizado5</p></td><td><p>") + "A4-Tipopersonalizado5</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-tipopersonalizado6</p></td><td><p>") + "A4-Tipopersonalizado6</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-tipopersonalizado2</p></td><td><p>") + "A4-Tipopersonalizado2</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-etiquetas</p></td><td><p>") + "A4-Etiquetas</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a4-timbrado</p></td><td><p>") + "A4-Timbrado</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {            
                // Here the name is lowercased for the search while its Length is taken from the
                // mixed-case text; both have the same length, so the offset is the same.
                string name = "A4-Papelpesado</p></td><td><p>";
                indexStart = reportMonoPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                string name = "A4-Papelcolorido</p></td><td><p>";
                indexStart = reportMonoPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch
            {

            }
            try
            {
                // This marker is matched case-sensitively against the first row label ending in
                // "ncia" inside the mono section.
                indexStart = reportMonoPrinted.IndexOf("ncia</p></td><td><p>") + "ncia</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                valueString = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                counter.Mono += Convert.ToInt32(valueString);
            }
            catch { }
            #endregion

            #region A4 Color
            // Color rows are read only when the color section was cut out; otherwise the A4 total
            // equals the mono sum.
            if (reportColorPrinted != string.Empty)
            {
                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-papelcomum</p></td><td><p>") + "A4-Papelcomum</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    // The plain-paper color value is assigned with = and every later color row
                    // uses +=.
                    counter.Color = Convert.ToInt32(valueString);
                }
                catch { }

                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-tipopersonalizado1</p></td><td><p>") + "A4-Tipopersonalizado1</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }

                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-tipopersonalizado2</p></td><td><p>") + "A4-Tipopersonalizado2</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-tipopersonalizado3</p></td><td><p>") + "A4-Tipopersonalizado3</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-tipopersonalizado4</p></td><td><p>") + "A4-Tipopersonalizado4</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-tipopersonalizado5</p></td><td><p>") + "A4-Tipopersonalizado5</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-tipopersonalizado6</p></td><td><p>") + "A4-Tipopersonalizado6</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }

                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-etiquetas</p></td><td><p>") + "A4-Etiquetas</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a4-timbrado</p></td><td><p>") + "A4-Timbrado</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    string name = "A4-Papelpesado</p></td><td><p>";
                    indexStart = reportColorPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    string name = "A4-Papelcolorido</p></td><td><p>";
                    indexStart = reportColorPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch
                {

                }
                try
                {
                    indexStart = reportColorPrinted.IndexOf("ncia</p></td><td><p>") + "ncia</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    valueString = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");
                    counter.Color += Convert.ToInt32(valueString);
                }
                catch { }

                // The A4 total is the sum of both parts, e.g. Mono 800 and Color 200 give 1000.
                counter.Total = counter.Mono + counter.Color;
            }
            else
            {
                counter.Total = counter.Mono;
            }
            // The A4 counter is kept only with a positive total, so a device with no A4 rows adds
            // no A4 entry.
            if (counter.Total > 0)
            {
                counters.Add(counter);
            }

            #endregion


            #region A5
            // Two failure levels: if the plain A5 cell cannot be cut, the outer catch drops the
            // whole A5 counter; if only its conversion fails, a warning is logged and the
            // remaining A5 rows are still summed.
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("a5-papelcomum</p></td><td><p>") + "A5-Papelcomum</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                string value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                counter = new Counter();
                counter.Type = CounterType.A5Mono;
                try
                {
                    counter.Mono = Convert.ToInt32(value);
                }
                catch
                {
                    FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture A5 Mono");
                }
                // From here on the remaining A5 rows are read through HtmlParser over the mono
                // slice instead of manual index arithmetic.
                HtmlParser htmlParser = new HtmlParser(reportMonoPrinted, true);
                // GetValueAtRigthOf reports success with its bool result, and ValueBuffer is added
                // only then, so a row it does not find adds nothing.
                if (htmlParser.GetValueAtRigthOf("a5-papelpesado"))
                {
                    counter.Mono += htmlParser.ValueBuffer;
                }
                if (htmlParser.GetValueAtRigthOf("a5-etiquetas"))
                {
                    counter.Mono += htmlParser.ValueBuffer;
                }
                // Covers custom types 1 through 6, the loop bound 7 being exclusive.
                for (int i = 1; i < 7; i++)
                {
                    if (htmlParser.GetValueAtRigthOf("a5-tipopersonalizado" + i.ToString()))
                    {
                        counter.Mono += htmlParser.ValueBuffer;
                    }
                }

                // Unlike the A4 section, cutting the plain A5 color cell is outside any inner try,
                // so a failure there drops the whole A5 counter even when the mono part parsed.
                if (!String.IsNullOrEmpty(reportColorPrinted))
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("a5-papelcomum</p></td><td><p>") + "A5-Papelcomum</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                    try
                    {
                        counter.Color = Convert.ToInt32(value);
                    }
                    catch
                    {
                        FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => failed to capture A5 Color");
                    }
                    // A second HtmlParser is created over the color slice; the mono parser is not
                    // reused.
                    htmlParser = new HtmlParser(reportColorPrinted, true);
                    if (htmlParser.GetValueAtRigthOf("a5-papelpesado"))
                    {
                        counter.Color += htmlParser.ValueBuffer;
                    }
                    if (htmlParser.GetValueAtRigthOf("a5-etiquetas"))
                    {
                        counter.Color += htmlParser.ValueBuffer;
                    }
                    for (int i = 1; i < 7; i++)
                    {
                        if (htmlParser.GetValueAtRigthOf("a5-tipopersonalizado" + i.ToString()))
                        {
                            counter.Color += htmlParser.ValueBuffer;
                        }
                    }
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }

                // As with A4, a zero A5 total is not stored.
                if (counter.Total > 0)
                {
                    counters.Add(counter);
                }
            }
            catch { }

            #endregion

            #region CIO
            // For CIO the plain-paper mono cell is required: both cutting and conversion sit
            // directly in the outer try, so any failure drops the CIO counter.
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("cio-papelcomum</p></td><td><p>") + "cio-Papelcomum</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                string value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                counter = new Counter();
                counter.Type = CounterType.CIOMono;
                counter.Mono = Convert.ToInt32(value);
                try
                {
                    // Only custom type 6 is added for this size, and it is optional.
                    indexStart = reportMonoPrinted.ToLower().IndexOf("cio-tipopersonalizado6</p></td><td><p>") + "cio-Tipopersonalizado6</p></td><td><p>".Length;
                    indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                    value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                    counter.Mono += Convert.ToInt32(value);
                }
                catch { }
                // Comparing with "" is the same emptiness test used elsewhere for the color
                // section.
                if (reportColorPrinted != "")
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("cio-papelcomum</p></td><td><p>") + "cio-Papelcomum</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                    // The plain color value is also required here; if it fails, the counter is
                    // dropped even though its mono part was already parsed.
                    counter.Color = Convert.ToInt32(value);
                    try
                    {
                        indexStart = reportColorPrinted.ToLower().IndexOf("cio-tipopersonalizado6</p></td><td><p>") + "cio-Tipopersonalizado6</p></td><td><p>".Length;
                        indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                        value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                        counter.Color += Convert.ToInt32(value);
                    }
                    catch { }

                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }

                // Unlike A4 and A5 there is no positive-total check, so a CIO counter with zero
                // totals is still added once parsing reaches this line.
                counters.Add(counter);
            }
            catch { }


            #endregion

            #region Executivo
            // Same structure as the CIO section: plain mono and, when a color section exists,
            // plain color are both required, and custom type 6 is optional for each.
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("executivo-papelcomum</p></td><td><p>") + "Executivo-Papelcomum</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                string value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");


                counter = new Counter();
                counter.Type = CounterType.ExecutivoMono;
                counter.Mono = Convert.ToInt32(value);

                try
                {
                    indexStart = reportMonoPrinted.ToLower().IndexOf("executivo-tipopersonalizado6</p></td><td><p>") + "Executivo-Tipopersonalizado6</p></td><td><p>".Length;
                    indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                    value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                    counter.Mono += Convert.ToInt32(value);
                }
                catch { }
                if (reportColorPrinted != "")
                {
                    indexStart = reportColorPrinted.ToLower().IndexOf("executivo-papelcomum</p></td><td><p>") + "Executivo-Papelcomum</p></td><td><p>".Length;
                    indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                    value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                    counter.Color = Convert.ToInt32(value);
                    try
                    {
                        indexStart = reportColorPrinted.ToLower().IndexOf("executivo-tipopersonalizado6</p></td><td><p>") + "Executivo-Tipopersonalizado6</p></td><td><p>".Length;
                        indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                        value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                        counter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                // Added even when its totals are zero.
                counters.Add(counter);
            }
            catch { }


            #endregion

            #region Carta
            // Only the plain mono cell is required for Carta; custom types 1 to 6, heavy paper and
            // labels are each optional and are added when found.
            try
            {
                indexStart = reportMonoPrinted.ToLower().IndexOf("carta-papelcomum</p></td><td><p>") + "Carta-Papelcomum</p></td><td><p>".Length;
                indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                string value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                counter = new Counter();
                counter.Type = CounterType.LetterMono;
                counter.Mono = Convert.ToInt32(value);
                for (int i = 1; i <= 6; i++)
                {
                    try
                    {
                        string name = "Carta-Tipopersonalizado" + i.ToString() + "</p></td><td><p>";
                        indexStart = reportMonoPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                        indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                        value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                        counter.Mono += Convert.ToInt32(value);
                    }
                    catch { }
                }
                try
                {
                    string name = "Carta-Papelpesado</p></td><td><p>";
                    indexStart = reportMonoPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                    indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                    value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                    counter.Mono += Convert.ToInt32(value);
                }
                catch { }
                try
                {
                    string name = "Carta-Etiquetas</p></td><td><p>";
                    indexStart = reportMonoPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                    indexEnd = reportMonoPrinted.IndexOf("</p></td>", indexStart);
                    value = reportMonoPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                    counter.Mono += Convert.ToInt32(value);
                }
                catch { }

                // Here the plain color read has its own try, so a missing color cell leaves Color
                // unassigned instead of dropping the Carta counter.
                if (reportColorPrinted != string.Empty)
                {
                    try
                    {
                        indexStart = reportColorPrinted.ToLower().IndexOf("carta-papelcomum</p></td><td><p>") + "Carta-Papelcomum</p></td><td><p>".Length;
                        indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                        value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", "");

                        counter.Color = Convert.ToInt32(value);
                    }
                    catch { }
                    for (int i = 1; i <= 6; i++)
                    {
                        try
                        {
                            string name = "Carta-Tipopersonalizado" + i.ToString() + "</p></td><td><p>";
                            indexStart = reportColorPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                            indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                            value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                            counter.Color += Convert.ToInt32(value);
                        }
                        catch { }
                    }
                    try
                    {
                        string name = "Carta-Etiquetas</p></td><td><p>";
                        indexStart = reportColorPrinted.ToLower().IndexOf(name.ToLower()) + name.Length;
                        indexEnd = reportColorPrinted.IndexOf("</p></td>", indexStart);
                        value = reportColorPrinted.Substring(indexStart, indexEnd - indexStart).Replace(" ", string.Empty);
                        counter.Color += Convert.ToInt32(value);
                    }
                    catch { }
                    counter.Total = counter.Mono + counter.Color;
                }
                else
                {
                    counter.Total = counter.Mono;
                }
                // Like CIO and Executivo, Carta is added regardless of its total.
                counters.Add(counter);
            }
            catch { }
            #endregion

            #region Duplex
            // Duplex is not read from a table row but derived from two counts found in the full
            // page text.
            try
            {

                // The three searches are chained: find the "contagemfolhasdem" block, then
                // "ginasusadas" after it, then the next cell opening after that label, whose
                // content is the page count.
                indexStart = countersReport.ToLower().IndexOf("contagemfolhasdem");
                indexStart = countersReport.ToLower().IndexOf("ginasusadas", indexStart);
                indexStart = countersReport.ToLower().IndexOf("</p></td><td><p>", indexStart) + "</p></td><td><p>".Length;
                indexEnd = countersReport.ToLower().IndexOf("</p></td>", indexStart);
                int pages = Convert.ToInt32(countersReport.Substring(indexStart, indexEnd - indexStart).Replace(" ", ""));

                // The sides value is read from the first "ladosselecionados" in the full page, the
                // same row used for the total at the top.
                indexStart = countersReport.ToLower().IndexOf("ladosselecionados");
                indexStart = countersReport.ToLower().IndexOf("</p></td><td><p>", indexStart) + "</p></td><td><p>".Length;
                indexEnd = countersReport.ToLower().IndexOf("</p></td>", indexStart);
                int sides = Convert.ToInt32(countersReport.Substring(indexStart, indexEnd - indexStart).Replace(" ", ""));

                // Sides beyond the page count are treated as back sides: with 1500 sides and 1000
                // pages the counter holds (1500 - 1000) * 2 = 1000.
                if (sides > pages)
                {
                    counter = new Counter(CounterType.A4Duplex);
                    counter.Total = (sides - pages ) * 2;
                    counters.Add(counter);
                }
            }
            catch { }

            #endregion

            #region Scan
            // Section marker shared by all scan lookups; each call names a row label within that
            // section and the counter type to record.
            string report2 = "usodedigitaliza";
            try
            {
                // Results go straight into counters through the list argument; the two false flags
                // are passed the same way for every scan row.
                GetCounterInHtmlWhere(countersReport, report2, "pia", CounterType.ScanToCopy, false, false, counters);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture ScanToCopy by ParserWeb");
            }

            try
            {
                GetCounterInHtmlWhere(countersReport, report2, "fax", CounterType.ScanToFax, false, false, counters);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture ScanToFax by ParserWeb");
            }


            try
            {
                // Three calls map different row labels to ScanToStorage; how repeated types
                // combine in the list is decided inside GetCounterInHtmlWhere.
                GetCounterInHtmlWhere(countersReport, report2, "rede", CounterType.ScanToStorage, false, false, counters);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture ScanToStorage by ParserWeb");
            }
            try
            {
                GetCounterInHtmlWhere(countersReport, report2, "usb direta", CounterType.ScanToStorage, false, false, counters);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture ScanToStorage by ParserWeb");
            }
            try
            {
                GetCounterInHtmlWhere(countersReport, report2, "local", CounterType.ScanToStorage, false, false, counters);
            }
            catch
            {
                FensaTra.SDK.Setup.AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture ScanToStorage by ParserWeb");
            }
            #endregion

            // The list may be empty if every section failed; it is never null.
            return counters;
        }


        /// <summary>
        /// Applies each removal in argument order on the result of the previous one, e.g. "1
        /// 234\r\n" with " ", "\r", "\n" becomes "1234".
        /// </summary>
        private string RemoveChars(string s, params string[] c)
        {
            string value = s;
            for (int i = 0; i < c.Length; i++)
            {
                value = value.Replace(c[i], string.Empty);
            }
            return value;
        }

        /// <summary>
        /// Opens an IPv4 TCP connection, sends the whole packet, reads until the peer closes its
        /// side, and returns the bytes decoded as ASCII; every network step's failure is rethrown
        /// as SocketErrorException naming host and port.
        /// </summary>
        public string SendPacket(byte[] packet, string ipAddressDestination, int port)
        {

            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // A peer that sends nothing for 10 seconds makes ReceiveFrom throw, which the loop
            // below rethrows as a receive failure.
            socket.ReceiveTimeout = 10000;
            socket.DontFragment = true;
            // IPAddress.Parse needs a literal address; a host name throws FormatException here,
            // outside the wrapped steps.
            IPEndPoint remoteEp = new IPEndPoint(IPAddress.Parse(ipAddressDestination), port);

            // Try to connect 
            try
            {
                socket.Connect(ipAddressDestination, port);
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", ex);
            }

            // Try to send datagram 
            try
            {
                // On the already connected stream socket SendTo writes over the existing
                // connection to the same endpoint.
                socket.SendTo(packet, SocketFlags.None, remoteEp);
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", ex);
            }

            //Try to receive ack 
            EndPoint epFrom = new IPEndPoint(IPAddress.Any, 0);
            string response = string.Empty;
            byte[] receiveBuffer = new byte[10 * 1024];
            int received = 0;
            // The loop ends only when ReceiveFrom returns 0, which on TCP means the remote side
            // finished sending; each chunk of up to 10 KB is decoded and appended.
            do
            {
                try
                {
                    received = socket.ReceiveFrom(receiveBuffer, ref epFrom);
                    // ASCII decoding turns any byte above 127 into "?", so the result only
                    // reproduces plain-text replies faithfully.
                    response += Encoding.ASCII.GetString(receiveBuffer, 0, received);
                }
                catch (Exception ex)
                {
                    throw new SocketErrorException($"Failed to receive package to host: {ipAddressDestination}:{port}", ex);
                }
            }
            while (received != 0);

            // Try to close the socket 
            try
            {
                socket.Close();
            }
            catch (Exception ex)
            {
                throw new SocketErrorException($"Failed to disconnect to host: {ipAddressDestination}:{port}", ex);
            }
            return response;
        }
    }
}
