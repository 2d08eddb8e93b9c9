/*
 * Treats the C2665dnf as a colour device with all five capability flags true and takes firmware
 * from part of the inherited OidModel reply. Counters start with the base loader; then the Mono
 * and Color of each Replacements counter are zeroed, and six more counters (BlackWhite, Print,
 * Copy, ZeroCopies, Fax, Scanning) are built from SNMP integers and added. Supplies come unchanged
 * from the base loader.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels;

public class DellC2665dnf : DellStatistics
{
    public DellC2665dnf(Monitor.Business.PrinterDevice printerDevice)
    {
        _printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
    }

    public override string GetFirmwareVersion()
    {
        // The SNMP read is outside the try, so its exceptions reach the caller; only the string
        // cutting below is guarded.
        var responseText = SnmpHelper.GetResponse(OidModel, _printerDevice).ToString();

        try
        {
            // The text is kept from the first ';' to the end, then commas become '¬' and "; " is
            // removed. For example, "Model X; V1.2,B3" becomes "; V1.2,B3", then "; V1.2¬B3", then
            // "V1.2¬B3". With no ';' the index is -1, so Substring throws and the catch returns an
            // empty string.
            return responseText.Substring(responseText.IndexOf(';'), responseText.Length - responseText.IndexOf(';')).Replace(',', '¬').Replace("; ", "");
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        // Replacements counters from the base keep their Total but have their Mono/Color split
        // cleared.
        foreach (Counter counter in _printerDevice.CountersList)
        {
            if (counter.Type.Equals(CounterType.Replacements))
            {
                counter.Mono = counter.Color = 0;
            }
        }
        
        // Mono and Color come from two separate OIDs.
        Counter bwCounter = new Counter(CounterType.BlackWhite)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", _printerDevice),
            Color =  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", _printerDevice)
        };
        // Total is derived, so readings of 1200 and 300 give 1500.
        bwCounter.Total = bwCounter.Mono + bwCounter.Color;
        Statistic.AddCounter(_printerDevice, bwCounter);
        
        Counter printCounter = new Counter(CounterType.Print)
        {
            Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", _printerDevice),
            Color =  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", _printerDevice)
        };
        // The Print counter follows the same pattern: two OID readings and their sum as Total.
        printCounter.Total = printCounter.Mono + printCounter.Color;
        Statistic.AddCounter(_printerDevice, printCounter);
        
        // Copy has only a Total, which is the sum of two OID readings; its Mono and Color are not
        // set.
        Counter copyCounter = new Counter(CounterType.Copy)
        {
            Total =  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", _printerDevice) +SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", _printerDevice)
        };
        Statistic.AddCounter(_printerDevice, copyCounter);
        
        // ZeroCopies, Fax and Scanning below each take their Total from a single OID reading.
        Counter zeroCopyPagesCounter = new Counter(CounterType.ZeroCopies)
        {
            Total =  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", _printerDevice)
        };
        Statistic.AddCounter(_printerDevice, zeroCopyPagesCounter);
        
        Counter faxCounter = new Counter(CounterType.Fax)
        {
            Total =  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", _printerDevice)
        };
        Statistic.AddCounter(_printerDevice, faxCounter);
        
        Counter scanCounter = new Counter(CounterType.Scanning)
        {
            Total =  SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.11", _printerDevice)
        };
        Statistic.AddCounter(_printerDevice, scanCounter);
    }

    public override void LoadSuppliesList()
    {
        // The override only calls the base, so supply handling is the same as in DellStatistics.
        base.LoadSuppliesList();
    }

    public override void GetIsCopier()
    {
        _printerDevice.IsCopier = true;
    }

    public override void GetIsFax()
    {
        _printerDevice.IsFax = true;
    }

    public override void GetIsColor()
    {
        _printerDevice.IsColor = true;
    }

    public override void GetIsDuplex()
    {
        _printerDevice.IsDuplex = true;
    }

    public override void GetIsScan()
    {
        _printerDevice.IsScan = true;
    }
}
