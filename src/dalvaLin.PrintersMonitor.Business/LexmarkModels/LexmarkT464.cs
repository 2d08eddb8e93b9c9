using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkT464 : LexmarkStatistics
    {
        public LexmarkT464(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            AgentSDK.Log.Debug(printerDevice!.Model + " using T644's counters loader");
            // The counters are loaded by a separate LexmarkT644 built on the same device, so its
            // results land in printerDevice's lists, not in any state of this instance.
            new LexmarkT644(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            NpapHelper npap = new(printerDevice!.IpAddressResolved);
            // Statuses are matched to supplies by position, so the device must report them in the
            // same order as base.LoadSuppliesList built SuppliesList; fewer entries than supplies
            // makes the indexer throw.
            var statusRemains = npap.GetAllSuppliesStatus();

            for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
            {
                printerDevice.SuppliesList[i].StatusRemain = statusRemains[i];
            }
        }
    }
}
