/*
 * Gathers status for one Ricoh colour duplex printer by combining Printer MIB SNMP reads with
 * scraping of the device's web supply page. The constructor stores the device and builds the
 * supply page URL. The capability getters write fixed flags, and the firmware value joins a Ricoh
 * OID reading with the inherited version. Supply loading first refreshes the descriptions and
 * levels of inherited entries by colorant. It then downloads the page once and cuts out four
 * sections: the black photoconductor, the colour photoconductor, the intermediate transfer unit
 * and the fuser. Each section reads an image bar width with GetValueAtRigthOf, scales it with
 * GetStatusPercent, and runs in its own try.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

public class RicohLanierSPC440DN : RicohStatistics
{
    private readonly string _urlSupplies;

    public RicohLanierSPC440DN(PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        // This supply page is the only web source used. The parsing below accepts either English
        // or Portuguese labels from it.
        _urlSupplies = $"http://{_printerDevice.IpAddressResolved}/web/guest/en/webprinter/supply.cgi";

        AgentSDK.Log.Debug($@"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            // Joins the Ricoh OID value and the inherited version with a ¬ separator, so A and B
            // give A¬B. A null SNMP result becomes an empty first part through the
            // null-conditional, and any exception returns an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", _printerDevice)?.ToString() +
                   @"¬" +
                   base.GetFirmwareVersion();
        }
        catch
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        // The inherited loader builds SuppliesList. Entries are then matched by exact,
        // case-sensitive ColorantValue and refreshed from the Printer MIB supplies table.
        // Description and level are read at the same index for each colour: black 1, other 2, cyan
        // 3, magenta 4, yellow 5.
        base.LoadSuppliesList();

        foreach (var supply in _printerDevice.SuppliesList)
        {
            if (supply.ColorantValue == "black")
            {
                supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice)
                    .ToString();
                supply.Level = supply.StatusRemain =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", _printerDevice);
            }
            else if (supply.ColorantValue == "other")
            {
                supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice)
                    .ToString();
                supply.Level = supply.StatusRemain =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", _printerDevice);
                // After its values are read, the other entry is relabelled NoApply.
                supply.ColorantValue = "NoApply";
            }
            else if (supply.ColorantValue == "cyan")
            {
                supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice)
                    .ToString();
                supply.Level = supply.StatusRemain =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", _printerDevice);
            }
            else if (supply.ColorantValue == "magenta")
            {
                supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice)
                    .ToString();
                supply.Level = supply.StatusRemain =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", _printerDevice);
            }
            else if (supply.ColorantValue == "yellow")
            {
                supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", _printerDevice)
                    .ToString();
                supply.Level = supply.StatusRemain =
                    SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", _printerDevice);
            }
        }

        var httpInspectorSupplies = new HttpInspector(_urlSupplies);
        var html = string.Empty;

        var startIndex = 0;
        var endIndex = 0;

        var colorBlack = string.Empty;
        var colorColor = string.Empty;

        AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {_urlSupplies}");

        try
        {
            // The page is fetched after the SNMP pass. A request failure is rethrown, so none of
            // the scraped supplies are added.
            html = httpInspectorSupplies.RequestHTML();
        }
        catch
        {
            throw;
        }

        // BLACK PC
        try
        {
            // If the word supplies appears, the English labels are used; otherwise every section
            // searches for the Portuguese labels.
            if (html.ToLower().IndexOf("supplies") > -1)
            {
                startIndex = html.ToLower().IndexOf("photoconductor unit");
                endIndex = html.ToLower().IndexOf("others");
                colorBlack = "black";
                colorColor = "Color";
            }
            else
            {
                startIndex = html.ToLower().IndexOf("unidade fotocondutora");
                endIndex = html.ToLower().IndexOf("outros");
                colorBlack = "preto";
                colorColor = "Cor";
            }

            // The photoconductor block runs from its heading to others. The black status is the
            // part between the black label, found in lower case, and the Color label, which is
            // matched case-sensitively.
            var htmlPhotoconductorPC = html.Substring(startIndex, endIndex - startIndex);
            var indexBlack = htmlPhotoconductorPC.ToLower().IndexOf(colorBlack);
            var indexColor = htmlPhotoconductorPC.IndexOf(colorColor);

            var htmlPhotoconductorPCStatus = htmlPhotoconductorPC.Substring(indexBlack, indexColor - indexBlack);
            // Inside the status text, the bar table lies between cellpadding and /table, and the
            // width is read from the first img onward. Any missing marker gives -1 and a Substring
            // exception, and the empty catch then adds no supply.
            var pFrom = htmlPhotoconductorPCStatus.ToLower().IndexOf("cellpadding");
            var pTo = htmlPhotoconductorPCStatus.ToLower().IndexOf("/table");

            var bufferHtmlStatus = htmlPhotoconductorPCStatus.Substring(pFrom, pTo - pFrom);
            bufferHtmlStatus = bufferHtmlStatus.Substring(bufferHtmlStatus.ToLower().IndexOf("img"));

            var value = 0;

            // The bar width is stored as a percentage, so a width of 81 becomes 50 for both Level
            // and StatusRemain.
            if (GetValueAtRigthOf(bufferHtmlStatus, "width", ref value))
            {
                var supplyPhotoUnitPcBlack = new Supply(SupplyType.PhotoConductor)
                {
                    Description = "Photoconductor Unit Black",
                    MaxCapacity = -2,
                    ColorantValue = "Black",
                    Level = GetStatusPercent(value),
                    StatusRemain = GetStatusPercent(value)
                };

                Statistic.AddSupply(_printerDevice, supplyPhotoUnitPcBlack);
            }
        }
        catch
        {
        }

        // COLOR PC
        try
        {
            if (html.ToLower().IndexOf("supplies") > -1)
            {
                startIndex = html.ToLower().IndexOf("photoconductor unit");
                endIndex = html.ToLower().IndexOf("others");
                colorColor = "Color";
            }
            else
            {
                startIndex = html.ToLower().IndexOf("unidade fotocondutora");
                endIndex = html.ToLower().IndexOf("outros");
                colorColor = "Cor";
            }

            var htmlPhotoconductorPC = html.Substring(startIndex, endIndex - startIndex);
            var indexColor = htmlPhotoconductorPC.IndexOf(colorColor);

            // The colour status runs from the first Color label to the end of the photoconductor
            // block. It is then narrowed with the same table markers as the black part.
            var htmlPhotoconductorPCStatus = htmlPhotoconductorPC.Substring(indexColor);
            var pFrom = htmlPhotoconductorPCStatus.ToLower().IndexOf("cellpadding");
            var pTo = htmlPhotoconductorPCStatus.ToLower().IndexOf("/table");

            var bufferHtmlStatus = htmlPhotoconductorPCStatus.Substring(pFrom, pTo - pFrom);
            bufferHtmlStatus = bufferHtmlStatus.Substring(bufferHtmlStatus.ToLower().IndexOf("img"));

            var value = 0;

            if (GetValueAtRigthOf(bufferHtmlStatus, "width", ref value))
            {
                var supplyPhotoUnitPcColor = new Supply(SupplyType.PhotoConductor)
                {
                    Description = "Photoconductor Unit Color",
                    MaxCapacity = -2,
                    ColorantValue = "NoApply",
                    Level = GetStatusPercent(value),
                    StatusRemain = GetStatusPercent(value)
                };
                Statistic.AddSupply(_printerDevice, supplyPhotoUnitPcColor);
            }
        }
        catch
        {
        }

        // Intermediate Transfer Unit
        try
        {
            var unitLabel = string.Empty;

            if (html.ToLower().IndexOf("supplies") > -1)
            {
                startIndex = html.ToLower().IndexOf("others");
                endIndex = html.ToLower().IndexOf("waste");
                unitLabel = "unit";
            }
            else
            {
                startIndex = html.ToLower().IndexOf("outros");
                endIndex = html.ToLower().IndexOf("frasco");
                unitLabel = "unidade";
            }

            // The transfer unit block lies between others and waste, or frasco in Portuguese. Its
            // status is the text between the first and last occurrence of the unit label. If the
            // label appears only once, that slice is empty, the cellpadding search gives -1, and
            // the entry is skipped.
            var htmlIntermediateTransferUnit = html.Substring(startIndex, endIndex - startIndex);
            var indexUnit = htmlIntermediateTransferUnit.ToLower().IndexOf(unitLabel);

            var lastIndexUnit = htmlIntermediateTransferUnit.ToLower().LastIndexOf(unitLabel);
            var htmlIntermediateTransferUnitStatus = htmlIntermediateTransferUnit.Substring(indexUnit, lastIndexUnit - indexUnit);

            var pFrom = htmlIntermediateTransferUnitStatus.ToLower().IndexOf("cellpadding");
            var pTo = htmlIntermediateTransferUnitStatus.ToLower().IndexOf("/table");

            var bufferHtmlStatus = htmlIntermediateTransferUnitStatus.Substring(pFrom, pTo - pFrom);
            bufferHtmlStatus = bufferHtmlStatus.Substring(bufferHtmlStatus.ToLower().IndexOf("img"));

            var value = 0;

            if (GetValueAtRigthOf(bufferHtmlStatus, "width", ref value))
            {
                var supplyIntermediateTransferUnit = new Supply(SupplyType.TransferUnit)
                {
                    Description = "Intermediate Transfer Unit",
                    MaxCapacity = -2,
                    ColorantValue = "NoApply",
                    Level = GetStatusPercent(value),
                    StatusRemain = GetStatusPercent(value)
                };
                Statistic.AddSupply(_printerDevice, supplyIntermediateTransferUnit);
            }
        }
        catch
        {
        }

        // Fuser Unit
        try
        {
            if (html.ToLower().IndexOf("supplies") > -1)
            {
                startIndex = html.ToLower().IndexOf("others");
                endIndex = html.ToLower().IndexOf("waste");
                // colorColor is reused here to hold the unit label, not a colour.
                colorColor = "unit";
            }
            else
            {
                startIndex = html.ToLower().IndexOf("outros");
                endIndex = html.ToLower().IndexOf("frasco");
                colorColor = "unidade";
            }

            var htmlFuserUnit = html.Substring(startIndex, endIndex - startIndex);

            // The fuser status starts at the last unit label in the block, which is exactly where
            // the transfer unit slice above stops.
            var lastIndexColor = htmlFuserUnit.ToLower().LastIndexOf(colorColor);
            var htmlFuserUnitStatus = htmlFuserUnit.Substring(lastIndexColor);

            var pFrom = htmlFuserUnitStatus.ToLower().IndexOf("cellpadding");
            var pTo = htmlFuserUnitStatus.ToLower().IndexOf("/table");

            var bufferHtmlStatus = htmlFuserUnitStatus.Substring(pFrom, pTo - pFrom);
            bufferHtmlStatus = bufferHtmlStatus.Substring(bufferHtmlStatus.ToLower().IndexOf("img"));

            var value = 0;

            if (GetValueAtRigthOf(bufferHtmlStatus, "width", ref value))
            {
                var supplyFuserUnit = new Supply(SupplyType.Fuser)
                {
                    Description = "Fusing Unit",
                    MaxCapacity = -2,
                    ColorantValue = "NoApply",
                    Level = GetStatusPercent(value),
                    StatusRemain = GetStatusPercent(value)
                };

                Statistic.AddSupply(_printerDevice, supplyFuserUnit);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Scales a bar width against 162 with integer arithmetic. A width of 162 gives 100, 81 gives
    /// 50, and 100 gives 61 because the fraction is truncated. Widths above 162 give results above
    /// 100.
    /// </summary>
    private int GetStatusPercent(int statusWidth)
    {
        try
        {
            return statusWidth * 100 / 162;
        }
        catch
        {
            return -2;
        }
    }

    /// <summary>
    /// Parses the first run of digits after the first occurrence of point. The point is lower-cased
    /// and stripped of spaces, but content is searched case-sensitively. For example, content img
    /// width="81" with point width leaves ="81"; the first digit is at index 2 and the run is two
    /// digits long, so value becomes 81 and true is returned.
    /// </summary>
    private bool GetValueAtRigthOf(string content, string point, ref int value)
    {
        point = point.ToLower().Replace(" ", string.Empty);

        if (string.IsNullOrEmpty(content))
        {
            // Null or empty content throws an exception instead of returning false.
            throw new NullReferenceException("Content is not set");
        }

        if (content.Contains(point))
        {
            content = content.Substring(content.IndexOf(point) + point.Length);
            var idFrom = -1;

            for (var i = 0; i < content.Length; i++)
            {
                if (char.IsDigit(content[i]))
                {
                    idFrom = i;
                    break;
                }
            }

            if (idFrom >= 0)
            {
                var idTo = 0;

                // The run stops at the first non-digit or at the end of the string.
                while ((idTo + idFrom < content.Length) && char.IsDigit(content[idTo + idFrom]))
                    idTo++;

                content = content.Substring(idFrom, idTo);

                // A digit run too long for int fails TryParse and returns false. value is left
                // unchanged whenever false is returned, including when point or any digit is
                // missing.
                if (int.TryParse(content, out idFrom))
                {
                    value = idFrom;

                    return true;
                }
            }
        }

        return false;
    }
}
