/*
 * Handles a color multifunction model with all five capability flags fixed to true. Serial number
 * and firmware are single SNMP reads without a fallback. Supplies from the base get unknown
 * capacities, and counters come from CanonDefaultEngine2.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniRC2380 : CanonStatistics
    {

        /// <summary>
        /// Sets the device that every override uses, and logs a debug line before any read.
        /// </summary>
        public CanoniRC2380(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }
        public override string GetSerialNumber()
        {
            // The serial number comes from its own OID, and any exception reaches the caller.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.2.1.4.0", this.printerDevice).ToString();
        }
        public override string GetFirmwareVersion()
        {
            // The firmware read also has no try/catch.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Overwrites every capacity, whatever the base read.
            foreach (Supply supply in this.printerDevice.SuppliesList)
                supply.MaxCapacity = SupplyEmptySpaceStatus.Unknow;
        }
        public override void LoadCountersList()
        {
            // Replaces the base counter load with CanonDefaultEngine2.
            var canonCounters = new CanonDefaultEngine2(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
