/*
 * Fixes the device's capability flags to true and reads the firmware version through one SNMP
 * query. It extends the base counter load in two steps: it first overwrites colour and mono values
 * of two counter types from SNMP, then scrapes the device's HTTPS counter page for a scan counter.
 * The counter page host is added to a static, case-insensitive dictionary shared by all instances.
 * The certificate callback checks that dictionary when validation reports errors. The URL is built
 * in the constructor, so IpAddressResolved must already be set by then.
 */
using System;
using System.Net;
using System.Linq;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;


namespace tormeTro.Host.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMC251FW : RicohStatistics
    {
        /// <summary>
        /// Fixed at construction; later changes to IpAddressResolved do not reach this URL.
        /// </summary>
        private string _urlCounters = "";

        /// <summary>
        /// Shared by all instances and threads. Hosts are only ever added, and only the keys are
        /// read; the stored value is never used.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _deviceHosts = new(StringComparer.OrdinalIgnoreCase);

        public RicohMC251FW(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;

            this._urlCounters = $"https://{this._printerDevice.IpAddressResolved}/counter.asp?Lang=br";

            AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // This and the other capability getters set their flag unconditionally instead of
            // querying the device.
            this._printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this._printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this._printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this._printerDevice.IsFax = true;
        }
        
        public override void GetIsScan()
        {
            this._printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this._printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            int posi = 0;
            int posf = 0;

            // The base load runs first so that CountersList holds the counters overwritten below.
            // ToList iterates over a snapshot, and counters of other types keep the base values.
            base.LoadCountersList();

            foreach (var myCounter in this._printerDevice.CountersList.ToList())
            {
                if (myCounter.Type == CounterType.CopyColored)
                {
                    myCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", this._printerDevice);
                    myCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this._printerDevice);
                }
                else if (myCounter.Type == CounterType.TotalColored)
                {
                    myCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13", this._printerDevice);
                    myCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", this._printerDevice);
                }
            }

            posi = 0;
            posf = 0;

            try
            {
                string HTML = string.Empty;

                // The host is registered before the request so the callback can find it. TryAdd
                // ignores a host that is already present.
                _deviceHosts.TryAdd(new Uri(this._urlCounters).Host, true);

                // This callback is process-wide and replaced on every call, so it also applies to
                // other HttpWebRequest connections in the process.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnValidationCallback);

                HttpInspector hi = new HttpInspector(this._urlCounters);

                try
                {
                    HTML = hi.RequestHTML();
                }
                catch
                {
                    // The rethrow sends request failures to the outer catch, which reports them
                    // and skips the scan counter.
                    throw;
                }

                AgentSDK.Log.Debug("Start get scan");

                // Search order: lowercase "scanner" anywhere, then the last "Scan", "Scanner" or
                // "Escáner" case-sensitively. Position 0 counts as not found. If every search
                // fails, posi is -1, and the IndexOf below throws into the outer catch.
                posi = HTML.ToLower().IndexOf("scanner");

                string scanString = "scanner";

                if (posi <= 0)
                {
                    posi = HTML.LastIndexOf("Scan");
                    scanString = "scan";
                }

                if (posi <= 0)
                {
                    posi = HTML.LastIndexOf("Scanner");
                    scanString = "scanner";
                }

                if (posi <= 0)
                {
                    posi = HTML.LastIndexOf("Escáner");
                    scanString = "escáner";
                }

                if (posi <= 0)
                {
                    AgentSDK.Log.Debug("Scan not found");
                }

                // The total cell runs from the label to the first "</td>" after the next ">". The
                // label is removed with Replace before Convert.ToInt32, so what remains must be
                // digits.
                posf = HTML.ToLower().IndexOf("</td>", HTML.ToLower().IndexOf(">", posi));

                string subString = HTML.Substring(posi, posf - posi);

                HtmlParser htmlBytes = new HtmlParser(subString, true);

                AgentSDK.Log.Debug("Parser's total: " + htmlBytes.Content);

                Counter newCounterTMP = new(CounterType.ScanColored);
                newCounterTMP.Total = Convert.ToInt32(htmlBytes.Content.Replace(scanString, string.Empty));

                // The two cells after the total are read in order as colour, then mono. Each slice
                // starts at "<td", and ClearAll is called after Content is set.
                posi = HTML.ToLower().IndexOf("<td", posf);
                posf = HTML.ToLower().IndexOf("</td>", posi);

                subString = HTML.Substring(posi, posf - posi);

                htmlBytes.Content = subString;
                htmlBytes.ClearAll();

                newCounterTMP.Color = Convert.ToInt32(htmlBytes.Content);

                posi = HTML.ToLower().IndexOf("<td", posf);
                posf = HTML.ToLower().IndexOf("</td>", posi);

                subString = HTML.Substring(posi, posf - posi);

                htmlBytes.Content = subString;
                htmlBytes.ClearAll();

                newCounterTMP.Mono = Convert.ToInt32(htmlBytes.Content);

                // Added only when all three values parse. Any failure leaves the SNMP-updated
                // counters in place and reports through ShowErrorMessage.
                Statistic.AddCounter(this._printerDevice, newCounterTMP);

                AgentSDK.Log.Debug("End of get scan");
            }
            catch (Exception ex)
            {
                Statistic.ShowErrorMessage("Failed to get scan's values from parser web", $"Exception: {ex}");
            }
        }

        private bool OnValidationCallback(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }

            // With policy errors, the certificate is accepted only when the sender is an
            // HttpWebRequest whose host some instance has registered in _deviceHosts.
            return sender is HttpWebRequest request && request.RequestUri != null && _deviceHosts.ContainsKey(request.RequestUri.Host);
        }
    }
}
