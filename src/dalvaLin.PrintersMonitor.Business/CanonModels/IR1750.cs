/*
 * Reads one model through CanonStatistics on the shared printerDevice field. The serial is a raw
 * SNMP read, counters are delegated to a CanonDefaultEngine over the same device, and supplies are
 * the base loader's result. Capabilities and firmware are inherited.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR1750 : CanonStatistics
    {
        public IR1750(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override string GetSerialNumber()
        {
            // The text is returned as read, without ClearSerialNumber, and there is no try, so a
            // failed read propagates.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printerDevice).ToString();
        }

        // Counters and Supplies
        public override void LoadCountersList()
        {
            // The engine shares printerDevice, so the counters it loads belong to this device.
            new CanonDefaultEngine(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
