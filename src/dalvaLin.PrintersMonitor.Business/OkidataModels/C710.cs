/*
 * Reads an Okidata C710's page counters over SNMP and appends each one to the device's counter
 * list in a fixed order. The constructor stores the device that every later read queries, and
 * supplies are left to the inherited loader. LoadCountersList first reads the printer's general
 * total plus a colour/mono split. It then builds five more counters, and each sets Total to Mono +
 * Color.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Okidata C710 reader: only the counters are model-specific, and supplies come from the base
    /// class.
    /// </summary>
    public class C710 : OkidataStatistics
    {
        #region Constructors

        public C710(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion


        #region Public Methods

        public override void LoadCountersList()
        {
            // Get Total serial
            Counter statistic = new Counter(CounterType.TotalImpressions);
            // Colour and mono are stored on the impressions counter itself, and they are reused
            // for TotalPagesUI.
            statistic.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice,0);//OID of Total of the printer. 
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", _printerDevice,0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", _printerDevice,0);
            Statistic.AddCounter(_printerDevice, statistic);
            // Kept so TotalPagesUI can take its Color and Mono after statistic is reassigned on
            // the next line.
            Counter totalImpressions = statistic;

            // pageTotalPrinted (1000)
            statistic = new Counter(CounterType.TotalPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", _printerDevice, 0);
            // With the 0 fallback, a failed read counts as zero. For example, Color 1200 with a
            // failed Mono read gives a Total of 1200.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageUiPrinted (1001)
            statistic = new Counter(CounterType.TotalPagesUI);
            // Copies the split from totalImpressions instead of querying the same OIDs again.
            statistic.Color = totalImpressions.Color;
            statistic.Mono = totalImpressions.Mono;
            // This total is recomputed from the copied split, so it can differ from
            // totalImpressions.Total, which comes from OidGeneral. For example, a split of 300 and
            // 700 gives 1000 whatever OidGeneral returned.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageColorPrinted (6)
            statistic = new Counter(CounterType.TotalColorPages);
            // These reads pass no fallback value, unlike the ones above.
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.4", _printerDevice);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.4", _printerDevice);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageMonoPrinted (8)
            statistic = new Counter(CounterType.TotalBlackPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.9", _printerDevice);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.9", _printerDevice);
            // Black pages come from row .9 of the same 150 table, with colour in column 3 and mono
            // in column 4 as for the other page counters.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageFrontPrinted (11)
            statistic = new Counter(CounterType.TotalFrontPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.14", _printerDevice);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.14", _printerDevice);
            // Front pages use row .14 of that table and are the last counter appended.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);
        }

        #endregion
    }
}
