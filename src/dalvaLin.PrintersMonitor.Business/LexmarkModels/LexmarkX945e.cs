/*
 * Reads the printer's device-statistics web page over HTTP and turns its Portuguese HTML into a
 * list of counters stored on the PrinterDevice. The constructor builds the page URL once.
 * LoadCountersList fetches the page, checks that it is in Portuguese and hands it to the parser.
 * The parser cuts the page into fragments by searching for fixed lowercase labels and tag
 * sequences, then reads the number that sits between the next <p> and </p></td>. The total-sides
 * section must succeed, because the print, copy and specific-counter sections all cut from its
 * table slice; the other sections only log a warning when they fail.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkX945e : LexmarkStatistics
    {
        /// <summary>
        /// Built in the constructor from the resolved IP address and only read by LoadCountersList,
        /// so the address must be resolved before the object is created.
        /// </summary>
        private string _urlDeviceStatistics;

        public LexmarkX945e(PrinterDevice printerDevice)
        {
            _urlDeviceStatistics = @"http://" + printerDevice.IpAddressResolved + @"/cgi-bin/dynamic/config/reports/devicestatistics.html";

            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The device's HttpCredential is dereferenced here, so it must be non-null before
            // counters are loaded.
            HttpInspector httpInspector = new HttpInspector(_urlDeviceStatistics, printerDevice.HttpCredential.UserName, printerDevice.HttpCredential.Password);
            string html = httpInspector.RequestHTML();

            // Both labels are matched against a lowercased copy, so case in the page does not
            // matter. A page lacking either label is rejected with an exception instead of being
            // parsed, because every search below uses Portuguese labels.
            if (html.ToLower().IndexOf("contagem folhas de") > -1 && html.ToLower().IndexOf("imprimir") > -1)
            {
                printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
            }
            else
            {
                throw new Exception("Pagina html do equipamento não encontra-se em portugues");
            }

        }

        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            var counterList = new List<Counter>();

            // inicio and fim are reused as start and end offsets for every Substring cut, each
            // taking fim - inicio characters. A label that is not found makes IndexOf return -1,
            // which leads to a misplaced or negative range; the surrounding try then handles it.
            int inicio = 0;
            int fim = 0;

            string htmlTab;
            Counter counter = new Counter();

            #region General Page
            try
            {
                // The slice runs from the total-sides heading to the first </table> after it and
                // is lowercased, so every later search in htmlTab uses lowercase labels.
                inicio = html.ToLower().IndexOf("contagem lados de");
                fim = html.ToLower().IndexOf("</table>", inicio);
                htmlTab = html.Substring(inicio, (fim - inicio)).ToLower();

                // Adding the label's length moves past the label cell; the mixed-case literal has
                // the same length as the lowercase text searched for. The +3 on the next line
                // skips the opening <p> of the value cell.
                inicio = htmlTab.IndexOf("lados selecionados</p></td>") + "Lados selecionados</P></TD>".Length;
                inicio = htmlTab.IndexOf("<p>", inicio) + 3;
                fim = htmlTab.IndexOf("</p></td>", inicio);

                // Spaces are removed before conversion, so a value written as "12 345" parses as
                // 12345.
                string stringPages1 = htmlTab.Substring(inicio, (fim - inicio)).Replace(" ", "");

                counter = new Counter(CounterType.TotalImpressoes);
                counter.Total = Convert.ToInt32(stringPages1);

                // Zero counts are not added, here and in the sections below.
                if (counter.Total > 0)
                    counterList.Add(counter);
            }
            catch (Exception e)
            {
                AgentSDK.Log.Warning(@"Warning => " + printerDevice.Model + @" Failed to capture General Counter by Parser Web");
                // Rethrowing aborts the whole parse, so LoadCountersList sets no list at all when
                // the general count cannot be read.
                throw new Exception("Falha ao buscar contador geral via web: " + e.Message);
            }
            #endregion

            //Faixa de Impressão
            #region Print
            try
            {
                inicio = htmlTab.IndexOf("<b>imprimir</b></p></td>");
                // The slice ends 60 characters past the Total label so that it still contains the
                // Total value cell read below.
                fim = htmlTab.IndexOf("total</p></td>", inicio) + 60;
                string htmlTabFaixa = htmlTab.Substring(inicio, (fim - inicio));

                inicio = htmlTabFaixa.IndexOf("monocrom") + "Monocromática</p></td><td><p>".Length;
                fim = htmlTabFaixa.IndexOf("</p></td>", inicio);
                // The stray '>' is removed as well, for the case where the computed offset lands
                // one character short of the value.
                string monoImp = htmlTabFaixa.Substring(inicio, (fim - inicio)).Replace(" ", "").Replace(">", "");

                inicio = htmlTabFaixa.IndexOf("total</p></td>") + "Total</p></td><td><p>".Length;
                fim = htmlTabFaixa.IndexOf("</p></td>", inicio);
                string totalImp = htmlTabFaixa.Substring(inicio, (fim - inicio)).Replace(" ", "");

                counter = new Counter(CounterType.Impressoes);
                counter.Total = Convert.ToInt32(totalImp);
                counter.Mono = Convert.ToInt32(monoImp);
                // Color is derived rather than read: Total 1000 and Mono 700 give Color 300.
                counter.Color = counter.Total - counter.Mono;

                if (counter.Total > 0)
                    counterList.Add(counter);
            }
            catch
            {
                // Unlike the general section, a failure here only logs, so the list may lack a
                // print counter.
                AgentSDK.Log.Warning(@"Warning => " + printerDevice.Model + @" Failed to capture Print Counter by Parser Web");
            }
            #endregion

            //Copia
            #region Copy
            try
            {
                // The heading is found by its closing fragment, and the next <p> after it marks
                // where the copy slice starts.
                inicio = htmlTab.IndexOf("pia</b></p></td>");
                inicio = htmlTab.IndexOf("<p>", inicio) + 3;
                fim = htmlTab.IndexOf("total</p></td>", inicio) + 60;
                string htmlTabFaixa = htmlTab.Substring(inicio, (fim - inicio));

                // The offset only has to pass the label cell, because the following <p> search
                // locates the value.
                inicio = htmlTabFaixa.IndexOf("monocrom") + "Monocromatica</p></td>".Length;
                inicio = htmlTabFaixa.IndexOf("<p>", inicio) + 3;
                fim = htmlTabFaixa.IndexOf("</p></td>", inicio);
                string monoImp = htmlTabFaixa.Substring(inicio, (fim - inicio)).Replace(" ", "").Replace(">", "");

                inicio = htmlTabFaixa.IndexOf("total</p></td>") + "Total</p></td><td><p>".Length;
                fim = htmlTabFaixa.IndexOf("</p></td>", inicio);
                string totalImp = htmlTabFaixa.Substring(inicio, (fim - inicio)).Replace(" ", "");

                counter = new Counter(CounterType.Copias);
                counter.Total = Convert.ToInt32(totalImp);
                counter.Mono = Convert.ToInt32(monoImp);
                counter.Color = counter.Total - counter.Mono;

                if (counter.Total > 0)
                    counterList.Add(counter);
            }
            catch
            {
                AgentSDK.Log.Warning(@"Warning => " + printerDevice.Model + @" Failed to capture Copy Counter by Parser Web");
            }
            #endregion

            #region Counters Specific
            // Both fragments default to empty, so ParseCounters still runs when a slice could not
            // be cut.
            string htmlCountersMono = "", htmlCountersColor = "";
            try
            {
                try
                {
                    // Each fragment runs from its label to the next "total" after it.
                    inicio = htmlTab.IndexOf("lados monocrom");
                    fim = htmlTab.IndexOf("total", inicio);

                    htmlCountersMono = htmlTab.Substring(inicio, (fim - inicio));
                }
                catch
                {
                    AgentSDK.Log.Warning(@"Warning => " + printerDevice.Model + @" Failed to capture Specific Counter Mono by Parser Web");
                }
                try
                {
                    inicio = htmlTab.IndexOf("lados coloridos");
                    fim = htmlTab.IndexOf("total", inicio);

                    htmlCountersColor = htmlTab.Substring(inicio, (fim - inicio));
                }
                catch
                {
                    AgentSDK.Log.Warning(@"Warning => " + printerDevice.Model + @" Failed to capture Specific Counter Color by Parser Web");
                }
            }
            catch
            {
                return counterList;
            }

            // Whatever counters the shared parser returns from the mono and color fragments are
            // appended without the zero check used above.
            counterList.AddRange(new dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.LexmarkWebParser.CountersWebParser().ParseCounters(htmlCountersMono, htmlCountersColor));
            #endregion

            //Duplex
            #region Duplex
            try
            {
                // Duplex is read from the full page rather than htmlTab: each search runs on a
                // lowercased copy, and the offsets it returns are used to cut the original html.
                inicio = html.ToLower().IndexOf("contagem folhas de");
                // The offset only needs to land before the value cell, since the following <p>
                // search locates it.
                inicio = html.ToLower().IndexOf("ginas usadas</p></td>", inicio) + "ginas usadas </p></td>".Length;
                inicio = html.ToLower().IndexOf("<p>", inicio) + 3;
                fim = html.ToLower().IndexOf("</p></td>", inicio);
                int stringPaginas = Convert.ToInt32(html.Substring(inicio, (fim - inicio)).Replace(" ", ""));

                inicio = html.ToLower().IndexOf("lados selecionados</p></td>");
                inicio = html.ToLower().IndexOf("<p>", inicio) + 3;
                fim = html.ToLower().IndexOf("</p></td>", inicio);
                int stringPaginasLados = Convert.ToInt32(html.Substring(inicio, (fim - inicio)).Replace(" ", ""));

                // Sides must exceed sheets; otherwise the throw goes to the catch, which only
                // logs. Example: 1500 sides and 1000 sheets give (1500 - 1000) * 2 = 1000.
                if (stringPaginasLados > stringPaginas)
                {
                    counter = new Counter(CounterType.Duplex);
                    counter.Total = (stringPaginasLados - stringPaginas)*2;

                    if (counter.Total > 0)
                        counterList.Add(counter);
                }
                else
                {
                    throw new Exception("Valores inválidos para calculo de contador duplex.");
                }
            }
            catch
            {
                AgentSDK.Log.Warning(@"Warning => " + printerDevice.Model + @" Failed to capture Duplex Counter by Parser Web");
            }
            #endregion

            //Scan

            //Aba Estado do Sistema
            #region Scan
            string compactHtml = html.Replace("\r", "").Replace("\n", "").Replace(" ", "");
            // Scan counts come from another part of the page. CR, LF and spaces have been removed
            // from compactHtml, so the section name and labels passed below are written without
            // spaces.
            string htmlWhere = "usodedigitaliza";
            //20.200F - Uso do Scan Digitalization
            GetCounterInHtmlWhere(compactHtml, htmlWhere, "pia", CounterType.ScansDestinationPIA, false, false,
                counterList);
            GetCounterInHtmlWhere(compactHtml, htmlWhere, "fax", CounterType.ScansDestinationFax, false, false,
                counterList);
            GetCounterInHtmlWhere(compactHtml, htmlWhere, "rede", CounterType.ScansDestinationNetwork, false, false,
                counterList);
            // This label and the next one both pass CounterType.ScansDestinationNetwork, as the
            // "rede" label does.
            GetCounterInHtmlWhere(compactHtml, htmlWhere, "usbdireta", CounterType.ScansDestinationNetwork, false, false,
                counterList);
            GetCounterInHtmlWhere(compactHtml, htmlWhere, "local", CounterType.ScansDestinationNetwork, false, false,
                counterList);
            #endregion

            return counterList;
        }
    }


}
