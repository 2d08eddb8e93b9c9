/*
 * Reads five page counters for one printer model over SNMP and adds each to the device through
 * Statistic.AddCounter. Supplies come from the inherited LoadSuppliesList, since it is not
 * overridden here. Each read passes 0 as its third argument, and every group apart from
 * TotalImpressions sets Total to Mono + Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class C830 : OkidataStatistics
    {
        #region Constructors

        /// <summary>
        /// Stores the device that LoadCountersList reads from and writes into, and logs which
        /// device is being read.
        /// </summary>
        public C830(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Unlike the C610 reader, no value is reused between groups, so their order only sets the
        /// order in which counters are added.
        /// </summary>
        public override void LoadCountersList()
        {
            // Get Total serial
            Counter statistic = new Counter(CounterType.TotalImpressions);
            statistic.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice, 0);//OID of Total of the printer. 
            Statistic.AddCounter(_printerDevice, statistic);

            // pageTotalPrinted (1000)
            statistic = new Counter(CounterType.TotalPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", _printerDevice, 0);
            // Total is computed from the two reads, so 300 color and 700 mono give 1000.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageUiPrinted (1001)
            statistic = new Counter(CounterType.TotalPagesUI);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageMonoPrinted (5)
            statistic = new Counter(CounterType.TotalMonoPages);
            // The mono and color page groups read neighbouring columns of the same row: 2 and 4
            // for mono pages, 3 and 5 for color pages.
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.3", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.3", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageColorPrinted (6)
            statistic = new Counter(CounterType.TotalColorPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.3", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.3", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);
        }

        #endregion
    }
}
