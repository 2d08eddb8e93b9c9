/*
 * Reads page counters for one printer, trying a JSON counters endpoint first and otherwise
 * scraping an HTML billing page. When the JSON path answers, the SamsungSCX483x loader does all
 * the work. On the HTML path the counter list is replaced with a fresh one and the total comes
 * from SNMP. The other counters are cut out of a slice of the page at fixed offsets after their
 * labels, each inside its own try block. Supplies come from the base class, with fuser entries
 * recast as black toner cartridges.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;

public class SamsungSCX6x55X : SamsungStatistics
{
    public SamsungSCX6x55X(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        // Used only on the HTML path of LoadCountersList; the JSON probe builds its own address in
        // TestLink.
        _urlCounters = $"http://{printerDevice.IpAddressResolved}/Information/billing_counters.htm";
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    string _urlCounters;
        
    /// <summary>
    /// A completed download means true. Any exception, whether a failed connection or an error
    /// status raised by WebClient, means false.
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
            AgentSDK.Log.Debug($"{printerDevice.Model} using SCX483x's counters loader");
            // The delegate writes into the same printerDevice, and the method returns before the
            // list reset below. On this path the existing list is left as it is.
            new SamsungSCX483x(printerDevice).LoadCountersList();
            return;
        }

        string resp = "";
        // Dropping earlier entries here means a repeated load does not stack on top of previous
        // counters. The list is replaced even if the page request below then throws.
        printerDevice.CountersList = new List<Counter>();
        int tagIndex = 0;
        int tagIndexTo = 0;
        string nameInHtml = "";
        try
        {
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");
            var inspector = new HttpInspector(_urlCounters);
            resp = inspector.RequestHTML();

            // A missing "total impressions" gives -1, which makes the next IndexOf throw. That
            // exception, like a failed request, leaves the method before any counter is added.
            tagIndex = resp.ToLower().IndexOf("total impressions");
            // Stretching 150 characters past the first "platen" keeps the platen scan rows in the
            // slice that GetInHtml searches.
            tagIndexTo = resp.ToLower().IndexOf("platen", tagIndex) + 150;
            nameInHtml = resp.Substring(tagIndex, tagIndexTo - tagIndex);
        }
        catch
        {
            throw;
        }


        //Total
        Counter c = new Counter();
        c = new Counter(CounterType.Total);
        // The SNMP total is stored in both fields, and the loop at the end sets its Mono to 0.
        c.Total = c.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, c);

        try
        {
            var copy = new Counter(CounterType.Copy);
            // The label position plus the literal markup length plus 4 points at the number. The
            // value ends at the next "</td>". Any mismatch makes Convert.ToInt32 throw, and only
            // this counter is skipped.
            tagIndex = nameInHtml.ToLower().IndexOf("black copied impressions") + @"Black Copied Impressions						&nbsp;:</td>						<td class=""valueFont"">".Length + 4;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            copy.Total = copy.Mono = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex));
            Statistic.AddCounter(printerDevice, copy);
        }
        catch
        {
        }

        try
        {
            var print = new Counter(CounterType.Print);
            tagIndex = nameInHtml.ToLower().IndexOf("black printed impressions") + @"Black Printed Impressions						&nbsp;:</td>						<td class=""valueFont"">".Length + 4;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            print.Total = print.Mono = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex));
            Statistic.AddCounter(printerDevice, print);
        }
        catch
        {
        }

        try
        {
            var fax = new Counter(CounterType.Received);
            // The received and sent fax counters fill only Total. They skip differently built
            // markup by their own literal lengths, and the +21 here is part of that offset.
            tagIndex = nameInHtml.ToLower().IndexOf("fax images received") + @"&nbsp;: </td>"");			document.writeln( ""<td class=valueFont>".Length + 21;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            fax.Total = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim());
            Statistic.AddCounter(printerDevice, fax);
        }
        catch
        {
        }

        try
        {
            var fax = new Counter(CounterType.Fax);
            tagIndex = nameInHtml.ToLower().IndexOf("analog fax images sent") + @"Analog Fax Images Sent&nbsp;: </td>"");						  	document.writeln( ""<td class=valueFont> ".Length;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);

            fax.Total = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim());
            Statistic.AddCounter(printerDevice, fax);
        }
        catch
        {
        }

        try
        {
            var c_ScanToNetwork = new Counter(CounterType.ScanToNetwork);
            // GetInHtml yields 0 on any failure, so the scan counter is always added, as the sum
            // of the ADF and platen counts.
            c_ScanToNetwork.Total = GetInHtml(nameInHtml, "adf scan page count");
            c_ScanToNetwork.Total += GetInHtml(nameInHtml, "platen scan page count");

            Statistic.AddCounter(printerDevice, c_ScanToNetwork);
        }
        catch
        {
        }


        //Duplex
        try
        {
            var duplex = new Counter(CounterType.DuplexImpressions);
            // Same offset scheme as the copy and print counters. The parsed total is copied into
            // Mono.
            tagIndex = nameInHtml.ToLower().IndexOf("2 sided sheets") + @"2 sided sheets						&nbsp;:</td>						<td class=""valueFont"">".Length + 4;
            tagIndexTo = nameInHtml.ToLower().IndexOf("</td>", tagIndex);
            nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim();
            duplex.Total = Convert.ToInt32(nameInHtml.Substring(tagIndex, tagIndexTo - tagIndex).Trim());
            duplex.Mono = duplex.Total;
            Statistic.AddCounter(printerDevice, duplex);
        }
        catch
        {
        }

        //Clear 1bit counters
        foreach (var c_1bit in printerDevice.CountersList)
        {
            // Applies to every Total counter in the list, including one set earlier in this run.
            if (c_1bit.Type == CounterType.Total)
            {
                c_1bit.Mono = 0;
            }
        }
    }
    /// <summary>
    /// Flattens the HTML and the name to lowercase without spaces, tabs, line breaks or
    /// "&amp;nbsp;", and with double quotes. It then takes the text between the first value-cell
    /// opening after the name and the next "page". Example: "Platen Scan Page Count :
    /// &lt;/td&gt;&lt;td class=valueFont&gt;7 pages" flattens to
    /// "...&lt;tdclass=valuefont&gt;7pages", but the tag it searches for has quotes, so a search
    /// that misses falls through to the try and can yield 0. A missing name or unparsable text
    /// returns 0.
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
        // Fuser supplies reported by the base loader are turned into black toner cartridges. All
        // other supplies are left as they are.
        base.LoadSuppliesList();
        foreach (Supply supply in printerDevice.SuppliesList)
        {
            if (supply.Type == SupplyType.Fuser)
            {
                supply.ColorantValue = "Black";
                supply.Type = SupplyType.TonerCartridge;
            }
        }
    }
}
