/*
 * Reads one model's usage counters over SNMP and records them against the device. The constructor
 * keeps the device in the inherited _printerDevice field, and LoadCountersList reuses it for every
 * query and every Statistic.AddCounter call, so the constructor must run first. Each counter is
 * built, filled from one or more integer reads, and added before the next one starts.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX2614N : SharpStatistics
    {
        #region Constructor
        public MX2614N(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Assigned before the log line, because the log message reads Manufacturer, Model and
            // IpAddressResolved from this field.
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion Constructor

        #region Public Methods

        public override void LoadCountersList()
        {
            // The overall counter reads the OidGeneral value inherited from the base class instead
            // of a literal OID.
            Counter COUNT_TOTAL = new Counter(CounterType.CountersTotal);
            COUNT_TOTAL.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_TOTAL);

            // Total, Mono and Color are three separate reads. Total is not computed from the other
            // two, so it need not equal their sum.
            Counter COUNT_PRINTS = new Counter(CounterType.Prints);
            COUNT_PRINTS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", _printerDevice);
            COUNT_PRINTS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", _printerDevice);
            COUNT_PRINTS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_PRINTS);

            Counter COUN_COPIES = new Counter(CounterType.Copies);
            COUN_COPIES.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", _printerDevice);
            COUN_COPIES.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", _printerDevice);
            COUN_COPIES.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", _printerDevice);
            // Color accumulates three readings. If .63, .64 and .80 return 100, 20 and 5, Color
            // ends at 125, while Total keeps the value read at .60.
            COUN_COPIES.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", _printerDevice);
            COUN_COPIES.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_COPIES);

            Counter COUN_PRINT_PAPER_TOTAL = new Counter(CounterType.PagesTotal);
            COUN_PRINT_PAPER_TOTAL.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_PRINT_PAPER_TOTAL);

            // Scans come from the .8.4 subtree and follow the same independent total, mono and
            // color pattern as prints.
            Counter COUNT_SCANS = new Counter(CounterType.Scans);
            COUNT_SCANS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50", _printerDevice);
            COUNT_SCANS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.51", _printerDevice);
            COUNT_SCANS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.53", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_SCANS);
        }

        #endregion Public Methods
    }
}
