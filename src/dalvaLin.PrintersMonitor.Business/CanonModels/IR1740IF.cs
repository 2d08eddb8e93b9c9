/*
 * Reads one model through CanonStatistics on the shared printerDevice field. Copier, duplex, fax
 * and scan flags are true and colour is false. Counters come from a CanonDefaultEngine2 over the
 * same device. The serial is an SNMP read cleaned by ClearSerialNumber, and firmware is a plain
 * SNMP read. Supplies are the base loader's result unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IR1740IF : CanonStatistics
    {
        public IR1740IF(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        // Capabilities
        public override void GetIsColor() => printerDevice.IsColor = false;

        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        // Counters and Supplies
        public override void LoadCountersList()
        {
            // The engine works on this same printerDevice, so its counters end up on this device.
            new CanonDefaultEngine2(printerDevice).LoadCountersList();
        }

        public override string GetSerialNumber()
        {
            // The read is unguarded, so any SNMP exception propagates; the result is cleaned by
            // ClearSerialNumber.
            string s = SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", printerDevice).ToString();
            s = ClearSerialNumber(s);
            return s;
        }

        public override string GetFirmwareVersion()
        {
            // The firmware read has no try, so an exception reaches the caller instead of yielding
            // an empty string.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // Supplies come from the base loader without changes.
            base.LoadSuppliesList();
        }
    }
}
