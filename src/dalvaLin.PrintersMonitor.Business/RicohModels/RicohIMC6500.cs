/*
 * Declares this model as color with copier, duplex, fax and scan by fixed assignment, and reports
 * firmware as two SNMP readings joined by ¬. Counters and supplies are inherited from
 * RicohStatistics.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIMC6500 : RicohStatistics
    {
        public RicohIMC6500(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Unlike the IM350 and IMC2010 classes there is no try/catch, so an exception from
            // either query reaches the caller instead of becoming an empty string.
            var firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString();
            var firmwareID = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.PrinterDevice).ToString();

            return $"{firmwareVersion}¬{firmwareID}";
        }
    }
}
