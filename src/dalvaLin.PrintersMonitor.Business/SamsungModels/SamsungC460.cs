/*
 * Reads this model's counters mostly from the printer's counters.json web page and normalizes
 * supply serial numbers after the base supply loader. LoadCountersList fetches the page once,
 * always adds a Life counter from SNMP, then builds Print, Copie, Report and Scan counters from
 * named values. GetValueFromJsonResponse scans the raw text instead of parsing JSON, and any tag
 * it can't find or convert yields 0. So a missing or null response gives zero-valued counters
 * instead of an error.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungC460 : SamsungStatistics
    {
        public SamsungC460(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Uppercasing first makes the ":CRUM-" removal case-insensitive: "ab:crum-12"
                // becomes "AB:CRUM-12" and then "AB12".
                supply.SerialNumber = supply.SerialNumber.ToUpper().Replace(":CRUM-", "");
            }
        }

        public override void LoadCountersList()
        {
            string json = "";
            // If the web request fails or returns only spaces, the base counters are loaded once,
            // but the JSON-based counters below are still read afterwards.
            try
            {
                HttpInspector inspector = new HttpInspector("http://" + printerDevice.IpAddressResolved + "/sws/app/information/counters/counters.json");
                AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {inspector}");
                json = inspector.RequestHTML();
            }
            catch
            {
                base.LoadCountersList();
                json = null;
            }
            if (json != null && json.Trim().Length == 0)
            {
                base.LoadCountersList();
            }

            Counter counter = new Counter(CounterType.Life);
            // Life is read over SNMP from the inherited OidGeneral, so it is added whether or not
            // the web request worked.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Print);
            counter.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_PRINT_CNT", json);
            counter.Color = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_COLOR_PRINT_CNT", json);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Copie);
            counter.Color = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_COLOR_COPY_CNT", json);
            counter.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_COPY_CNT", json);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // Report takes Total and Mono from separate tags and leaves Color unset, so its Total
            // is not derived from Mono.
            counter = new Counter(CounterType.Report);
            counter.Total = GetValueFromJsonResponse("GXI_BILLING_REPORT_TOTAL_IMP_CNT", json);
            counter.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_REPORT_CNT", json);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Scan);
            // Each destination counts only when positive, so a missing tag (read as 0) never
            // changes the total; e.g. email 10, SMB missing and USB 5 give 15.
            int value = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_EMAIL_CNT", json);
            if (value > 0) counter.Total = value;
            value = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_SMB_CNT", json);
            if (value > 0) counter.Total += value;
            value = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_FTP_CNT", json);
            if (value > 0) counter.Total += value;
            value = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_USB_CNT", json);
            if (value > 0) counter.Total += value;
            value = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_PC_CNT", json);
            if (value > 0) counter.Total += value;
            Statistic.AddCounter(printerDevice, counter);

        }
        /// <summary>
        /// Finds the tag, moves just past the next colon, and ends the value at the next comma,
        /// else the next space after it, else the next closing brace; spaces are stripped before
        /// converting. E.g. "\"A\": 42," slices " 42" and gives 42, while "\"A\": 7}" has no comma
        /// or trailing space, so the brace ends the slice at "7".
        /// </summary>
        private int GetValueFromJsonResponse(string tagName, string jsonResponse)
        {
            try
            {
                // An absent tag makes IndexOf return -1 and the next IndexOf with a negative start
                // throw; a null response throws too, and the catch turns both into 0.
                int iPosition = jsonResponse.IndexOf(tagName);
                iPosition = jsonResponse.IndexOf(":", iPosition) + 1;
                int final = jsonResponse.IndexOf(",", iPosition);
                if (final == -1)
                {
                    final = jsonResponse.IndexOf(" ", iPosition + 1);
                }
                if (final == -1)
                {
                    final = jsonResponse.IndexOf("}", iPosition);
                }
                    return Convert.ToInt32(jsonResponse.Substring(iPosition, final - iPosition).Replace(" ", "").Trim());
            }
            catch
            {
                return 0;
            }
        }
    }
}
