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
            Bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Bx.Manufacturer}, {Bx.Model}, {Bx.IpAddressResolved}");
        }
        /// <summary>
        /// Statuses from the supply-status helper are matched to the base supply list by position:
        /// entry i of one goes to entry i of the other. If the helper returns fewer entries than
        /// the list holds, the indexer throws.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            {
                NpapHelper npapHelper = new NpapHelper(Bx.IpAddressResolved);
                var suppliesStatus = npapHelper.GetAllSuppliesStatus();

                for (int i = 0; i < Bx.SuppliesList.Count; i++)
                {
                    Bx.SuppliesList[i].StatusRemain = suppliesStatus[i];
                }
            }
        }
    }
}
