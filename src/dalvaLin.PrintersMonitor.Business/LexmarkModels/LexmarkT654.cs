/*
 * Reads a printer's usage counters from its device-statistics web page by matching Portuguese
 * labels, and sets one supply's level from a downloaded page. LoadCountersList fetches the HTML
 * and passes it to the parser. It uses DoAuth when HTTP credentials are set, or a plain request
 * carrying a cookie otherwise, and the parser's list replaces printerDevice.CountersList. The
 * parser must first find the side-count table, or it returns the base reader's counters instead.
 * After that, print, fax, copy, mono/color, duplex and scan values each sit in their own try
 * block, so a missing section only logs a warning and drops that counter.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using System.Net;
using System.Net.Http;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HtmlAgilityPack;
using dalvaLin.Monitor.Business.Supplies;
using System.Net.Mail;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkT654 : LexmarkStatistics, ILexmarkSupplySetter
    {
        #region "Objetos"

        private string _urlGeneralSettings;
        /// <summary>
        /// Device-statistics report page. LoadCountersList requests it directly when no HTTP
        /// credentials are set.
        /// </summary>
        private string _urlDeviceStatistics;

        #endregion

        #region "Propriedades"



        #endregion

        #region "Metodos/Funcoes"

        public LexmarkT654(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            _urlGeneralSettings = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/config/gen/general.html";
            _urlDeviceStatistics = "http://" + printerDevice.AddressName + "/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            string html = "";

            // A non-empty user name or a non-empty password is enough to take the DoAuth path.
            // DoAuth receives the resolved IP address rather than the statistics URL.
            if (printerDevice.HttpCredential.UserName != "" || printerDevice.HttpCredential.Password != "")
            {
                html = DoAuth(printerDevice.IpAddressResolved); 
            }
            else
            {
                // The lexlang cookie goes with the request. The parser only recognises Portuguese
                // label text, so any other page text sends it to the base reader's fallback.
                HttpInspector http = new HttpInspector(this._urlDeviceStatistics, new Cookie[] { new Cookie("lexlang", "16") });
                html = http.RequestHTML();
            }
            // The parser's result replaces CountersList entirely, so counters it could not find
            // are absent rather than kept from an earlier read.
            printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);
        }

        /// <summary>
        /// Counters are located by plain string searches: find a label, step past it, then read up
        /// to the next "&lt;/p&gt;&lt;/td&gt;" cell end. Only counters whose value converted to
        /// Int32 are added to the list.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese(String html)
        {
            List<Counter> ListCounter = new List<Counter>();
            Int32 posIni = 0;
            Int32 posFim = 0;

            String html_pages = String.Empty;

            try
            {
                // If the label is absent, IndexOf returns -1. The next IndexOf call then gets a
                // start of -1 and throws, which sends control to the fallback below.
                posIni = html.IndexOf("Contagem lados de m", StringComparison.OrdinalIgnoreCase);
                posFim = html.IndexOf("</TABLE>", posIni, StringComparison.OrdinalIgnoreCase);
                // html_pages runs from the side-count label to the end of its table. The print,
                // fax, copy and mono/color blocks search only inside it, and they run only when it
                // was found.
                html_pages = html.Substring(posIni, posFim - posIni);  // Grab the number of PAGES by print.

                // The lower-cased text is searched for the lower-cased label. Then the mixed-case
                // label's length, which is the same, is added to land on the first character of
                // the value cell.
                posIni = html_pages.ToLower().IndexOf("lados selecionados</p></td><td><p>") + "Lados selecionados</p></td><td><p>".Length;
                posFim = html_pages.ToLower().IndexOf("</p></td>", posIni);
                // Spaces are removed so a grouped value such as "12 345" becomes "12345". A
                // non-numeric cell makes Convert.ToInt32 throw, which also triggers the fallback.
                String paginasPorLado = html_pages.Substring(posIni, posFim - posIni).Replace(" ", "");

                Counter CounterSheets = new Counter();

                CounterSheets.Type = CounterType.LexmarkSheetsByPage;
                CounterSheets.Total = Convert.ToInt32(paginasPorLado);
                ListCounter.Add(CounterSheets);
            }
            catch
            {
                // The base reader fills printerDevice.CountersList and that list is returned as it is. The
                // caller then assigns it back to the same property.
                base.LoadCountersList();
                return printerDevice.CountersList;
            }

            // From here on, each block has its own catch that only logs a warning, so a failure
            // skips that one counter and parsing continues.
            try
            {
                posIni = html_pages.IndexOf("<b>Imprimir</b></p></td><td><p>");
                // The slice ends 60 characters past the start of the first Total label after the
                // section heading, so it includes the Total value. If that overruns html_pages,
                // Substring throws and this counter is skipped.
                posFim = html_pages.IndexOf("Total</p></td><td><p>", posIni) + 60;


                String part = html_pages.Substring(posIni, posFim - posIni);

                posIni = part.IndexOf("Monocromtica</p></td><td><p>") + "Monocromtica</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                // Spaces and any ">" character are stripped from the mono cell before conversion.
                String PrintMono = (part.Substring(posIni, posFim - posIni)
                                        .Replace(" ", "")
                                            .Replace(">", ""));

                posIni = part.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String PrintTotal = part.Substring(posIni, posFim - posIni)
                                          .Replace(" ", "");

                Counter printCounter = new Counter();
                printCounter.Type = CounterType.Print;
                printCounter.Total = Convert.ToInt32(PrintTotal);
                printCounter.Mono = Convert.ToInt32(PrintMono);
                // Color is not read from the page but derived: Total 1500 and Mono 1200 give Color
                // 300.
                printCounter.Color = printCounter.Total - printCounter.Mono;

                ListCounter.Add(printCounter);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Print Counter by ParserWeb" );
            }

            try
            {
                // Same layout as the print block, applied to the Fax section, and its counter is
                // stored as FaxReceived.
                posIni = html_pages.IndexOf("<b>Fax</b></p></td><td><p>");
                posFim = html_pages.IndexOf("Total</p></td><td><p>", posIni) + 60;


                String part = html_pages.Substring(posIni, posFim - posIni);

                posIni = part.IndexOf("Monocromtica</p></td><td><p>") + "Monocromtica</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String FaxMono = (part.Substring(posIni, posFim - posIni)
                                        .Replace(" ", "")
                                            .Replace(">", ""));

                posIni = part.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String FaxTotal = part.Substring(posIni, posFim - posIni)
                                          .Replace(" ", "");

                Counter faxCounter = new Counter();
                faxCounter.Type = CounterType.FaxReceived;
                faxCounter.Total = Convert.ToInt32(FaxTotal);
                faxCounter.Mono = Convert.ToInt32(FaxMono);
                faxCounter.Color = faxCounter.Total - faxCounter.Mono;

                ListCounter.Add(faxCounter);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture FaxReceived Counter by Parser Web");
            }

            try
            {
                posIni = html_pages.IndexOf("<b>Cpia</b></p></td><td><p>");
                posFim = html_pages.IndexOf("Total</p></td><td><p>", posIni) + 60;


                String part = html_pages.Substring(posIni, posFim - posIni);

                // The mono value here starts one character further past the label than in the
                // print and fax blocks.
                posIni = part.IndexOf("Monocromtica</p></td><td><p>") + "Monocromtica</p></td><td><p>".Length + 1;
                posFim = part.IndexOf("</p></td>", posIni);
                String CopyMono = (part.Substring(posIni, posFim - posIni)
                                        .Replace(" ", "")
                                            .Replace(">", ""));

                posIni = part.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                posFim = part.IndexOf("</p></td>", posIni);
                String CopyTotal = part.Substring(posIni, posFim - posIni)
                                          .Replace(" ", "");

                Counter copyCounter = new Counter();
                copyCounter.Type = CounterType.Copy;
                copyCounter.Total = Convert.ToInt32(CopyTotal);
                copyCounter.Mono = Convert.ToInt32(CopyMono);
                copyCounter.Color = copyCounter.Total - copyCounter.Mono;

                ListCounter.Add(copyCounter);
            }
            catch
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Copy Counter by Parser Web");
            }

            // Both contexts start empty and stay empty when their section cannot be cut out.
            // ParseCounters receives both of them in every case.
            String monoContext = "";
            String colorContext = "";

            try
            {

                try
                {
                    // Each context runs from its section heading up to the next "Total" text after
                    // it.
                    posIni = html_pages.IndexOf("ticos impressos</b></p></td><td><p>");
                    posFim = html_pages.IndexOf("Total", posIni);

                    monoContext = html_pages.Substring(posIni, posFim - posIni);
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specifi Counter Mono by Parser Web" );
                }

                try
                {
                    posIni = html_pages.IndexOf("Lados coloridos impressos</b></p></td><td><p>");
                    posFim = html_pages.IndexOf("Total", posIni);

                    colorContext = html_pages.Substring(posIni, posFim - posIni);
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Specifi Counter Color by Parser Web");
                }

            }
            catch
            {
                return ListCounter;
            }

            // Counters that CountersWebParser builds from the two context strings are appended
            // after the print, fax and copy counters.
            ListCounter.AddRange(new LexmarkWebParser.CountersWebParser().ParseCounters(monoContext, colorContext));

            try
            {
                //Pages
                posIni = html.ToLower().IndexOf("contagem folhas de m");
                // These searches run on the whole page, not on html_pages. Adding 16, the length
                // of "</p></td><td><p>", puts the start on the value that follows that marker.
                posIni = html.ToLower().IndexOf("ginas usadas", posIni);
                posIni = html.ToLower().IndexOf("</p></td><td><p>", posIni) + 16;
                posFim = html.ToLower().IndexOf("</p></td>", posIni);
                Int32 totalSheetsPage = Convert.ToInt32(html.Substring(posIni, posFim - posIni).Replace(" ", ""));

                // This search starts at the beginning of the page, so it takes the first "lados
                // selecionados" anywhere in it.
                posIni = html.ToLower().IndexOf("lados selecionados");
                posIni = html.ToLower().IndexOf("</p></td><td><p>", posIni) + 16;
                posFim = html.ToLower().IndexOf("</p></td>", posIni);
                Int32 totalSheetsLado = Convert.ToInt32(html.Substring(posIni, posFim - posIni).Replace(" ", ""));

                // More sides than sheets means some sheets were printed on both sides. Equal or
                // fewer sides reaches the throw below, so only the warning is logged and no duplex
                // counter is added.
                if (totalSheetsLado > totalSheetsPage)
                {
                    var counter = new Counter(CounterType.LexmarkDuplexSheets);
                    // Example: 1300 sides on 1000 sheets leaves 300 two-sided sheets, stored as a
                    // Total of 600 sides.
                    counter.Total = (totalSheetsLado - totalSheetsPage) * 2; //Duplex dos duplex
                    ListCounter.Add(counter);
                }
                else
                {
                    throw new Exception("Valores inválidos para calculo de contador duplex.");
                }
            }
            catch 
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Duplex Counter by Parser Web" ); 
            }

            try
            {
                //Scans
                posIni = html.ToLower().IndexOf("uso de digitaliza");
                // The network scan count is the value cell after the first "rede" that follows the
                // scan-usage heading, and it is stored as ScanClient.
                posIni = html.ToLower().IndexOf("rede", posIni);
                posIni = html.ToLower().IndexOf("</p></td><td><p>", posIni) + 16;
                posFim = html.ToLower().IndexOf("</p></td>", posIni);
                String totalScanClient = html.Substring(posIni, posFim - posIni).Replace(" ", "");

                Counter CounterScans = new Counter(CounterType.ScanClient);
                CounterScans.Total = Convert.ToInt32(totalScanClient);
                ListCounter.Add(CounterScans);

            }
            catch 
            {
                AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Scan Counter by Parser Web"); 
            }

            // Holds the side-count counter plus whichever later counters parsed.
            return ListCounter;
        }

        /// <summary>
        /// LexmarkWebWrapper.OnSuppliesReceived calls this after a successful download. It changes
        /// the matching supply in place.
        /// </summary>
        public void SetSupplies(HtmlHelper parser, List<Supply> supplies)
        {
            Supply target = LexmarkWebWrapper.GetTarget(supplies, "manuten");

            // The && stops before the parser is consulted when no description contains "manuten".
            // If the Maintenance value is not found, the supply is left unchanged.
            if ((target != null) && (parser.GetValueAtRigthOf("Maintenance")))
            {
                target.StatusRemain = parser.ValueBuffer;
                // StatusRemain is treated as a percentage of MaxCapacity: a MaxCapacity of 200000
                // with 40 remaining gives a Level of 80000.
                target.Level = (target.MaxCapacity * target.StatusRemain) / 100;
            }
        }

        #endregion
    }
}
