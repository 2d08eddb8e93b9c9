/*
 * Builds counters for a multifunction device from vendor SNMP objects: an untyped counter split
 * into color and mono, printer and scanner counters summed from their color and mono parts, and
 * copier, fax and fax-scanner totals. A scan counter is added from the device's unification
 * counter web page when that page downloads. Supplies come unchanged from the base Ricoh loader.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohC2500 : RicohStatistics
    {
        public RicohC2500(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var counters = new Counter(CounterType.Unknow);
            counters.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            counters.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", this.printerDevice);
            // Mono is derived rather than read: a general total of 2000 and 500 color give 1500
            // mono.
            counters.Mono = counters.Total - counters.Color;
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Printer);
            counters.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", this.printerDevice);
            counters.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", this.printerDevice);
            // Printer and scanner totals are sums of their two parts; for example 900 mono plus
            // 100 color gives 1000.
            counters.Total = counters.Mono + counters.Color;
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Scanner);
            counters.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", this.printerDevice);
            counters.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", this.printerDevice);
            counters.Total = counters.Mono + counters.Color;
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Copier);
            counters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Fax);
            counters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.41", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.FaxScanner);
            counters.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.42", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counters);

            var htmlHelper = new HtmlHelper();

            // When the page cannot be downloaded, no scan counter is created; the SNMP counters
            // above stay recorded.
            if (htmlHelper.Download(string.Format("http://{0}/web/guest/en/websys/status/getUnificationCounter.cgi", this.printerDevice.IpAddressResolved)))
            {
                counters = new Counter(CounterType.Scan);

                if (htmlHelper.GetValueAtRigthOf("total", new Walk("scanner")))
                {
                    counters.Total = htmlHelper.ValueBuffer;
                }

                // The color share relies on Total from the preceding lookup; with total 400 and
                // black 250, color becomes 150.
                if (htmlHelper.GetValueAtRigthOf("black", new Walk("scanner")))
                {
                    counters.Mono = htmlHelper.ValueBuffer;
                    counters.Color = counters.Total - counters.Mono;
                }

                // The scan counter is recorded even if neither lookup matched, and then holds only
                // its default values.
                Statistic.AddCounter(this.printerDevice, counters);
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
