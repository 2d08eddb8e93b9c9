/*
 * Describes one model: counters come from ToshibaDefaultEngine2, MAC address lookup is passed to
 * the base class, and the capability flags are fixed values. The class has no access modifier, so
 * it is internal to its assembly.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Net.NetworkInformation;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    class ToshibaeStudio527s : ToshibaStatistics
    {
        public ToshibaeStudio527s(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// Only forwards to the base lookup with the given device, which may differ from this
        /// instance's Device.
        /// </summary>
        public override string GetMacAddress(PrinterDevice printerDevice)
        {
            return base.GetMacAddress(printerDevice);
        }

        /// <summary>
        /// A new engine per call reads this Device's counters.
        /// </summary>
        public override void LoadCountersList() => new ToshibaDefaultEngine2(Device).LoadCountersList();

        /// <summary>
        /// Fixed flags with no device query: copier, fax and scan true, color and duplex false.
        /// </summary>
        public override void GetIsCopier()     => Device.IsCopier     = true;
        public override void GetIsFax()        => Device.IsFax        = true;
        public override void GetIsColor()      => Device.IsColor      = false;
        public override void GetIsDuplex()     => Device.IsDuplex     = false;
        public override void GetIsScan()       => Device.IsScan       = true;
      
    }
}
