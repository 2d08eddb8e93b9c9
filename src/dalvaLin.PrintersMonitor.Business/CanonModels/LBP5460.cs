/*
 * Reads counters through CanonDefaultEngine2 and the serial number from a scalar Canon OID,
 * cleaned by the inherited ClearSerialNumber; supplies and capability flags use the base class.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class LBP5460 : CanonStatistics
    {
        public LBP5460(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine2(printer).LoadCountersList();
        }

        public override string GetSerialNumber()
        {
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printer).ToString();
            // Cleans the raw text before returning it.
            serial = ClearSerialNumber(serial);
            return serial;
        }
    }
}
