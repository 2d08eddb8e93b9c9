/*
 * Reads a Dell 2330dn printer over SNMP: the constructor stores and logs the device, counter
 * loading reads one general page count and files all of it as mono, and supplies come unchanged
 * from the Dell base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DellModels
{
    public class Dell2330dn : DellStatistics
    {
        public Dell2330dn(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var countersGeneral = new Counter(CounterType.General)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
            };

            // No colour reading is taken, so the whole general count is filed as mono; a Total of
            // 5000 gives Mono 5000.
            countersGeneral.Mono = countersGeneral.Total;
            Statistic.AddCounter(PrinterDevice, countersGeneral);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
