/*
 * Reads a single meter counter for one printer model over SNMP and loads supplies with no
 * model-specific changes, using the printerDevice field the constructor sets.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    public class Z002 : OkidataStatistics
    {
        public Z002(PrinterDevice printerDevice)
        {
            // A null device throws when the following log line dereferences it.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Meter Total
            Counter c = new Counter(CounterType.MeterTotal);
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral , printerDevice);
            c.Mono = c.Total;
            c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0",printerDevice);
            // Mono comes from its own OID while Total stays the OidGeneral reading, so Total is
            // not recomputed from Mono and Color.
            c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0",printerDevice);
            
            Statistic.AddCounter(printerDevice , c);
        }
        #region Supplies
        public override void LoadSuppliesList()
        {
            // Supplies are taken exactly as the base class loads them.
            base.LoadSuppliesList();
        }
        #endregion
    }
}
