/*
 * Canon model handler for a mono duplex printer without copy, fax or scan. Firmware and drum part
 * numbers are read over SNMP with no exception handling, so a failed read reaches the caller.
 * Counters come from CanonLBPEngine.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonLBP214 : CanonStatistics
    {
        public CanonLBP214(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // There is no try/catch, so any exception from the read propagates.
            return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Only PhotoConductor supplies get a part number. The response is cut with Remove(0,
            // 6) and then Remove(6, 12), so it needs at least 24 characters. For exactly 24
            // characters it keeps characters 6 through 11. A shorter response throws
            // ArgumentOutOfRangeException.
            foreach (var supply in this.printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.PhotoConductor)
                {
                    var tmp = GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
                    supply.PartNumber = tmp.Remove(0, 6).Remove(6, 12);
                }
            }
        }

        public override void LoadCountersList()
        {
            // Counters skip the base and are loaded entirely by CanonLBPEngine.
            var canonCounters = new CanonLBPEngine(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
