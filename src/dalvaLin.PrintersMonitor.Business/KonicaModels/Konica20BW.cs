/*
 * Reads a Konica device's page counters over SNMP by reusing another Konica model's counter
 * loading on the same device, then adding tray 6 and tray 5 totals. Each tray counter comes from
 * one OID query and is registered through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    public class Konica20BW : KonicaStatistics
    {
        public Konica20BW(Monitor.Business.PrinterDevice printerDevice)
        {
            // LoadCountersList reads from and writes to this field, so it must be set first.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // A new reader is built on the same device, so its counters land on printerDevice before the
            // trays are added.
            new Konica42BW(printerDevice).LoadCountersList();

            //TOTAL TRAY 6
            Counter counter = new(CounterType.Tray6);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.2", printerDevice);
            // Mono copies Total, so the tray reports all its pages as mono.
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            //TOTAL TRAY 5
            counter = new Counter(CounterType.Tray5);
            // This OID differs from tray 6's only in its last index, .3 instead of .2.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.3", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

        }
    }
}
