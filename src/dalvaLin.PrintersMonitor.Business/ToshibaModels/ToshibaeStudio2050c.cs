using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;




namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{

    /// <summary>
    /// Classe criada para suporte ao modelo Toshiba e-studio 2050C
    /// </summary>
    public class ToshibaeStudio2050c : ToshibaStatistics
    {
        #region Constructors

        /// <summary>
        /// Método construtor pricipal da classe que recebe a classe com as propriedades do dispositivo monitorado como parametro, dessa maneira inicializando e populando todas as propriedades da classe.
        /// </summary>
        /// <param name="printerDevice"></param>
        public ToshibaeStudio2050c(Monitor.Business.PrinterDevice printerDevice)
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




        public override void LoadSuppliesList()
        {
            // The base class fills SuppliesList first. This loop then overwrites each StatusRemain
            // with the raw standard MIB level at the matching 1-based position in list order.
            base.LoadSuppliesList();

            //2050c possui custom response
            int counter = 1;
            foreach (var supply in _printerDevice.SuppliesList)
            {
                supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1." + counter.ToString(), _printerDevice);
                counter++;
            }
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
