/*
 * Covers the same monochrome multifunction model when it is read over SNMP or USB, with fixed
 * capability flags. Supplies are post-processed so that only toner cartridges carry a colorant and
 * a vendor part number, and fusers get their own type. Counters and every other reader come from
 * the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM4080FX_SnmpUsb : SamsungStatistics
    {
        /// <summary>
        /// The inherited device field is set before any override runs, because each of them reads
        /// it.
        /// </summary>
        public SamsungM4080FX_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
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
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Every entry is first reset to NoApply, so only toner cartridges end up Black.
                supply.ColorantValue = "NoApply";
                if (supply.Type == SupplyType.TonerCart)
                {
                    // This is the same vendor OID that the network variant of this model reads for
                    // the toner part number.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.236.11.5.11.53.61.5.2.1.19.1.1", printerDevice).ToString();
                    supply.ColorantValue = "Black";
                }
                // The fuser keeps the NoApply colorant set at the top of the loop.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                }
            }
        }
    }
}
