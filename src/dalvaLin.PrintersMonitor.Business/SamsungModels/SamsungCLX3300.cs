/*
 * Reads this model's counters from the device's counters.json page and normalises serial numbers
 * in the base supply list. When the request fails or returns a blank body, it also runs the base
 * counter loader. Counter values are pulled from the body with GetValueFromJsonResponse, which
 * returns 0 for any field it cannot read. The power-on counter comes from SNMP, and the page
 * counters are added even after the base loader has run.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLX3300 : SamsungStatistics
    {
        public SamsungCLX3300(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // ToUpper runs first so the :CRUM- marker is removed whatever its case;
                // abc:crum-123 becomes ABC123, and every serial ends up upper case.
                supply.SerialNumber = supply.SerialNumber.ToUpper().Replace(":CRUM-", "");
            }
        }
        /// <summary>
        /// If the JSON request fails, the base counters are loaded once and execution continues
        /// with no body. The JSON-based counters below are then still read, all with value 0.
        /// </summary>
        public override void LoadCountersList()
        {
            string html = "";
            try
            {
                HttpInspector inspector = new HttpInspector("http://" + _printerDevice.IpAddressResolved + "/sws/app/information/counters/counters.json");
                FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web counters loader. Url: {inspector}");
                html = inspector.RequestHTML();
            }
            catch
            {
                base.LoadCountersList();
                html = null;
            }
            // A whitespace-only body also loads the base counters, but html stays non-null here,
            // so the lookups below search blank text and each return 0.
            if (html != null && html.Trim().Length == 0)//no json response, FLOW CLX3300 w/o ink
            {
                base.LoadCountersList();
            }

            // FROM JSON/v4 API RESPONSE
            Counter track;
            track = new Counter(CounterType.PowerOn); // Power On - Uptime
            // The SNMP uptime value goes into both Total and Mono.
            track.Total = track.Mono = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, track);

            track = new Counter(CounterType.Print);
            // Only simplex fields feed Print and Copy, and each Total is Mono plus Color.
            track.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_PRINT_CNT", html);
            track.Color = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_COLOR_PRINT_CNT", html);
            track.Total = track.Mono + track.Color;
            Statistic.AddCounter(_printerDevice, track);

            track = new Counter(CounterType.Copy);
            track.Color = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_COLOR_COPY_CNT", html);
            track.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_COPY_CNT", html);
            track.Total = track.Mono + track.Color;
            Statistic.AddCounter(_printerDevice, track);

            track = new Counter(CounterType.Fax);
            track.Color = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_COLOR_FAX_CNT", html);
            track.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_FAX_CNT", html);
            track.Total = track.Mono + track.Color;
            Statistic.AddCounter(_printerDevice, track);

            track = new Counter(CounterType.FaxSend);
            track.Total = GetValueFromJsonResponse("GXI_BILLING_EMBEDDED_FAX_IMAGES_SENT", html);
            Statistic.AddCounter(_printerDevice, track);

            track = new Counter(CounterType.FolderCollect);
            // FolderCollect adds the five send-to destination counts, skipping any that are 0 or
            // negative. For example, email 5, SMB 0, FTP 3, USB 0 and PC 2 give Total 10.
            var total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_EMAIL_CNT", html);
            if (total > 0)
                track.Total = total;
            total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_SMB_CNT", html);
            if (total > 0)
                track.Total += total;
            total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_FTP_CNT", html);
            if (total > 0)
                track.Total += total;
            total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_USB_CNT", html);
            if (total > 0)
                track.Total += total;
            total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_PC_CNT", html);
            if (total > 0)
                track.Total += total;
            Statistic.AddCounter(_printerDevice, track);

          
            track = new Counter(CounterType.DuplexImpressions);
            // Duplex reads only the black-and-white total and mirrors it into Mono.
            total = GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_TOTAL_CNT", html);
            track.Total = total;
            track.Mono = track.Total;
            Statistic.AddCounter(_printerDevice, track);
        }

        /// <summary>
        /// Finds the tag, moves past the next colon, and ends the value at the next comma, else the
        /// next space, else the next closing brace. For TAG: 42, the slice is 42 with a leading
        /// space, which is removed before conversion. A missing tag makes the colon search start at
        /// -1 and throw; that or any other failure, including a null body, returns 0.
        /// </summary>
        private Int32 GetValueFromJsonResponse(string tagName, string jsonResponse)
        {
            try
            {
                Int32 valueStart = jsonResponse.IndexOf(tagName);
                valueStart = jsonResponse.IndexOf(":", valueStart) + 1;
                Int32 valueEnd = jsonResponse.IndexOf(",", valueStart);
                if (valueEnd == -1)
                {
                    // The space search starts one character past the colon, so a single space
                    // right after it is not taken as the end of the value.
                    valueEnd = jsonResponse.IndexOf(" ", valueStart + 1);
                }
                if (valueEnd == -1)
                {
                    valueEnd = jsonResponse.IndexOf("}", valueStart);
                }
                return System.Convert.ToInt32(jsonResponse.Substring(valueStart, valueEnd - valueStart).Replace(" ", "").Trim());
            }
            catch
            {
                return 0;
            }
        }
    }
}
