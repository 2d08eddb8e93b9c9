using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Descreve a classe  Bizhub20.
    /// </summary>
    public class Bizhub20 : KonicaStatistics
    {
        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public Bizhub20(PrinterDevice printerDevice)
        {
            // The record is kept in bx, which every Load and Get override below reads and writes;
            // it must be set before the log line uses it.
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Carrega as informações sobre o nível de insumos da impresora no SuppliesList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The supply list is first filled by the HL5340D reader, then adjusted here for this
            // model.
            new HL5340D(bx).LoadSuppliesList();
            // This copy takes the removals, so the loop can run over the original list without
            // changing the collection it enumerates.
            var newSuppliesList = new List<Supply>(bx.SuppliesList);
            foreach (var supply in bx.SuppliesList)
            {
                // Any supply whose description contains "unit", in any letter case, is dropped
                // from the final list.
                if (supply.Description.ToLower().Contains("unit"))
                {
                    newSuppliesList.Remove(supply);
                }
                // The drum is set to black on the shared Supply object, so this also happens when
                // the same item is removed above.
                if (supply.Type == SupplyType.Drum)
                    supply.ColorantValue = "Black";
            }

            // Replacing the list reference publishes the filtered list; the items in it are the
            // same objects as before.
            bx.SuppliesList = newSuppliesList;
        }

        /// <summary>
        /// Carrega as informações sobre os contadores da impresora no CounterList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadCountersList()
        {
            // The management control counter is read from OidGeneral, which is inherited from
            // KonicaStatistics.
            var generalCounter = new Counter(CounterType.MANAGEMENT_CONTROL);
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_IMPRESSIONS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", bx);
            // On this model the black and white counters copy Total into Mono, so both fields hold
            // the same value.
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", bx);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_FAX);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", bx);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(bx, generalCounter);

            // The print, fax, scan and copy counters below set only Total and leave Mono unset.
            generalCounter = new Counter(CounterType.TOTAL_PRINTS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", bx);
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.FAX_PAGES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", bx);
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.SCAN_PAGES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.5", bx);
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.SCAN_JOBS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.6", bx);
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.RECEIVE_PAGE_COUNTER);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", bx);
            Statistic.AddCounter(bx, generalCounter);

            generalCounter = new Counter(CounterType.NUMBER_OF_COPIES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", bx);
            Statistic.AddCounter(bx, generalCounter);

            // TOTAL_SCAN adds three separate reads together, starting from the value the new
            // Counter already holds. For example, 100 + 40 + 5 gives a Total of 145.
            generalCounter = new Counter(CounterType.TOTAL_SCAN);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", bx);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", bx);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", bx);
            Statistic.AddCounter(bx, generalCounter);
        }

        #endregion
    }
}
