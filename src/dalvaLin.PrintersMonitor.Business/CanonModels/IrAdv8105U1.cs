/*
 * Overrides only the serial number and counters. The serial comes from a Canon table OID cleaned
 * by the inherited ClearSerialNumber, counters come from the older CanonDefaultEngine, and
 * supplies use the base reader as is.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IrAdv8105U1 : CanonStatistics
    {
        public IrAdv8105U1(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override string GetSerialNumber()
        {
            string serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1", printer).ToString();
            // Passes the raw SNMP text through the inherited cleanup before returning it.
            serial = ClearSerialNumber(serial);
            return serial;
        }

        public override void LoadCountersList()
        {
            new CanonDefaultEngine(printer).LoadCountersList();
        }

    }
}
