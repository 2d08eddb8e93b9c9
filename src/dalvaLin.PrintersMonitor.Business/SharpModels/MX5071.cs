/*
 * Describes one Sharp colour model by overriding the SharpStatistics hooks. The five capability
 * getters write fixed values onto the shared PrinterDevice. The firmware getter reads a single
 * Printer MIB value inside a try. LoadSuppliesList runs the base loader and then appends seventeen
 * supplies from hard-coded supplies-table rows; most of them pair a description read with a level
 * read under a fixed type and colorant. Counters are handed to SharpDefaultEngine over the same
 * device. Apart from the firmware string, results reach callers through printerDevice and
 * Statistic.AddSupply rather than return values.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Supplies here are read from fixed Printer MIB table rows, on top of whatever the base loader
    /// adds.
    /// </summary>
    public class MX5071 : SharpStatistics
    {
        /// <summary>
        /// Makes no SNMP reads itself; it only keeps the device that every later getter and loader
        /// reads from and writes to.
        /// </summary>
        public MX5071(PrinterDevice printerDevice)
        {
            base.printerDevice = printerDevice;
            // Must follow the assignment above, because the message reads the manufacturer, model
            // and resolved address from the stored device.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// None of the capability getters query the device. Each one writes true, so copier, fax,
        /// colour, duplex and scan are reported whatever the printer would answer.
        /// </summary>
        public override void GetIsCopier()
        {
            base.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            // Fax is true for this model, while MX4140N and MX5111n set it false.
            base.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            base.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            base.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            base.printerDevice.IsScan = true;
        }


        /// <summary>
        /// The version is stored on the device as well as returned; any failure in the read yields
        /// an empty string and leaves the stored value unchanged.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Both the SNMP read and the ToString conversion sit inside the try, so an exception
            // from either one reaches the bare catch.
            try
            {
                string firmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", this.printerDevice).ToString();
                base.printerDevice.FirmwareVersion = firmwareVersion;
                return firmwareVersion; 
            } catch {
                // An empty result does not show on its own whether the read failed.
                return string.Empty; 
            }
        }

        /// <summary>
        /// Unlike GetFirmwareVersion, no read here is guarded. If any SNMP call throws, the method
        /// stops, and the supplies already added, including the base ones, stay recorded.
        /// </summary>
        public override void LoadSuppliesList()
        {

            // Base supplies are loaded first; the entries below are appended after them, not
            // merged.
            base.LoadSuppliesList();

            // The waste receptacle gets no level read; -2 is stored for both remaining and
            // capacity.
            Supply sup = new Supply();
            // Only the description of row 6 is fetched, so this entry costs one SNMP read while
            // every later entry costs two.
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", this.printerDevice).ToString();
            // In the Printer MIB a level or capacity of -2 means unknown, so the receptacle is
            // reported with no known fill.
            sup.StatusRemain = -2;
            // MaxCapacity is -2 on every entry in this method, so no percentage can be worked out
            // from capacity here.
            sup.MaxCapacity = -2;
            // Copying StatusRemain keeps Level at -2 for this entry too.
            sup.Level = sup.StatusRemain;
            sup.Type = SupplyType.WasteReceptacle;
            Statistic.AddSupply(this.printerDevice, sup);

            // The variable points at a new Supply before each entry, so no field set for one row
            // carries into the next.
            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", this.printerDevice).ToString();
            // Level always mirrors StatusRemain as read; the description and the level come from
            // matching row indexes, 6.1.n and 8.1.n, and must stay paired.
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", this.PrinterDevice);
            sup.MaxCapacity = -2;
            // For example, a level reply of 45 on row 7 gives StatusRemain 45 and Level 45, while
            // MaxCapacity stays -2.
            sup.Level = sup.StatusRemain;
            // The colorant is a fixed lowercase word chosen by row and not read from the device,
            // so the labels follow this row mapping whatever the device reports in its
            // descriptions.
            sup.ColorantValue = "cyan";
            sup.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "magenta";
            sup.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "yellow";
            sup.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.10", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "black";
            sup.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            // Rows 11 to 15 are not read; the list resumes at row 16 with parts that carry no
            // colour.
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.16", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            // Non-colour parts use the literal "NoApply" as ColorantValue.
            sup.ColorantValue = "NoApply";
            sup.Type = SupplyType.FeedRoller;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.17", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            sup.Type = SupplyType.FeedRoller;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.18", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            // Row 18 is the only PickupRoller, while rows 16 and 17 both report as FeedRoller.
            sup.Type = SupplyType.PickupRoller;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            // Rows 19 and 23 are both typed TransferUnit, so two supplies of that type are
            // reported.
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.19", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            sup.Type = SupplyType.TransferUnit;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.20", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.20", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            sup.Type = SupplyType.FuserCleaningPad;
            Statistic.AddSupply(this.printerDevice, sup);

            // Row 21 is skipped between the fuser cleaning pad at row 20 and the drum cartridge at
            // row 22.
            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.22", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            sup.Type = SupplyType.DrumCartridge;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.23", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            sup.Type = SupplyType.TransferUnit;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.24", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "NoApply";
            // Row 24 gets the general Cartridge type rather than a toner or drum type.
            sup.Type = SupplyType.Cartridge;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            // Rows 25 to 28 are drum units, one per colour, in the same cyan, magenta, yellow,
            // black order as the toners in rows 7 to 10.
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.printerDevice).ToString();
            // For example, a reply of 70 on row 25 gives the cyan drum unit StatusRemain 70 and
            // Level 70.
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.25", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "cyan";
            sup.Type = SupplyType.DrumUnit;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.26", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "magenta";
            sup.Type = SupplyType.DrumUnit;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.27", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "yellow";
            sup.Type = SupplyType.DrumUnit;
            Statistic.AddSupply(this.printerDevice, sup);

            sup = new Supply();
            sup.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", this.printerDevice).ToString();
            sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.28", this.PrinterDevice);
            sup.MaxCapacity = -2;
            sup.Level = sup.StatusRemain;
            sup.ColorantValue = "black";
            sup.Type = SupplyType.DrumUnit;
            // This is the last append, so the supplies list ends with the base entries followed by
            // these seventeen in the row order above.
            Statistic.AddSupply(this.printerDevice, sup);
        }

        /// <summary>
        /// Counters do not use the supplies table. A fresh SharpDefaultEngine is built over the
        /// same device on each call.
        /// </summary>
        public override void LoadCountersList()
        {
            //Usando contadores padrões do modelo.
            SharpDefaultEngine sharpDefaultEngine = new SharpDefaultEngine(this.printerDevice);
            // Every counter comes from the engine's own reads; this method adds none of its own.
            sharpDefaultEngine.LoadCountersList();
        }

    }
}
