/*
 * Treats the iPF605 as a colour printer with no copier, fax, duplex or scan. Serial number and
 * firmware are each read from one SNMP OID and become an empty string on any exception. Supplies
 * come from the base loader and are then mapped to colorants by exact lower-cased description.
 * Counters come from the base loader plus a Total parsed from the device's web page, fetched with
 * HtmlHelper from the URL built in the constructor.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels;

public class CanoniPF605 : CanonStatistics
{
    /// <summary>
    /// This URL is built once in the constructor from IpAddressResolved, so a later change to the
    /// device's address is not reflected here.
    /// </summary>
    private string _urlDeviceStatistics;

    public CanoniPF605(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        _urlDeviceStatistics = "http://" + _printerDevice.IpAddressResolved + "/pages/_equpadm.htm";
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = false;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = false;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = false;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = false;
    }

    public override string GetSerialNumber()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", _printerDevice).ToString();
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }

    public override string GetFirmwareVersion()
    {
        try
        {
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.3.1.1.1.5.1", _printerDevice).ToString();
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        int storageIndex = 1;
        foreach (var supply in _printerDevice.SuppliesList)
        {
            // MaxCapacity -2 is set on every supply before any description is matched, so it
            // applies whether or not the entry is recognised.
            supply.MaxCapacity = -2;

            // These matches are exact on the lower-cased description, so "CyanInkCartridge"
            // matches but "Cyan Ink Cartridge" does not, and unmatched entries keep the type the
            // base gave them.
            if (supply.Description.ToLower().Equals("cyaninkcartridge"))
            {
                supply.ColorantValue = "Cyan";
                supply.Type = SupplyType.Ink;
            }
            
            if (supply.Description.ToLower().Equals("magentainkcartridge"))
            {
                supply.ColorantValue = "Magenta";
                supply.Type = SupplyType.Ink;
            }
            
            if (supply.Description.ToLower().Equals("yellowinkcartridge"))
            {
                supply.ColorantValue = "Yellow";
                supply.Type = SupplyType.Ink;
            }
            
            if (supply.Description.ToLower().Equals("mattblackinkcartridge"))
            {
                supply.ColorantValue = "MatteBlack";
                supply.Type = SupplyType.Ink;
                // storageIndex++ is a post-increment, so the first matte black entry is tagged
                // [K1] and the second [K2].
                supply.Description = supply.Description + " [K" + storageIndex++ + "]";
            }
            
            if (supply.Description.ToLower().Equals("blackinkcartridge"))
            {
                supply.ColorantValue = "Black";
                supply.Type = SupplyType.Ink;
            }
            
            // This check uses Contains instead of Equals and runs last, so any description
            // containing "waste" becomes a WasteTank with colorant NoApply.
            if (supply.Description.ToLower().Contains("waste"))
            {
                supply.ColorantValue = "NoApply";
                supply.Type = SupplyType.WasteTank;
            }
        }
    }

    public override void LoadCountersList()
    {
        // The base counters are loaded first, and the web-derived counter is added on top of them.
        base.LoadCountersList();
        
        AgentSDK.Log.Debug($"{_printerDevice.Model} ({_printerDevice.IpAddressResolved}) using " + "parser web" + " to loader Total counter. Url: " + _urlDeviceStatistics);

        var htmlParser = new HtmlHelper();

        bool resultDownload;
        
        try
        {
            resultDownload = htmlParser.Download(_urlDeviceStatistics, true);
        }
        catch (Exception e)
        {
            // A download exception is rethrown unchanged, which ends the method before any web
            // counter is added.
            throw;
        }

        // When Download returns false, no ColorImpression counter is added at all.
        if (resultDownload)
        {
            var counter26Data = new Counter(CounterType.ColorImpression);

            // If no value is found after the last "total", the counter is still added, with Total
            // left at its default.
            if (htmlParser.GetValueAtRigthOfLastIndex("total"))
            {
                // ValueBuffer is read only when GetValueAtRigthOfLastIndex has returned true.
                counter26Data.Total = htmlParser.ValueBuffer;
            }
            
            Statistic.AddCounter(_printerDevice, counter26Data);
        }
    }
}
