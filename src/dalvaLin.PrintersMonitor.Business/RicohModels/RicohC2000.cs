/*
 * Builds the counter set for a multifunction device from vendor SNMP objects: an untyped total,
 * printer and scanner counters with separate color and mono values, and copier, fax and
 * fax-scanner totals. A scan counter is then added from the device's unification counter web page
 * when that page downloads. Supplies come unchanged from the base Ricoh loader.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohC2000 : RicohStatistics
    {
        public RicohC2000(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Only Total is set on the untyped counter; Mono and Color keep whatever the Counter
            // constructor assigns.
            var counters = new Counter(CounterType.Unknow);
            counters.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counters);

            counters = new Counter(CounterType.Printer);
            counters.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", this.printerDevice);
            counters.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", this.printerDevice);
            // Totals are summed here rather than read; for example 1200 mono and 300 color give
            // 1500.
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

            // If the download fails, no scan counter is added at all; the SNMP counters above are
            // already recorded.
            if (htmlHelper.Download(string.Format("http://{0}/web/guest/en/websys/status/getUnificationCounter.cgi", this.printerDevice.IpAddressResolved)))
            {
                counters = new Counter(CounterType.Scan);

                if (htmlHelper.GetValueAtRigthOf("total", new Walk("scanner")))
                {
                    counters.Total = htmlHelper.ValueBuffer;
                }

                // Color is derived as Total minus Mono, so it depends on the "total" lookup above
                // having matched; for example total 500 and black 320 give 180 color scans.
                if (htmlHelper.GetValueAtRigthOf("black", new Walk("scanner")))
                {
                    counters.Mono = htmlHelper.ValueBuffer;
                    counters.Color = counters.Total - counters.Mono;
                }

                // The scan counter is added even when neither value was found, carrying only its
                // default values.
                Statistic.AddCounter(this.printerDevice, counters);
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
