/*
 * Makes a full-colour multifunction model with no duplex known to the monitor, bound to one
 * PrinterDevice. Counters come from a ToshibaDefaultEngine2 built on the same device, and supplies
 * come from the base reading. Firmware comes from one SNMP query. The capability flags are fixed
 * values written onto the device, not read from it.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio2555c: ToshibaStatistics
    {
        public ToshibaeStudio2555c(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            // The device has to be stored before the log line, because the interpolation reads
            // manufacturer, model and address through this field; a null device throws here.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The engine gets the same PrinterDevice, so the counters it loads land on this
            // device.
            new ToshibaDefaultEngine2(printerDevice).LoadCountersList();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        public override string GetFirmwareVersion()
        {
            // Whatever object the query returns is turned to text with ToString, so the firmware
            // string is the device's raw answer.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1129.2.3.50.1.2.4.1.62.1.1", printerDevice).ToString();
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
    }
}
