/*
 * Reads statistics for a Ricoh model that takes its firmware from one SNMP OID. It adds scan and
 * duplex counters by scraping the device's counter web page. LoadCountersList first keeps the base
 * counters and zeroes the mono and color split of the first A4-equivalent counter. It then fetches
 * the page and cuts out text around fixed labels with IndexOf and Substring. FormatParserCounter
 * turns each cut-out fragment into a number. LoadSuppliesList keeps the base supplies but replaces
 * the black toner's remaining value with a Ricoh-specific reading.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioSP310SFNW : RicohStatistics
    {
        /// <summary>
        /// Address of the counter page, built once in the constructor from the resolved device
        /// address and requesting the English page.
        /// </summary>
        private string _urlCounters;

        public RicohAficioSP310SFNW(PrinterDevice printerDevice)
        {
            _device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_device.Manufacturer}, {_device.Model}, {_device.IpAddressResolved}");

            _urlCounters = "http://" + _device.IpAddressResolved + "/counter.asp?Lang=en-us";
        }

        public override string GetFirmwareVersion()
        {
            // Unlike the other readers, the base firmware string is not used here, and a failed
            // read throws.
            return SnmpHelper.GetResponse(
                ".1.3.6.1.4.1.367.3.2.1.1.1.2.0",
                _device).ToString();
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Only the first A4-equivalent counter has its Mono and Color set to 0, because the
            // loop breaks after one pass; its Total is kept.
            var listCopiedPagesCounter = _device.CountersList.Where(counter => counter.Type == CounterType.A4_Size_Equivalent_Prints).ToList();
            foreach (var copiedPagesCounter in listCopiedPagesCounter)
            {
                copiedPagesCounter.Mono = 0;
                copiedPagesCounter.Color = 0;
                break;
            }

            // This sets the process-wide ServicePointManager callback, so it applies to every
            // later HTTPS request in the process and not only to this device.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnValidationCallback);

            String resultHtmlCounters = "";
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{_device.Model} ({_device.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");
            try
            {
                HttpInspector httpInspector = new HttpInspector(_urlCounters);
                resultHtmlCounters = httpInspector.RequestHTML();
            }
            catch
            {
                // A failed page request propagates out of LoadCountersList, so neither the scan
                // counter nor the duplex counter is added.
                throw;
            }

            Counter counter = new Counter(CounterType.Scans);
            try
            {
                // The scanner section runs from the first "scanner" to the first "copier" in the
                // lowercased page. If either label is missing, Substring throws and the outer
                // catch leaves the counter at its defaults.
                var positionStart = resultHtmlCounters.ToLower().IndexOf("scanner");
                var positionEnd = resultHtmlCounters.ToLower().IndexOf("copier");
                var result = resultHtmlCounters.ToLower().Substring(positionStart, positionEnd - positionStart);


                try
                {
                    // Total is taken from the first right-aligned cell up to the last "</tr", and
                    // then from that cell's first ">" to its first "<". Only the digits and commas
                    // in that text are kept.
                    positionStart = result.ToLower().IndexOf("right");
                    positionEnd = result.ToLower().LastIndexOf("</tr");
                    var result2 = result.ToLower().Substring(positionStart, positionEnd - positionStart);
                    if (result2.ToLower().IndexOf("right") > -1)
                    {
                        positionStart = result2.ToLower().IndexOf(">");
                        positionEnd = result2.ToLower().IndexOf("<");
                        result2 = result2.Substring(positionStart, positionEnd - positionStart);
                        int total = FormatParserCounter(result2);
                        counter.Total = total;
                    }
                }
                catch
                {
                }
                try
                {
                    positionStart = result.ToLower().IndexOf("right");
                    positionEnd = result.ToLower().LastIndexOf("</tr");
                    var result2 = result.ToLower().Substring(positionStart, positionEnd - positionStart);
                    if (result2.ToLower().IndexOf("right") > -1)
                    {
                        // Mono is the text between the last "%" and the last "<" in the same
                        // slice. Each of the three values has its own catch, so a failure in one
                        // leaves the others as parsed.
                        positionStart = result2.ToLower().LastIndexOf("%");
                        positionEnd = result2.ToLower().LastIndexOf("<");
                        result2 = result2.Substring(positionStart, positionEnd - positionStart);
                        int mono = FormatParserCounter(result2);
                        counter.Mono = mono;
                    }
                }
                catch
                {
                }
                try
                {
                    // Color is cut from the slice between the first "width" and the last "right",
                    // using the text between its first ">" and first "<".
                    positionStart = result.ToLower().IndexOf("width");
                    positionEnd = result.ToLower().LastIndexOf("right");
                    var result2 = result.ToLower().Substring(positionStart, positionEnd - positionStart);
                    if (result2.ToLower().IndexOf("right") > -1)
                    {
                        positionStart = result2.ToLower().IndexOf("%");
                        positionEnd = result2.ToLower().LastIndexOf("width");
                        result = result2.Substring(positionStart, positionEnd - positionStart);
                        positionStart = result2.ToLower().IndexOf(">");
                        positionEnd = result2.ToLower().IndexOf("<");
                        result = result2.Substring(positionStart, positionEnd - positionStart);
                        int color = FormatParserCounter(result);
                        counter.Color = color;
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            // The scan counter is added even when parsing failed, in which case it keeps the
            // default values it was created with.
            Statistic.AddCounter(_device, counter);

            try
            {
                // The duplex value is narrowed in three steps. First the text from "duplex total
                // page" to "divisionarea" is taken, then that row up to "</tr", then the text from
                // the last "%" to the last "<". Any missing marker skips the duplex counter
                // entirely.
                int positionStart = resultHtmlCounters.ToLower().IndexOf("duplex total page");
                int positionEnd = resultHtmlCounters.ToLower().IndexOf("divisionarea");
                var result = resultHtmlCounters.ToLower().Substring(positionStart, positionEnd - positionStart);

                positionStart = result.ToLower().IndexOf("page");
                positionEnd = result.ToLower().IndexOf("</tr");
                result = result.ToLower().Substring(positionStart, positionEnd - positionStart);

                positionStart = result.ToLower().LastIndexOf("%");
                positionEnd = result.ToLower().LastIndexOf("<");
                result = result.ToLower().Substring(positionStart, positionEnd - positionStart);

                int duplexPagesCount = FormatParserCounter(result);

                Counter duplexCounter = new Counter(CounterType.Duplex);
                duplexCounter.Total = duplexPagesCount;
                Statistic.AddCounter(_device, duplexCounter);
            }
            catch
            {
            }
        }


        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in _device.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    // Only the first toner whose colorant is black is updated, and the method
                    // returns right after it. Other toners keep the StatusRemain set by the base
                    // reader.
                    if (supply.ColorantValue.ToLower().Equals("black"))
                    {
                        supply.StatusRemain = SnmpHelper.GetResponseInt32(
                            ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1",
                             _device);
                        return;
                    }
                }
            }
        }

        public int FormatParserCounter(string resultHtmlCounter)
        {
            StringBuilder stringBuilderParserCounter = new StringBuilder();
            var counterText = resultHtmlCounter;
            for (int i = 0; i < counterText.Length; i++)
            {
                char c = counterText[i];
                if (Char.IsDigit(c) || c.Equals(','))
                {
                    stringBuilderParserCounter.Append(c);
                }
            }

            return (int)Convert.ToDouble(stringBuilderParserCounter.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A certificate with no policy errors is accepted. Otherwise it is accepted only when the
        /// sender is an HttpWebRequest whose host equals the device's resolved address, compared
        /// without regard to case; any other request with certificate errors is rejected.
        /// </summary>
        private Boolean OnValidationCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            var request = sender as HttpWebRequest;
            return request != null && request.RequestUri != null &&
                String.Equals(request.RequestUri.Host, Convert.ToString(_device.IpAddressResolved), StringComparison.OrdinalIgnoreCase);
        }
    }
}
