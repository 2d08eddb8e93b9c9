/*
 * Reads a fixed set of counters from a Xerox device over SNMP and registers each one through
 * Statistic.AddCounter, in a fixed order. No row indexes are discovered: rows 1, 8, 9 and 103 are
 * written directly into the OIDs, and FAX reads from a separate table branch. Each counter sets
 * only Total. SCAN, PAGES_MONOCHROMATIC and SINGLE_COLOR each sum two reads, one from row 1 and
 * one from row 9. The constructor must set printerDevice because every read targets it, and
 * supplies come unchanged from the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentrePro35 : XeroxStatistics
    {
        #region Constructor

        public XeroxWorkCentrePro35(PrinterDevice printerDevice)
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
            // FAX reads under .53.19 instead of the .53.13 branch that every other counter here
            // uses.
            counterFax.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.19.2.1.6.1.20.19", printerDevice);
            Statistic.AddCounter(printerDevice, counterFax);

            // Counter SCAN COLOR reads.
            Counter counterScanColor = new Counter(CounterType.SCAN_COLOR);
            // SCAN_COLOR reads row 8, while the two-row sums below use row 9.
            counterScanColor.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.8.20.13", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanColor);

            // Counter SCAN reads.
            Counter counterScan = new Counter(CounterType.SCAN);
            counterScan.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printerDevice);
            // Adds row 9's .20.5 to row 1's .20.9; for example, 300 plus 45 gives a SCAN total of
            // 345.
            counterScan.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.5", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan);

            // ******************************************************************************************************
            // Counter PAGES MONOCHROMATIC reads.
            Counter counterPagesMonochromatic = new Counter(CounterType.PAGES_MONOCHROMATIC);
            counterPagesMonochromatic.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.10", printerDevice);
            // The same two-row sum as SCAN, using .20.10 from row 1 and .20.6 from row 9.
            counterPagesMonochromatic.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.6", printerDevice);
            Statistic.AddCounter(printerDevice, counterPagesMonochromatic);

            // ******************************************************************************************************
            // Counter SINGLE COLOR reads.
            Counter counterSingleColor = new Counter(CounterType.SINGLE_COLOR);
            counterSingleColor.Total = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.8", printerDevice);
            // The same pattern again, using .20.8 from row 1 and .20.4 from row 9.
            counterSingleColor.Total += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.4", printerDevice);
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
