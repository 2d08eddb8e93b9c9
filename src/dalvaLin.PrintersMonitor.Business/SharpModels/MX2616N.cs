/*
 * Collects this model's counters over SNMP. It starts with whatever the base class loads, then
 * adds prints, copies, pages, e-mail scans, print-job pages, sent scans and scan files. Each
 * counter with a mono and color split sets Total to Mono plus Color after the color readings are
 * summed, so the three values stay consistent. The device passed to the constructor is kept in
 * _printerDevice and used for every query and AddCounter call.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX2616N : SharpStatistics
    {
        #region Constructor
        public MX2616N(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // Stored before logging, because the log message reads this field's properties.
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }
        #endregion Constructor

        #region Public Methods
        public override void LoadCountersList()
        {
            // Base counters are added first, and the counters below are added after them.
            base.LoadCountersList();

            Counter COUNT_PRINTS = new Counter(CounterType.Prints);
            COUNT_PRINTS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", _printerDevice);
            // Color sums four readings. With Mono 1000 and color parts of 200, 50, 10 and 5, Color
            // is 265 and Total becomes 1265.
            COUNT_PRINTS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", _printerDevice)
                + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.64", _printerDevice)
                + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.80", _printerDevice)
                + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.82", _printerDevice);
            COUNT_PRINTS.Total = COUNT_PRINTS.Mono + COUNT_PRINTS.Color;
            Statistic.AddCounter(_printerDevice, COUNT_PRINTS);

            Counter COUNT_COPIES = new Counter(CounterType.Copies);
            COUNT_COPIES.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", _printerDevice);
            // Copies sum three color readings, one fewer than prints. Total again equals Mono plus
            // Color.
            COUNT_COPIES.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", _printerDevice)
                + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", _printerDevice)
                + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", _printerDevice);
            COUNT_COPIES.Total = COUNT_COPIES.Mono + COUNT_COPIES.Color;
            Statistic.AddCounter(_printerDevice, COUNT_COPIES);

            Counter COUN_PRINT_PAPER_TOTAL = new Counter(CounterType.PagesTotal);
            // The page total is a single read with no mono or color split.
            COUN_PRINT_PAPER_TOTAL.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_PRINT_PAPER_TOTAL);

            // E-mail scans are read from the .5.5 subtree. Their Total is derived from the two
            // reads, not read from the device.
            Counter COUNT_SCANS_EMAILS = new Counter(CounterType.Scans_Emails);
            COUNT_SCANS_EMAILS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", _printerDevice);
            COUNT_SCANS_EMAILS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", _printerDevice);
            COUNT_SCANS_EMAILS.Total = COUNT_SCANS_EMAILS.Mono + COUNT_SCANS_EMAILS.Color;
            Statistic.AddCounter(_printerDevice, COUNT_SCANS_EMAILS);

            // This is recorded under CounterType.PrintJob_Pages, and its Total is Mono plus Color.
            Counter COUNT_PRINT_JOB_TOTAL = new Counter(CounterType.PrintJob_Pages);
            COUNT_PRINT_JOB_TOTAL.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", _printerDevice);
            COUNT_PRINT_JOB_TOTAL.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", _printerDevice);
            COUNT_PRINT_JOB_TOTAL.Total = COUNT_PRINT_JOB_TOTAL.Mono + COUNT_PRINT_JOB_TOTAL.Color;
            Statistic.AddCounter(_printerDevice, COUNT_PRINT_JOB_TOTAL);

            Counter COUNT_SCANS = new Counter(CounterType.Scans_Send);
            COUNT_SCANS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51", _printerDevice);
            // Sent scans add two color readings together before Total is derived. For example,
            // Mono 40 with color parts 10 and 2 gives a Total of 52.
            COUNT_SCANS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.53", _printerDevice)
                + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.54", _printerDevice);
            COUNT_SCANS.Total = COUNT_SCANS.Mono + COUNT_SCANS.Color;
            Statistic.AddCounter(_printerDevice, COUNT_SCANS);

            Counter COUNT_SCANS_FILES = new Counter(CounterType.ScanFiles_Total);
            // Scan files are a single total read with no split.
            COUNT_SCANS_FILES.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.70", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_SCANS_FILES);
        }
        #endregion Public Methods
    }
}
