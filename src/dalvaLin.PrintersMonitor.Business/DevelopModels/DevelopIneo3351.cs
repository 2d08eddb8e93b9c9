/*
 * Reads a Develop ineo 3351 over SNMP by running the Develop default engine on the same device. It
 * then removes the first OriginalUnitOthers counter the engine added and adds a PrintedScannerMono
 * counter read from vendor OID suffix .1.17.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels
{
    public class DevelopIneo3351 : DevelopStatistics
    {
        public DevelopIneo3351(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            DevelopDefaultEngine develop = new(PrinterDevice);
            develop.LoadCountersList();

            // Remove OriginalUnitOthers
            foreach (var procurementItem in PrinterDevice.CountersList)
            {
                if (procurementItem.Type.Equals(CounterType.OriginalUnitOthers))
                {
                    PrinterDevice.CountersList.Remove(procurementItem);
                    break;
                }
            }

            // Suffix .1.17 is the same OID the engine reads for OriginalUnitOthers, so that value
            // now goes in under PrintedScannerMono, next to the engine's own PrintedScannerMono
            // read from .1.15.
            var oidValue = new Counter(CounterType.PrintedScannerMono)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);
        }
    }
}
