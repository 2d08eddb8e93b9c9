/*
 * Uses KonicaStatistics behaviour unchanged. Both loader overrides only call the base
 * implementation, and the constructor stores the device and logs which engine was chosen.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines
{
    public class KonicaDefaultModel : KonicaStatistics
    {
        /// <summary>
        /// The device is assigned before logging because the log message reads from printerDevice.
        /// </summary>
        public KonicaDefaultModel(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Engine: Konica 2 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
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
