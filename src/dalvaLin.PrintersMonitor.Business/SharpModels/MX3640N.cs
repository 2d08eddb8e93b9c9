/*
 * Declares fixed capabilities for this Sharp model: copier, colour, duplex and scan, with fax off.
 * Counter reading goes to SharpDefaultEngine. Supplies and firmware use the inherited
 * SharpStatistics behaviour, since this class does not override them.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using FensaTra.SDK.Setup;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX3640N : SharpStatistics
    {
        public MX3640N(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList() => new SharpDefaultEngine(printerDevice).LoadCountersList();

        public override void GetIsCopier() => printerDevice.IsCopier = true;
        /// <summary>
        /// The fax flag is written as false on every call, whatever the device reports.
        /// </summary>
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsScan() => printerDevice.IsScan = true;
    }
}
