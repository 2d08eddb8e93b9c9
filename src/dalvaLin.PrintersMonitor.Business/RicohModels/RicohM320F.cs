/*
 * Collects statistics for one monochrome model. Capability flags are fixed constants, and firmware
 * and the printed total come from SNMP. Duplex and scan counters are scraped from the device's
 * HTTPS counter page. LoadCountersList lets the base class build the counter list first, then
 * overwrites the printed total and appends the scraped counters through Statistic.AddCounter. Each
 * scraped value is a slice of lowercased HTML cut between text markers and passed to
 * FormatParserCounter; a missing marker makes Substring throw, and an empty catch drops only that
 * counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Net;
using System.Net.Security;

using ServicePointManager = System.Net.ServicePointManager;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohM320F : RicohStatistics
{
    /// <summary>
    /// Set once in the constructor; Lang=en requests the page in English, which matches the English
    /// markers the scraper searches for.
    /// </summary>
    private string _urlCounters;

    public RicohM320F(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        _urlCounters = $"https://{_printerDevice.IpAddressResolved}/counter.asp?Lang=en";

        AgentSDK.Log.Debug($@"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    /// <summary>
    /// These getters set fixed values for this model instead of querying the device; IsColor being
    /// false is why the printed total is also stored as Mono.
    /// </summary>
    public override void GetIsColor()
    {
        _printerDevice.IsColor = false;
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }

    /// <summary>
    /// The SNMP response is returned through ToString with no further parsing.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", _printerDevice).ToString();
    }

    public override void LoadCountersList()
    {
        // Must run first: the loop below only updates a PrintedTotal counter the base list already
        // holds, so if there is none, nothing is set from SNMP.
        base.LoadCountersList();

        // Iterates a ToList snapshot and breaks at the first PrintedTotal, so at most one counter
        // is overwritten.
        foreach (var printedTotalInstance in _printerDevice.CountersList.ToList())
        {
            if (printedTotalInstance.Type == CounterType.PrintedTotal)
            {
                printedTotalInstance.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.2.0", _printerDevice);
                printedTotalInstance.Mono = printedTotalInstance.Total;
                break;
            }
        }

        var html = string.Empty;

        var httpInspector = new HttpInspector(_urlCounters);

        AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web counters loader. Url: {_urlCounters}");

        try
        {
            // HttpInspector accepts the printer's certificate on its own request, so the
            // process-wide ServicePointManager callback is left untouched.
            html = httpInspector.RequestHTML();

            // DUPLEX
            try
            {
                // The duplex section runs from the first "duplex" to the first "divisionarea",
                // then is narrowed from "nowrap" to the last "colspan". If a marker is absent or
                // out of order, the negative length throws and no duplex counter is added.
                var duplexStart = html.ToLower().IndexOf("duplex");
                var duplexEnd = html.ToLower().IndexOf("divisionarea");
                var htmlDuplex = html.ToLower().Substring(duplexStart, duplexEnd - duplexStart);

                duplexStart = htmlDuplex.ToLower().IndexOf("nowrap");
                duplexEnd = htmlDuplex.ToLower().LastIndexOf("colspan");
                htmlDuplex = htmlDuplex.ToLower().Substring(duplexStart, duplexEnd - duplexStart);

                if (htmlDuplex.ToLower().IndexOf("width") > -1)
                {
                    // Starting at "%" skips the digits of the width attribute, so only the cell
                    // value up to the last closing tag reaches the parser.
                    duplexStart = htmlDuplex.ToLower().IndexOf("%");
                    duplexEnd = htmlDuplex.ToLower().LastIndexOf("</");
                    var duplexBuffer = htmlDuplex.Substring(duplexStart, duplexEnd - duplexStart);

                    var duplexTotal = FormatParserCounter(duplexBuffer);

                    var counterDuplex = new Counter(CounterType.PrintedDuplex)
                    {
                        Total = duplexTotal
                    };

                    Statistic.AddCounter(_printerDevice, counterDuplex);
                }
            }
            catch
            {
            }


            // SCAN
            try
            {
                // The scan section lies between "scanner" and "copier" and is narrowed from
                // "width" to the last "</tr"; a counter is added only when a "right" cell exists.
                var scanStart = html.ToLower().IndexOf("scanner");
                var scanEnd = html.ToLower().IndexOf("copier");
                var htmlScan = html.ToLower().Substring(scanStart, scanEnd - scanStart);

                scanStart = htmlScan.ToLower().IndexOf("width");
                scanEnd = htmlScan.ToLower().LastIndexOf("</tr");
                htmlScan = htmlScan.ToLower().Substring(scanStart, scanEnd - scanStart);

                var counterScan = new Counter(CounterType.Scan);

                if (htmlScan.ToLower().IndexOf("right") > -1)
                {
                    // Total, mono and color each parse in their own try, so a failed field stays
                    // unset while the others are still recorded.
                    try
                    {
                        // Total is read from the first "right" cell and mono from the last one.
                        scanStart = htmlScan.ToLower().IndexOf("right");
                        scanEnd = htmlScan.ToLower().IndexOf("<");
                        var tdTotal = htmlScan.Substring(scanStart, scanEnd - scanStart);
                        var total = FormatParserCounter(tdTotal);
                        counterScan.Total = total;
                    }
                    catch
                    {
                    }

                    try
                    {
                        scanStart = htmlScan.ToLower().LastIndexOf("right");
                        scanEnd = htmlScan.ToLower().LastIndexOf("<");
                        var tdBlack = htmlScan.Substring(scanStart, scanEnd - scanStart);
                        var black = FormatParserCounter(tdBlack);
                        counterScan.Mono = black;
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Color cuts from the first "</td" to the last "width" to drop the first
                        // cell, then reads that slice's "right" cell; htmlScan is reassigned here,
                        // so this step must stay last.
                        scanStart = htmlScan.ToLower().IndexOf("</td");
                        scanEnd = htmlScan.ToLower().LastIndexOf("width");
                        htmlScan = htmlScan.Substring(scanStart, scanEnd - scanStart);

                        scanStart = htmlScan.ToLower().IndexOf("right");
                        scanEnd = htmlScan.ToLower().LastIndexOf("<");
                        var color = htmlScan.Substring(scanStart, scanEnd - scanStart);
                        var colorCounter = FormatParserCounter(color);
                        counterScan.Color = colorCounter;
                    }
                    catch
                    {
                    }

                    Statistic.AddCounter(_printerDevice, counterScan);
                }
            }
            catch
            {
            }

        }
        catch
        {
        }
    }

    /// <summary>
    /// Remove font tag and letters
    /// </summary>
    /// <param name="resultHtmlCounter"></param>
    public int FormatParserCounter(string resultHtmlCounter)
    {
        // Keeps only digits and commas, and the invariant culture reads commas as thousands
        // separators, e.g. "%'>1,234</" gives "1,234" and then 1234. An empty result throws
        // FormatException, which the try blocks in LoadCountersList catch.
        var stringBuilder = new StringBuilder();
        var stringHtmlCounter = resultHtmlCounter;
        for (var i = 0; i < stringHtmlCounter.Length; i++)
        {
            var letra = stringHtmlCounter[i];
            if (char.IsDigit(letra) || letra.Equals(','))
            {
                stringBuilder.Append(letra);
            }
        }

        return (int)Convert.ToDouble(stringBuilder.ToString(), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Accepts a server certificate only when no SSL policy errors are reported.
    /// </summary>
    private bool OnValidationCallback(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
    {
        return errors == System.Net.Security.SslPolicyErrors.None;
    }
}
