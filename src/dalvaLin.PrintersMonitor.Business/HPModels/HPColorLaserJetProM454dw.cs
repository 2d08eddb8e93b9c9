/*
 * Reads the HP Color LaserJet Pro M454dw with fixed capability flags: color and duplex are on,
 * fax, scan and copier are off. Firmware joins two HP SNMP values with "¬". Toner cartridges get
 * serials from indexed SNMP values and part numbers cut from their descriptions. Counters come
 * from the FutureSmart default and A4-unit engines, after which the duplex counter's total is
 * replaced with a value read directly over SNMP.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

public class HPColorLaserJetProM454dw : HPStatistics
{
    public HPColorLaserJetProM454dw(PrinterDevice printerDevice)
    {
        device = printerDevice;

        AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
    }

    /// <summary>
    /// Joins the .5.0 value and then the .6.0 value with "¬". Exceptions are not caught here.
    /// </summary>
    public override string GetFirmwareVersion()
    {
        return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", device).ToString() + "¬" +
                SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", device).ToString();
    }

    public override void GetIsColor()
    {
        device.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        device.IsDuplex = true;
    }

    public override void GetIsFax()
    {
        device.IsFax = false;
    }

    public override void GetIsScan()
    {
        device.IsScan = false;
    }

    public override void GetIsCopier()
    {
        device.IsCopier = false;
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (var supply in device.SuppliesList)
        {
            // Only TonerCartridge supplies whose colorant exactly equals a color name, ignoring
            // case, are updated. Other supplies keep what the base load gave them.
            if (supply.Type == SupplyType.TonerCartridge &&
                supply.ColorantValue.Equals("Black", System.StringComparison.CurrentCultureIgnoreCase))
            {
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.1.0", device).ToString();
                supply.PartNumber = GetPartNumberFromSupplyDescription(supply.Description);
            }
            else if (supply.Type == SupplyType.TonerCartridge &&
                supply.ColorantValue.Equals("Cyan", System.StringComparison.CurrentCultureIgnoreCase))
            {
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.2.0", device).ToString();
                supply.PartNumber = GetPartNumberFromSupplyDescription(supply.Description);
            }
            else if (supply.Type == SupplyType.TonerCartridge &&
                supply.ColorantValue.Equals("Magenta", System.StringComparison.CurrentCultureIgnoreCase))
            {
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.3.0", device).ToString();
                supply.PartNumber = GetPartNumberFromSupplyDescription(supply.Description);
            }
            else if (supply.Type == SupplyType.TonerCartridge &&
                supply.ColorantValue.Equals("Yellow", System.StringComparison.CurrentCultureIgnoreCase))
            {
                supply.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.4.0", device).ToString();
                supply.PartNumber = GetPartNumberFromSupplyDescription(supply.Description);
            }
        }
    }

    public override void LoadCountersList()
    {
        // FutureSmart default counters load first, then the A4-unit counters. The duplex override
        // below depends on a Duplex counter already being in the list.
        new HPFutureSmartDefault(device).LoadCountersList();
        new HPNewA4Units(device).LoadCountersList();

        // Only the first Duplex counter is overwritten. If none exists, the SNMP value is never
        // read.
        foreach (var counter in device.CountersList)
        {
            if (counter.Type == CounterType.Duplex)
            {
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", device);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the text after "HP" when the description mentions it, otherwise the last word for
    /// cyan descriptions, otherwise an empty string.
    /// </summary>
    private string GetPartNumberFromSupplyDescription(string description)
    {
        if (description.ToLower().Contains("hp"))
        {
            // "Black Cartridge HP 415A" becomes "415A", cut just after the "HP" and trimmed.
            return description.Substring(description.IndexOf("HP") + 2).Trim();
        }
        else if (description.ToLower().Contains("cyan"))
        {
            // Reached only when "hp" is absent: "Toner cyan W2031A" yields "W2031A", the text
            // after the last space.
            return description.Substring(description.LastIndexOf(" ")).Trim();
        }

        return string.Empty;
    }

}
