/*
 * Reads one Lexmark model by taking the base supply list and retyping entries by English
 * description. Counters are delegated to a separate default-model engine built on the same device.
 * Capability flags and the firmware version are not overridden here, so they come from the base
 * reader.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkM5255 : LexmarkStatistics
    {
        public LexmarkM5255(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // Both checks run for every entry. A description containing both phrases ends up
                // as ContainerFully, because that assignment comes second.
                if (item.Description.ToLower().Contains("imaging unit"))
                {
                    item.Type = SupplyType.OpticalPhotoConductor;
                }
                if (item.Description.ToLower().Contains("maintenance kit"))
                {
                    item.Type = SupplyType.ContainerFully;
                }
            }
        }
        public override void LoadCountersList()
        {
            // Counters come from a separate default-model engine instead of the base loader in
            // this class.
            LexmarkDefaultModel defaultModel = new(printerDevice);
            // base.LoadCountersList is not called from this override. The result is whatever the
            // engine does to the shared printerDevice.
            defaultModel.LoadCountersList();
        }
    }
}
