/*
 * Describes a duplex-only mono model. The capability getters set fixed flags, the firmware string
 * is read over SNMP, and supplies are loaded by handing the device to RicohSP4510SF, whose web
 * parse of the supply page fills this device's list. Counters are not overridden, so they come
 * from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP4510DN : RicohStatistics
    {
        public RicohSP4510DN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Fixed capability values for this model; nothing is queried on the device.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        /// <summary>
        /// Reads the same two SNMP values as RicohSP4510SF and joins them in the same format.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Both values are joined with a "¬" separator; if either query fails, the whole
                // result is an empty string.
                return "System: " + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString() + "¬" + "NIB: " +
                       SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Supplies are loaded by an RicohSP4510SF instance on the same device object, so they
            // are written into printerDevice.
            new RicohSP4510SF(printerDevice).LoadSuppliesList();
        }
    }
}
