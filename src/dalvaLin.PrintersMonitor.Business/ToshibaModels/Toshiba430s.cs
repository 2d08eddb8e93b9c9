using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{

    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-Studio 430s
    /// </summary>
    public class Toshiba430S : ToshibaStatistics
    {
        #region Constructors

        /// <summary>
        /// Método construtor principal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public Toshiba430S(Monitor.Business.PrinterDevice printerDevice)
        {
            _printerDevice = (Monitor.Business.PrinterDevice)printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion



        /// <summary>
        /// Método que recupera as informações sobre os contadores de páginas.
        /// </summary>
        public override void LoadCountersList()
        {
                // Counters are delegated to the Lexmark default model, which is handed this same
                // device instance. Supplies still come from the base class.
                AgentSDK.Log.Debug(_printerDevice.Model+ " using the Lexmark default model's counters loader");
                LexmarkModels.Engines.LexmarkDefaultModel loader = new LexmarkModels.Engines.LexmarkDefaultModel(_printerDevice);
                loader.LoadCountersList();
        }

    
    }
}
