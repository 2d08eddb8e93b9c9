/*
 * Reads a device's counters over SNMP into the shared printerDevice record, overriding only
 * LoadCountersList and leaving supplies and the other data to the base class. The OIDs and their
 * order match Bizhub284e, so a change to one model's list needs checking against the other. Except
 * for the general counter, each reading is written into a fresh Counter as both Mono and Total and
 * passed to Statistic.AddCounter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Descreve a classe  Bizhub364e.
    /// </summary>
    public class Bizhub364e : KonicaStatistics
    {
        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public Bizhub364e(PrinterDevice printerDevice)
        {
            // The record is kept in printerDevice, which LoadCountersList fills; it must be set before the
            // log line uses it.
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
            // The general counter sets only Total, from OidGeneral, and leaves Mono unset.
            var generalCounter = new Counter(CounterType.MANAGEMENT_CONTROL);
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_IMPRESSIONS);
            // The chained assignment stores one reading in Total and the same value in Mono, so
            // 4200 becomes 4200 in both.
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // The duplex count also fills Mono, like every counter after the general one.
            generalCounter = new Counter(CounterType.DUPLEX_IMPRESSION);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // The scan total comes from one OID and is not summed.
            generalCounter = new Counter(CounterType.TOTAL_SCAN);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // The chain is written Total = Mono here, which still leaves both fields equal to the
            // one reading.
            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY_AND_PRINT);
            generalCounter.Total = generalCounter.Mono =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY_JOBS);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // The scan job count shares its trailing index with the scan total above.
            generalCounter = new Counter(CounterType.TOTAL_SCAN_JOBS);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            // PHOTO and DOCUMENT read OIDs that differ only in their final index.
            generalCounter = new Counter(CounterType.PHOTO);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.DOCUMENT);
            generalCounter.Mono = generalCounter.Total =
                SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
            // This is the last of the nine AddCounter calls; there is no conditional counter in
            // this model.
            Statistic.AddCounter(printerDevice, generalCounter);
        }

        #endregion
    }
}
