/*
 * Describes one Sharp colour multifunction model by overriding steps of SharpStatistics for a
 * single PrinterDevice, which the constructor stores and every other member reads. Capability
 * flags are set to fixed values instead of being queried. Firmware and supplies are read over
 * SNMP: LoadSuppliesList first runs the inherited supply loading, then appends one Supply per
 * fixed table index through Statistic.AddSupply, in the order written. Counters are not read here
 * but handed to SharpDefaultEngine with the same device.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX3071 : SharpStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that all overrides below read, then logs
        /// manufacturer, model and resolved IP address at debug level; the constructor itself sends
        /// no SNMP request.
        /// </summary>
        public MX3071(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(
                $"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These flags are hard-coded for this model, so each call writes true whatever the device
        /// would report.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        /// <summary>
        /// Makes one SNMP read and stores the text form of the reply. Any exception, including one
        /// from ToString on the reply, is caught and yields an empty string. In that case the
        /// assignment never runs, so FirmwareVersion keeps whatever value it held before.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // The assignment expression returns the same value that was written to
                // printerDevice.FirmwareVersion.
                return printerDevice.FirmwareVersion = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Nothing here catches an exception from an SNMP call, so one that escapes ends the method
        /// and leaves only the supplies already passed to Statistic.AddSupply.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Runs first, so any supplies the base class adds come ahead of the model-specific
            // entries below.
            base.LoadSuppliesList();
            // The first entry reads only its description. It makes no level request, so
            // StatusRemain and Level are both fixed at -2, and it gets no ColorantValue.
            Supply supply = new();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString();
            supply.StatusRemain = -2;
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.Type = SupplyType.Toner;
            Statistic.AddSupply(printerDevice, supply);

            // cyan
            supply = new Supply();
            // Each later entry reads its description from the Printer MIB supplies description
            // column (.43.11.1.1.6) and its value from the .8 column at the same trailing index.
            // For example, index 7 gives ...6.1.7 and ...8.1.7.
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", printerDevice).ToString();
            // This call passes PrinterDevice while the description call passes printerDevice. Both are
            // expected to refer to the same device.
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", PrinterDevice);
            // MaxCapacity is never read from the device; every entry in this method gets the
            // constant -2.
            supply.MaxCapacity = -2;
            // Level copies the device value, so a reply of 35 leaves both StatusRemain and Level
            // at 35.
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "cyan";
            supply.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(printerDevice, supply);

            // magenta
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "magenta";
            supply.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(printerDevice, supply);

            // yellow
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "yellow";
            supply.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(printerDevice, supply);

            // black
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.10", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "black";
            supply.Type = SupplyType.TonerCartridge;
            Statistic.AddSupply(printerDevice, supply);

            // Dr Unit MX501PR MX-501PR
            supply = new Supply();
            // Indices 11 to 15 are not read; the list jumps from 10 to 16.
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.16", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.DrumKit;
            Statistic.AddSupply(printerDevice, supply);

            // Dr Unit MX316DU MX-316DU
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.17", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.DrumKit;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.18", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.TonerBin;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.19", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.TonerCollectionUnit;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.20", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.20", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.Cartridge;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply();
            // Index 21 is not read; the list goes from 20 to 22.
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.22", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.DeveloperUnit;
            Statistic.AddSupply(printerDevice, supply);

            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.23", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.TonerCollectionUnit;
            Statistic.AddSupply(printerDevice, supply);

            // MX415SC1
            supply = new Supply();
            // This entry has type Other and no colorant, unlike the waste collector entries that
            // follow.
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.24", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "NoApply";
            supply.Type = SupplyType.Other;
            Statistic.AddSupply(printerDevice, supply);

            // cyan MX205TC4
            supply = new Supply();
            // Indices 25 to 28 repeat the four colours of the cartridges at 7 to 10, but they are
            // typed WasteCollector, so each colour appears twice with different types.
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.25", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "cyan";
            supply.Type = SupplyType.WasteCollector;
            Statistic.AddSupply(printerDevice, supply);

            // magenta MX205TC4
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.26", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "magenta";
            supply.Type = SupplyType.WasteCollector;
            Statistic.AddSupply(printerDevice, supply);

            // yellow MX205TC4
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.27", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "yellow";
            supply.Type = SupplyType.WasteCollector;
            Statistic.AddSupply(printerDevice, supply);

            // black MX205TC4
            supply = new Supply();
            supply.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", printerDevice).ToString();
            supply.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.28", PrinterDevice);
            supply.MaxCapacity = -2;
            supply.Level = supply.StatusRemain;
            supply.ColorantValue = "black";
            supply.Type = SupplyType.WasteCollector;
            Statistic.AddSupply(printerDevice, supply);
        }

        /// <summary>
        /// Counter reading is delegated. A new SharpDefaultEngine is built on every call for the
        /// same device, so no engine state carries over between calls.
        /// </summary>
        public override void LoadCountersList()
        {
            var engine = new SharpDefaultEngine(printerDevice);
            engine.LoadCountersList();
        }
    }
}
