/*
 * Describes one model by delegating counter reading to ToshibaDefaultEngine2 and overriding only
 * the copier flag.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    public class ToshibaeStudio857 : ToshibaStatistics
    {
        public ToshibaeStudio857(PrinterDevice printerDevice)
        {
            Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }
        /// <summary>
        /// Only the copier flag is fixed here; fax, color, duplex and scan keep whatever the base
        /// class determines.
        /// </summary>
        public override void GetIsCopier()    => Device.IsCopier = true;

        /// <summary>
        /// A new engine per call records this Device's counters.
        /// </summary>
        public override void LoadCountersList() => new ToshibaDefaultEngine2(Device).LoadCountersList();
        
    }
}
