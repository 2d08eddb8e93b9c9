/*
 * Collects capability flags and statistics for one printer model by combining SNMP queries with
 * string scraping of the device's counter web page. The constructor stores the device and builds
 * the page URL. LoadSuppliesList and LoadCountersList first let the base class fill the lists,
 * then overwrite selected entries with SNMP values. LoadCountersList then fetches the page once
 * and parses scanner and duplex counters from its HTML, adding each through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP3710SF : RicohStatistics
    {
        /// <summary>
        /// Built once from the resolved IP address and used only by LoadCountersList for its HTTP
        /// request.
        /// </summary>
        private string _urlCounters;

        public RicohSP3710SF(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
            _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/counter.asp?Lang=br";
        }

        /// <summary>
        /// These flags are fixed values rather than queried from the device: not color, but copier,
        /// duplex, fax and scan capable.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // One SNMP get whose response object is returned in its string form.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // The base call must run first, because the loop only updates entries already in the
            // list; with no toner entry, nothing is read.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {


                // Each toner entry gets the same SNMP reading in both Level and StatusRemain.
                if (supply.Type.Equals(SupplyType.Toner))
                    supply.Level = supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);


            }
        }

        public override void LoadCountersList()
        {
            // As with supplies, only counters the base class added can be overwritten here.
            base.LoadCountersList();


            foreach (var counter in printerDevice.CountersList)
            {


                // Only the PeriodoImpressaoPB entry is changed, with Total and Mono set to the
                // same SNMP value.
                if (counter.Type.Equals(CounterType.PeriodoImpressaoPB))
                    counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);

            }

            //SCAN
            var content = String.Empty;

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Scand and Duplex counters. Url: {_urlCounters}");
            var httpInspector = new HttpInspector(_urlCounters);
            // A failed request is rethrown to the caller, so the scanner and duplex parsing never
            // runs, though the SNMP counters are already set.
            try
            {
                content = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }

            var startPosition = 0;
            var finalPosition = 0;

            // Any exception here, such as a missing label or non-numeric cell text, drops the
            // scanner counter without adding it, and duplex parsing still runs.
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

                // The cell end is the first closing td after the first '>' past the label. For
                // example, label at 500, '>' at 510 and '</td>' at 520 give innerTd as characters
                // 500 to 519. If neither spelling was found, the -1 start makes IndexOf throw into
                // the catch.
                finalPosition = content.ToLower().IndexOf("</td>", content.ToLower().IndexOf(">", startPosition));

                var innerTd = content.Substring(startPosition, finalPosition - startPosition);
                var parser = new HtmlParser(innerTd, true);

                //total
                counter.Total = Convert.ToInt32(parser.Content.Replace(caracterFind, ""));

                // The next two cells after the label cell are read in order as color, then mono.
                startPosition = content.ToLower().IndexOf("<td", finalPosition);
                finalPosition = content.ToLower().IndexOf("</td>", startPosition);
                innerTd = content.Substring(startPosition, finalPosition - startPosition);


                // The parser is reused: its content is swapped and ClearAll applied before the
                // value is read.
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
                // Searches for the last occurrence on the page, falling back to the accented
                // spelling.
                startPosition = content.ToLower().LastIndexOf("duplex");

                if (startPosition == -1)
                    startPosition = content.ToLower().LastIndexOf("dúplex");

                // The slice runs to the end of the table row instead of a single cell.
                finalPosition = content.ToLower().IndexOf("</td></tr>", startPosition);

                var innerTd = content.Substring(startPosition, finalPosition - startPosition);

                var parser = new HtmlParser(innerTd, true);
                var counter = new Counter(CounterType.TotalDeFolhasFrenteVerso);

                // Three label prefixes are tried. For example, content "duplextotalpage:150" gives
                // Total 150.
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
        }
    }
}
