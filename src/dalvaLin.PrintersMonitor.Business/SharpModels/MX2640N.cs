/*
 * Reads this model's counters over SNMP and adds each one to the statistics of the device held in
 * _printerDevice. The counters are filled in a fixed order: overall total, prints, copies, e-mail
 * scans, print jobs, then paper pages. Some Total values are read directly from the device and
 * others are derived as Mono plus Color, so a change to one counter should keep the pattern that
 * counter already uses.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX2640N : SharpStatistics
    {
        #region Constructor
        public MX2640N(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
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
            // The overall total comes from the base class's OidGeneral.
            COUNT_TOTAL.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_TOTAL);

            Counter COUNT_PRINTS = new Counter(CounterType.Prints);
            // Total, Mono and Color are independent reads, so they need not add up.
            COUNT_PRINTS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", _printerDevice);
            COUNT_PRINTS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", _printerDevice);
            COUNT_PRINTS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_PRINTS);

            Counter COUN_COPIES = new Counter(CounterType.Copies);
            COUN_COPIES.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", _printerDevice);
            COUN_COPIES.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", _printerDevice);
            COUN_COPIES.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", _printerDevice);
            // Color is built from three readings, for example 400 + 30 + 2 = 432. Total stays the
            // value read directly at .60.
            COUN_COPIES.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", _printerDevice);
            COUN_COPIES.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_COPIES);

            // This is recorded as Scans_Emails despite the variable name. Total is derived here,
            // so Mono 80 and Color 20 give 100.
            Counter COUNT_SCANS = new Counter(CounterType.Scans_Emails);
            COUNT_SCANS.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", _printerDevice);
            COUNT_SCANS.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", _printerDevice);
            COUNT_SCANS.Total = COUNT_SCANS.Mono + COUNT_SCANS.Color;
            Statistic.AddCounter(_printerDevice, COUNT_SCANS);

            Counter COUNT_PRINT_JOB_TOTAL = new Counter(CounterType.PrintJob_Total);
            // The print-job Total is read from .10.4.50 instead of being summed from the mono and
            // color reads below it.
            COUNT_PRINT_JOB_TOTAL.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", _printerDevice);
            COUNT_PRINT_JOB_TOTAL.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", _printerDevice);
            COUNT_PRINT_JOB_TOTAL.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUNT_PRINT_JOB_TOTAL);

            Counter COUN_PRINT_PAPER_TOTAL = new Counter(CounterType.PagesTotal);
            // The page total is a single read with no split.
            COUN_PRINT_PAPER_TOTAL.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", _printerDevice);
            Statistic.AddCounter(_printerDevice, COUN_PRINT_PAPER_TOTAL);
        }
        #endregion Public Methods
    }
}
