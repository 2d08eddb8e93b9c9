/*
 * Reads capability flags, firmware, counters and supply levels for one printer model by combining
 * SNMP queries with parsing of the device's counter web page. The constructor stores the device
 * and builds the page URL. LoadCountersList first lets the base class fill the counter list, then
 * overwrites the copy and print values over SNMP, then downloads the page to add scan and duplex
 * counters. LoadSuppliesList likewise refines the supplies the base class found. Every reading is
 * written onto the shared printer object or registered through Statistic.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSPC262SFNw : RicohStatistics
    {
        /// <summary>
        /// Built once in the constructor from the resolved IP address and used only by
        /// LoadCountersList to fetch the counter page.
        /// </summary>
        private string _urlCounters;

        /// <summary>
        /// The inherited printer field must be set first, because the log line and the URL below
        /// both read from it.
        /// </summary>
        public RicohSPC262SFNw(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");

            _urlCounters = "http://" + printer.IpAddressResolved + "/" + "counter.asp?Lang=br";
        }

        /// <summary>
        /// A failed SNMP read becomes an empty string, so a missing firmware value never stops the
        /// rest of the reading.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printer).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// These capability flags are fixed constants for this model, not values probed from the
        /// device.
        /// </summary>
        public override void GetIsColor()
        {
            printer.IsColor = true;
        }

        public override void GetIsCopier()
        {
            printer.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printer.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printer.IsFax = true;
        }

        public override void GetIsScan()
        {
            printer.IsScan = true;
        }

        /// <summary>
        /// The base call must run first, because the loop below only updates entries that already
        /// exist in printer.CountersList. A type the base did not create is simply not updated.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            foreach (var readCounter in printer.CountersList)
            {
                // Total comes from its own SNMP read rather than from Mono plus Color, so the
                // three values can differ if the device reports them that way.
                if (readCounter.Type == CounterType.Copies)
                {
                    readCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printer);
                    readCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", printer);
                    readCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printer);
                }

                if (readCounter.Type == CounterType.Prints)
                {
                    readCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", printer);
                    readCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13", printer);
                    readCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", printer);
                }
            }

            string html = string.Empty;
            AgentSDK.Log.Debug($"{printer.Model} ({printer.IpAddressResolved}) using parser web supplies loader. Url: {_urlCounters}");
            var httpInspector = new HttpInspector(_urlCounters);

            try
            {
                // Exceptions from the request are rethrown to the caller. The SNMP updates above
                // are kept, but the scan and duplex counters are not added.
                html = httpInspector.RequestHTML();
            }
            catch
            {
                throw;
            }

            // The search lowercases the page, so "Scanner" also matches. If the marker is absent,
            // iScanner is -1 and the Substring below throws, which ends the method.
            int iScanner = html.ToLower().IndexOf("scanner");
            int iScannerEnd = html.ToLower().IndexOf("</td>", iScanner + 13);

            // Three consecutive cells are cut between "</td>" boundaries. The first runs from the
            // marker to its closing tag, and the next two span the following closing tags. By the
            // assignments below they hold the total, the colour value and the mono value, in that
            // order.
            HtmlParser strScanner = new HtmlParser(html.Substring(iScanner, iScannerEnd - iScanner), true);
            int iScannerColor = html.ToLower().IndexOf("</td>", iScannerEnd + 13);

            HtmlParser strScanneColor = new HtmlParser(html.Substring(iScannerEnd, iScannerColor - iScannerEnd), true);
            int iScannerMonoEnd = html.ToLower().IndexOf("</td>", iScannerColor + 13);

            HtmlParser strScannerMono = new HtmlParser(html.Substring(iScannerColor, iScannerMonoEnd - iScannerColor), true);

            Counter counter = new Counter(CounterType.ScanConsume);

            // This conversion is not guarded, so a non-numeric total throws out of the method and
            // neither the scan nor the duplex counter is added.
            counter.Total = Convert.ToInt32(strScanner.Content.Replace("scanner", ""));

            // Both values fall back together. If Mono converts but Color fails, Mono is still
            // reset to 0.
            try
            {
                counter.Mono = Convert.ToInt32(strScannerMono.Content);
                counter.Color = Convert.ToInt32(strScanneColor.Content);
            }
            catch
            {
                counter.Mono = 0;
                counter.Color = 0;
            }

            Statistic.AddCounter(printer, counter);

            // duplex
            int iDuple = html.ToLower().LastIndexOf("duplex");
            // LastIndexOf picks the last "duplex" on the page. This search is outside any try, so
            // a missing marker makes IndexOf throw.
            int iDupleEnd = html.ToLower().IndexOf("</td></tr>", iDuple);

            strScanner = new HtmlParser(html.Substring(iDuple, iDupleEnd - iDuple), true);

            counter = new Counter(CounterType.Duplex);

            try
            {
                // After the label is stripped, only digits should remain. A failed conversion
                // still registers a duplex counter, with a total of 0.
                counter.Total = Convert.ToInt32(strScanner.Content.Replace("duplextotalpage:", ""));
            }
            catch
            {
                counter.Total = 0;
            }

            Statistic.AddCounter(printer, counter);
        }

        public override void LoadSuppliesList()
        {
            // The loop only adjusts supplies that the base call created. A null ColorantValue
            // would throw at ToLower.
            base.LoadSuppliesList();

            foreach (Supply supply in printer.SuppliesList)
            {

                // The checks are independent ifs, not else-ifs. A colorant naming two colours
                // keeps the reading of the last one that matches.
                if (supply.ColorantValue.ToLower().Contains("cyan"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printer);
                }

                if (supply.ColorantValue.ToLower().Contains("magenta"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2", printer);
                }

                if (supply.ColorantValue.ToLower().Contains("yellow"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3", printer);
                }

                if (supply.ColorantValue.ToLower().Contains("black"))
                {
                    supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4", printer);
                }

                // This runs after the toner checks, so a name like "waste black" first takes the
                // black reading and is then renamed to "NoApply".
                if (supply.ColorantValue.ToLower().Contains("waste"))
                {
                    supply.ColorantValue = "NoApply";
                }
            }
        }
    }
}
