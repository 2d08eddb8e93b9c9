/*
 * Sets fixed flags for a mono duplex printer without fax, scan or copy. Firmware and serial number
 * are read from their own SNMP OIDs, and either returns empty on any failure. Counter and supply
 * loading stay with the base, and the overrides only forward to it.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP6650 : CanonStatistics
    {

        public CanonLBP6650(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are constants, not device queries.
        /// </summary>
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                // The serial number uses its own OID instead of the base lookup. Any exception
                // gives an empty string.
                return GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", this.printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Passes straight through to the base, the same as not overriding.
            base.LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
