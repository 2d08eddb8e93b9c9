/*
 * Extends the shared Kyocera counter load with two counters read from single OIDs, leaving
 * everything else to KyoceraStatistics. After base.LoadCountersList runs, it adds a TotalPages
 * counter and a TotalTray counter, each with Mono equal to Total.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcoSysP3055dn : KyoceraStatistics
    {
        // Methods

        public KyoceraEcoSysP3055dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            Counter counter2;
            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalPages);
            // The chained assignment stores the one reading into Mono and then into Total, so both
            // hold the same value. A reading of 1200 gives Total 1200 and Mono 1200.
            counter2.Total  = counter2.Mono= SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter2);

            counter2 = new Monitor.Business.Counters.Counter(Monitor.Business.Counters.CounterType.TotalTray);
            counter2.Total = counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter2);
        }
    }
}
