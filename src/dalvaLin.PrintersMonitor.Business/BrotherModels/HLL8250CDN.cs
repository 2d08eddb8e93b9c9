/*
 * Reads counters and supplies for a Brother model on top of the BrotherStatistics base.
 * LoadCountersList zeroes Mono and Color on the base Total counter and drops the base
 * PrintedTotal. It then builds a new PrintedTotal from id/value records parsed out of a private
 * MIB byte array. LoadSuppliesList reuses the HL5340D loader and prunes its output.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

public class HLL8250CDN : BrotherStatistics
{
    public HLL8250CDN(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }

    public override void LoadCountersList()
    {
        base.LoadCountersList();

        foreach (var counter in printerDevice.CountersList)
        {
            if (counter.Type == CounterType.Total)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }
        }

        // Removes only the first PrintedTotal. The break leaves the foreach at once, since
        // continuing to enumerate a List after Remove would throw.
        foreach (var counter in printerDevice.CountersList)
        {
            if (counter.Type == CounterType.PrintedTotal)
            {
                printerDevice.CountersList.Remove(counter);
                break;
            }
        }

        var totalCounter = new Counter(CounterType.PrintedTotal);
        var privateMibCounter = SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", printerDevice);
        var hexText = BitConverter.ToString(privateMibCounter as byte[]);

        if (!string.IsNullOrEmpty(privateMibCounter.ToString()))
        {
            // Official spec parser
            var hexInfoList = BrotherHexInfo.Split(hexText, ' ', 7);
        
            // Falls back to splitting on dashes when the space split returns fewer than two
            // records; the BitConverter.ToString text above uses dashes.
            if (hexInfoList.Count < 2)
            {
                hexInfoList = BrotherHexInfo.Split(hexText, '-', 7);
            }
        
            // Records with the TotalColor and TotalMono ids fill Color and Mono, and a record with
            // id 0 fills Total; a later record with the same id overwrites an earlier one.
            foreach (BrotherHexInfo info in hexInfoList)
            {
                if (info.Id == BrotherHexId.TotalColor)
                {
                    totalCounter.Color = info.Value;
                }
                else if (info.Id == BrotherHexId.TotalMono) 
                {
                    totalCounter.Mono = info.Value;
                }
                else if (info.Id == 0)
                {
                    totalCounter.Total = info.Value;
                }
            }
        }

        // When no id-0 record set a non-zero Total, it is derived from the parts; Mono 500 and
        // Color 300 give a Total of 800.
        if (totalCounter.Total == 0)
        {
            totalCounter.Total = totalCounter.Mono + totalCounter.Color;
        }

        Statistic.AddCounter(printerDevice, totalCounter);
    }

    public override void LoadSuppliesList()
    {
        AgentSDK.Log.Debug($"{printerDevice.Model} using HL5340D's supplies loader");
        // This printer uses the same maintenance info as HL5340D
        var hl5340D = new HL5340D(printerDevice);
        hl5340D.LoadSuppliesList();

        // OtherPartToReplace entries are removed through a copy. The next two loops each remove
        // only the first description containing fuser unit or laser unit, breaking right after
        // Remove so enumeration stops on the changed list.
        foreach (var supply in new List<Supply>(printerDevice.SuppliesList))
        {
            if (supply.Type == SupplyType.OtherPartToReplace)
            {
                printerDevice.SuppliesList.Remove(supply);
            }
        }

        foreach (var supply in printerDevice.SuppliesList)
        {
            var lower = supply.Description.ToLower();

            if (lower.IndexOf("fuser unit") > -1)
            {
                printerDevice.SuppliesList.Remove(supply);
                break;
            }
        }

        // Remove Laser Unit
        foreach (var supply in printerDevice.SuppliesList)
        {
            var lower = supply.Description.ToLower();
            if (lower.IndexOf("laser unit") > -1)
            {
                printerDevice.SuppliesList.Remove(supply);
                break;
            }
        }
    }
}
