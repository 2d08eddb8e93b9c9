/*
 * Fixes the copier, fax and duplex flags for one Lexmark model and cleans up the supplies that the
 * base reading produced. After the base counters are loaded, it also runs the LexmarkScan engine
 * on the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkCX825 : LexmarkStatistics
    {
        public LexmarkCX825(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Fax is reported as absent for this model, while copier and duplex are set to true; color
        /// and scan remain as the base class determines them.
        /// </summary>
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Each supply goes through four independent checks in order. The type checks at the
            // end see the type after the description-based retyping, so a supply just retyped to
            // Photoreceptor or Developer is untouched by them.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("fotocondutor") ||
                    supply.Description.ToLower().Contains("photoconductor") ||
                    supply.Description.ToLower().Contains("fotoconductor"))
                {
                    supply.Type = SupplyType.Photoreceptor;
                }

                if (supply.Description.ToLower().Contains("fotorrevel") ||
                    supply.Description.ToLower().Contains("revelador") ||
                    supply.Description.ToLower().Contains("developer"))
                {
                    supply.Type = SupplyType.Developer;
                }

                // Collection units become waste bins. Like the fuser oil wicks below, any serial
                // from the base reading is replaced with an empty string.
                if (supply.Type == SupplyType.CollectionUnitConsumedByProductUsage)
                {
                    supply.Type = SupplyType.WasteBin;
                    supply.SerialNumber = string.Empty;
                }

                if (supply.Type == SupplyType.FuserOilWick)
                {
                    supply.SerialNumber = string.Empty;
                }
            }
        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            var engine = new LexmarkScan(printerDevice);
            engine.LoadCountersList();
        }
    }
}
