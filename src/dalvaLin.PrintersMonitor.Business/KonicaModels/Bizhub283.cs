using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Descreve a classe  Bizhub283.
    /// </summary>
    public class Bizhub283 : KonicaStatistics
    {
        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public Bizhub283(PrinterDevice printerDevice)
        {
            // The record is kept in printerDevice, which the overrides below update; it must be set before
            // the log line uses it.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Carrega as informações sobre os contadores da impresora no CounterList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadCountersList()
        {
            // Counters come entirely from the shared KonicaMono reader.
            new KonicaMono(printerDevice).LoadCountersList();
        }

        /// <summary>
        /// Carrega as informações sobre o nível de insumos da impresora no SuppliesList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base reader builds the list first, and only then are the values turned around.
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // Every supply whose description lacks "toner" has its level inverted, so a
                // reading of 30 becomes 70. No range check follows here.
                if (!item.Description.ToLower().Contains("toner"))
                    item.StatusRemain = 100 - item.StatusRemain;
            }
        }

        #endregion
    }
}
