/*
 * Reads a mono Infotec printer by combining SNMP queries with scraping of its built-in web pages.
 * Capability flags are fixed: duplex is on, and copier, colour, scan and fax are off. Supplies
 * start from the base list and take the toner level from SNMP. Three maintenance parts are then
 * added, parsed from one downloaded status page. Counters start from the base list, gain a copy of
 * the print impressions as a device counter, and get a duplex count scraped from the counter page.
 * Each scraped part sits in its own try block, so one missing section never stops the others.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.Infotec;

public class InfotecSP3510DN : InfotecStatistics
{
    /// <summary>
    /// Address of the counter page, built once from the resolved IP in the constructor.
    /// </summary>
    private readonly string _urlCounters;

    /// <summary>
    /// Address of the status page that holds the fusing-unit and roller sections.
    /// </summary>
    private readonly string _urlSupplies;

    public InfotecSP3510DN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        _urlSupplies = "http://" + this.printerDevice.IpAddressResolved + "/main.asp?Lang=en-us";
        _urlCounters = "http://" + this.printerDevice.IpAddressResolved + "/counter.asp?Lang=en-us";
    }

    public override void GetIsCopier()
    {
        printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        printerDevice.IsColor = false;
    }

    public override void GetIsScan()
    {
        printerDevice.IsScan = false;
    }

    public override void GetIsFax()
    {
        printerDevice.IsFax = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // The part of the reply from the first 'v' (matched in lowercase) up to the first '/'
            // is taken as the version, e.g. "Printer V1.02/x" gives start 8 and end 13, so the
            // result is "V1.02".
            var v = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printerDevice).ToString();
            var start = v.ToLower().IndexOf("v");
            var end = v.IndexOf("/");
            // With no '/' or with the '/' before the 'v', the length is negative and Substring
            // throws; the catch then returns an empty string.
            return v.Substring(start, end - start).Trim();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public override string GetSerialNumber()
    {
        try
        {
            // Any exception from the query or the conversion gives an empty serial number instead
            // of failing the whole read.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.1.4.0", printerDevice).ToString().Trim();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The base list must be loaded first, because the loop below only updates toner entries
        // that already exist in it.
        base.LoadSuppliesList();
        bool connected;
        foreach (var item in printerDevice.SuppliesList.Where(w => w.Type == SupplyType.TonerCartridge))
        {
            // Only the first toner cartridge gets the SNMP value, written to both Level and
            // StatusRemain; if the list has none, nothing is set.
            item.Level = item.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);
            break;
        }

        var urlWeb = new HtmlHelper();
        FensaTra.SDK.Setup.AgentSDK.Log
            .Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");
        try
        {
            // The exception is rethrown unchanged, so a download error leaves the method and skips
            // the three parsed parts; the toner level set above stays.
            connected = urlWeb.Download(_urlSupplies);
        }
        catch (Exception)
        {
            throw;
        }

        // When the page can't be fetched, the method ends here, and the list keeps only the base
        // supplies and the SNMP toner level.
        if (!connected)
            return;

        // The full page is kept in pageContent because each part below cuts content and overwrites
        // urlWeb.Content; later parts restart from this copy.
        var pageContent = urlWeb.Content;
        var content = pageContent;
        try
        {
            // Positions are found in a lowercased copy but applied to the original text; both have
            // the same length, so the offsets match.
            var start = content.ToLower().IndexOf("fusing");
            var end = content.ToLower().IndexOf("paper tray");
            // Narrows the text to the part between "fusing" and "paper tray"; if either is missing
            // or out of order, Substring throws and the whole fusing part is skipped by the empty
            // catch.
            content = content.Substring(start, end - start);

            start = content.ToLower().IndexOf("fusing");
            end = content.ToLower().IndexOf("transfer");
            // Within that part, the fusing-unit section runs up to "transfer", so text about the
            // roller that follows is excluded.
            var contentTemp = content.Substring(start, end - start);

            var newSupply = new Supply(SupplyType.FuserCleaningPad);
            newSupply.MaxCapacity = -2;
            newSupply.Description = "Fusing Unit";
            newSupply.ColorantValue = "NoApply";

            // A "replace" note on the page is taken as an empty part, so Level and StatusRemain
            // are set to 0 without reading the width.
            if (contentTemp.ToLower().Contains("replace"))
            {
                newSupply.Level = newSupply.StatusRemain = 0;
            }
            else
            {
                // Otherwise the value follows the last "width" between "others" and "cellspacing";
                // these two searches are case-sensitive, unlike the ones above.
                contentTemp = contentTemp.Substring(contentTemp.IndexOf("others"));
                contentTemp = contentTemp.Substring(0, contentTemp.IndexOf("cellspacing"));
                urlWeb.Content = contentTemp;
                // If no "width" value is found, the supply is still added, but without a level.
                if (urlWeb.GetValueAtRigthOfLastIndex("width"))
                    newSupply.Level = newSupply.StatusRemain = urlWeb.ValueBuffer;
            }

            // Reached only when every cut above succeeded; any exception before this line means
            // the fusing unit is never added.
            Statistic.AddSupply(printerDevice, newSupply);
        }
        catch
        {
        }

        try
        {
            content = pageContent;
            // The transfer-roller section runs from the first to the last "roller" on the full
            // page; with only one occurrence, the length is 0 and the searches below throw, so the
            // part is skipped.
            var start = content.ToLower().IndexOf("roller");
            var end = content.ToLower().LastIndexOf("roller");
            var contentTemp = content.Substring(start, end - start);

            // The supply is typed ImageUnit and labelled "Transfer Roller"; the type and
            // description are set separately and do not match by name.
            var newSupply = new Supply(SupplyType.ImageUnit);
            newSupply.MaxCapacity = -2;
            newSupply.Description = "Transfer Roller";
            newSupply.ColorantValue = "NoApply";
            if (contentTemp.ToLower().Contains("replace"))
            {
                newSupply.Level = newSupply.StatusRemain = 0;
            }
            else
            {
                contentTemp = contentTemp.Substring(contentTemp.IndexOf("others"));
                contentTemp = contentTemp.Substring(0, contentTemp.IndexOf("cellspacing"));
                urlWeb.Content = contentTemp;
                if (urlWeb.GetValueAtRigthOfLastIndex("width"))
                    newSupply.Level = newSupply.StatusRemain = urlWeb.ValueBuffer;
            }

            Statistic.AddSupply(printerDevice, newSupply);
        }
        catch
        {
        }

        try
        {
            content = pageContent;
            // The paper-feed section starts at the last "roller" and ends at the first "tray"; if
            // "tray" appears earlier on the page, the length is negative and this part is skipped.
            var start = content.ToLower().LastIndexOf("roller");
            var end = content.ToLower().IndexOf("tray");
            var contentTemp = content.Substring(start, end - start);

            // Typed TransferUnit but labelled "Paper Feed Roller", in the same way as the part
            // above.
            var newSupply = new Supply(SupplyType.TransferUnit);
            newSupply.MaxCapacity = -2;
            newSupply.Description = "Paper Feed Roller";
            newSupply.ColorantValue = "NoApply";
            if (contentTemp.ToLower().Contains("replace"))
            {
                newSupply.Level = newSupply.StatusRemain = 0;
            }
            else
            {
                contentTemp = contentTemp.Substring(contentTemp.IndexOf("others"));
                contentTemp = contentTemp.Substring(0, contentTemp.IndexOf("cellspacing"));
                urlWeb.Content = contentTemp;
                if (urlWeb.GetValueAtRigthOfLastIndex("width"))
                    newSupply.Level = newSupply.StatusRemain = urlWeb.ValueBuffer;
            }

            Statistic.AddSupply(printerDevice, newSupply);
        }
        catch
        {
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();
        // Copies only the first print-impression counter from the base list into a
        // BlackWhiteAtDevice counter, with Total equal to Mono; nothing is added if there is none.
        foreach (var item in printerDevice.CountersList.Where(w => w.Type == CounterType.BlackWhitePrintImpression))
        {
            var punchcounter = new Counter(CounterType.BlackWhiteAtDevice);
            punchcounter.Total = punchcounter.Mono = item.Total;
            Statistic.AddCounter(printerDevice, punchcounter);
            break;
        }

        var urlWeb = new HtmlHelper();
        var duplexcounter = new Counter(CounterType.Duplexer);
        try
        {
            // The counter page is downloaded with the extra true argument; on success the duplex
            // total is the value found after the last "duplex" on the page.
            if (urlWeb.Download(_urlCounters, true))
            {
                if (urlWeb.GetValueAtRigthOfLastIndex("duplex"))
                    duplexcounter.Total = urlWeb.ValueBuffer;
            }
            else
            {
                // A failed download records a duplex total of 0. A page without "duplex" leaves
                // the total at the counter's default.
                duplexcounter.Total = 0;
            }
        }
        catch
        {
        }

        // Added in every case, even after a swallowed exception, so the device always carries a
        // duplex counter.
        Statistic.AddCounter(printerDevice, duplexcounter);
    }
}
