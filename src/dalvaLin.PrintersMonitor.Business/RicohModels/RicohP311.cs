/*
 * Collects counters for a mono duplex printer in two ways: first the standard RicohDefaultEngine
 * counters over SNMP, then a duplex page total scraped from the device's HTTPS counter page. The
 * constructor builds the page URL from the resolved IP address. LoadCountersList registers that
 * host in a static set and installs a certificate callback that accepts certificates with errors
 * only for registered hosts, then fetches and parses the HTML. FormatParserCounter turns the
 * scraped text into an integer. Capability flags are fixed, and firmware is a single SNMP value.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohP311 : RicohStatistics
    {
        /// <summary>
        /// Holds the counter page URL for this device's resolved IP address, with the page language
        /// fixed to en-us.
        /// </summary>
        string _urlCounters;

        /// <summary>
        /// Static and shared by all instances, so a host registered during one device read stays
        /// accepted by the certificate callback for every later request. Host comparison ignores
        /// case, and the byte value is unused. Nothing in this class removes entries.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> DeviceHosts = new ConcurrentDictionary<string, byte>(StringComparer.OrdinalIgnoreCase);

        public RicohP311(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlCounters = $"https://{printerDevice.IpAddressResolved}/counter.asp?Lang=en-us";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        #region Device Attributes

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        /// <summary>
        /// Returns only the first firmware value, or an empty string if the read throws.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var fw1 = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
                return $"{fw1}";
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion


        public override void LoadCountersList()
        {            
            var helper = new RicohDefaultEngine(printerDevice);
            helper.LoadCountersList();

            // Only the first Page counter found has its Mono cleared, because the break ends the
            // loop there. With no Page counter, nothing changes.
            foreach (var item in printerDevice.CountersList.ToList())
            {
                if (item.Type == CounterType.Page)
                {
                    item.Mono = 0;
                    break;
                }
            }

            try
            {
                string html = string.Empty;
                AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web to loader Duplex counter. Url: {_urlCounters}");
                var web = new HttpInspector(_urlCounters);
                try
                {
                    // The host must be registered before the callback is installed and the request
                    // sent, since OnValidationCallback looks it up during the TLS handshake.
                    // ServicePointManager.ServerCertificateValidationCallback is process-wide, so
                    // this replaces any callback set elsewhere in the process.
                    DeviceHosts.TryAdd(new Uri(_urlCounters).Host, 0);
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnValidationCallback);
                    html = web.RequestHTML();
                }
                catch
                {
                    throw;
                }

                // Cuts out the section from "Duplex Total Page" up to "divisionArea". If either
                // marker is missing or they appear in the wrong order, Substring throws and the
                // outer catch drops the counter silently.
                int ix = html.IndexOf("Duplex Total Page");
                int fix = html.IndexOf("divisionArea");
                string htmlsempresa = html.ToLower().Substring(ix, fix - ix);
                if (htmlsempresa.ToLower().IndexOf("duplex total page") > -1)
                {
                    // Takes the text from the first '%' up to the next "</td" and hands it to
                    // FormatParserCounter to extract the number.
                    int indx = htmlsempresa.ToLower().IndexOf("%");
                    int valueEnd = htmlsempresa.ToLower().IndexOf("</td", indx);
                    string ppvalor = htmlsempresa.Substring(indx, valueEnd - indx);
                    int duplexTotal = FormatParserCounter(ppvalor);
                    // The parsed value becomes both Total and Mono of a PrintDuplex counter, in
                    // line with the device's monochrome flag.
                    Counter counter = new Counter(CounterType.PrintDuplex);
                    counter.Total = duplexTotal;
                    counter.Mono = counter.Total;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            catch { }
        }

        public int FormatParserCounter(string valor)
        {
            string s1 = valor;
            StringBuilder str = new StringBuilder();
            foreach (char c in s1)
            {
                if (char.IsDigit(c) || c.Equals('.'))
                {
                    str.Append(c);
                }
            }

            return (int)Convert.ToDouble(str.ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts any certificate with no policy errors. Otherwise it accepts only when the sender
        /// is an HttpWebRequest whose host was added to DeviceHosts, so errors on any other host
        /// still fail validation.
        /// </summary>
        private bool OnValidationCallback(
            object sender,
            X509Certificate cert,
            X509Chain chain,
            SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }

            return sender is HttpWebRequest request
                && request.RequestUri != null
                && DeviceHosts.ContainsKey(request.RequestUri.Host);
        }
    }
}
