/*
 * Reads this model's counters and supplies through the shared Kyocera logic, then adjusts the
 * results in place. The total-impressions counter keeps only its total, with its mono/color split
 * reset to zero. Any "tk" supply that has no part number gets one taken from its description. Both
 * overrides call the base loader first, because they only edit what it has already put into the
 * device's lists.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSC8520MFP : KyoceraStatistics
    {
        public KyoceraFSC8520MFP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
            foreach (var item in printerDevice.CountersList)
            {
                if (item.Type == CounterType.TotalImpressions)
                {
                    // Only the mono and color fields are cleared, so the Total set by the base
                    // loader is kept.
                    item.Mono = 0;
                    item.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // ToLower makes the "tk" match case-insensitive, and a part number already set by
                // the base loader is never overwritten.
                if (item.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(item.PartNumber))
                {
                    // The last character is dropped, so "tk-abcX" becomes "tk-abc". Containing
                    // "tk" means the description has at least two characters, so the range never
                    // leaves it empty.
                    item.PartNumber = item.Description[..^1];
                }
            }
        }


    }
}
