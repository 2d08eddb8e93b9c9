/*
 * Reads a device's counters over SNMP into the shared printerDevice record; only LoadCountersList
 * is overridden, so supplies and the other data come from the base class. For most counter types
 * it reads a Mono and a Color value from two OIDs and stores their sum as Total. The general,
 * duplex and total-scan counters take a single reading into Total only. Each result is a fresh
 * Counter passed to Statistic.AddCounter, and the constructor must run first so that printerDevice
 * is set.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Descreve a classe  BizhubC221.
    /// </summary>
    public class BizhubC221 : KonicaStatistics
    {
        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        public BizhubC221(PrinterDevice printerDevice)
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
            #region CONTADORES

            // The general counter takes one reading from OidGeneral into Total and leaves Mono and
            // Color unset.
            var generalCounter = new Counter(CounterType.MANAGEMENT_CONTROL);
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_IMPRESSIONS);
            // Mono and Color come from OIDs that differ in one inner index (1 for Mono, 2 for
            // Color).
            generalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            generalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            // Total is derived from the two parts rather than read from the device: 800 mono plus
            // 200 color gives 1000.
            generalCounter.Total = generalCounter.Mono + generalCounter.Color;
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY);
            // The copy counter uses the same index split as the impression counter, one column
            // over.
            generalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
            generalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            generalCounter.Total = generalCounter.Mono + generalCounter.Color;
            Statistic.AddCounter(printerDevice, generalCounter);

            // Duplex and total scan set only Total, so Mono and Color keep whatever values a new
            // Counter starts with.
            generalCounter = new Counter(CounterType.DUPLEX_IMPRESSION);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.TOTAL_SCAN);
            generalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", printerDevice);
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY_AND_PRINT);
            // These pairs are read from a column next to the one used above, split by the same
            // inner index into Mono and Color.
            generalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            generalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printerDevice);
            // As above, Total is derived as Mono plus Color.
            generalCounter.Total = generalCounter.Mono + generalCounter.Color;
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.BLACK_AND_WHITE_COPY_JOBS);
            generalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
            generalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printerDevice);
            generalCounter.Total = generalCounter.Mono + generalCounter.Color;
            Statistic.AddCounter(printerDevice, generalCounter);

            generalCounter = new Counter(CounterType.TOTAL_SCAN_JOBS);
            // Unlike the pairs above, Mono and Color here come from two different columns rather
            // than from two index values of one column.
            generalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1", printerDevice);
            generalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", printerDevice);
            // This is the last counter added, with Total again the sum of its two parts.
            generalCounter.Total = generalCounter.Mono + generalCounter.Color;
            Statistic.AddCounter(printerDevice, generalCounter);

            #endregion
        }

        #endregion
    }
}
