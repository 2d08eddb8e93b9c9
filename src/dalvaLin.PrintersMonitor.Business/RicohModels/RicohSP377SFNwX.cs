/*
 * Reads counters and the black toner level for one mono model, taking most counters from its
 * counter web page and the toner level from SNMP. LoadCountersList fetches the page once, then
 * runs separate scan, duplex, print total, fax, black print and copy extractions on it. Each
 * extraction locates its section with lower-cased label searches and cuts out the number. Because
 * each runs in its own try, a failed one is skipped silently and the rest still run.
 * FormatParserCounter turns the cut text into an int. LoadSuppliesList relies on the base loader
 * and only overrides the black toner's remaining level, and no capability getter is overridden
 * here.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Globalization;
using System.Text;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP377SFNwX : RicohStatistics
    {
        /// <summary>
        /// Counter page address with no language parameter; the scan and duplex searches below
        /// accept both the plain and the accented label forms.
        /// </summary>
        private string _urlCounters;

        /// <summary>
        /// Stores the device and builds the page address; the page is fetched only when
        /// LoadCountersList runs.
        /// </summary>
        public RicohSP377SFNwX(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/counter.asp";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// Returns only the system firmware string. Any exception from the query is not caught here
        /// and reaches the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
        }

        /// <summary>
        /// Does not call the base counter loader, and each counter is added only when its
        /// extraction succeeds, so the set of counters added can differ from one reading to the
        /// next.
        /// </summary>
        public override void LoadCountersList()
        {
            var content = string.Empty;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");
            var httpInspector = new HttpInspector(_urlCounters);

            // A request failure is rethrown, so this method then adds no counter at all.
            try
            {
                content = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }


            // These positions are shared by all six sections, but each section assigns both before
            // reading them, so a failed section leaves nothing that the next one depends on.
            var startPosition = 0;
            var finalPosition = 0;


            //SCAN
            try
            {
                //inicializador
                var caracterFind = "scanner";
                var counter = new Counter(CounterType.PeriodoDigitalizacaoScanLascanlasdigitalizacionesTotal);


                startPosition = content.ToLower().IndexOf(caracterFind);

                //aqui só eh com ascii 225
                if (startPosition == -1)
                {
                    caracterFind = "escáner";
                    startPosition = content.ToLower().IndexOf(caracterFind);
                }


                // The scan parse here matches the one in RicohSP3710SF; the same order and failure
                // rules apply.
                finalPosition = content.ToLower().IndexOf("</td>", content.ToLower().IndexOf(">", startPosition));

                var innerTd = content.Substring(startPosition, finalPosition - startPosition);
                var parser = new HtmlParser(innerTd, true);

                //total
                counter.Total = Convert.ToInt32(parser.Content.Replace(caracterFind, ""));

                startPosition = content.ToLower().IndexOf("<td", finalPosition);
                finalPosition = content.ToLower().IndexOf("</td>", startPosition);
                innerTd = content.Substring(startPosition, finalPosition - startPosition);


                parser.Content = innerTd;
                parser.ClearAll();

                //color
                counter.Color = Convert.ToInt32(parser.Content);

                startPosition = content.ToLower().IndexOf("<td", finalPosition);
                finalPosition = content.ToLower().IndexOf("</td>", startPosition);
                innerTd = content.Substring(startPosition, finalPosition - startPosition);


                parser.Content = innerTd;
                parser.ClearAll();

                //mono
                counter.Mono = Convert.ToInt32(parser.Content);

                Statistic.AddCounter(printerDevice, counter);
            }
            catch
            {
            }


            //DUPLEX
            try
            {
                // Matches the last duplex label on the page. If neither spelling occurs,
                // startPosition stays -1 and the IndexOf below throws, so no duplex counter is
                // added.
                startPosition = content.ToLower().LastIndexOf("duplex");

                if (startPosition == -1)
                    startPosition = content.ToLower().LastIndexOf("dúplex");

                finalPosition = content.ToLower().IndexOf("</td></tr>", startPosition);

                var innerTd = content.Substring(startPosition, finalPosition - startPosition);

                var parser = new HtmlParser(innerTd, true);
                var counter = new Counter(CounterType.TotalDeFolhasFrenteVerso);

                if (parser.Content.ToLower().Contains("duplextotalpage"))
                    counter.Total = Convert.ToInt32(parser.Content.Replace("duplextotalpage:", ""));
                else if (parser.Content.ToLower().Contains("dúplex"))
                    counter.Total = Convert.ToInt32(parser.Content.Replace("dúplex:", ""));
                else
                    counter.Total = Convert.ToInt32(parser.Content.Replace("duplextotal:", ""));

                Statistic.AddCounter(printerDevice, counter);
            }
            catch
            {
            }


            //TOTAL
            try
            {
                startPosition = content.ToLower().IndexOf("print counter");

                // The first "duplex" on the page marks the end of the print section, so "print
                // counter" has to come before it.
                finalPosition = content.ToLower().IndexOf("duplex");

                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                // A counter is produced only when the section includes the page total label;
                // otherwise nothing is added and no exception occurs.
                if (innerTable.ToLower().IndexOf("page total") > -1)
                {
                    // The print total is taken from the first "%" up to the next "<".
                    startPosition = innerTable.ToLower().IndexOf("%");
                    finalPosition = innerTable.ToLower().IndexOf("<", startPosition);

                    var innerTd = innerTable.Substring(startPosition, finalPosition - startPosition);
                    // For example, a fragment reading %">12,345 keeps "12,345", which parses as
                    // 12345.
                    var total = FormatParserCounter(innerTd);

                    var counter = new Counter(CounterType.PeriodoImpressaoTotal);
                    counter.Total = total;
                    counter.Mono = counter.Total;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch
            {
            }



            //fax
            try
            {
                // The fax section runs from "transmission" to the first "page total" on the whole
                // page, so the transmission label must come before it.
                startPosition = content.ToLower().IndexOf("transmission");

                finalPosition = content.ToLower().IndexOf("page total");

                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                startPosition = innerTable.ToLower().IndexOf("right");
                // The slice runs from the first "right" to the last occurrence of "27" in the
                // section; if either is missing the step throws and no fax counter is added.
                finalPosition = innerTable.ToLower().LastIndexOf("27");

                innerTable = innerTable.ToLower().Substring(startPosition, finalPosition - startPosition);

                if (innerTable.ToLower().IndexOf("right") > -1)
                {
                    startPosition = innerTable.ToLower().IndexOf("right");
                    // Searches for "<" from the start of the text; the slice begins at "right", so
                    // any earlier "<" gives a negative length and throws.
                    finalPosition = innerTable.ToLower().IndexOf("<");

                    innerTable = innerTable.Substring(startPosition, finalPosition - startPosition);
                    // For example, a fragment reading right">1,050 keeps "1,050" and gives 1050.
                    var total = FormatParserCounter(innerTable);

                    // Fax pages are stored as a mono value, with Mono equal to Total.
                    var counter = new Counter(CounterType.PaginasFax);
                    counter.Total = total;
                    counter.Mono = counter.Total;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch
            {
            }



            //black
            try
            {
                startPosition = content.ToLower().IndexOf("black");

                // The black print section is the text between the first "black" and the first
                // "scanner", so both must appear and in that order.
                finalPosition = content.ToLower().IndexOf("scanner");

                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                // Narrowed with the same "right", "27" and "<" steps as the fax section, under the
                // same failure rules.
                startPosition = innerTable.ToLower().IndexOf("right");
                finalPosition = innerTable.ToLower().LastIndexOf("27");

                innerTable = innerTable.ToLower().Substring(startPosition, finalPosition - startPosition);

                if (innerTable.ToLower().IndexOf("right") > -1)
                {
                    startPosition = innerTable.ToLower().IndexOf("right");
                    finalPosition = innerTable.ToLower().IndexOf("<");

                    innerTable = innerTable.Substring(startPosition, finalPosition - startPosition);
                    var total = FormatParserCounter(innerTable);

                    var counter = new Counter(CounterType.PeriodoImpressaoPB);
                    counter.Total = total;
                    counter.Mono = counter.Total;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch
            {
            }

            //copy
            try
            {
                startPosition = content.ToLower().IndexOf("copier");

                // The copy section runs from "copier" to "reception"; the first "right" inside it
                // marks the value.
                finalPosition = content.ToLower().IndexOf("reception");

                var innerTable = content.ToLower().Substring(startPosition, finalPosition - startPosition);

                startPosition = innerTable.ToLower().IndexOf("right");
                finalPosition = innerTable.ToLower().LastIndexOf("27");

                innerTable = innerTable.ToLower().Substring(startPosition, finalPosition - startPosition);

                if (innerTable.ToLower().IndexOf("right") > -1)
                {
                    startPosition = innerTable.ToLower().IndexOf("right");
                    finalPosition = innerTable.ToLower().IndexOf("<");

                    innerTable = innerTable.Substring(startPosition, finalPosition - startPosition);
                    var total = FormatParserCounter(innerTable);

                    // The copy total is stored with Mono equal to Total, the same way as the
                    // print, fax and black counters.
                    var counter = new Counter(CounterType.PeriodoCopiaTotal);
                    counter.Total = total;
                    counter.Mono = counter.Total;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the dot-keeping version in RicohSP377DNwX, this keeps commas. Under invariant
        /// culture a comma is a group separator, so "1,234" parses as 1234.
        /// </summary>
        public int FormatParserCounter(string resultHtmlCounter)
        {

            string numero = resultHtmlCounter;
            StringBuilder word = new StringBuilder();
            foreach (char n in numero)
            {
                if ((Char.IsDigit(n) || n.Equals(',')))
                    word.Append(n);
            }

            var result = Convert.ToDouble(word.ToString(), CultureInfo.InvariantCulture);

            return (int)result;
        }

        public override void LoadSuppliesList()
        {
            // All supply entries come from the base loader; this class adds none from the web
            // page.
            base.LoadSuppliesList();

            //no dados no html

            foreach (Supply supply in printerDevice.SuppliesList)
            {


                // Only the black toner gets the SNMP level, and only StatusRemain is updated;
                // Level keeps its base value.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue.ToLower().Equals("black"))
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);


            }
        }
    }
}
