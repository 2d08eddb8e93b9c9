/*
 * Reuses other models' loaders for the HLL9200CDW: counters come from the HL3040CN loader and
 * supplies from the HL5340D loader, both run on the same device, and the results are then
 * adjusted.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System.Collections.Generic;
using static FensaTra.SDK.Setup.AgentSDK;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class HLL9200CDW : BrotherStatistics
    {
        public HLL9200CDW(Monitor.Business.PrinterDevice printerDevice)
        {
            device = printerDevice;

            Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }
        public override void LoadCountersList()
        {
            Log.Debug(device.Model + " using HL3040CN's counters loader");
            new HL3040CN(device).LoadCountersList();

            // Only the page counter's Total is kept; its Mono and Color are reset to 0.
            foreach (Counter counter in device.CountersList)
            {
                if (counter.Type == CounterType.TotalPagesCounter)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
        public override void LoadSuppliesList()
        {
            Log.Debug(device.Model + " using HL5340D's supplies loader");
            new HL5340D(device).LoadSuppliesList();

            // The copy lets removal from device.SuppliesList happen during the loop; a
            // case-insensitive "unit" match drops any entry such as "Drum Unit", along with ink
            // entries.
            List<Supply> list = new List<Supply>(device.SuppliesList);
            foreach (Supply supply in list)
            {
                if (supply.Description.ToLower().Contains("ink") ||
                    supply.Description.ToLower().Contains("unit"))
                {
                    device.SuppliesList.Remove(supply);
                }
            }
        }
    }
}
