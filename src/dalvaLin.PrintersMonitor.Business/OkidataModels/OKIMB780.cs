/*
 * Fetches one device's statistics page and turns the Portuguese HTML into Counter objects stored
 * on printerDevice.CountersList. LoadCountersList chooses how to get the page. With a user name
 * set, DoAuth posts the password over a raw socket through SendPacket, then requests the page
 * again with the session cookie it got back. Otherwise an HttpInspector requests the page
 * directly. GetCountersListHtmlParserInPortuguese then finds each value by searching for label
 * text and cutting out the text up to the next closing tag. Each counter block has its own
 * try/catch, so a block that fails to parse is dropped and the other blocks still run.
 */
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels;

/// <summary>
/// Counter loader for this model. It reads the device statistics page and turns its Portuguese
/// labels into Counter objects on printerDevice.CountersList.
/// </summary>
public class OKIMB780 : OkidataStatistics
{
    /// <summary>
    /// Set once in the constructor from IpAddressResolved. It is used only by the direct-request
    /// path and the debug log. DoAuth writes the same page path into its own GET line, so a change
    /// here does not reach the login path.
    /// </summary>
    private string _urlDeviceStatistics;

    /// <summary>
    /// printerDevice has to be set before anything else, because both loaders and the log lines read from it.
    /// </summary>
    public OKIMB780(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;

        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        // The address is captured at construction time. A later change to
        // printerDevice.IpAddressResolved does not update this URL, but DoAuth reads the address
        // fresh on every call.
        _urlDeviceStatistics = $"http://{printerDevice.IpAddressResolved}/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
    }

    public override void LoadSuppliesList()
    {
        // Supplies are left entirely to the base class; only the counter loading is specific to
        // this model.
        base.LoadSuppliesList();
    }

    /// <summary>
    /// Gets the raw page text, parses it, and replaces CountersList with the result. Nothing is
    /// written to the device until parsing returns, so a failed request leaves the previous list
    /// untouched.
    /// </summary>
    public override void LoadCountersList()
    {
        // Stays empty only if neither branch assigns it. Both branches either assign it or throw,
        // so the parser never sees this initial value.
        var content = "";

        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counter loader. Url: {_urlDeviceStatistics}");

        // The condition is a plain inequality test, so a null UserName also takes the login
        // branch, just as a non-empty one does. Only an exactly empty string selects the
        // unauthenticated request.
        try
        {
            // Every model behave so different that I have decided to login the easy way... ;-)
            if (printerDevice.HttpCredential.UserName != "")
                content = DoAuth(printerDevice.IpAddressResolved);

            else
            {
                // Unauthenticated path: the inspector is built from the stored statistics URL, and
                // the HTML it returns is handed to the parser.
                var httpInspector = new Events.HtmlHelpers.HttpInspector(_urlDeviceStatistics);

                content = httpInspector.RequestHTML();
            }
        }
        catch
        {
            throw;
        }

        // The whole list is replaced, not merged. If every block fails to parse, the device ends
        // up with an empty list rather than its old counters.
        printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(content);
    }

    /// <summary>
    /// Works by substring search, not an HTML parser. Each block finds a label, moves past the
    /// fixed-length markup that follows it, reads up to the next "&lt;/p&gt;&lt;/td&gt;", strips
    /// spaces and converts the result with Convert.ToInt32. If a label is missing, a Substring with
    /// a negative length throws ArgumentOutOfRangeException, or Convert.ToInt32 throws
    /// FormatException on non-digit text. The block's empty catch swallows either one, and that
    /// counter is left out.
    /// </summary>
    private List<Monitor.Business.Counters.Counter> GetCountersListHtmlParserInPortuguese(string html)
    {
        // Blocks append to this list in a fixed order (pages, copy, fax, scan, paper sizes,
        // staples, send), so callers see counters in that order whenever they are present.
        var listOfCounters = new List<Monitor.Business.Counters.Counter>();

        // This lookup and the next two lines are outside any try. If the label is absent, IndexOf
        // returns -1, and searching for "</TABLE>" from -1 throws ArgumentOutOfRangeException.
        // That exception leaves the method and passes through LoadCountersList.
        var initialPosition = html.IndexOf("ontagem lados de");

        // Where table ends
        var finalPosition = html.IndexOf("</TABLE>", initialPosition);

        // Most later searches run on this excerpt, from the counter heading up to the end of its
        // table. That keeps matches from landing on identical labels elsewhere on the page. The
        // staples and send blocks search the full html instead.
        var htmlJustCounters = html.Substring(initialPosition, finalPosition - initialPosition);


        #region Pages

        // Reads the total number of sides printed and stores it as a PagesCount counter.
        try
        {
            initialPosition = htmlJustCounters.IndexOf("Lados selecionados</p></td><td><p> ") + "Lados selecionados</p></td><td><p>".Length;
            finalPosition = htmlJustCounters.IndexOf("</p></td>", initialPosition);

            var strPrintedPages = htmlJustCounters.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");

            // Only Total is set. A zero or unparseable value leaves pages out of the list
            // altogether, rather than adding a zero counter.
            var counterPages = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.PagesCount) { Total = Convert.ToInt32(strPrintedPages) };

            if (counterPages.Total > 0)
                listOfCounters.Add(counterPages);
        }
        catch
        {
        }

        #endregion

        #region Copy

        try
        {
            // <b>Cópia</b></p></td><td><p>Monocrom?tica</p></td><td><p>95471</p></td></tr><tr><td><p> </p></td><td><p>Colorido padr?o</p></td>
            // <td><p>1891</p></td></tr><tr><td><p> </p></td><td><p>Colorido manuscrito</p></td><td><p>1</p></td></tr><tr><td><p> </p></td></tr><tr><td
            // <p > </p></td><td><p>Total</p></td><td><p>97363</p></td></tr><p></P></FONT></TD></TR>

            initialPosition = htmlJustCounters.IndexOf("pia</b></p></td><td><p>");
            // The end is placed 60 characters after the start of the Total label. That label is 21
            // characters long, leaving 39 characters for the number and its closing tags. If the
            // page ends before that, Substring throws and the copy counter is skipped.
            finalPosition = htmlJustCounters.IndexOf("Total</p></td><td><p>", initialPosition) + 60;

            // Cutting out this block keeps the next searches for the mono and Total labels inside
            // the copy rows.
            var htmlPrint = htmlJustCounters.Substring(initialPosition, finalPosition - initialPosition);


            initialPosition = htmlPrint.IndexOf("Monocrom") + "Monocromatica</p></td><td><p>".Length;
            finalPosition = htmlPrint.IndexOf("</p></td>", initialPosition);

            var strCopyPrintMono = htmlPrint.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "").Replace(">", "");


            // The Total row comes after the colour rows. It is searched separately, so the colour
            // sub-rows (standard and handwritten colour in the sample above) are never read one by
            // one.
            initialPosition = htmlPrint.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            finalPosition = htmlPrint.IndexOf("</p></td>", initialPosition);

            var strCopyPrintTotal = htmlPrint.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            // Mono and Total come from the page; Color is derived below rather than read.
            var countersCopyPrint = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.CopyCount)
            {
                Mono = Convert.ToInt32(strCopyPrintMono),

                Total = Convert.ToInt32(strCopyPrintTotal)
            };

            // Color is what remains after mono. With the sample above, 97363 - 95471 = 1892, which
            // equals the two colour rows 1891 + 1 added together.
            if (countersCopyPrint.Total > 0)
                countersCopyPrint.Color = countersCopyPrint.Total - countersCopyPrint.Mono;


            // A copy total of zero leaves the counter out; a positive total adds it with Mono,
            // Color and Total filled in.
            if (countersCopyPrint.Total > 0)
                listOfCounters.Add(countersCopyPrint);
        }
        catch
        {
        }

        #endregion

        #region Fax

        try
        {
            // <b>Fax</b></p></td><td><p>Monocrom?tica</p></td><td><p>804</p></td></tr><tr><td><p> </p></td></tr><tr><td><p> </p></td>
            // <td><p>Total</p></td><td><p>804</p></td></tr><p></P></FONT></TD></TR>

            initialPosition = htmlJustCounters.IndexOf("<b>Fax</b></p></td><td><p>");
            // Same 60-character window as the copy block, measured from the first Total after the
            // fax label.
            finalPosition = htmlJustCounters.IndexOf("Total</p></td><td><p>", initialPosition) + 60;

            var htmlFax = htmlJustCounters.Substring(initialPosition, finalPosition - initialPosition);


            initialPosition = htmlFax.IndexOf("Monocrom") + "Monocromtica</p></td><td><p>".Length;
            finalPosition = htmlFax.IndexOf("</p></td>", initialPosition);

            var strFaxMonochrome = htmlFax.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "").Replace(">", "");

            initialPosition = htmlFax.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            finalPosition = htmlFax.IndexOf("</p></td>", initialPosition);

            var strFaxTotal = htmlFax.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            // Fax keeps only Mono and Total; Color is never assigned here, so it keeps whatever
            // default the Counter type gives it.
            var countersFax = new Monitor.Business.Counters.Counter
            {
                Type = Monitor.Business.Counters.CounterType.FaxCount,

                Total = Convert.ToInt32(strFaxTotal),

                Mono = Convert.ToInt32(strFaxMonochrome)
            };

            // As with copy, a zero total means no fax counter is added.
            if (countersFax.Total > 0)
                listOfCounters.Add(countersFax);
        }
        catch
        {
        }

        #endregion


        #region Scan

        try
        {
            // <b>impressÐo</b></p></td><td><p>Monocrom?tica</p></td><td><p>12471</p></td></tr><tr><td><p> </p></td><td><p>Colorido padr?o</p></td>
            // <td><p>1886</p></td></tr><tr><td><p> </p></td><td><p>Colorido manuscrito</p></td><td><p>1</p></td></tr><tr><td><p> </p></td></tr><tr>
            // <td><p> </p></td><td><p>Total</p></td><td><p>14358</p></td></tr><p></P></FONT></TD></TR>

            initialPosition = htmlJustCounters.IndexOf("pia</b></p></td><td><p>");
            // The slice is cut exactly as in the copy block, from the marker to 60 characters past
            // the next Total label.
            finalPosition = htmlJustCounters.IndexOf("Total</p></td><td><p>", initialPosition) + 60;

            var htmlScan = htmlJustCounters.Substring(initialPosition, finalPosition - initialPosition);


            // This skips 13 + 16 = 29 characters, as the copy block does. Replace removes any '>'
            // or space left over.
            initialPosition = htmlScan.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length;
            finalPosition = htmlScan.IndexOf("</p></td>", initialPosition);

            // A space or a leftover '>' is removed before conversion, as in the copy block.
            var strPrintedPagesMono = htmlScan.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "").Replace(">", "");


            initialPosition = htmlScan.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
            finalPosition = htmlScan.IndexOf("</p></td>", initialPosition);

            var strPrintedPagesTotal = htmlScan.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            // The values read here are stored under CounterType.ScanCount.
            var counterPrintedCopy = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.ScanCount)
            {
                Total = Convert.ToInt32(strPrintedPagesTotal),

                Mono = Convert.ToInt32(strPrintedPagesMono)
            };


            // Color is derived the same way as for copy. With the sample above, 14358 - 12471 =
            // 1887.
            if (counterPrintedCopy.Total > 0)
                counterPrintedCopy.Color = counterPrintedCopy.Total - counterPrintedCopy.Mono;


            if (counterPrintedCopy.Total > 0)
                listOfCounters.Add(counterPrintedCopy);
        }
        catch
        {
        }

        #endregion


        #region Papers

        // Both start empty. Later, an empty strTBCPapersColor means no colour section was found,
        // and every paper size then takes the mono-only branch, where Total = Mono.
        var strTBCPapers = "";
        var strTBCPapersColor = "";

        try
        {
            // WARNING, this information shows in order of usage, so if your device have no colors, the second "Colorido" information will be the total

            // <td><p colspan="2"><b>Paginas de folha frente e verso impressas</b></p></td><td><p> </p></td></tr><tr><td><p> </p></td><td><p>A3-Papel comum</p></td>
            // <td><p>62310</p></td></tr><tr><td><p> </p></td><td><p>A3-Etiquetas</p></td><td><p>1</p></td></tr><tr><td><p> </p></td><td><p>A3-Papel comum</p></td>
            // <td><p>1</p></td></tr><tr><td><p> </p></td><td><p>A4-Papel comum</p></td><td><p>1</p></td></tr><tr><td><p> </p></td><td><p>A4-Timbrado</p></td>
            // <td><p>7</p></td></tr><tr><td><p> </p></td><td><p>A5-Papel comum</p></td><td><p>114</p></td></tr><tr><td><p> </p></td></tr><tr><td><p> </p></td>
            // <td><p colspan="2"><b>Página</b></p></td></tr><tr><td><p> </p></td><td><p>Carta-Papel comum</p></td><td><p>17150</p></td></tr><tr><td><p> </p></td><td><p>Carta-Timbrado</p></td>
            // <td><p>1</p></td></tr><tr><td><p> </p></td><td><p>Cartao postal</p></td><td><p>2</p></td></tr><tr><td><p> </p></td><td><p>Executivo-Papel comum</p></td>
            // <td><p>21</p></td></tr><tr><td></td></tr><tr><td><p> </p></td><td><p>Job_Type</p></td><td><p>6</p></td></tr><p></P></FONT></TD></TR>

            initialPosition = htmlJustCounters.IndexOf("ticos impressos</b></p></td><td><p>");
            // The slice runs from the paper-type heading to the first "Total" after it, so every
            // size row the paper blocks read must sit before that word.
            finalPosition = htmlJustCounters.IndexOf("Total", initialPosition);

            strTBCPapers = htmlJustCounters.Substring(initialPosition, finalPosition - initialPosition);


            try
            {
                // Nested in its own try, so a page without the coloured-sides section still yields
                // mono-only paper counters; strTBCPapersColor just stays empty.
                initialPosition = htmlJustCounters.IndexOf("Lados coloridos impressos</b></p></td><td><p>");
                finalPosition = htmlJustCounters.IndexOf("Total", initialPosition);

                strTBCPapersColor = htmlJustCounters.Substring(initialPosition, finalPosition - initialPosition);
            }
            catch
            {
            }
        }
        catch
        {
            // Returns early when the mono paper section is missing. All counters gathered so far
            // are kept, but the staples and send blocks below never run.
            return listOfCounters;
        }

        #region A3

        try
        {
            // IndexOf takes the first match. In the sample above, where two "A3-Papel comum" rows
            // appear, 62310 is read and the later row with 1 is ignored.
            initialPosition = strTBCPapers.IndexOf("A3-Papel comum</p></td><td><p>") + "A3-Papel comum</p></td><td><p>".Length;
            finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

            var strA3 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            // Built with Type set in the initializer rather than through the constructor. Mono
            // starts from the plain-paper row, and the custom paper types are added to it below.
            var countersPagesA3 = new Monitor.Business.Counters.Counter
            {
                Type = Monitor.Business.Counters.CounterType.Size_A3,

                Mono = Convert.ToInt32(strA3)
            };


            #region A3 Personalizado

            try
            {
                // <p colspan="2"><b>Paginas de folha frente e verso impressas</b></p></td><td><p> </p></td></tr><tr><td><p> </p></td><td><p>A3-Papel comum</p></td><td><p>62310</p></td></tr>
                // <tr><td><p> </p></td><td><p>A3-Etiquetas</p></td><td><p>1</p></td></tr><tr><td><p> </p></td><td><p>A3-Papel comum</p></td><td><p>1</p></td></tr><tr><td><p> </p></td>
                // <td><p>A4-Papel comum</p></td><td><p>1</p></td></tr><tr><td><p> </p></td><td><p>A4-Timbrado</p></td><td><p>7</p></td></tr><tr><td><p> </p></td><td><p>A5-Papel comum</p></td>
                // <td><p>114</p></td></tr><tr><td><p> </p></td></tr><tr><td><p> </p></td><td><p colspan="2"><b>Página</b></p></td></tr><tr><td><p> </p></td><td><p>Carta-Papel comum</p></td>
                // <td><p>17150</p></td></tr><tr><td><p> </p></td><td><p>Carta-Timbrado</p></td><td><p>1</p></td></tr><tr><td><p> </p></td><td><p>Cartao postal</p></td><td><p>2</p></td></tr>
                // <tr><td><p> </p></td><td><p>Executivo-Papel comum</p></td><td><p>21</p></td></tr><tr><td></td></tr><tr><td><p> </p></td><td><p>Job_Type</p></td><td><p>6</p></td></tr>
                // <p></P></FONT></TD></TR>

                initialPosition = strTBCPapers.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                // Custom paper type 6 is optional. When its label is absent, the conversion or
                // Substring fails, the inner catch swallows it, and Mono keeps its plain-paper
                // value.
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA3 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                // Accumulates into Mono: for example, 62310 plain plus 5 of custom type 6 gives
                // 62315.
                countersPagesA3.Mono = countersPagesA3.Mono + Convert.ToInt32(strA3);
            }
            catch
            {
            }

            #region A3 Personalizado 2

            try
            {
                initialPosition = strTBCPapers.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA3 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                countersPagesA3.Mono = countersPagesA3.Mono + Convert.ToInt32(strA3);
            }
            catch
            {
            }

            #endregion

            #endregion


            // Colour figures come from the separate coloured-sides slice, and the same labels are
            // looked up again there.
            if (strTBCPapersColor != "")
            {
                // Unlike the custom-type lookups, this read has no inner try. If plain-paper A3 is
                // missing from the colour slice, the outer catch runs and no A3 counter is added
                // at all.
                initialPosition = strTBCPapersColor.IndexOf("A3-Papel comum</p></td><td><p>") + "A3-Papel comum</p></td><td><p>".Length;
                finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                strA3 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                // Color is assigned here, not added to, so the custom types that follow build on
                // the plain-paper colour count.
                countersPagesA3.Color = Convert.ToInt32(strA3);


                #region A3 Personalizado

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A3-Tipo personalizado 6</p></td><td><p>") + "A3-Tipo personalizado 6</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA3 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    countersPagesA3.Color = countersPagesA3.Color + Convert.ToInt32(strA3);
                }
                catch
                {
                }


                #region A3 Personalizado

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A3-Tipo personalizado 2</p></td><td><p>") + "A3-Tipo personalizado 2</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA3 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    countersPagesA3.Color = countersPagesA3.Color + Convert.ToInt32(strA3);
                }
                catch
                {
                }

                #endregion

                #endregion


                // With colour data, Total = Mono + Color. For example, 62310 + 120 = 62430.
                countersPagesA3.Total = countersPagesA3.Mono + countersPagesA3.Color;
            }
            else
            {
                // Without a colour section the mono count is the whole total.
                countersPagesA3.Total = countersPagesA3.Mono;
            }


            // No positive-total check here: A3 is added even when its count is zero, unlike A4 and
            // A5.
            listOfCounters.Add(countersPagesA3);
        }
        catch
        {
        }

        #endregion

        #region A4

        try
        {
            initialPosition = strTBCPapers.IndexOf("A4-Papel comum</p></td><td><p>") + "A4-Papel comum</p></td><td><p>".Length;
            finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

            var strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            var counterPagesA4 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Size_A4)
            {
                Mono = Convert.ToInt32(strA4)
            };


            #region A4 Personalizado - 1

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Tipo personalizado 1</p></td><td><p>") + "A4-Tipo personalizado 1</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - 3

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Tipo personalizado 3</p></td><td><p>") + "A4-Tipo personalizado 3</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - 4

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Tipo personalizado 4</p></td><td><p>") + "A4-Tipo personalizado 4</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - 5

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Tipo personalizado 5</p></td><td><p>") + "A4-Tipo personalizado 5</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - 6

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - 2

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion


            #region A4 Personalizado - Etiquetas

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Etiquetas</p></td><td><p>") + "A4-Etiquetas</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - Timbrado

            try
            {
                initialPosition = strTBCPapers.IndexOf("A4-Timbrado</p></td><td><p>") + "A4-Timbrado</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion

            #region A4 Personalizado - Transparência

            try
            {
                // The marker carries no size prefix, so the first row in the slice whose label
                // ends in this text is the one added to A4.
                initialPosition = strTBCPapers.IndexOf("ncia</p></td><td><p>") + "ncia</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Mono = counterPagesA4.Mono + Convert.ToInt32(strA4);
            }
            catch
            {
            }

            #endregion


            if (strTBCPapersColor != "")
            {
                initialPosition = strTBCPapersColor.IndexOf("A4-Papel comum</p></td><td><p>") + "A4-Papel comum</p></td><td><p>".Length;
                finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPagesA4.Color = Convert.ToInt32(strA4);


                #region A4 Personalizado - 1

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Tipo personalizado 1</p></td><td><p>") + "A4-Tipo personalizado 1</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - 2

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Tipo personalizado 2</p></td><td><p>") + "A4-Tipo personalizado 2</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - 3

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Tipo personalizado 3</p></td><td><p>") + "A4-Tipo personalizado 3</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - 4

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Tipo personalizado 4</p></td><td><p>") + "A4-Tipo personalizado 4</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - 5

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Tipo personalizado 5</p></td><td><p>") + "A4-Tipo personalizado 5</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - 6

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Tipo personalizado 6</p></td><td><p>") + "A4-Tipo personalizado 6</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - Etiquetas

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Etiquetas</p></td><td><p>") + "A4-Etiquetas</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - Timbrado

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A4-Timbrado</p></td><td><p>") + "A4-Timbrado</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion

                #region A4 Personalizado - Transparência

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("ncia</p></td><td><p>") + "ncia</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA4 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPagesA4.Color = counterPagesA4.Color + Convert.ToInt32(strA4);
                }
                catch
                {
                }

                #endregion


                // For example, Mono 8 and Color 3 give Total 11.
                counterPagesA4.Total = counterPagesA4.Mono + counterPagesA4.Color;
            }
            else
            {
                counterPagesA4.Total = counterPagesA4.Mono;
            }


            // A4 is added only when its total is positive, so a device that never printed A4 shows
            // no A4 counter.
            if (counterPagesA4.Total > 0)
                listOfCounters.Add(counterPagesA4);
        }
        catch
        {
        }

        #endregion

        #region A5

        try
        {
            // A5 reads only plain paper and custom type 6. In the sample above, plain paper gives
            // Mono = 114.
            initialPosition = strTBCPapers.IndexOf("A5-Papel comum</p></td><td><p>") + "A5-Papel comum</p></td><td><p>".Length;
            finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

            var strA5 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            var counterPageA5 = new Monitor.Business.Counters.Counter
            {
                Type = Monitor.Business.Counters.CounterType.Size_A5,

                Mono = Convert.ToInt32(strA5)
            };

            #region A5 Personalizado - 6

            try
            {
                initialPosition = strTBCPapers.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strA5 = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPageA5.Mono = counterPageA5.Mono + Convert.ToInt32(strA5);
            }
            catch
            {
            }

            #endregion


            if (strTBCPapersColor != "")
            {
                initialPosition = strTBCPapersColor.IndexOf("A5-Papel comum</p></td><td><p>") + "A5-Papel comum</p></td><td><p>".Length;
                finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                strA5 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterPageA5.Color = Convert.ToInt32(strA5);

                #region A5 Personalizado - 6

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("A5-Tipo personalizado 6</p></td><td><p>") + "A5-Tipo personalizado 6</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strA5 = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterPageA5.Color = counterPageA5.Color + Convert.ToInt32(strA5);
                }
                catch
                {
                }

                #endregion


                counterPageA5.Total = counterPageA5.Mono + counterPageA5.Color;
            }
            else
            {
                counterPageA5.Total = counterPageA5.Mono;
            }


            // Like A4, A5 is added only with a positive total.
            if (counterPageA5.Total > 0)
                listOfCounters.Add(counterPageA5);
        }
        catch
        {
        }

        #endregion

        #region Legal

        try
        {
            // The label is matched on its ASCII ending followed by "-Papel comum", and the rows it
            // finds feed the Size_Legal counter.
            initialPosition = strTBCPapers.IndexOf("cio-Papel comum</p></td><td><p>") + "cio-Papel comum</p></td><td><p>".Length;
            finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

            var strLegal = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            var counterLegal = new Monitor.Business.Counters.Counter
            {
                Type = Monitor.Business.Counters.CounterType.Size_Legal,

                Mono = Convert.ToInt32(strLegal)
            };

            #region Legal Personalizado - 6

            try
            {
                initialPosition = strTBCPapers.IndexOf("cio-Tipo personalizado 6</p></td><td><p>") + "cio-Tipo personalizado 6</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strLegal = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterLegal.Mono = counterLegal.Mono + Convert.ToInt32(strLegal);
            }
            catch
            {
            }

            #endregion


            if (strTBCPapersColor != "")
            {
                initialPosition = strTBCPapersColor.IndexOf("cio-Papel comum</p></td><td><p>") + "cio-Papel comum</p></td><td><p>".Length;
                finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                strLegal = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterLegal.Color = Convert.ToInt32(strLegal);

                #region Legal Personalizado - 6

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("cio-Tipo personalizado 6</p></td><td><p>") + "cio-Tipo personalizado 6</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strLegal = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterLegal.Color = counterLegal.Color + Convert.ToInt32(strLegal);
                }
                catch
                {
                }

                #endregion


                counterLegal.Total = counterLegal.Mono + counterLegal.Color;
            }
            else
            {
                counterLegal.Total = counterLegal.Mono;
            }

            // Legal is added whenever parsing succeeds, even with a zero total.
            listOfCounters.Add(counterLegal);
        }
        catch
        {
        }

        #endregion

        #region Envelope

        try
        {
            // The Executivo rows feed the Size_Env counter. In the sample above the plain-paper
            // row gives Mono = 21.
            initialPosition = strTBCPapers.IndexOf("Executivo-Papel comum</p></td><td><p>") + "Executivo-Papel comum</p></td><td><p>".Length;
            finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

            var strEnvelope = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            var counterEnvelope = new Monitor.Business.Counters.Counter
            {
                Type = Monitor.Business.Counters.CounterType.Size_Env,

                Mono = Convert.ToInt32(strEnvelope)
            };

            #region Envelope Personalizado - 6

            try
            {
                initialPosition = strTBCPapers.IndexOf("Executivo-Tipo personalizado 6</p></td><td><p>") + "Executivo-Tipo personalizado 6</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strEnvelope = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterEnvelope.Mono = counterEnvelope.Mono + Convert.ToInt32(strEnvelope);
            }
            catch
            {
            }

            #endregion


            if (strTBCPapersColor != "")
            {
                initialPosition = strTBCPapersColor.IndexOf("Executivo-Papel comum</p></td><td><p>") + "Executivo-Papel comum</p></td><td><p>".Length;
                finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                strEnvelope = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterEnvelope.Color = Convert.ToInt32(strEnvelope);

                #region Envelope Personalizado - 6

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("Executivo-Tipo personalizado 6</p></td><td><p>") + "Executivo-Tipo personalizado 6</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strEnvelope = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterEnvelope.Color = counterEnvelope.Color + Convert.ToInt32(strEnvelope);
                }
                catch
                {
                }

                #endregion


                counterEnvelope.Total = counterEnvelope.Mono + counterEnvelope.Color;
            }
            else
            {
                counterEnvelope.Total = counterEnvelope.Mono;
            }

            // Added whenever parsing succeeds, with no positive-total check.
            listOfCounters.Add(counterEnvelope);
        }
        catch
        {
        }

        #endregion

        #region Letter

        #region Letter - Mono

        try
        {
            FensaTra.SDK.Setup.AgentSDK.Log.Warning($"Warning => {printerDevice.Model} Failed to capture Supplies");

            // Letter reads the Carta rows. In the sample above the plain-paper row gives Mono =
            // 17150, and the letterhead row is not read for this size.
            initialPosition = strTBCPapers.IndexOf("Carta-Papel comum</p></td><td><p>") + "Carta-Papel comum</p></td><td><p>".Length;
            finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

            var strLetter = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            var counterLetter = new Monitor.Business.Counters.Counter
            {
                Type = Monitor.Business.Counters.CounterType.Size_Letter,

                Mono = Convert.ToInt32(strLetter)
            };

            #region Letter Personalizado - 6

            try
            {
                initialPosition = strTBCPapers.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                finalPosition = strTBCPapers.IndexOf("</p></td>", initialPosition);

                strLetter = strTBCPapers.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterLetter.Mono = counterLetter.Mono + Convert.ToInt32(strLetter);
            }
            catch
            {
            }

            #endregion

            #endregion

            #region Letter - Color

            if (strTBCPapersColor != "")
            {
                initialPosition = strTBCPapersColor.IndexOf("Carta-Papel comum</p></td><td><p>") + "Carta-Papel comum</p></td><td><p>".Length;
                finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                strLetter = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                counterLetter.Color = Convert.ToInt32(strLetter);

                #region Letter Personalizado - 6

                try
                {
                    initialPosition = strTBCPapersColor.IndexOf("Carta-Tipo personalizado 6</p></td><td><p>") + "Carta-Tipo personalizado 6</p></td><td><p>".Length;
                    finalPosition = strTBCPapersColor.IndexOf("</p></td>", initialPosition);

                    strLetter = strTBCPapersColor.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


                    counterLetter.Color = counterLetter.Color + Convert.ToInt32(strLetter);
                }
                catch
                {
                }

                #endregion


                counterLetter.Total = counterLetter.Mono + counterLetter.Color;
            }
            else
            {
                counterLetter.Total = counterLetter.Mono;
            }

            // Added whenever parsing succeeds, with no positive-total check.
            listOfCounters.Add(counterLetter);
        }
        catch
        {
        }

        #endregion

        #endregion


        #endregion


        #region Staples

        try
        {
            // The staples block searches the full html through lower-cased copies, so the
            // mixed-case labels on the page match these lower-case search strings.
            initialPosition = html.ToLower().IndexOf("contagem folhas de m");
            // Moves to the used-pages label that follows the sheet-count heading, so a similar
            // label earlier on the page is not picked up.
            initialPosition = html.ToLower().IndexOf("ginas usadas", initialPosition);
            // 16 is the length of "</p></td><td><p>", so the start lands on the value cell's text.
            initialPosition = html.ToLower().IndexOf("</p></td><td><p>", initialPosition) + 16;
            finalPosition = html.ToLower().IndexOf("</p></td>", initialPosition);

            // Positions found in the lower-cased copy are applied to the original html. These
            // labels are plain ASCII, so lower-casing does not change their length.
            var staplesUsedSheets = Convert.ToInt32(html.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", ""));


            // This search starts at the beginning of the page, not after the staples heading, so
            // it reads the first selected-sides row anywhere on the page.
            initialPosition = html.ToLower().IndexOf("lados selecionados");
            initialPosition = html.ToLower().IndexOf("</p></td><td><p>", initialPosition) + 16;
            finalPosition = html.ToLower().IndexOf("</p></td>", initialPosition);

            var staplesSelectedSides = Convert.ToInt32(html.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", ""));

            // Selected sides beyond used sheets are doubled to give the staples total. For
            // example, 100 sides and 60 sheets give (100 - 60) * 2 = 80.
            if (staplesSelectedSides > staplesUsedSheets)
            {
                var counterStaples = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Staples) { Total = (staplesSelectedSides - staplesUsedSheets) * 2 };

                listOfCounters.Add(counterStaples);
            }
            else
            {
                // Once both numbers parse, a Staples counter is always added, with 0 when sides do
                // not exceed sheets.
                var counterStaples = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Staples) { Total = 0 };

                listOfCounters.Add(counterStaples);
            }
        }
        catch
        {
        }

        #endregion


        #region Send

        try
        {
            // Finds the scan-usage heading, then the first "rede" after it, then the value cell
            // that follows.
            initialPosition = html.ToLower().IndexOf("uso de digitaliza");
            initialPosition = html.ToLower().IndexOf("rede", initialPosition);
            initialPosition = html.ToLower().IndexOf("</p></td><td><p>", initialPosition) + 16;
            finalPosition = html.ToLower().IndexOf("</p></td>", initialPosition);

            var strSend = html.Substring(initialPosition, finalPosition - initialPosition).Replace(" ", "");


            // Send has only a Total. It is added even when zero, provided the text converts.
            var counterSend = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.Send) { Total = Convert.ToInt32(strSend) };


            listOfCounters.Add(counterSend);
        }
        catch
        {
        }

        #endregion


        // The list may be partly filled; each block's failure only removes its own counter.
        return listOfCounters;
    }

    /// <summary>
    /// Logs in with the device password over a raw socket, pulls session_id and session_key out of
    /// the login response, and then requests the statistics page with those values as a cookie. It
    /// returns the whole raw HTTP response, headers included. The parser's label searches simply
    /// pass over the headers.
    /// </summary>
    private string DoAuth(string ip)
    {
        var packet = "";

        var sb = new System.Text.StringBuilder();

        sb.Append($"POST /cgi-bin/posttest/printer/login.html HTTP/1.1\r\n");
        sb.Append($"Accept: image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*\r\n");
        // The Referer and the form fields carry the same login_type, accid and goto values, so the
        // login appears to come from the device's own login page.
        sb.Append($"Referer: http://{ip}/cgi-bin/dynamic/printer/login.html?login_type=password_only&accid=13&goto=%2Fcgi%2Dbin%2Fdynamic%2Freports_and_information.html\r\n");
        sb.Append($"Accept-Language: pt-BR\r\n");
        sb.Append($"Content-Type: application/x-www-form-urlencoded\r\n");
        sb.Append($"User-Agent: Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB6; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; OfficeLiveConnector.1.4; OfficeLivePatch.1.3; InfoPath.2; FDM; MS-RTC LM 8; MS-RTC EA 2) chromeframe/5.0.342.0\r\n");
        sb.Append($"Accept-Encoding: gzip, deflate\r\n");
        sb.Append($"Host: {ip}\r\n");
        // The body is a URL-encoded form. Its goto field points at the reports page, and the
        // password is the last field.
        var body = $"login_type=password_only&goto=%2Fcgi-bin%2Fdynamic%2Freports_and_information.html&accid=13&password={printerDevice.HttpCredential.Password}";
        // Content-Length is the byte count of the body that follows.
        sb.Append($"Content-Length: {System.Text.Encoding.UTF8.GetByteCount(body)}\r\n");
        // Asks the device to close the connection after replying. SendPacket's receive loop only
        // ends when the peer closes, so this header is what lets it return.
        sb.Append($"Connection: close\r\n");
        sb.Append($"Cache-Control: no-cache\r\n");
        sb.Append($"\r\n");
        sb.Append(body);

        packet = sb.ToString();

        byte[] sendBytes = new byte[packet.Length];

        sendBytes = System.Text.Encoding.UTF8.GetBytes(packet);

        var result = SendPacket(sendBytes, ip, 80);


        // The values are taken by text search, for example from a header such as "session_id=abc;
        // ...". The start is just after "session_id=" and the end is the next ';', so a value must
        // be followed by ';' in the response.
        var i = result.IndexOf("session_id=") + "session_id=".Length;
        var f = result.IndexOf(";", i);

        var session_id = result.Substring(i, f - i);


        // session_key is read the same way. Both are needed: the Referer and the Cookie header
        // below carry the pair.
        i = result.IndexOf("session_key=") + "session_key=".Length;
        f = result.IndexOf(";", i);

        var session_key = result.Substring(i, f - i);


        sb = new System.Text.StringBuilder();

        // The second request reuses the same page path as _urlDeviceStatistics, but it is built
        // here independently.
        sb.Append($"GET /cgi-bin/dynamic/printer/config/reports/devicestatistics.html HTTP/1.1\r\n");
        sb.Append($"Accept: image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*\r\n");
        sb.Append($"Referer: http://{ip}/cgi-bin/dynamic/reports_and_information.html?sessionid={session_id}&sessionkey={session_key}\r\n");
        sb.Append($"Accept-Language: pt-BR\r\n");
        sb.Append($"User-Agent: Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB6; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; OfficeLiveConnector.1.4; OfficeLivePatch.1.3; InfoPath.2; FDM; MS-RTC LM 8; MS-RTC EA 2) chromeframe/5.0.342.0\r\n");
        sb.Append($"Accept-Encoding: gzip, deflate\r\n");
        sb.Append($"Host: {ip}\r\n");
        sb.Append($"Connection: close\r\n");
        // The session pair from the login reply is sent back as a cookie. Without it the device
        // would not serve the page to this request.
        sb.Append($"Cookie: session_id={session_id}; session_key={session_key}\r\n");
        sb.Append($"\r\n");

        packet = sb.ToString();

        sendBytes = new byte[packet.Length];

        sendBytes = System.Text.Encoding.UTF8.GetBytes(packet);

        // Each request opens a new socket, because Connection: close ends the previous one.
        return SendPacket(sendBytes, ip, 80);
    }

    /// <summary>
    /// Opens a TCP connection, sends the bytes once, reads until the peer closes, and returns
    /// everything received as one string. Any failure in connect, send, receive or close is
    /// rethrown as SocketErrorException, with a message naming the host and port.
    /// </summary>
    public string SendPacket(byte[] packet, string ipAddressDestination, int port)
    {
        var tcpClient = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp)
        {
            ReceiveTimeout = 10000,
            DontFragment = true,
        };

        // IPAddress.Parse needs a literal IPv4 address. It runs before the try blocks, so a host
        // name here throws FormatException unwrapped rather than SocketErrorException.
        var ipRemote = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ipAddressDestination), port);

        System.Net.EndPoint ep;


        #region Connect...

        try
        {
            // Connects with the address string and port. The endpoint built above is used only for
            // the SendTo call.
            tcpClient.Connect(ipAddressDestination, port);
        }
        catch (Exception exc)
        {
            throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to connect to host: {ipAddressDestination}:{port}", exc);
        }

        #endregion


        #region Send

        try
        {
            // The whole request is passed in one call.
            tcpClient.SendTo(packet, System.Net.Sockets.SocketFlags.None, ipRemote);
        }
        catch (Exception exc)
        {
            throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to send to host: {ipAddressDestination}:{port}", exc);
        }

        #endregion


        var packetReceived = string.Empty;
        // Data is read in chunks of up to 10240 bytes and appended to packetReceived, so longer
        // pages arrive over several passes of the loop.
        var receivedData = new byte[10240];

        // Required by ReceiveFrom's ref parameter; the sender address written into it is not used
        // afterwards.
        ep = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);

        var iPacketCount = 0;

        // The loop stops only when ReceiveFrom returns 0, which on a TCP stream means the peer has
        // closed its side.
        do
        {
            #region Receive

            try
            {
                iPacketCount = tcpClient.ReceiveFrom(receivedData, ref ep);

                // ASCII decoding turns each byte above 127 into '?', which is why the sample
                // markup shows '?' in accented words. Labels on this path are matched on their
                // plain-ASCII parts.
                packetReceived += System.Text.Encoding.ASCII.GetString(receivedData, 0, iPacketCount);
            }
            catch (Exception exc)
            {
                throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to receive package to host: {ipAddressDestination}:{port}", exc);
            }

            #endregion
        } while (iPacketCount != 0);

        #region Disconnect

        try
        {
            // Reached only after the peer has closed; a failure here is wrapped like the other
            // socket errors.
            tcpClient.Close();
        }
        catch (Exception exc)
        {
            throw new PrinterDataCollector.Domain.Exceptions.Communication.SocketErrorException($"Failed to disconnect to host: {ipAddressDestination}:{port}", exc);
        }

        #endregion


        // Headers and body together, decoded as ASCII. DoAuth searches this text for the session
        // cookies, and the parser searches it for counter labels.
        return packetReceived;
    }
}
