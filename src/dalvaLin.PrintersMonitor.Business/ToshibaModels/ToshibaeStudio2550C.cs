using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{

    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-Studio 2550C
    /// </summary>
    public class ToshibaeStudio2550C : ToshibaStatistics
    {
        #region Constructors

        /// <summary>
        /// Método construtor pricipal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public ToshibaeStudio2550C(Monitor.Business.PrinterDevice printerDevice)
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
            new ToshibaDefaultEngine2(_printerDevice).LoadCountersList();
        }

        /// <summary>
        /// Capabilities are fixed for this model rather than queried; duplex is reported as false.
        /// </summary>
        public override void GetIsCopier() { _printerDevice.IsCopier = true; }
        public override void GetIsFax() { _printerDevice.IsFax = true; }
        public override void GetIsColor() { _printerDevice.IsColor = true; }
        public override void GetIsDuplex() { _printerDevice.IsDuplex = false; }
        public override void GetIsScan() { _printerDevice.IsScan = true; }
    }
}
