/*
 * Reads a monochrome Samsung multifunction device over the network with fixed capability flags,
 * and retypes its supplies by keywords in their descriptions. Counters combine the default Samsung
 * engine with two values scraped from the device's web counters page. The constructor builds that
 * page's URL once from the resolved IP address, and LoadCountersList reuses it. Scraping
 * lowercases the HTML, cuts it down to the counters table, and turns the text after the last
 * "center" marker in a span into an int through FormatParserCounter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Globalization;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM4080FX : SamsungStatistics
    {
        /// <summary>
        /// Counters page URL, fixed at construction; a later change to IpAddressResolved does not
        /// affect it.
        /// </summary>
        string _urlCounters;
        public SamsungM4080FX(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/sws.application/information/countersView.sws?ruiFw_id=Counters&ruiFw_pid=Information&ruiFw_title=Conts uso.com";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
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
            printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Each toner cartridge reads the same vendor SNMP value for its part number.
                if (supply.Type == SupplyType.TonerCart)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", printerDevice).ToString();
                }

                // The keyword checks run in order and the later ones win. None of them touches the
                // colorant.
                if (supply.Description.ToLower().Contains("transfer roller"))
                {
                    supply.Type = SupplyType.TransferUnit;
                }

                if (supply.Description.ToLower().Contains("adf"))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                }

                // "mp" is a bare substring, so it matches anywhere in a lowercased description,
                // not only as a separate word.
                if (supply.Description.ToLower().Contains("mp"))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                }

                if (supply.Description.ToLower().Contains("tray 1"))
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                }
            }
        }

        public override void LoadCountersList()
        {
            // The default engine runs first, and the two scraped counters are added after what it
            // loaded.
            var countersLoader = new SamsungDefaultEngine(printerDevice);
            countersLoader.LoadCountersList();

            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");

            try
            {
                var inspector = new HttpInspector(_urlCounters);
                string responseGetHtml = inspector.RequestHTML();

                // If either marker is missing, IndexOf returns -1 and Substring throws; the catch
                // below passes that exception on.
                int indexInit = responseGetHtml.ToLower().IndexOf("swstable_countersendlist_expandtr_0");
                int final = responseGetHtml.ToLower().LastIndexOf("</body");
                string buffer = responseGetHtml.ToLower().Substring(indexInit, final - indexInit);

                // This span runs from the first "height" to the last "13" in the buffer, and the
                // total is taken from its last "center".
                int indexStart = buffer.ToLower().IndexOf("height");
                int indexEnd = buffer.ToLower().LastIndexOf("13");
                string strLocal = buffer.ToLower().Substring(indexStart, indexEnd - indexStart);

                if (buffer.ToLower().IndexOf("center") > -1)
                {
                    // The slice runs from the last "center" to the last "<". For example,
                    // center">1,234</td> becomes center">1,234, which parses to 1234.
                    var totalStart = strLocal.ToLower().LastIndexOf("center");
                    var totalEnd = strLocal.ToLower().LastIndexOf("<");
                    string numHtmlTotal = strLocal.Substring(totalStart, totalEnd - totalStart);
                    int total = FormatParserCounter(numHtmlTotal);

                    var c = new Counter(CounterType.Total);
                    c.Total = total;

                    Statistic.AddCounter(printerDevice, c);
                }

                // This second span ends at the first "</tr", so its last "center" belongs to the
                // first table row. That value is read as the black impressions count.
                indexStart = buffer.ToLower().IndexOf("height");
                indexEnd = buffer.ToLower().IndexOf("</tr");
                strLocal = buffer.ToLower().Substring(indexStart, indexEnd - indexStart);

                if (buffer.ToLower().IndexOf("center") > -1)
                {
                    var blackStart = strLocal.ToLower().LastIndexOf("center");
                    var blackEnd = strLocal.ToLower().LastIndexOf("<");
                    string numHtmlBlack = strLocal.Substring(blackStart, blackEnd - blackStart);
                    int blackVal = FormatParserCounter(numHtmlBlack);

                    var cb = new Counter(CounterType.EquivalentImpressionsBlack);
                    cb.Total = blackVal;

                    Statistic.AddCounter(printerDevice, cb);
                }
            }
            catch
            {
                // The exception is rethrown unchanged, so a failed page read or parse ends
                // LoadCountersList after the default engine's counters were already added.
                throw;
            }
        }

        public int FormatParserCounter(string resultHtmlCounter)
        {
            var digts = new StringBuilder();
            var full = resultHtmlCounter;

            for (int i = 0; i < full.Length; i++)
            {
                var c = full[i];
                if (char.IsDigit(c) || c.Equals(','))
                {
                    digts.Append(c);
                }
            }

            return (int)Convert.ToDouble(digts.ToString(), CultureInfo.InvariantCulture);
        }
    }
}
