/*
 * Sets fixed flags for a color model that copies, scans and prints duplex but has no fax. It reads
 * firmware in one SNMP request with no fallback and takes counters from CanonLBPEngine. Supplies
 * pass straight through to the base.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using static dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanonMF742C : CanonStatistics
    {

        public CanonMF742C(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }
        /// <summary>
        /// Fax is the only one of this model's flags set to false.
        /// </summary>
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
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
        public override string GetFirmwareVersion()
        {
            // A failed read throws to the caller.
            return GetResponse(".1.3.6.1.4.1.1602.1.1.1.4.0", this.printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // Only forwards to the base.
            base.LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            // Counters come only from CanonLBPEngine.
            var canonCounters = new CanonLBPEngine(this.printerDevice);
            canonCounters.LoadCountersList();
        }
    }
}
