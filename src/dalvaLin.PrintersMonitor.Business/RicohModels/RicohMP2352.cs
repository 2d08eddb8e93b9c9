/*
 * Builds the three-part firmware string for one model from three SNMP reads sent to the device
 * kept by the constructor. All other readings come unchanged from the shared Ricoh statistics base
 * class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP2352 : RicohStatistics
    {

        public RicohMP2352(PrinterDevice printerDevice)
        {
            // Stored in the inherited field, because each firmware read below passes this device
            // to SnmpHelper.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Joins three firmware readings with '¬' as the separator between labelled parts. Nothing
        /// here catches a failed read.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString()
                + "¬NIB:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString()
                + "¬Web image monitor:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.16.29.2.1.1.1", printerDevice).ToString();
        }

    }
}
