/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Supplies from the
 * base loader are kept, except that Sheet entries are retyped. Counters are delegated to a
 * CanonDefaultEngine over the same device. Everything else is inherited.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IPRC60G100 : CanonStatistics
    {
        public IPRC60G100(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Counters and Supplies

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only supplies typed Sheet are changed, to OutputWaterReservoir. Other types and
                // all capacities stay as the base loader set them.
                if (supply.Type == SupplyType.Sheet)
                {
                    supply.Type = SupplyType.OutputWaterReservoir;
                }
            }
        }

        public override void LoadCountersList()
        {
            // The engine shares printerDevice, so its counters land on this device.
            new CanonDefaultEngine(printerDevice).LoadCountersList();
        }
    }
}
