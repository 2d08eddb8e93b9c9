/*
 * Builds the supply list through the base class, then overwrites each supply's remaining status
 * with values read from the printer over NPAP.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkE352dn : LexmarkStatistics
    {
        public LexmarkE352dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            {
                NpapHelper npapHelper = new NpapHelper(printerDevice.IpAddressResolved);
                var suppliesStatus = npapHelper.GetAllSuppliesStatus();

                // Statuses are matched by position, so the NPAP list must follow the same order as
                // SuppliesList and hold at least as many entries; a shorter list makes the indexer
                // throw.
                for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
                {
                    printerDevice.SuppliesList[i].StatusRemain = suppliesStatus[i];
                }
            }
        }
    }
}
