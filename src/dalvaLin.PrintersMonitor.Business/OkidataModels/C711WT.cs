/*
 * Adjusts the shared readings for one printer model. Both Load methods first run the base
 * versions, then rewrite what those produced, and the counter method adds one more counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class C711WT : OkidataStatistics
    {
        #region Constructors

        /// <summary>
        /// Stores the device that both Load methods work on and logs which device is being read.
        /// </summary>
        public C711WT(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        #endregion

        #region Public Methods

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in _printerDevice.SuppliesList)
            {

                // Se for tambor ou cartucho, inverte valor relativo
                if (supply.Type == SupplyType.Drum || supply.Type == SupplyType.Cartridge)
                    supply.StatusRemain = 100 - supply.StatusRemain;
            }

        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            //Forçando zerar os Color e Mono que não são utilizados na impressora. 
            foreach (Counter counter in _printerDevice.CountersList)
            {
                // TotalImpressions keeps its Total, but its Color and Mono are set to 0.
                if (counter.Type == CounterType.TotalImpressions)
                {
                    counter.Mono = counter.Color = 0;
                }

            }

            Counter statistic = new Counter(CounterType.TotalPagesUI);
            statistic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", _printerDevice);
            // The single UI reading is copied into Color, so Total and Color are equal and Mono
            // stays as constructed.
            statistic.Color = statistic.Total; 
            Statistic.AddCounter(_printerDevice, statistic);

        }
        #endregion
    }
}
