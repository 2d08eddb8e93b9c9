/*
 * Reads a model whose name is fetched over SNMP. It records a lifetime total and a copy counter,
 * and fills each supply's serial number from the text after the first hyphen in its description.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels;

class RicohSP5100 : RicohStatistics
{
    public RicohSP5100(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;        
        // Model is overwritten from the device before the log line, so the log shows the model
        // name the device reports.
        this.printerDevice.Model = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.1.1.1.1.0", this.printerDevice).ToString();        
        FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        Counter pageCount = new(CounterType.LifeCount)
        {
            Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
        };
        Statistic.AddCounter(printerDevice, pageCount);

        pageCount = new(CounterType.ColorCopyCount);
        // Only one value is read for the copy counter, and it is stored as both Mono and Total.
        pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.2.0", printerDevice);
        Statistic.AddCounter(printerDevice, pageCount);
    }

    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        foreach (Supply supply in printerDevice.SuppliesList)
        {
            // A hyphen at position 0 is skipped because of "> 0", and so is a description with no
            // hyphen (-1).
            if (supply.Description.IndexOf("-") > 0)
            {
                supply.SerialNumber = supply.Description.Substring(supply.Description.IndexOf("-"));
                // Replace strips every hyphen, not just the leading one. For example,
                // "Toner-AB-12" becomes "-AB-12" and then "AB12".
                supply.SerialNumber = supply.SerialNumber.Replace("-", "");
            }            
        }
    }
}
