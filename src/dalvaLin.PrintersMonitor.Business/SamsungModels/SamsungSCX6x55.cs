/*
 * Collects page counters and supply data for one printer by scraping its billing-counters web
 * page, with SNMP supplying the overall total. LoadCountersList first probes for a JSON counters
 * endpoint and, if it answers, hands the whole job to the SamsungSCX483x loader. Otherwise it
 * downloads the HTML page, cuts out the section from "total impressions" to just past "platen",
 * and reads each counter from that slice at fixed text offsets. Each counter has its own try
 * block, so one value that fails to parse is skipped without stopping the rest. LoadSuppliesList
 * reuses the base supplies and relabels fuser entries.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;

public class SamsungSCX6x55 : SamsungStatistics
{
    /// <summary>
    /// Billing-counters page address, built from the resolved IP in the constructor and read only
    /// by the HTML path of LoadCountersList.
    /// </summary>
    private string _urlCounters;
    public SamsungSCX6x55(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        _urlCounters = $"http://{printerDevice.IpAddressResolved}/Information/billing_counters.htm";
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    /// <summary>
    /// Returns true only when a GET of the path on the printer completes. WebClient raises on
    /// connection errors and on non-success status codes, and every exception becomes false.
    /// </summary>
    bool TestLink(string linkPath)
    {
        using (var client = new WebClient())
        {
            try
            {
                client.DownloadData($"http://{printerDevice.IpAddressResolved}{linkPath}");
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
    public override void LoadCountersList()
    {
        string linkPath = "/sws/app/information/counters/counters.json";
        if (TestLink(linkPath))
        {
            // The delegate gets the same printerDevice, so its counters go to this device's list
            // and none of the HTML parsing below runs.
            new SamsungSCX483x(printerDevice).LoadCountersList();
            return;
        }

        string resp = "";
        int tagIndex = 0;
        int tagIndexTo = 0;
        string nameInHtml = "";
        try
        {
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");
            var inspector = new HttpInspector(_urlCounters);
            resp = inspector.RequestHTML();

            // Failures up to this point reach the caller. If "total impressions" is missing,
            // IndexOf yields -1 and the IndexOf call on the next line throws, so no counter is
            // added at all.
            tagIndex = resp.ToLower().IndexOf("total impressions");
            // The slice ends 150 characters after the first "platen" that follows the total
            // heading. This keeps the platen scan rows inside nameInHtml for GetInHtml.
            tagIndexTo = resp.ToLower().IndexOf("platen", tagIndex) + 150;
            nameInHtml = resp.Substring(tagIndex, tagIndexTo - tagIndex);
        }
        catch
        {
            throw;
        }
        Counter c = new Counter();



        c = new Counter(CounterType.Total);
        // The total comes from SNMP, not from the page. Mono gets the same value here, but the
        // loop at the end sets it to zero.
        c.Total = c.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, c);

        try
        {
            c = new Counter(CounterType.Copy);
            // The start index is the label position plus the length of the label's markup literal
            // plus 4, which should land on the first digit. The value runs to the next "</td>". If
            // the markup differs, Convert.ToInt32 fails and the empty catch drops only this
            // counter.
            tagIndex = nameInHtml.ToLower().IndexOf("black copied impressions") + @"Black Copied Impressions						&nbsp;:</td>						<td class=""valueFont"">".Length + 4;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            c.Total = c.Mono = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex));
            Statistic.AddCounter(printerDevice, c);
        }
        catch
        {
        }

        try
        {
            c = new Counter(CounterType.Print);
            tagIndex = nameInHtml.ToLower().IndexOf("black printed impressions") + @"Black Printed Impressions						&nbsp;:</td>						<td class=""valueFont"">".Length + 4;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            c.Total = c.Mono = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex));
            Statistic.AddCounter(printerDevice, c);
        }
        catch
        {
        }

        try
        {
            c = new Counter(CounterType.Received);
            // The fax counters use their own literals and offsets and set only Total, leaving Mono
            // untouched. Trim removes the padding around the number.
            tagIndex = nameInHtml.ToLower().IndexOf("fax images received") + @"&nbsp;: </td>"");			document.writeln( ""<td class=valueFont>".Length + 21;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            c.Total = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim());
            Statistic.AddCounter(printerDevice, c);
        }
        catch
        {
        }

        try
        {
            c = new Counter(CounterType.Fax);
            tagIndex = nameInHtml.ToLower().IndexOf("analog fax images sent") + @"Analog Fax Images Sent&nbsp;: </td>"");						  	document.writeln( ""<td class=valueFont> ".Length;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            c.Total = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim());
            Statistic.AddCounter(printerDevice, c);
        }
        catch
        {
        }

        try
        {
            c = new Counter(CounterType.ScanToNetwork);
            // GetInHtml returns 0 instead of throwing, so this counter is always added. For
            // example, 40 ADF pages and a missing platen row give 40.
            c.Total = GetInHtml(nameInHtml, "adf scan page count");
            c.Total += GetInHtml(nameInHtml, "platen scan page count");

            Statistic.AddCounter(printerDevice, c);
        }
        catch
        {
        }


        //Duplex
        try
        {
            c = new Counter(CounterType.DuplexImpressions);
            tagIndex = nameInHtml.ToLower().IndexOf("2 sided sheets") + @"2 sided sheets						&nbsp;:</td>						<td class=""valueFont"">".Length + 4;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);
            nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim();
            c.Total = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim());
            c.Mono = c.Total;
            Statistic.AddCounter(printerDevice, c);
        }
        catch
        {
        }


        //Clear 1bit counters
        foreach (var c_1bit in printerDevice.CountersList)
        {
            // Runs after every counter has been added. Each Total counter in the list keeps its
            // Total, but its Mono becomes 0.
            if (c_1bit.Type == CounterType.Total)
            {
                c_1bit.Mono = 0;
            }
        }
    }
    /// <summary>
    /// Normalizes both texts: lowercase, single quotes turned to double, and "&amp;nbsp;", tabs,
    /// line breaks and spaces removed. It then finds the name, skips past the next value-cell
    /// opening and cuts at "page". Example: "ADF Scan Page Count&amp;nbsp;: &lt;/td&gt; &lt;td
    /// class='valueFont'&gt;123 Pages" becomes
    /// "adfscanpagecount:&lt;/td&gt;&lt;tdclass="valuefont"&gt;123pages", which leaves "123". A
    /// missing name makes Substring throw, and that case or any unparsable text yields 0.
    /// </summary>
    private int GetInHtml(string html, string name)
    {
        string tagValue = @"<tdclass=""valuefont"">";

        try
        {
            html = html.ToLower().Replace(@"'", @"""").Replace(@"&nbsp;", string.Empty).Replace("\t", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace(" ", string.Empty);
            name = name.ToLower().Replace(@"'", @"""").Replace("\t", string.Empty).Replace(" ", string.Empty);

            html = html.Substring(html.IndexOf(name));

            int tagIndex = html.IndexOf(tagValue) + tagValue.Length;
            html = html.Substring(tagIndex);
            html = html.Remove(html.IndexOf("page"));

            if (int.TryParse(html, out int result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }
        catch
        {
            return 0;
        }
    }
    public override void LoadSuppliesList()
    {
        // After the base reading, each fuser entry is relabeled as a black toner cartridge.
        base.LoadSuppliesList();
        foreach (Monitor.Business.Supplies.Supply supply in printerDevice.SuppliesList)
        {
            if (supply.Type == Monitor.Business.Supplies.SupplyType.Fuser)
            {
                supply.ColorantValue = "Black";
                supply.Type = Monitor.Business.Supplies.SupplyType.TonerCartridge;
            }
        }
    }

}
