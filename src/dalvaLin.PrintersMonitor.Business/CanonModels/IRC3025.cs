/*
 * Reads this model's firmware version from a scalar Canon OID and takes its counters from
 * CanonDefaultEngine2, leaving everything else to CanonStatistics.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IRC3025 : CanonStatistics
    {
        public IRC3025(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override string GetFirmwareVersion()
        {
            // Despite its name, serial holds the firmware version text read from this scalar OID
            // ending in .0.
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printer).ToString();
            return serial;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }

    }
}
