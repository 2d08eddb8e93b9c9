/*
 * Describes a colour multifunction device with fixed capability flags. Supplies load through the
 * base class, and ADF maintenance kits are then retyped by description. Counters come from a new
 * CanonDefaultEngine2 on each call.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class CanoniRADVC3730 : CanonStatistics
    {      
        #region Constructors
        public CanoniRADVC3730(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }       
        #endregion

        #region Methods

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // This loop has no break, unlike the single-match ADF check in CANONiRADVC3826. Every
            // supply whose lowercased description holds one of the listed ADF maintenance kit
            // phrases becomes AdfMaintenanceUnit. Matching is by substring, so "ADF Maintenance
            // Kit A" lowercases to a match, and other supplies keep their base type.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("adf maintenance kit") ||
                    supply.Description.ToLower().Contains("kit de manutenção adf") ||
                    supply.Description.ToLower().Contains("kit de mantenimiento adf") ||
                    supply.Description.ToLower().Contains("adf vedlikeholdssett") ||
                    supply.Description.ToLower().Contains("adf vedligeholdelsessæt") ||
                    supply.Description.ToLower().Contains("kit de manteniment adf") ||
                    supply.Description.ToLower().Contains("zestaw do konserwacji adf") ||
                    supply.Description.ToLower().Contains("kit di manutenzione adf") ||
                    supply.Description.ToLower().Contains("kit d'entretien adf"))
                {
                    supply.Type = SupplyType.AdfMaintenanceUnit;
                }
            }
        }

        /// <summary>
        /// The base counter loader is not called, so counters come only from the engine.
        /// </summary>
        public override void LoadCountersList() => new CanonDefaultEngine2(printerDevice).LoadCountersList();

        #endregion
    }
}
