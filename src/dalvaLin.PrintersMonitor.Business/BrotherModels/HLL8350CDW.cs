/*
 * Reads counters and supplies for the HLL8350CDW on top of BrotherStatistics, working on the
 * shared device that the constructor stores. Counters start from the base loader's set. The page
 * counter is cut down to its Total, and the flatbed scan counter is replaced by one decoded from a
 * private SNMP byte array. Supplies come from the HL5340D loader run on the same device, and that
 * list is then trimmed here.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL8350CDW : BrotherStatistics
    {
        public HLL8350CDW(PrinterDevice printerDevice)
        {
            device = printerDevice;

            Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Mono and Color are zeroed on the base page counter so that only its Total is
            // reported.
            foreach (Counter counter in device.CountersList)
            {
                if (counter.Type == CounterType.TotalPagesCounter)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }

            // Drops the base loader's flatbed scan counter so the decoded one added below is the
            // only one; the break is required because removing from a List while enumerating it
            // makes the next step of the loop throw.
            foreach (Counter counter in device.CountersList)
            {
                if (counter.Type == CounterType.FlatbedScansCounter)
                {
                    device.CountersList.Remove(counter);
                    break;
                }
            }

            Counter pageCounters = new Counter(CounterType.FlatbedScansCounter);
            object lifepageCounters = SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0", device);
            // BitConverter renders the bytes as dash-separated hex pairs such as "0A-1F-00"; if
            // the response is not a byte array the as cast yields null and ToString throws.
            string value = BitConverter.ToString(lifepageCounters as byte[]);

            if (!String.IsNullOrEmpty(lifepageCounters.ToString()))
            {
                // Records are cut seven hex pairs wide; when splitting on spaces yields fewer than
                // two records, the same string is split on dashes instead.
                List<BrotherHexInfo> brotherHexInfoList = BrotherHexInfo.Split(value, Convert.ToChar(" "), 7) ?? [];
                if (brotherHexInfoList.Count < 2)
                {
                    brotherHexInfoList = BrotherHexInfo.Split(value, Convert.ToChar("-"), 7) ?? [];
                }

                foreach (BrotherHexInfo hexInfo in brotherHexInfoList)
                {
                    if (hexInfo.Id == BrotherHexId.TotalColor)
                    {
                        pageCounters.Color = hexInfo.Value;
                    }
                    else if (hexInfo.Id == BrotherHexId.TotalMono)
                    {
                        pageCounters.Mono = hexInfo.Value;
                    }
                    else if (hexInfo.Id == 0)
                    {
                        pageCounters.Total = hexInfo.Value;
                    }
                }
            }

            // With no Id 0 record, Total stays 0 and is rebuilt from the parts, e.g. Mono 1200 and
            // Color 300 give Total 1500.
            if (pageCounters.Total == 0)
            {
                pageCounters.Total = pageCounters.Mono + pageCounters.Color;
            }

            Statistic.AddCounter(device, pageCounters);
        }
        public override void LoadSuppliesList()
        {
            Log.Debug(device.Model + " using HL5340D's supplies loader");
            new HL5340D(device).LoadSuppliesList();

            // A copy is enumerated so that every waste container can be removed from
            // device.SuppliesList without breaking the loop.
            foreach (Supply supply in new List<Supply>(device.SuppliesList))
            {
                if (supply.Type == SupplyType.WasteContainer)
                {
                    device.SuppliesList.Remove(supply);
                }
            }

            // Only the first supply whose description contains "fuser unit", in any case, is
            // removed; the break ends enumeration before the changed list is read again.
            foreach (Supply supply in device.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                {
                    device.SuppliesList.Remove(supply);
                    break;
                }
            }

            // Likewise only the first "laser unit" match is removed, and return leaves the method
            // right after the removal.
            foreach (Supply supply in device.SuppliesList)
            {
                if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                {
                    device.SuppliesList.Remove(supply);
                    return;
                }
            }
        }
    }
}
