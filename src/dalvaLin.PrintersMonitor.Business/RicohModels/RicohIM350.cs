/*
 * Declares this model monochrome while marking copier, duplex, fax and scan as present, all as
 * fixed values rather than device queries. The firmware text joins two SNMP readings with a ¬
 * separator, and counters and supplies come from RicohStatistics.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIM350 : RicohStatistics
    {
        public RicohIM350(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void GetIsColor()
        {
            // The only flag in this class fixed to false.
            this.PrinterDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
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
            // Any exception from either query is swallowed and the whole result becomes an empty
            // string, so a partial value is never returned.
            try
            {
                var firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString();
                var firmwareID = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.PrinterDevice).ToString();

                return $"{firmwareVersion}¬{firmwareID}";
            }
            catch
            {
                return String.Empty;
            }
        }
    }
}
