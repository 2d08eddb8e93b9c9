/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Counters come from
 * the base loader, after which every Impressions_Copies counter has its Mono set to its Total.
 * Supplies, serial, firmware and capabilities are inherited.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR1023 : CanonStatistics
    {
        public IR1023(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {
            // This must run first; the loop below only edits counters that the base loader has
            // added.
            base.LoadCountersList();

            foreach (var counter in printerDevice.CountersList)
            {
                // Each copies counter gets Mono equal to Total, so a Total of 5000 gives Mono
                // 5000. Color is left untouched.
                if (counter.Type == CounterType.Impressions_Copies)
                    counter.Mono = counter.Total;
            }
        }
    }
}
