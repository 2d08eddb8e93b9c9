/*
 * Describes a monochrome, duplex-only Samsung model that is read over SNMP or USB. The capability
 * getters write fixed flags instead of querying the device. LoadSuppliesList reshapes the base
 * class's supply entries through checks that run in order, so a later check sees the type an
 * earlier one set. Counters come from the shared default Samsung engine and not from the base
 * class's loader.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungM332x382x402x_SnmpUsb : SamsungStatistics
    {
        public SamsungM332x382x402x_SnmpUsb(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are fixed for this model rather than read from the device: no copier, fax,
        /// color or scan, but duplex.
        /// </summary>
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

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // ColorantValue and Description are lowercased without a null check, so every
                // supply the base class creates must carry both. Only the black toner cartridge
                // reads the printer-MIB supply description for supply 1.
                if(supply.ColorantValue.ToLower() == "black" && supply.Type == SupplyType.TonerCart)
                {
                    // Keeps the ten characters after the first six of the description string,
                    // because the second Remove drops 21 characters from index 9. For a
                    // 36-character value that keeps characters 6 to 14 plus whatever trails after
                    // the 21 removed; a value shorter than 36 characters leaves the part number as it was.
                    var tonerDescription = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    if (tonerDescription.Length >= 36)
                        supply.PartNumber = tonerDescription.Remove(0, 6).Remove(9, 21);
                }

                // Any entry whose description mentions a fuser becomes a Fuser with no colorant,
                // whatever type the base class gave it.
                if(supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.Fuser;
                    supply.ColorantValue = "NoApply";
                }

                // Transfer rollers are retyped only while they are still an unknown maintenance
                // kit. This step must stay before the catch-all below, which would otherwise turn
                // them into feeders.
                if (supply.Description.ToLower().Contains("transfer roller") && supply.Type == SupplyType.MaintenanceKitUnknown)
                {
                    supply.Type = SupplyType.TransferUnit;
                    supply.ColorantValue = "NoApply";
                }

                // Catch-all for unknown maintenance kits: anything the checks above left untyped
                // is reported as a supplied feeder.
                if (supply.Type == SupplyType.MaintenanceKitUnknown)
                {
                    supply.Type = SupplyType.SuppliedFeeders;
                    supply.ColorantValue = "NoApply";
                }
            }
        }

        /// <summary>
        /// The engine is built around the same device, so the counters it loads apply to this
        /// printer.
        /// </summary>
        public override void LoadCountersList()
        {
            var countersLoader = new SamsungDefaultEngine(printerDevice);
            countersLoader.LoadCountersList();
        }

    }
}
