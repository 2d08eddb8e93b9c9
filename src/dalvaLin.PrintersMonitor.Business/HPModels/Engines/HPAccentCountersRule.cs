/*
 * Reads three values of the HP laser MIB over SNMP for one device and stores them as a single
 * PrintColor counter. The two derived rules differ only in the engine number they pass to the
 * protected constructor, and that number appears only in the debug log.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// Adds the engine's page count split into mono and colour (total-engine-page-count,
    /// total-mono-page-count and total-color-page-count of the HP laser MIB). When the device
    /// gives no total, the total is mono plus colour.
    /// </summary>
    public class HPAccentCountersRule : HPStatistics
    {
        private const string OidTotalPageCount = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.5.0";
        private const string OidMonoPageCount = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0";
        private const string OidColorPageCount = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0";

        /// <summary>
        /// Engine number 4 is used only in the log line; the derived rules pass 7 and 8 and read
        /// exactly the same OIDs.
        /// </summary>
        public HPAccentCountersRule(PrinterDevice printerDevice)
            : this(printerDevice, 4)
        {
        }

        /// <summary>
        /// The engine number is used only in the log text. It has no effect on what
        /// LoadCountersList reads.
        /// </summary>
        protected HPAccentCountersRule(PrinterDevice printerDevice, int engineNumber)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP " + engineNumber + " requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.PrintColor);
            counter.Mono = SnmpHelper.GetResponseInt32(OidMonoPageCount, printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(OidColorPageCount, printerDevice);
            // Total is read after mono and colour, so the fallback below can replace it from the
            // two values already read.
            counter.Total = SnmpHelper.GetResponseInt32(OidTotalPageCount, printerDevice);
            // A zero or negative total is replaced by the sum. For example, mono 1200 and colour
            // 300 give 1500. A positive total is kept as the device reported it, even when it
            // differs from that sum.
            if (counter.Total <= 0)
            {
                counter.Total = counter.Mono + counter.Color;
            }
            Statistic.AddCounter(printerDevice, counter);
        }
    }
}
