/*
 * Reads device statistics without any model-specific queries: the counter list is replaced with an
 * empty one, and supplies come from the inherited Lexmark loader.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkPro800Pro900 : LexmarkStatistics
    {
        public LexmarkPro800Pro900(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Assigning a new empty list also drops any counters already on the device instead of
        /// leaving them in place.
        /// </summary>
        public override void LoadCountersList()
        {
            //The printer does not conntain counters.
            printerDevice.CountersList = [];
        }
        public override void LoadSuppliesList()
        {
            // Supplies use only the shared Lexmark loader.
            base.LoadSuppliesList();
        }
    }
}
