using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Descreve a classe  BizhubC280.
    /// </summary>
    public class BizhubC280 : KonicaStatistics
    {
        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public BizhubC280(PrinterDevice printerDevice)
        {
            // The record is kept in printerDevice, which the overrides below update; it must be set before
            // the log line uses it.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Carrega as informações sobre o nível de insumos da impresora no SuppliesList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base reader builds the list first; the loop below changes only the StatusRemain
            // of the listed supply types.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // Levels are inverted only for these five types; toner and drum levels stay as the
                // base reader gave them.
                if (item.Type == SupplyType.MaintenanceKit ||
                    item.Type == SupplyType.Developer ||
                    item.Type == SupplyType.TransferUnit ||
                    item.Type == SupplyType.WasteBox ||
                    item.Type == SupplyType.TransferRoller)
                {
                    // A level of 30 becomes 70.
                    item.StatusRemain = 100 - item.StatusRemain;

                    // A result outside 0 to 100 is replaced with -2. For example, a reading of 120
                    // inverts to -20 and is stored as -2.
                    if (item.StatusRemain > 100 || item.StatusRemain < 0)
                        item.StatusRemain = -2;
                }
            }
        }

        /// <summary>
        /// Carrega as informações sobre os contadores da impresora no CounterList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadCountersList()
        {
            // Counters come entirely from the shared KonicaColor reader.
            new KonicaColor(printerDevice).LoadCountersList();
        }

        #endregion
    }
}
