/*
 * Reads a fixed set of counters from a Xerox device over SNMP and registers each one through
 * Statistic.AddCounter, in a fixed order. No row indexes are discovered: rows 1, 10, 11 and 103 of
 * the same enterprise table are written directly into the OIDs. Each counter sets only Total.
 * SCAN, PAGES_MONOCHROMATIC and SINGLE_COLOR each sum two reads, one from row 1 and one from row
 * 10. The constructor must set printerDevice because every read targets it, and supplies come
 * unchanged from the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentrePro238 : XeroxStatistics
    {
        #region Constructor

        public XeroxWorkCentrePro238(PrinterDevice printerDevice)
            : base()
        {
            // All counter reads below use this inherited field, so it has to be assigned before
            // LoadCountersList is called.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #endregion

        #region LoadCountersList

        public override void LoadCountersList()
        {
            // Counter Total reads.
            Counter counterPrinterTotal = new Counter(CounterType.TOTAL);
            counterPrinterTotal.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrinterTotal);

            // Counter COPY reads.
            Counter counterCopy = new Counter(CounterType.COPY);
            counterCopy.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopy);

            // Counter PRINT reads.
            Counter counterPrint = new Counter(CounterType.PRINT);
            // Print counts come from row 103 rather than from row 1 like the total and copy
            // counts.
            counterPrint.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrint);

            // Counter FAX reads.
            Counter counterFax = new Counter(CounterType.FAX);
            // FAX and SCAN_COLOR both read row 11, at suffixes .20.14 and .20.13.
            counterFax.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.14", printerDevice);
            Statistic.AddCounter(printerDevice, counterFax);

            // Counter SCAN COLOR reads.
            Counter counterScanColor = new Counter(CounterType.SCAN_COLOR);
            counterScanColor.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanColor);

            // Counter SCAN reads.
            Counter counterScan = new Counter(CounterType.SCAN);
            counterScan.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printerDevice);
            // Adds row 10's .20.5 to row 1's .20.9; for example, 500 plus 120 gives a SCAN total
            // of 620.
            counterScan.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.5", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan);

            // ******************************************************************************************************
            // Counter PAGES MONOCHROMATIC reads.
            Counter counterPagesMonochromatic = new Counter(CounterType.PAGES_MONOCHROMATIC);
            counterPagesMonochromatic.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.10", printerDevice);
            // The same two-row sum as SCAN, using .20.10 from row 1 and .20.6 from row 10.
            counterPagesMonochromatic.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.6", printerDevice);
            Statistic.AddCounter(printerDevice, counterPagesMonochromatic);

            // ******************************************************************************************************
            // Counter SINGLE COLOR reads.
            Counter counterSingleColor = new Counter(CounterType.SINGLE_COLOR);
            counterSingleColor.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.8", printerDevice);
            // The same pattern again, using .20.8 from row 1 and .20.4 from row 10.
            counterSingleColor.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.4", printerDevice);
            Statistic.AddCounter(printerDevice, counterSingleColor);
        }

        #endregion

        #region LoadSuppliesList

        public override void LoadSuppliesList()
        {
            // There are no device-specific supply OIDs, so the base class does all supply reading.
            base.LoadSuppliesList();
        }

        #endregion
    }
}
