/*
 * Reads firmware versions and counters for one printer. The firmware text joins three SNMP values
 * with a "¬" separator. Counters come from the base loader, except the Reports counter, which is
 * removed and rebuilt from the JSON counters endpoint as the sum of simplex and duplex report
 * counts. If that request fails or returns a blank body, the device ends up with no Reports
 * counter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;

public class SamsungSLM3820ND : SamsungStatistics
{
    public SamsungSLM3820ND(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    public override string GetFirmwareVersion()
    {
        // The result has the form "Main:<value>¬Engine:<value>¬NetWork:<value>". Each value is a
        // separate SNMP query.
        return $"Main:{SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.2.0", printerDevice)}¬Engine:{SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.12.0", printerDevice)}¬NetWork:{SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.12.2.16.0", printerDevice)}";
    }
    public override void LoadCountersList()
    {
        // The base loader runs first, so the JSON Reports value below replaces the one it read.
        base.LoadCountersList();

        //Remove the Report counter read by SNMP
        foreach (var c in printerDevice.CountersList)
        {
            if (c.Type == CounterType.Reports)
            {
                printerDevice.CountersList.Remove(c);
                // Only the first Reports counter is removed. Stopping right after Remove also
                // keeps the foreach valid, because enumerating a List<T> after it has changed
                // throws InvalidOperationException.
                break;
            }
        }

        string resp = "";
        try
        {
            HttpInspector http = new HttpInspector($"http://{printerDevice.IpAddressResolved}/sws/app/information/counters/counters.json");
            resp = http.RequestHTML();
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web Report counters loader. Url: {http}");
        }
        catch
        {
            // The fallback keeps the base counters loaded above.
            return;
        }
        if (resp != null)
        {
            // A blank body also returns, and by this point the SNMP Reports counter has already
            // been removed.
            if (resp.Replace(" ", "").Length == 0)
            {
                return;
            }
        }

        Counter c_Report = new Counter(CounterType.Reports);
        // Missing keys count as 0. For example, 300 simplex and 40 duplex report pages give 340,
        // stored in both Total and Mono.
        c_Report.Total = GetValueFromJsonResponse("GXI_BILLING_SIMPLEX_BW_REPORT_CNT", resp) + GetValueFromJsonResponse("GXI_BILLING_DUPLEX_BW_REPORT_CNT", resp);
        c_Report.Mono = c_Report.Total;
        Statistic.AddCounter(printerDevice, c_Report);
    }
    /// <summary>
    /// Reads the number after the key's colon up to the next comma, a later space, or "}". Spaces
    /// are stripped from that text, and a missing key or non-numeric text returns 0.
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
