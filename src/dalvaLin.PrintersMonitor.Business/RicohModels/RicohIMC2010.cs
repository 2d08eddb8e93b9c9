/*
 * Marks this model as color, copier, duplex, fax and scan through fixed values and builds a
 * firmware string from two SNMP readings. Counters and supplies come from RicohStatistics
 * unchanged.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohIMC2010 : RicohStatistics
    {
        public RicohIMC2010(Monitor.Business.PrinterDevice printerDevice)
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
            // If either query throws, the catch returns an empty string, so callers never see a
            // half-built value; on success the result has the form "version¬id".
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
