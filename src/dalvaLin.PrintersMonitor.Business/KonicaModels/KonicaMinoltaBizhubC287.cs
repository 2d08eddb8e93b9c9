using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Bizhub C287 reader. Counters come from the shared Konica engine, with no model-specific
    /// rules.
    /// </summary>
    public class KonicaMinoltaBizhubC287 : KonicaStatistics
    {
        #region Public Constructor

        /// <summary>
        /// Inicializa o objeto.
        /// </summary>
        /// <param name="printerDevice">Informações da impressora que será lida.</param>
        public KonicaMinoltaBizhubC287(PrinterDevice printerDevice)
        {
            // Set before logging and before any load call, since every read is made through this
            // field.
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Public Constructor

        #region Public Methods
        /// <summary>
        /// Carrega a lista de contadores com informações sobre impressão e digitalização.
        /// </summary>
        public override void LoadCountersList()
        {
            // The engine gets the same device object, so whatever it loads lands on that device.
            KonicaDefaultEngine konica = new KonicaDefaultEngine(printerDevice);

            konica.LoadCountersList();
        }

        #endregion Public Methods
    }
}
