/*
 * Builds five counters for one printer from SNMP integer reads. General uses the base class OID;
 * Print, PrintA4, PrintA4Duplex and PrintDuplex use fixed OIDs. The base counter loader is not
 * called, so these are the only counters this class adds. Each counter gets Mono equal to Total
 * and no Color value, and is passed to Statistic.AddCounter as soon as it is filled.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetP3005 : HPStatistics
    {
        #region Constructors

        public HPLaserJetP3005(PrinterDevice printerDevice)
        {
            Device = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }


        #endregion

        #region Public Methods

        public override void LoadCountersList()
        {
            // One variable is reused, but a new Counter is created before each read, so a counter
            // already passed to AddCounter is never changed afterwards.
            Counter counter = new Counter(Monitor.Business.Counters.CounterType.General);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            counter.Mono = counter.Total;
            Statistic.AddCounter(Device, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.Print);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.6.1.1.2.0", Device);
            counter.Mono = counter.Total;
            Statistic.AddCounter(Device, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.PrintA4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0", Device);
            counter.Mono = counter.Total;
            Statistic.AddCounter(Device, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.PrintA4Duplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.101.0", Device);
            counter.Mono = counter.Total;
            Statistic.AddCounter(Device, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.PrintDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3.26.0", Device);
            counter.Mono = counter.Total;
            Statistic.AddCounter(Device, counter);
        }

        #endregion
    }
}
