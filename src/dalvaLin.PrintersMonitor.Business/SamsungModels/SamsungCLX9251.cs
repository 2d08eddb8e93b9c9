/*
 * Reads the CLX-9251 counters by scraping the device's counters web page. Supply part numbers are
 * read over SNMP. The page is fetched once and normalized by removing spaces and turning single
 * quotes into double quotes. Table rows are then cut out by their id markers, each up to the next
 * "</tr>". GetValueFromLine pulls the n-th centered cell from a row, and those cells are combined
 * into counters. All search markers are written without spaces and with double quotes to match
 * that normalized text. Supplies start from the base list, and then toner and ink entries get part
 * numbers by colorant.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLX9251 : SamsungStatistics
    {
        #region Variables

        /// <summary>
        /// The counters page URL is built once in the constructor from the resolved IP address. It
        /// is only read by LoadCountersList.
        /// </summary>
        private string _urlCounters;

        #endregion

        #region Methods

        public SamsungCLX9251(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/sws.application/information/countersView.sws";

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Loads

        public override void LoadCountersList()
        {
            string html;

            #region Load Web Counters

            try
            {
                // Request failures propagate to the caller, and no counters are added in that
                // case.
                HttpInspector q = new HttpInspector(_urlCounters);

                AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");

                // Removing every space and unifying quotes lets the fixed markers below match no
                // matter how the page spaces or quotes its attributes. Changing this normalization
                // breaks every lookup that follows.
                html = q.RequestHTML().Replace(" ", "").Replace("'", "\"");
            }
            catch
            { throw; }

            #endregion

            #region  Get Lines From Html

            // A row runs from its id marker to the next "</tr>". If a marker is absent, IndexOf
            // gives -1, and the next IndexOf call with that start throws, so the whole load fails.
            int indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_0");
            int e = html.IndexOf("</tr>", indexBuffer);
            html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_1");
            e = html.IndexOf("</tr>", indexBuffer);
            string printLargeBlackA4 = html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_2");
            e = html.IndexOf("</tr>", indexBuffer);
            string printTotalBlack = html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_3");
            e = html.IndexOf("</tr>", indexBuffer);
            html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_4");
            e = html.IndexOf("</tr>", indexBuffer);
            string printLargeColorA4 = html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_5");
            e = html.IndexOf("</tr>", indexBuffer);
            string printTotalColor = html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterTotalList_expandTR_6");
            e = html.IndexOf("</tr>", indexBuffer);
            string printCopyBlack = html.Substring(indexBuffer, e - indexBuffer);

            // These two rows come from the counterLargeList table, not the counterTotalList table
            // used above.
            indexBuffer = html.IndexOf("swstable_counterLargeList_expandTR_1");
            e = html.IndexOf("</tr>", indexBuffer);
            string printSendBlack = html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterLargeList_expandTR_4");
            e = html.IndexOf("</tr>", indexBuffer);
            string printSendColor = html.Substring(indexBuffer, e - indexBuffer);

            #endregion

            #region Bypass Calculus

            var counter = new Counter(CounterType.PrinterEngine);

            // Each counter reads the same column across several rows. Here column 5 of the copy,
            // black-total and color-total rows fills Total, Mono and Color.
            counter.Total = GetValueFromLine(5, printCopyBlack);
            counter.Mono = GetValueFromLine(5, printTotalBlack);
            counter.Color = GetValueFromLine(5, printTotalColor);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Mono and Color Calculus

            counter = new Counter(CounterType.BlackAndWhite);

            counter.Total = GetValueFromLine(1, printCopyBlack);
            // Mono adds columns 1 and 4 of the black row, so 400 and 50 give 450. Color adds the
            // same two columns of the color row.
            counter.Mono = GetValueFromLine(1, printTotalBlack) + GetValueFromLine(4, printTotalBlack);
            counter.Color = GetValueFromLine(1, printTotalColor) + GetValueFromLine(4, printTotalColor);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Copied Calculus

            counter = new Counter(CounterType.Copies);

            // Copies use column 2 of the same three rows.
            counter.Total = GetValueFromLine(2, printCopyBlack);
            counter.Mono = GetValueFromLine(2, printTotalBlack);
            counter.Color = GetValueFromLine(2, printTotalColor);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Received Calculus

            counter = new Counter(CounterType.FacsimileReceived);

            // Faxes received use column 3 of the same three rows.
            counter.Total = GetValueFromLine(3, printCopyBlack);
            counter.Mono = GetValueFromLine(3, printTotalBlack);
            counter.Color = GetValueFromLine(3, printTotalColor);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Large Format Calculus

            // Mono and Color come from column 5 of rows 1 and 4 of the total list, and Total is
            // their sum.
            counter = new Counter(CounterType.BlackAndWhite2SidedImpressions);

            counter.Mono = GetValueFromLine(5, printLargeBlackA4);
            counter.Color = GetValueFromLine(5, printLargeColorA4);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Sent Received Calculus

            // Mono and Color come from column 5 of rows 1 and 4 of the large list, and Total is
            // their sum.
            counter = new Counter(CounterType.LargeFormat);

            counter.Mono = GetValueFromLine(5, printSendBlack);
            counter.Color = GetValueFromLine(5, printSendColor);
            counter.Total = counter.Mono + counter.Color;

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Total No Counter

            // These three rows are read only here. Total, Mono and Color each take column 5 of a
            // different row rather than being summed.
            indexBuffer = html.IndexOf("swstable_counterLargeList_expandTR_6");
            e = html.IndexOf("</tr>", indexBuffer);
            var totalLargeBlackA4= html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterLargeList_expandTR_5");
            e = html.IndexOf("</tr>", indexBuffer);
            var totalLargeColorA4 = html.Substring(indexBuffer, e - indexBuffer);

            indexBuffer = html.IndexOf("swstable_counterLargeList_expandTR_2");
            e = html.IndexOf("</tr>", indexBuffer);
            var totalCopyBlackA4 = html.Substring(indexBuffer, e - indexBuffer);

            counter = new Counter(CounterType.BlackAndWhiteFilm20X25A4);

            counter.Total = GetValueFromLine(5, totalLargeBlackA4);
            counter.Mono = GetValueFromLine(5, totalCopyBlackA4);
            counter.Color = GetValueFromLine(5, totalLargeColorA4);

            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Fax Total Calculus

            indexBuffer = html.IndexOf("swstable_counterFaxList_expandTR_0");
            e = html.IndexOf("</tr>", indexBuffer);
            string totalSendFax = html.Substring(indexBuffer, e - indexBuffer);
            // The value is the text between the centered span opening and the next "</span>".
            // Convert.ToInt32 throws on any non-numeric text there.
            indexBuffer = totalSendFax.IndexOf("<spanstyle=\"text-align:center;\">") + "<spanstyle=\"text-align:center;\">".Length;
            e = totalSendFax.IndexOf("</span>", indexBuffer);

            counter = new Counter(CounterType.FacsimileSent);
            counter.Total = Convert.ToInt32(totalSendFax.Substring(indexBuffer, e - indexBuffer));
            
            Statistic.AddCounter(printerDevice, counter);

            #endregion

            #region Fax Page Count Calculus

            indexBuffer = html.IndexOf("swstable_counterSendList_expandTR_0");
            e = html.IndexOf("</tr>", indexBuffer);
            string totalPagesSendFax = html.Substring(indexBuffer, e - indexBuffer);
            counter = new Counter(CounterType.FaxImagesSent);

            // LastIndexOf takes the last centered cell in the row, so extra centered cells before
            // it are ignored.
            var indexValue = totalPagesSendFax.LastIndexOf("align=\"center\">") + "align=\"center\">".Length;
            e = totalPagesSendFax.IndexOf("</td>", indexValue);
            counter.Total = Convert.ToInt32(totalPagesSendFax.Substring(indexValue, e - indexValue));
            Statistic.AddCounter(printerDevice, counter);

            #endregion
        }

        #region Private Method

        /// <summary>
        /// Steps over the centered-cell marker columnType times, each search starting where the
        /// previous match ended, so column 1 is the first such cell. For example, with columnType 3
        /// the read starts right after the third marker and runs to the next "&lt;/td&gt;". A
        /// columnType of 0 or less skips the loop and reads from the start of the line.
        /// Convert.ToInt32 throws on non-numeric cell text.
        /// </summary>
        private int GetValueFromLine(int columnType, string line)
        {
            int indexBuffer = 0;
            for (int i = 1; i <= columnType; i++)
            {
                indexBuffer = line.IndexOf("15%\"align=\"center\">", indexBuffer) + "15%\"align=\"center\">".Length;
            }

            int e1 = line.IndexOf("</td>", indexBuffer);

            return Convert.ToInt32(line.Substring(indexBuffer, e1 - indexBuffer));
        }

        #endregion

        public override void LoadSuppliesList()
        {
            // The base class fills SuppliesList first. This loop only overwrites part numbers.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // The else-if chain assigns at most one OID per supply. Colorant is lowercased, so
                // "Black" and "BLACK" both match. Toner indices 1 to 4 map to black, cyan, yellow
                // and magenta. Ink indices 5 to 8 use the same order. Other supplies keep their
                // base part numbers.
                if (supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.Toner)
                {
                    // The SNMP reply is used as text without trimming or parsing.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "cyan" && supply.Type == SupplyType.Toner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.2",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "yellow" && supply.Type == SupplyType.Toner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.3",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "magenta" && supply.Type == SupplyType.Toner)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.4",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.Ink)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.5",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "cyan" && supply.Type == SupplyType.Ink)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.6",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "yellow" && supply.Type == SupplyType.Ink)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.7",
                        printerDevice).ToString();
                }
                else if (supply.ColorantValue.ToLower() == "magenta" && supply.Type == SupplyType.Ink)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.8",
                        printerDevice).ToString();
                }
            }
        }

        #endregion

        #endregion

    }

}
