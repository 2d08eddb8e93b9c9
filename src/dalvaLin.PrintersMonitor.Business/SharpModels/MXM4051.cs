/*
 * Describes one Sharp monochrome multifunction model for the monitor. It sets fixed capability
 * flags on the device and reads firmware and a set of consumable levels over SNMP. Counter reading
 * is handed to the shared default engine. Each override writes its result onto the PrinterDevice
 * given to the constructor, and supplies go to Statistic.AddSupply after whatever the base class
 * adds.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXM4051 : SharpStatistics
    {
        /// <summary>
        /// Every override reads PrinterDevice, so it must be set before any of them runs. The debug
        /// line records which device is being polled.
        /// </summary>
        public MXM4051(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are fixed values for this model and are not queried from the
        /// device. Copier, fax, duplex and scan are set to true, and colour is set to false.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            var firmwareVersion = string.Empty;

            try
            {
                // The chained assignment runs right to left. If GetResponse or ToString throws,
                // neither PrinterDevice.FirmwareVersion nor the local is updated, and the device
                // keeps its previous firmware value.
                firmwareVersion = PrinterDevice.FirmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", PrinterDevice).ToString();
            }
            catch (Exception)
            {
                // Any failure reaches the caller as an empty string, not as an exception.
                firmwareVersion = string.Empty;
            }

            return firmwareVersion;
        }

        public override void LoadSuppliesList()
        {
            // Base supplies are added first, so the nine entries below follow them in the order
            // written.
            base.LoadSuppliesList();  //Carrega os Sumários de TONERS

            // Each supply pairs a description from column 6 with a level from column 9 of the same
            // supply row. The last number in both OIDs picks the row, so this entry reads the
            // description and level of row 4. All nine entries use the same MaxCapacity value.
            var supply = new Supply // -- BLACK
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", PrinterDevice).ToString(), //.43.11.1.1.6.1.4 === DESCRIÇÃO
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", PrinterDevice), //.43.11.1.1.9.1.4 === NIVEL
                MaxCapacity = -2,
                ColorantValue = "Black",
                Type = SupplyType.TonerBlack
            };
            // Level is a straight copy of the raw level read, with no scaling against MaxCapacity.
            supply.Level = supply.StatusRemain;

            // This method has no exception handling. If any read throws, the supplies already
            // added stay in Statistic and the rest are skipped.
            Statistic.AddSupply(PrinterDevice, supply);

            // Each reassignment of supply creates a new object, so the entry already passed to
            // AddSupply is not changed by the next block.
            supply = new Supply // -- IMAGEM
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.Print
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            // Row 10 is also black toner, but it is tagged SupplyType.BlackToner, separate from
            // the TonerBlack entry on row 4, so both rows are reported.
            supply = new Supply // -- TONER K
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "Black",
                Type = SupplyType.BlackToner
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            supply = new Supply // -- SAIDA RESIDUAL (BOX)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "Black",
                Type = SupplyType.WasteBox
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            supply = new Supply // -- KIT DE MANUTENÇÃO
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.MaintenanceKit
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            supply = new Supply // -- FUSER
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.FuserUnit
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            // The second fuser row, 19, is stored under SupplyType.ConstanTemperature instead of
            // FuserUnit, which keeps it apart from row 18.
            supply = new Supply // -- FUSER 2
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.ConstanTemperature
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            supply = new Supply // -- BELT
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.21", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.21", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.TransferKit
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);

            supply = new Supply // -- TRANSPORTE LIMPEZA (BOX)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", PrinterDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "Black",
                Type = SupplyType.WasteToner
            };
            supply.Level = supply.StatusRemain;

            Statistic.AddSupply(PrinterDevice, supply);
        }

        public override void LoadCountersList()
        {
            // A SharpDefaultEngine built on the same device reads and records the counters in
            // place of this class.
            var engineType = new SharpDefaultEngine(PrinterDevice);
            engineType.LoadCountersList();
        }
    }
}
