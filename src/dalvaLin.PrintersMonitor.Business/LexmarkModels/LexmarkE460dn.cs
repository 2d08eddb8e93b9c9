/*
 * Sets fixed capability flags for this model, scrapes its device-statistics web page for counters,
 * and adjusts maintenance-kit and fuser supplies. LoadCountersList fetches the page HTML, using
 * authentication when the device has HTTP credentials, and hands it to a parser that cuts sections
 * marked by Portuguese labels out of the HTML by string index and turns their cells into counters.
 * If the first section can't be read, the parser falls back to the base-class counters.
 * SetSupplies fills supply status from a caller-supplied parser and from NPAP.
 */
using HtmlAgilityPack;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkE460dn : LexmarkStatistics, ILexmarkSupplySetter
    {
        /// <summary>
        /// Report URL built once from AddressName; it is used only on the unauthenticated path,
        /// since the authenticated path passes IpAddressResolved to DoAuth instead.
        /// </summary>
        private string _urlDeviceStatistics;
        public LexmarkE460dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlDeviceStatistics = $"http://{printerDevice.AddressName}/cgi-bin/dynamic/printer/config/reports/devicestatistics.html";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// These capability overrides set fixed values and send no query to the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        public override void LoadCountersList()
        {
            var html = string.Empty;
            try
            {
                // Either a non-empty user name or a non-empty password is enough to take the
                // authenticated path.
                if (printerDevice.HttpCredential.UserName != string.Empty || printerDevice.HttpCredential.Password != string.Empty)
                {
                    html = DoAuth(printerDevice.IpAddressResolved);
                }
                else
                {
                    AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlDeviceStatistics}");
                    // The request carries a lexlang cookie; the parser below searches for
                    // Portuguese labels, so it relies on the page coming back with those labels.
                    var http = new HttpInspector(_urlDeviceStatistics, new Cookie[] { new Cookie("lexlang", "16") });
                    html = http.RequestHTML();
                }


            }
            catch
            {
                throw;
            }
            printerDevice.CountersList = GetCountersListHtmlParserInPortuguese(html);

        }

        public void SetSupplies(HtmlHelper parser, List<Supply> supplies)
        {

            #region Get Maintenance Kit
            // Only the first supply whose lowercased, space-stripped description contains
            // "kitmanu" is taken as the maintenance kit.
            Supply supMaint = null;
            for (int i = 0; i < supplies.Count; i++)
            {
                if (supplies[i].Description.ToLower().Replace(" ", string.Empty).Contains("kitmanu"))
                {
                    supMaint = supplies[i];
                    break;
                }
            }
            if (supMaint != null)
            {
                // Nothing changes when no maintenance kit is in the list or the parser finds no
                // value to the right of "Maintenance".
                if (parser.GetValueAtRigthOf("Maintenance"))
                {
                    supMaint.StatusRemain = parser.ValueBuffer;
                    // StatusRemain is treated as a percentage of MaxCapacity: with MaxCapacity
                    // 200000 and StatusRemain 40, Level becomes 200000 * 40 / 100 = 80000.
                    supMaint.Level = (supMaint.MaxCapacity * supMaint.StatusRemain) / 100;
                    supMaint.Type = SupplyType.ContainerFully;
                }
            }

            #endregion
            #region Get Fusor
            // Every supply whose description contains "fusor" is renamed "Drum", gets -2 for
            // MaxCapacity and Level, and takes its status from the last entry of the NPAP status
            // list.
            foreach (var supply in supplies)
            {
                if (supply.Description.ToLower().Contains("fusor"))
                {
                    #region Using NPAP to load NPAP classes supply status
                    // A new NPAP query runs for each matching supply; an empty status list makes
                    // the last-entry index throw out of this method.
                    NpapHelper npapHelper = new NpapHelper(printerDevice.IpAddressResolved);

                    var suppliesStatus = npapHelper.GetAllSuppliesStatus();

                    supply.Description = "Drum";
                    supply.MaxCapacity = -2;
                    supply.Level = -2;
                    supply.StatusRemain = suppliesStatus[suppliesStatus.Count - 1];
                    #endregion

                }
            }
            #endregion

        }


        /// <summary>
        /// Parses the statistics HTML section by section, each in its own try block, so a missing
        /// or malformed section skips only that counter. A marker that IndexOf can't find gives -1,
        /// which normally yields an invalid Substring range; the resulting exception lands in that
        /// section's catch. Counters are added only when their Total is above zero.
        /// </summary>
        private List<Counter> GetCountersListHtmlParserInPortuguese(string html)
        {
            List<Counter> counters = new List<Counter>();
            int i = 0;
            int f = 0;
            string parserValue = string.Empty;
            Counter cnt = new Counter();

            /// TOTAL PAGES
            try
            {
                // parserValue holds the text from the "contagem lados de m" heading to the next
                // </table>, and the print, fax, copy and scan sections are searched inside it
                // rather than in the whole page.
                i = html.ToLower().IndexOf("contagem lados de m");
                f = html.ToLower().IndexOf("</table>", i);
                parserValue = html.Substring(i, f - i);
                // Each value is read by finding its label marker, stepping past the marker's
                // length and cutting up to the next "</p></td>"; spaces are removed before
                // conversion, so a cell "12 345" becomes 12345.
                i = parserValue.IndexOf("Lados selecionados</p></td><td><p>") + "Lados selecionados</p></td><td><p>".Length;
                f = parserValue.IndexOf("</p></td>", i);
                string strEscaneados = parserValue.Substring(i, f - i).Replace(" ", "");

                cnt = new Counter(CounterType.CanceledTotal);
                cnt.Total = Convert.ToInt32(strEscaneados);

                if (cnt.Total > 0)
                {
                    counters.Add(cnt);
                }
            }
            catch
            {
                // If this first section can't be parsed, the method gives up and returns the list
                // the base class loaded, which LoadCountersList then assigns back to the same
                // property.
                base.LoadCountersList();
                return printerDevice.CountersList;
            }

            /// PRINTED COUNTERS
            try
            {
                i = parserValue.IndexOf("<b>Imprimir</b></p></td><td><p>");
                // Adding 60 characters past the start of the "Total" marker stretches the slice
                // far enough to take in the Total value cell that follows it.
                f = parserValue.IndexOf("Total</p></td><td><p>", i) + 60;
                var printParserValue = parserValue.Substring(i, f - i);

                // The offset is the position of "Monocrom" plus the length of the full
                // label-and-cell marker, which lands on the start of the monochrome value; stray
                // ">" characters are stripped from the result.
                i = printParserValue.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length;
                f = printParserValue.IndexOf("</p></td>", i);
                string strMono = printParserValue.Substring(i, f - i).Replace(" ", "").Replace(">", "");

                i = printParserValue.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                f = printParserValue.IndexOf("</p></td>", i);
                string strTotal = printParserValue.Substring(i, f - i).Replace(" ", "");

                cnt = new Counter(CounterType.Printed);
                cnt.Total = Convert.ToInt32(strTotal);
                cnt.Mono = Convert.ToInt32(strMono);
                // Color is derived rather than read: a Total of 5000 with Mono 4200 gives Color
                // 800.
                cnt.Color = cnt.Total - cnt.Mono;
                if (cnt.Total > 0)
                {
                    counters.Add(cnt);
                }
            }
            catch
            { }

            /// FAX AS PRINTED COUNTERS
            try
            {
                i = parserValue.IndexOf("<b>Fax</b></p></td><td><p>");
                f = parserValue.IndexOf("Total</p></td><td><p>", i) + 60;
                var printFaxParserValue = parserValue.Substring(i, f - i);

                i = printFaxParserValue.IndexOf("Monocrom") + "Monocrom?tica</p></td><td><p>".Length;
                f = printFaxParserValue.IndexOf("</p></td>", i);
                string strMono = printFaxParserValue.Substring(i, f - i).Replace(" ", "").Replace(">", "");

                i = printFaxParserValue.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                f = printFaxParserValue.IndexOf("</p></td>", i);
                string strTotal = printFaxParserValue.Substring(i, f - i).Replace(" ", "");

                cnt = new Counter(CounterType.FaxPrinted);
                cnt.Total = Convert.ToInt32(strTotal);
                cnt.Mono = Convert.ToInt32(strMono);
                cnt.Color = cnt.Total - cnt.Mono;
                if (cnt.Total > 0)
                {
                    counters.Add(cnt);
                }
            }
            catch
            { }

            /// COPYED COUNTERS
            try
            {
                // The copy section is located by the ending "pia</b>" of its heading and is parsed
                // like the print section, then stored as CounterType.Copied.
                i = parserValue.IndexOf("pia</b></p></td><td><p>");
                f = parserValue.IndexOf("Total</p></td><td><p>", i) + 60;
                var copiedParserValue = parserValue.Substring(i, f - i);

                i = copiedParserValue.IndexOf("Monocrom") + "Monocromatica</p></td><td><p>".Length;
                f = copiedParserValue.IndexOf("</p></td>", i);
                string strMono = copiedParserValue.Substring(i, f - i).Replace(" ", "").Replace(">", "");

                i = copiedParserValue.IndexOf("Total</p></td><td><p>") + "Total</p></td><td><p>".Length;
                f = copiedParserValue.IndexOf("</p></td>", i);
                string strTotal = copiedParserValue.Substring(i, f - i).Replace(" ", "");

                cnt = new Counter(CounterType.Copied);
                cnt.Total = Convert.ToInt32(strTotal);
                cnt.Mono = Convert.ToInt32(strMono);
                cnt.Color = cnt.Total - cnt.Mono;
                if (cnt.Total > 0)
                {
                    counters.Add(cnt);
                }
            }
            catch
            { }


            /// SCANNED FROM PANEL
            string scanningsTableStr = "";
            string colorScanTableStr = "";
            try
            {
                try
                {
                    // Each scan table is cut from its heading to the next "total"; a table that
                    // isn't found stays an empty string and is still passed to the web parser.
                    i = parserValue.ToLower().IndexOf("ticos impressos</b></p></td><td><p>");
                    f = parserValue.ToLower().IndexOf("total", i);
                    scanningsTableStr = parserValue.Substring(i, f - i);
                }
                catch 
                { }
                try
                {
                    i = parserValue.ToLower().IndexOf("lados coloridos impressos</b></p></td><td><p>");
                    f = parserValue.ToLower().IndexOf("total", i);
                    colorScanTableStr = parserValue.Substring(i, f - i);                        
                }
                catch 
                { }

            }
            catch
            {
                return counters;
            }
            // Whatever ParseCounters returns is appended without the Total > 0 filter used by the
            // other sections.
            counters.AddRange(new LexmarkWebParser.CountersWebParser().ParseCounters(scanningsTableStr, colorScanTableStr));

            /// CALCULATE DOUBLEFACED PRINTS
            try
            {

                // This step searches the whole page rather than parserValue: it reads the figure
                // after "ginas usadas" in the "contagem folhas de m" section and the first "lados
                // selecionados" figure on the page.
                i = html.ToLower().IndexOf("contagem folhas de m");
                i = html.ToLower().IndexOf("ginas usadas", i);
                i = html.ToLower().IndexOf("</p></td><td><p>", i) + 16;
                f = html.ToLower().IndexOf("</p></td>", i);
                var gPagesStr = html.Substring(i, f - i).Replace(" ", "");
                var gpages = Convert.ToInt32(gPagesStr);

                i = html.ToLower().IndexOf("lados selecionados");
                i = html.ToLower().IndexOf("</p></td><td><p>", i) + 16;
                f = html.ToLower().IndexOf("</p></td>", i);
                var tsidesStr = html.Substring(i, f - i).Replace(" ", "");
                var tsides = Convert.ToInt32(tsidesStr);

                // Sides beyond used sheets count as two-sided output: 1200 sides over 1000 sheets
                // gives (1200 - 1000) * 2 = 400. With equal or fewer sides no counter is added.
                if (tsides > gpages)
                {
                    cnt = new Counter(CounterType.DoubleFacedImprinted);
                    cnt.Total = (tsides - gpages) * 2;
                    if (cnt.Total > 0)
                    {
                        counters.Add(cnt);
                    }
                }

            }
            catch 
            { }

            /// SCANNED USING
            string substring = "uso de digitaliza";

            // The remaining usage counters come from the inherited GetCounterInHtmlWhere, which
            // receives the shared list; the "rede", "usb direta" and "local" labels are all passed
            // with CounterType.UsedScan.
            GetCounterInHtmlWhere(html, substring, "pia", CounterType.UsedCopy, false, false, counters);
            GetCounterInHtmlWhere(html, substring, "fax", CounterType.UsedFax, false, false, counters);
            GetCounterInHtmlWhere(html, substring, "rede", CounterType.UsedScan, false, false, counters);
            GetCounterInHtmlWhere(html, substring, "usb direta", CounterType.UsedScan, false, false, counters);
            GetCounterInHtmlWhere(html, substring, "local", CounterType.UsedScan, false, false, counters);
            return counters;
        }
    }
}
