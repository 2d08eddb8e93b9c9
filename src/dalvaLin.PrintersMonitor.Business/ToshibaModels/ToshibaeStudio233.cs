using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{

    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-Studio 233
    /// </summary>
    public class ToshibaeStudio233 : ToshibaStatistics
    {
        #region Constructors

        /// <summary>
        /// Método construtor pricipal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public ToshibaeStudio233(Monitor.Business.PrinterDevice printerDevice)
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
            // The engine loads counters first. The three types below keep their Total, but their
            // Mono and Color are forced to 0.
            new ToshibaDefaultEngine2(_printerDevice).LoadCountersList();

            foreach (var counter in _printerDevice.CountersList)
            {
                if (counter.Type == CounterType.CopyJobsMono)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
                if (counter.Type == CounterType.ScanTotalSheets)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
                if (counter.Type == CounterType.ScanningJobs)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }
        }
    }
}
