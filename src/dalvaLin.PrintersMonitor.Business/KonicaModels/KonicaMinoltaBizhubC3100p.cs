using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Representa uma impressora do fabricante 'Konica', modelo 'Bizhub c3100p'.
    /// </summary>
    public class KonicaMinoltaBizhubC3100p : KonicaStatistics
    {
        #region Public Constructor

        /// <summary>
        /// Inicializa o objeto.
        /// </summary>
        /// <param name="printerDevice">Informações da impressora que será lida.</param>
        public KonicaMinoltaBizhubC3100p(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion Public Constructor

        #region Public Methods
        /// <summary>
        /// Faz a carga dos contadores.
        /// </summary>
        public override void LoadCountersList()
        {
            KonicaDefaultEngine konica = new KonicaDefaultEngine(printerDevice);

            konica.LoadCountersList();
        }

        /// <summary>
        /// Carrega a lista de suprimentos existentes na impressora.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Must run first. The loop below can only adjust supplies the base class has already
            // put in the list.
            base.LoadSuppliesList();

            //Ajustes para o modelo pois na impressora "Imaging Unit" e "Drum Unit" são a mesma coisa
            foreach (Supply item in printerDevice.SuppliesList)
            {
                // Lower-casing makes the match ignore case, and Contains matches the phrase
                // anywhere in the description, so "Imaging Unit K" matches too.
                if (item.Description.ToLower().Contains("imaging unit"))
                {
                    // Only the type changes. Description and levels stay as read, so the unit is
                    // tracked as a drum.
                    item.Type = SupplyType.DrumKit;
                }
            }
        }
        #endregion Public Methods
    }
}
