/*
 * Reads one SNMP page count from the device and records it as both a total page counter and a
 * lifetime mono counter, leaving supply reading entirely to KyoceraStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.Monitor.Business.Counters.CounterType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class Kyocera2000D : KyoceraStatistics
    {
        public Kyocera2000D(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(PageCountTotal);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            // The lifetime mono counter reuses the value already read instead of querying the
            // device again, so both counters always carry the same number in Total and Mono.
            Counter counterMain = new Counter(LifeMono);
            counterMain.Total = counter.Total;
            counterMain.Mono = counter.Total;

            Statistic.AddCounter(printerDevice, counterMain);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
