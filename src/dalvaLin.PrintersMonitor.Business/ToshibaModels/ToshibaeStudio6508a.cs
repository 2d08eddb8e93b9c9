/*
 * Describes one model by setting constant capability flags and delegating counter reading to
 * ToshibaDefaultEngine2 for the same device.
 */
using System.Net.NetworkInformation;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio6508a : ToshibaStatistics
    {
        public ToshibaeStudio6508a(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// None of these flags is read from the device: copier, fax and scan are true, color and
        /// duplex false.
        /// </summary>
        public override void GetIsCopier()    => Device.IsCopier  = true;
        public override void GetIsFax()       => Device.IsFax     = true;
        public override void GetIsColor()     => Device.IsColor   = false;
        public override void GetIsDuplex()    => Device.IsDuplex  = false;
        public override void GetIsScan()      => Device.IsScan    = true;
        /// <summary>
        /// A new engine is created on each call and records counters for this Device.
        /// </summary>
        public override void LoadCountersList() => new ToshibaDefaultEngine2(Device).LoadCountersList();

    }
}
