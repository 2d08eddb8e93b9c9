using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    /// <summary>
    /// Colour copier; base supplies, with the ADF maintenance kit recognized in nine languages.
    /// </summary>
    public class CanoniRADVC3730 : CanonStatistics
    {      
        #region Constructors
        public CanoniRADVC3730(PrinterDevice printerDevice)
        {
            bx = printerDevice;

            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }       
        #endregion

        #region Methods

        public override void GetIsColor() => bx.IsColor = true;

        public override void GetIsDuplex() => bx.IsDuplex = true;

        public override void GetIsFax() => bx.IsFax = true;

        public override void GetIsScan() => bx.IsScan = true;

        public override void GetIsCopier() => bx.IsCopier = true;

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in bx.SuppliesList)
            {
                // Only Type is changed; colorant and capacity keep the values the base class gave
                // them. The phrases are lowercase so they can match the lowercased description.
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
        /// Counters come from a new CanonDefaultEngine2 on each call.
        /// </summary>
        public override void LoadCountersList() => new CanonDefaultEngine2(bx).LoadCountersList();

        #endregion
    }
}
