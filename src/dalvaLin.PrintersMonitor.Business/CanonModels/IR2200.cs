/*
 * Reads one model through CanonStatistics on the shared printerDevice field. The class is
 * internal, so only its own assembly can create it. Counters skip the base loader: a single copies
 * counter is filled from one OidGeneral read. Supplies come from the base loader with MaxCapacity
 * forced to -2.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    internal class IR2200 : CanonStatistics
    {
        public IR2200(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {
            Counter impCounter = new Counter(CounterType.Impressions_Copies);
            // The chained assignment stores the same reading in Mono and Total; 3200 gives both
            // 3200. No total-impressions counter is added.
            impCounter.Total = impCounter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, impCounter);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every supply gets the fixed MaxCapacity -2.
            foreach (var supply in printerDevice.SuppliesList)
                supply.MaxCapacity = -2;

        }

    }
}
