/*
 * Reads one model through CanonStatistics on the shared printerDevice field, combining SNMP and
 * the device's web page. LoadCountersList first adds a copies counter from OidGeneral, then
 * downloads the counter page at the URL built in the constructor. If the download succeeds, it
 * parses mono, colour and scan values from that page into further counters. Supplies come from the
 * base loader unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR3100C : CanonStatistics
    {
        /// <summary>
        /// This URL is fixed at construction from IpAddressResolved and is reused by every
        /// LoadCountersList call.
        /// </summary>
        private string _urlDeviceStatistics;

        public IR3100C(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The address is read once here, so a later change to IpAddressResolved is not
            // reflected in the URL.
            _urlDeviceStatistics = "http://" + this.printerDevice.IpAddressResolved + "/dcounter.cgi?";
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {

            // The SNMP copies counter is added before the web request, so it is kept even if the
            // download fails.
            Counter impCounter = new Counter(CounterType.Impressions_Copies)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice),
            };

            Statistic.AddCounter(printerDevice, impCounter);

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} using parserWeb to capture Mono, Color and Total counters. Url: {_urlDeviceStatistics}");

            HtmlHelper parserWeb = new HtmlHelper();

            bool downloaded;

            try
            {
                downloaded = parserWeb.Download(_urlDeviceStatistics, true);
            }
            catch
            {
                // Download exceptions reach the caller, and no total or scan counter is added in
                // that case.
                throw;
            }

            // When Download returns false, only the copies counter exists for this device.
            if (downloaded)
            {
                Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions);

                // Each value is taken from ValueBuffer only when the helper reports a match for
                // its marker. Otherwise that field keeps the Counter default.
                if (parserWeb.GetValueAtRigthOfLastIndex("109"))
                    totalCounter.Mono = parserWeb.ValueBuffer;

                if (parserWeb.GetValueAtRigthOfLastIndex("124"))
                    totalCounter.Color = parserWeb.ValueBuffer;

                // The total is the sum of the two parsed values; Mono 3000 and Color 1200 give
                // Total 4200.
                totalCounter.Total = totalCounter.Mono + totalCounter.Color;

                Statistic.AddCounter(printerDevice, totalCounter);

                // The scan counter is added even when its marker is not found; its Total is then
                // the Counter default.
                Counter scanCounter = new Counter(CounterType.Scan_TotalScans);

                if (parserWeb.GetValueAtRigthOfLastIndex("501"))
                    scanCounter.Total = parserWeb.ValueBuffer;

                Statistic.AddCounter(printerDevice, scanCounter);

            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
