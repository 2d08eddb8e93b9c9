/*
 * Reads a copier-class model through CanonStatistics on the shared printerDevice field. Copier,
 * duplex, colour and scan flags are true and fax is false. The serial number is inherited, while
 * firmware is an SNMP read that returns an empty string on error. Counters come entirely from a
 * CanonDefaultEngine2 built over the same device, and supplies come from the base loader without
 * changes.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonWG7000 : CanonStatistics
    {
        public CanonWG7000(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");

        }

        public override string GetFirmwareVersion()
        {

            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", printerDevice).ToString();

            }
            catch
            {
                // Any exception from the firmware read is turned into an empty string.
                return string.Empty;
            }
        }

        // Capabilities
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsScan() => printerDevice.IsScan = true;


        // Counters and Supplies
        public override void LoadCountersList()
        {
            // A new CanonDefaultEngine2 is created over the same device object, so its counters
            // are added to printerDevice rather than this instance.
            new CanonDefaultEngine2(printerDevice).LoadCountersList();
        }

        /// <summary>
        /// This override only calls the base loader, so supplies are reported exactly as the base
        /// class reads them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
