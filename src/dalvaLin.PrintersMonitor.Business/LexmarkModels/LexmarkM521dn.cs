/*
 * Fixes the capability flags for one monochrome Lexmark model and post-processes the base supply
 * list. Imaging kits are retyped as photoconductors and unit-state containers as full containers.
 * Counters come unchanged from the base loader.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkM521dn : LexmarkStatistics
    {
        public LexmarkM521dn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }
        public override void LoadCountersList()
        {

            base.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in printerDevice.SuppliesList)
            {
                // A status of -3 on any supply drops the whole list, including entries that were
                // already retyped.
                if (item.StatusRemain == -3)
                {
                    // Clear runs inside the foreach and is followed at once by return. The
                    // enumeration therefore never resumes over the list it just modified.
                    printerDevice.SuppliesList.Clear();
                    return;
                }
                // With else-if, each entry gets at most one of the two mappings. An ImagingKit
                // entry is never checked for ContainerUnitState.
                if (item.Type == SupplyType.ImagingKit)
                {
                    item.Type = SupplyType.OpticalPhotoConductor;
                }
                else if (item.Type == SupplyType.ContainerUnitState)
                {
                    item.Type = SupplyType.ContainerFully;
                }
            }
        }
    }
}
