/*
 * Inherits counter and supply reading from RicohStatistics and overrides only the firmware report.
 * That report joins three SNMP responses with ¬ separators, giving A¬B¬C, and both separators stay
 * in place even if a response is empty.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMp4054 : RicohStatistics
    {
        public RicohMp4054(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice)}¬" +          //"System";
                   $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice)}¬" +       //"NIB";
                   $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.16.29.2.1.1.1", printerDevice)}";   //"MFP";
        }
    }
}
