/*
 * Reads one device's supplies and counters over SNMP and writes the results into the shared
 * printerDevice record. Supplies are first loaded by the HL5340D reader on that same record. The
 * list is then rebuilt without any entry whose description contains "unit", and drum entries get a
 * black colorant. Counters are read one OID at a time: each reading goes into a fresh Counter,
 * which is passed to Statistic.AddCounter, and the scan total sums three readings. The constructor
 * has to run first, because both loaders read printerDevice.
 */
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
            // The record is kept in printerDevice, which every Load and Get override below reads and writes;
            // it must be set before the log line uses it.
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
            // The raw read is done by the HL5340D reader on the same device object, so whatever it
            // stores in printerDevice.SuppliesList is what the filter below works on.
            new HL5340D(printerDevice).LoadSuppliesList();
            // The filter works on a copy rather than the live list, because removing items from a
            // List while foreach enumerates it throws InvalidOperationException.
            var newSuppliesList = new List<Supply>(printerDevice.SuppliesList);
            foreach (var supply in printerDevice.SuppliesList)
            {
                // This is a case-insensitive substring test through ToLower, so a description such
                // as "Drum Unit" is dropped and "Toner" stays. Description must not be null.
                if (supply.Description.ToLower().Contains("unit"))
                {
                    // The removal is made on the copy only, so the enumeration of the original
                    // list is unaffected.
                    newSuppliesList.Remove(supply);
                }
                // The colorant is set on the Supply object itself, which both lists reference. A
                // drum that stays in the copy therefore carries "Black", and the change is not
                // lost when the lists are swapped.
                if (supply.Type == SupplyType.Drum)
                    supply.ColorantValue = "Black";
            }

            // The record's list is replaced by the filtered copy. Without this assignment the
            // removals above would not be visible to anyone reading SuppliesList.
            printerDevice.SuppliesList = newSuppliesList;
        }

        /// <summary>
        /// Carrega as informações sobre os contadores da impresora no CounterList dela, alterando diretamente no objeto recebido como
        /// parametro no construtor desta classe.
        /// </summary>
        public override void LoadCountersList()
        {
            // Every counter follows the same steps: a new Counter of one CounterType, its Total
            // read from one OID, then AddCounter. A fresh object is created each time, so no value
            // carries over from the previous counter.
            var generalCounter = new Counter(CounterType.MANAGEMENT_CONTROL);
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // For the three black-and-white counters, Mono mirrors Total. For example, a reading
            // of 1500 gives Total 1500 and Mono 1500.
            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_IMPRESSIONS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_FAX);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            generalCounter.Mono = generalCounter.Total;
            Statistic.AddCounter(printerDevice, generalCounter);

            // From here on only Total is set, and Mono keeps whatever value a new Counter starts
            // with.
            generalCounter = new Counter(CounterType.TOTAL_PRINTS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.FAX_PAGES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.SCAN_PAGES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.5", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.SCAN_JOBS);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.6", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.RECEIVE_PAGE_COUNTER);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.NUMBER_OF_COPIES);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // Total is built with += onto the new Counter's starting value rather than assigned.
            // Three readings of 10, 20 and 5 therefore give 35 plus that starting value.
            generalCounter = new Counter(CounterType.TOTAL_SCAN);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            generalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            // The summed scan counter is added once, after all three readings are in.
            Statistic.AddCounter(printerDevice, generalCounter);
        }

        #endregion
    }
}
