using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkPro800Pro900 : LexmarkStatistics
    {
        public LexmarkPro800Pro900(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            //The printer does not conntain counters.
            bx.CountersList = [];
        }
        public override void LoadSuppliesList()
        {
            // Supplies use only the shared Lexmark loader.
            base.LoadSuppliesList();
        }
    }
}
