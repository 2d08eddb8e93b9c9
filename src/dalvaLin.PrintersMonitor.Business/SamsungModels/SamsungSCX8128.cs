/*
 * Reads page counters for one printer from the JSON counters endpoint, with the total taken from
 * SNMP. If the request throws or the body is blank, the base counter loader runs instead.
 * Otherwise each counter is read by key from the raw JSON text with a small string parser that
 * returns 0 for any missing or unreadable key. Every counter below is therefore added on this
 * path, even ones the device does not report.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;

public class SamsungSCX8128 : SamsungStatistics
{
    public SamsungSCX8128(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    
    public override void LoadCountersList()
    {
        string strJson = "";
        try
        {
            HttpInspector http = new HttpInspector($"http://{printerDevice.IpAddressResolved}/sws/app/information/counters/counters.json");
            strJson = http.RequestHTML();
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {http}");
        }
        catch
        {
            // The base loader fills counters once when the JSON request fails, and the method
            // then returns.
            base.LoadCountersList();
            return;
        }

        // A null body skips this check. Every later lookup then fails inside
        // GetValueFromJsonResponse and returns 0, so all counters are added as zero apart from the
        // SNMP total.
        if (strJson != null)
        {
            // An empty or all-space body also falls back to the base loader, and returns.
            if (strJson.Replace(" ", "").Length == 0)
            {
                base.LoadCountersList();
                return;
            }
        }


        Counter counter = new Counter(CounterType.Total);
        // Only Total is filled from SNMP here; Mono is not set on this counter.
        counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);


        var print = new Counter(CounterType.Print);
        // A key that is not present gives 0 rather than an exception, so the counter is still
        // added.
        print.Total = GetValueFromJsonResponse("GXI_BILLING_PRINT_TOTAL_IMP_CNT", strJson);
        print.Mono = print.Total;
        Statistic.AddCounter(printerDevice, print);


        var copy = new Counter(CounterType.Copy);
        copy.Total = GetValueFromJsonResponse("GXI_BILLING_COPY_TOTAL_IMP_CNT", strJson);
        copy.Mono = copy.Total;
        Statistic.AddCounter(printerDevice, copy);


        var scan = new Counter(CounterType.ScanToSmb);
        scan.Total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_SMB_CNT", strJson);
        scan.Mono = scan.Total;
        Statistic.AddCounter(printerDevice, scan);


        var duplex = new Counter(CounterType.DuplexImpressions);
        // Duplex is the sum of the print, copy, fax and report duplex counts. For example, 100,
        // 20, 0 and 5 give 125, stored in both Total and Mono.
        duplex.Total = GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_PRINT_CNT", strJson);
        duplex.Total += GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_COPY_CNT", strJson);
        duplex.Total += GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_FAX_CNT", strJson);
        duplex.Total += GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_REPORT_CNT", strJson);
        duplex.Mono = duplex.Total;
        Statistic.AddCounter(printerDevice, duplex);


        var large = new Counter(CounterType.LargePrint);
        large.Total = GetValueFromJsonResponse("GXI_LARGE_BILLING_PRINT_TOTAL_IMP_CNT", strJson);
        large.Mono = large.Total;
        Statistic.AddCounter(printerDevice, large);

        var largeCopy = new Counter(CounterType.LargeCopy);
        largeCopy.Total = GetValueFromJsonResponse("GXI_LARGE_BILLING_SIMPLEX_BW_COPY_CNT", strJson);
        largeCopy.Mono = largeCopy.Total;
        Statistic.AddCounter(printerDevice, largeCopy);

        var largeReport = new Counter(CounterType.LargeReport);
        largeReport.Total = GetValueFromJsonResponse("GXI_LARGE_BILLING_SIMPLEX_BW_REPORT_CNT", strJson);
        largeReport.Mono = largeReport.Total;
        Statistic.AddCounter(printerDevice, largeReport);

        var scanMail = new Counter(CounterType.ScanToMail);
        scanMail.Total = GetValueFromJsonResponse("GXI_BILLING_SEND_TO_EMAIL_CNT", strJson);
        scanMail.Mono = scanMail.Total;
        Statistic.AddCounter(printerDevice, scanMail);

        var report = new Counter(CounterType.Reports);
        report.Total = GetValueFromJsonResponse("GXI_BILLING_REPORT_TOTAL_IMP_CNT", strJson);
        // The Reports counter is the one case where Mono differs from Total: Total is the report
        // total, and Mono is only the simplex report count.
        report.Mono = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_REPORT_CNT", strJson);
        Statistic.AddCounter(printerDevice, report);

        var largeDuplex = new Counter(CounterType.LargeDuplex);
        // The large-format duplex counter sums the same four kinds as the duplex counter above.
        largeDuplex.Total = GetValueFromJsonResponse("GXI_LARGE_BILLING_DUPLEX_BW_PRINT_CNT", strJson);
        largeDuplex.Total += GetValueFromJsonResponse("GXI_LARGE_BILLING_DUPLEX_BW_COPY_CNT", strJson);
        largeDuplex.Total += GetValueFromJsonResponse("GXI_LARGE_BILLING_DUPLEX_BW_FAX_CNT", strJson);
        largeDuplex.Total += GetValueFromJsonResponse("GXI_LARGE_BILLING_DUPLEX_BW_REPORT_CNT", strJson);
        largeDuplex.Mono = largeDuplex.Total;
        Statistic.AddCounter(printerDevice, largeDuplex);
    }
    /// <summary>
    /// Finds the key, steps past the next ":", and reads up to the next ","; failing that, it reads
    /// up to a space after the first character, or else up to "}". Spaces are then stripped and the
    /// text converted. Example: "GXI_BILLING_SEND_TO_SMB_CNT": 42, gives " 42", then "42", then 42.
    /// A missing key makes IndexOf(":", -1) throw, and that returns 0, as does any text that is not
    /// a number.
    /// </summary>
    private int GetValueFromJsonResponse(string tagName, string jsonResponse)
    {
        try
        {
            int index = jsonResponse.IndexOf(tagName);
            index = jsonResponse.IndexOf(":", index) + 1;

            int indexTo = jsonResponse.IndexOf(",", index);
            if (indexTo == -1)
            {
                // The search starts one character later, so a space directly after the colon does
                // not end the value as an empty string.
                indexTo = jsonResponse.IndexOf(" ", index + 1);
            }
            if (indexTo == -1)
            {
                indexTo = jsonResponse.IndexOf("}", index);
            }

            string result = jsonResponse.Substring(index, indexTo - index).Replace(" ", "").Trim();

            return Convert.ToInt32(result);
        }
        catch
        {
            return 0;
        }
    }
}
