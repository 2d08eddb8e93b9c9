/*
 * Logs the engine request for a Pantum device, then defers to the PantumStatistics base for
 * counters and supplies. Both overrides only call the base, so this class behaves like the base
 * apart from its constructor log line.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.PantumModels.Engines
{
    public class PantumDefaultModel : PantumStatistics
    {
        public PantumDefaultModel(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Engine: Pantum 1 requested from printer => {_printerDevice.Model} with ip => {_printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
