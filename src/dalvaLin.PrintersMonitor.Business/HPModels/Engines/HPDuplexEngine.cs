/*
 * Reads one SNMP value, the duplex page count, each time LoadCountersList runs, and adds it to the
 * device's counters as a Duplex counter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines
{
    /// <summary>
    /// Adds the HP duplex page count (duplex-page-count of the HP laser MIB), all mono.
    /// </summary>
    public class HPDuplexEngine : HPStatistics
    {
        private const string OidDuplexPageCount = ".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0";

        public HPDuplexEngine(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: HP 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            Counter duplex = new Counter(CounterType.Duplex);
            // The value is stored exactly as read, in both Total and Mono. Unlike
            // HPAccentCountersRule, there is no fallback for a zero or negative answer, and Color
            // is never set here.
            duplex.Total = duplex.Mono = SnmpHelper.GetResponseInt32(OidDuplexPageCount, printerDevice);
            Statistic.AddCounter(printerDevice, duplex);
        }
    }
}
