/*
 * Collects counters and supplies for one Samsung model, reading the firmware version over SNMP and
 * the counters from either a JSON endpoint or the device's billing HTML page. LoadCountersList
 * first probes the JSON path with TestLink. If it answers, the work passes to SamsungSCX483x.
 * Otherwise the billing page is fetched and cut to a slice running from "total impressions" to 150
 * characters past "platen". Each value is then pulled from that slice by fixed-offset searches or
 * by GetInHtml, and a failure after the slice is cut hands the job to SamsungDefaultEngine.
 */
using System;
using System.Collections.Generic;
using System.Net;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using Newtonsoft.Json.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class Samsung6545 : SamsungStatistics
    {
        /// <summary>
        /// Billing page URL, built once in the constructor; a later change to IpAddressResolved is
        /// not reflected here.
        /// </summary>
        private string _urlCounters;
        public Samsung6545(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlCounters = "http://" + printerDevice.IpAddressResolved + "/Information/billing_counters.htm";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Two SNMP reads are joined by "¬" into one string; if either read throws, the
                // whole version becomes an empty string rather than a partial value.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.2.0", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.12.2.16.0", printerDevice).ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Loads the counters for this particular engine
        /// </summary>
        public override void LoadCountersList()
        {
            var jsonPathCounters = "/sws/app/information/counters/counters.json";
            // Newer firmware exposes a JSON counters endpoint; when it answers, the SCX483x
            // loader is used instead of the HTML scraping.
            if (TestLink(jsonPathCounters))
            {
                AgentSDK.Log.Debug(printerDevice.Model + " using SCX483x's counters loader");
                // The SCX483x loader gets the same device object, so its counters land on this
                // printer, and nothing from this method is added on that path.
                new SamsungSCX483x(printerDevice).LoadCountersList();
                return;
            }

            // The code below only applies for this particular model (old model).
            // All the newer models use JSON to fetch their counters.
            // The old models use this Html "parser" code to fetch them.

            try
            {
                string html = string.Empty;

                //Html from http://x.x.x.x/Information/billing_counters.htm
                HttpInspector httpInspector = new HttpInspector(_urlCounters);
                AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");
                // Only the outer catch guards this request, so a failed download ends in the
                // default engine.
                html = httpInspector.RequestHTML();
                int indexIni = 0;
                int indexFin = 0;
                string s = String.Empty;

                try
                {
                    //Total + Prints + Copies + Scan Prints
                    indexIni = html.ToLower().IndexOf("total impressions");
                    // The slice ends 150 characters past the first "platen", so the platen scan
                    // value must fall within that margin for GetInHtml to see it. If "total
                    // impressions" is absent (IndexOf gives -1 and the next IndexOf throws) or the
                    // end runs past the page, the catch below returns with no counters added and
                    // no fallback to the default engine.
                    indexFin = html.ToLower().IndexOf("platen", indexIni) + 150;
                    s = html.Substring(indexIni, indexFin - indexIni);
                }
                catch
                {
                    return;
                }

                //Total
                Counter counter = new Counter();
                counter = new Counter(CounterType.Total);
                // The total comes from SNMP through OidGeneral, not from the page; Mono and Color
                // stay zero.
                counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
                counter.Mono = 0;
                counter.Color = 0;
                Statistic.AddCounter(printerDevice, counter);

                //Copies Mono
                counter = new Counter(CounterType.Copy);
                // Offsets are the length of the exact expected markup (tabs, &nbsp;, td class)
                // plus a fixed skip. Any layout change throws here, and the outer catch falls back
                // to the default engine.
                indexIni = s.ToLower().IndexOf("black copied impressions") + "Black Copied Impressions\t\t\t\t\t\t&nbsp;:</td>\t\t\t\t\t\t<td class=\"valueFont\">".Length + 4;
                indexFin = s.ToLower().IndexOf("</td>", indexIni);
                // The marker is 70 characters long, so with the skip of 4 the value starts 74
                // characters after the label and runs to the next "</td>". A non-numeric slice
                // makes Convert.ToInt32 throw into the outer catch.
                counter.Total = counter.Mono = Convert.ToInt32(s.Substring(indexIni, indexFin - indexIni));
                Statistic.AddCounter(printerDevice, counter);

                //Prints Mono
                counter = new Counter(CounterType.Print);
                indexIni = s.ToLower().IndexOf("black printed impressions") + "Black Printed Impressions\t\t\t\t\t\t&nbsp;:</td>\t\t\t\t\t\t<td class=\"valueFont\">".Length + 4;
                indexFin = s.ToLower().IndexOf("</td>", indexIni);
                counter.Total = counter.Mono = Convert.ToInt32(s.Substring(indexIni, indexFin - indexIni));
                Statistic.AddCounter(printerDevice, counter);

                //Fax Received
                counter = new Counter(CounterType.Received);
                // The fax rows are written through document.writeln calls, so they need their own
                // marker and skip; the value is trimmed before conversion.
                indexIni = s.ToLower().IndexOf("fax images received") + "&nbsp;: </td>\");\t\t\t\t\t\t\tdocument.writeln( \"<td class=valueFont>".Length + 21;
                indexFin = s.ToLower().IndexOf("</td>", indexIni);
                counter.Total = Convert.ToInt32(s.Substring(indexIni, indexFin - indexIni).Trim());
                Statistic.AddCounter(printerDevice, counter);

                //Fax Sent
                counter = new Counter(CounterType.FaxSent);
                indexIni = s.ToLower().IndexOf("analog fax images sent") + "Analog Fax Images Sent&nbsp;: </td>\");\t\t\t\t\t\t  \tdocument.writeln( \"<td class=valueFont> ".Length;
                indexFin = s.ToLower().IndexOf("</td>", indexIni);
                counter.Total = Convert.ToInt32(s.Substring(indexIni, indexFin - indexIni).Trim());
                Statistic.AddCounter(printerDevice, counter);

                //Scan
                counter = new Counter(CounterType.Scan);
                // Scan is the ADF count plus the platen count. GetInHtml gives 0 for a row it
                // cannot find, so a missing row lowers the sum instead of triggering the fallback.
                counter.Total = GetInHtml(s, "adf scan page count");
                counter.Total += GetInHtml(s, "platen scan page count");
                Statistic.AddCounter(printerDevice, counter);

                //Duplex
                counter = new Counter(CounterType.Duplex);
                indexIni = s.ToLower().IndexOf("2 sided sheets") + "2 sided sheets\t\t\t\t\t\t&nbsp;:</td>\t\t\t\t\t\t<td class=\"valueFont\">".Length + 4;
                indexFin = s.ToLower().IndexOf("</td>", indexIni);
                counter.Total = counter.Mono = Convert.ToInt32(s.Substring(indexIni, indexFin - indexIni).Trim());
                counter.Mono = counter.Total;
                Statistic.AddCounter(printerDevice, counter);
            }
            catch
            {
                // Counters added before the failure are not removed here; the default engine runs
                // in addition to them.
                GetCountersFromDefaultEngine();
            }
        }

        public override void LoadSuppliesList()
        {
            // After the base load, Developer supplies get ColorantValue "NoApply", and any supply
            // whose description contains "drum" in any case becomes a black Drum. The drum check
            // runs second, so it wins when both apply.
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Developer)
                    supply.ColorantValue = "NoApply";

                if (supply.Description.ToLower().Contains("drum"))
                {
                    supply.ColorantValue = "Black";
                    supply.Type = SupplyType.Drum;
                }
            }
        }
        /// <summary>
        /// Returns the integer in the first "valuefont" cell after a label, or 0 when the label,
        /// the cell or a following "page" is missing or the text is not an integer. Example:
        /// "&lt;td class='valueFont'&gt;123 pages" normalizes to
        /// "&lt;tdclass=\"valuefont\"&gt;123pages"; the text after the marker is cut before "page",
        /// leaving 123.
        /// </summary>
        private int GetInHtml(string html, string name)
        {
            string findPage = "<tdclass=\"valuefont\">";

            try
            {
                // Page and label are normalized alike (lowercase, double quotes, no spaces or
                // tabs), so layout whitespace does not matter; "adf scan page count" is searched
                // as "adfscanpagecount".
                html = html.ToLower().Replace("'", "\"").Replace("&nbsp;", String.Empty).Replace("\t", String.Empty).Replace("\r", String.Empty).Replace("\n", String.Empty).Replace(" ", String.Empty);
                name = name.ToLower().Replace("'", "\"").Replace("\t", String.Empty).Replace(" ", String.Empty);

                html = html.Substring(html.IndexOf(name));

                int indexIni = html.IndexOf(findPage) + findPage.Length;
                html = html.Substring(indexIni);
                html = html.Remove(html.IndexOf("page"));

                if (Int32.TryParse(html, out int count))
                {
                    return count;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Downloads the whole resource at the device IP plus linkPath. Any exception, including an
        /// HTTP error status, counts as absent, and only a completed download returns true.
        /// </summary>
        private bool TestLink(string linkPath)
        {
            using (WebClient wc = new WebClient())
            {
                try
                {
                    wc.DownloadData("http://" + printerDevice.IpAddressResolved + linkPath);
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets all counters from the default engine
        /// </summary>
        private void GetCountersFromDefaultEngine()
        {
            Engines.SamsungDefaultEngine m = new Engines.SamsungDefaultEngine(printerDevice);
            m.LoadCountersList();

            // Only the first Scan counter found has Mono and Color zeroed, because the loop
            // returns there.
            foreach (var counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.Scan)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                    return;
                }
            }
        }
    }
}
