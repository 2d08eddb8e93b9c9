/*
 * Reads one printer's statistics using the inherited OkidataStatistics behaviour unchanged. The
 * constructor binds the device that later reads use and writes a debug line. Both list loaders
 * delegate to the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels.Engines
{
    public class OkidataDefaultModel : OkidataStatistics
    {
        public OkidataDefaultModel(PrinterDevice printerDevice)
        {
            // printerDevice must be set before logging, which reads its Model and IpAddressResolved.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Okidata 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        /// <summary>
        /// Overriding only to call base keeps the inherited counter set exactly as it is, just as
        /// having no override would.
        /// </summary>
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
