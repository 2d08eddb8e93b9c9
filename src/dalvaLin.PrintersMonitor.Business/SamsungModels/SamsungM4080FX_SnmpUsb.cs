using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    /// <summary>
    /// Mono multifunction model with duplex, scan, fax and copy.
    /// </summary>
    public class SamsungM4080FX_SnmpUsb : SamsungStatistics
    {
        public SamsungM4080FX_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in bx.SuppliesList)
            {
                // Every supply starts as "NoApply"; only toner cartridges are switched back to
                // black.
                supply.ColorantValue = "NoApply";
                if (supply.Type == SupplyType.TonerCart)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", bx).ToString();
                    supply.ColorantValue = "Black";
                }
                // Fuser check runs after the toner branch, so a toner whose text says fuser
                // becomes a fuser but stays black.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                }
            }
        }
    }
}
