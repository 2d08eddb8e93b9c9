/*
 * Reads this model's counters over SNMP and adds each one to the statistics of the device stored
 * by the constructor. Supply loading is left to the base class. Prints, copies and scans derive
 * Total from Mono plus Color. The overall total, pages, faxes and print-job pages are single
 * reads.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX2700 : SharpStatistics
    {
        #region Constructor
        public MX2700(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Stored before logging, because the log message reads this field's properties.
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion Constructor

        #region Public Methods
        public override void LoadCountersList()
        {
            Counter COUNT_TOTAL = new Counter(CounterType.CountersTotal);
            COUNT_TOTAL.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_TOTAL);

            Counter COUNT_PRINTS = new Counter(CounterType.Prints);
            // Total is derived after both reads, so Mono 700 and Color 300 give 1000.
            COUNT_PRINTS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", _printerDevice);
            COUNT_PRINTS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", _printerDevice);
            COUNT_PRINTS.Total = COUNT_PRINTS.Mono + COUNT_PRINTS.Color;
            Statistic.AddCounter(_printerDevice, COUNT_PRINTS);

            Counter COUN_PRINT_PAPER_TOTAL = new Counter(CounterType.PagesTotal);
            COUN_PRINT_PAPER_TOTAL.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_PRINT_PAPER_TOTAL);

            Counter COUN_COPIES = new Counter(CounterType.Copies);
            COUN_COPIES.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", _printerDevice);
            // Color uses += on a new counter. This adds the sum of three readings to whatever
            // value Color starts with, and Total is then Mono plus Color.
            COUN_COPIES.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", _printerDevice) +
                                 SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", _printerDevice) +
                                 SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", _printerDevice);
            COUN_COPIES.Total = COUN_COPIES.Mono + COUN_COPIES.Color;
            Statistic.AddCounter(_printerDevice, COUN_COPIES);

            Counter COUN_FAXE = new Counter(CounterType.Faxes);
            // Faxes are a single Total read from the .10.4 subtree.
            COUN_FAXE.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.61", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_FAXE);

            Counter COUNT_PRINT_JOB_TOTAL = new Counter(CounterType.PrintJob_PagesTotal);
            // Print-job pages are recorded as one Total, with no mono or color split.
            COUNT_PRINT_JOB_TOTAL.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_PRINT_JOB_TOTAL);

            Counter COUNT_SCANS = new Counter(CounterType.Scans);
            // Scans are read from the .12.4 subtree, and Total is Mono plus Color.
            COUNT_SCANS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.51", _printerDevice);
            COUNT_SCANS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.53", _printerDevice);
            COUNT_SCANS.Total = COUNT_SCANS.Mono + COUNT_SCANS.Color;
            Statistic.AddCounter(_printerDevice, COUNT_SCANS);
        }

        /// <summary>
        /// Only delegates to the base class, so supplies load exactly as they do there.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
        #endregion Public Methods
    }
}
