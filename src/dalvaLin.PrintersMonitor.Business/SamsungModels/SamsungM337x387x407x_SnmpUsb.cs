/*
 * Describes a monochrome Samsung multifunction model that is read over SNMP or USB and reports
 * copier, fax, scan and duplex as fixed flags. LoadSuppliesList takes the base class's supply
 * entries and runs each through ordered checks. The black toner gets its part number from a sliced
 * SNMP description. Fusers, transfer rollers and leftover unknown maintenance kits are retyped,
 * with no colorant. Counters are delegated to the shared default Samsung engine.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM337x387x407x_SnmpUsb : SamsungStatistics
    {
        /// <summary>
        /// The inherited device field must be set here, because every override below reads it.
        /// </summary>
        public SamsungM337x387x407x_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // Only the black toner cartridge is touched. ColorantValue must be non-null,
                // because it is lowercased directly.
                if (supply.ColorantValue.ToLower().Equals("black") && supply.Type == SupplyType.TonerCart)
                {
                    // A value shorter than 36 characters leaves the part number as it was, since the
                    // second Remove needs 21 characters from index 9.
                    var tonerDescription = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    if (tonerDescription.Length >= 36)
                        supply.PartNumber = tonerDescription.Remove(0, 6).Remove(9, 21);
                }

                // A fuser match overrides any type the base class set and clears the colorant.
                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                    supply.ColorantValue = "NoApply";
                }

                // Transfer rollers are retyped only while still unknown. This step must run before
                // the catch-all, or they would become feeders.
                if (supply.Description.ToLower().Contains("transfer roller") && supply.Type == SupplyType.MaintenanceKitUnknown)
                {
                    supply.Type = SupplyType.TransferUnit;
                    supply.ColorantValue = "NoApply";
                }

                // Any unknown maintenance kit still left becomes a supplied feeder with no
                // colorant.
                if (supply.Type == SupplyType.MaintenanceKitUnknown)
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        /// <summary>
        /// Counters come only from the default engine, built around this device; the base class's
        /// loader is not called.
        /// </summary>
        public override void LoadCountersList()
        {
            var countersLoader = new SamsungDefaultEngine(printerDevice);
            countersLoader.LoadCountersList();
        }

        /// <summary>
        /// All five capability flags are fixed for this model: monochrome, duplex, scan, fax and
        /// copier.
        /// </summary>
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

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
    }
}
