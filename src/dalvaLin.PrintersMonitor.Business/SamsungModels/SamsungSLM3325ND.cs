/*
 * Reads counters for one printer only over SNMP: a total, and a duplex counter summed from two
 * device OIDs. For supplies it uses the base loader and then fills the part number of the first
 * black toner from its own OID.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels;

public class SamsungSLM3325ND : SamsungStatistics
{
    public SamsungSLM3325ND(Monitor.Business.PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    public override void LoadCountersList()
    {
        Counter counter = new Counter(CounterType.Total);
        counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        Statistic.AddCounter(printerDevice, counter);

        string odString = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.7";
        string dsString = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.15";

        var duplex = new Counter(CounterType.DuplexImpressions);
        // Mono is the sum of the two OID values and is then copied into Total.
        duplex.Mono = SnmpHelper.GetResponseInt32(odString, printerDevice);
        duplex.Mono += SnmpHelper.GetResponseInt32(dsString, printerDevice);
        duplex.Total = duplex.Mono;
        Statistic.AddCounter(printerDevice, duplex);

    }
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();
        foreach (Supply supply in printerDevice.SuppliesList)
        {
            // Only the first supply that is both black and of type Toner gets the part number; the
            // break ends the loop after it.
            if (supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.Toner)
            {
                supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", printerDevice).ToString();
                break;
            }
        }
    }

}
