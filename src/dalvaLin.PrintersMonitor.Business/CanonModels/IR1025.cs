/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Counters skip the
 * base loader and are built from one OidGeneral read: a copies counter and a total-impressions
 * counter that holds the same number in Total and Mono. The supply list is replaced with an empty
 * list.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR1025 : CanonStatistics
    {
        public IR1025(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {
            // The base counter loader is not called; this read is the only counter source.
            Counter impCounter = new Counter(CounterType.Impressions_Copies)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            Statistic.AddCounter(printerDevice, impCounter);

            // The total reuses the copies value for both Total and Mono. A reading of 2000 gives
            // Total 2000 and Mono 2000, while Color stays at the Counter default.
            Counter totalCounter = new Counter(CounterType.Impressions_TotalImpressions)
            {
                Total = impCounter.Total,
                Mono = impCounter.Total
            };
            Statistic.AddCounter(printerDevice, totalCounter);
        }

        // do not identify toners
        public override void LoadSuppliesList()
        {
            // base.LoadSuppliesList is never called, so no SNMP supply read happens and the device
            // ends with no supplies.
            printerDevice.SuppliesList = new List<Supply>();
        }

    }
}
