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
            Bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Bx.Manufacturer}, {Bx.Model}, {Bx.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            Bx.IsCopier = false;
        }
        public override void GetIsFax()
        {
            Bx.IsFax = false;
        }
        public override void GetIsColor()
        {
            Bx.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            Bx.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            Bx.IsScan = false;
        }
        public override void LoadCountersList()
        {

            base.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var item in Bx.SuppliesList)
            {
                // A status of -3 on any supply drops the whole list, including entries that were
                // already retyped.
                if (item.StatusRemain == -3)
                {
                    Bx.SuppliesList.Clear();
                    return;
                }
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
