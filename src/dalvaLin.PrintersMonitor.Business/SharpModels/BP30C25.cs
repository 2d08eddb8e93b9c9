/*
 * Describes one colour Sharp model to the monitor. Capability flags are fixed to true in code, the
 * firmware string comes from a single SNMP read, and the supply list is the base class's list
 * followed by nineteen units read over SNMP. Each unit takes two requests, a description and a
 * remaining value that share the same trailing OID index, so a full supply load makes thirty-eight
 * requests on top of whatever the base class sends. Counters are not read here; a fresh
 * SharpDefaultEngine reads them. Every override works through printerDevice, which the constructor
 * sets.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Model class whose capabilities are hard-coded rather than probed, whose supplies extend the
    /// base list, and whose counters are handed off to the shared default engine.
    /// </summary>
    public class BP30C25 : SharpStatistics
    {
        /// <summary>
        /// printerDevice must be set here because the overrides below read and write through it.
        /// </summary>
        public BP30C25(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The five capability overrides set their flag to true without contacting the device, so
        /// the result does not depend on any SNMP reply. Removing one of them falls back to the
        /// base class implementation for that flag.
        /// </summary>
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Returns the device's reply as text, or an empty string if anything in the read throws.
        /// Callers therefore get a non-null string and must treat empty as "unknown" rather than
        /// expect an exception.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // ToString is called on the reply directly. If GetResponse returned null, the
                // resulting NullReferenceException is caught below like any other failure.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", printerDevice).ToString();
            }
            catch
            {
                // The catch has no exception type, so timeouts, parse errors and null replies all
                // collapse into this same empty result.
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs the base supply load first, then appends one Supply per extra unit. Nothing in this
        /// method catches exceptions, so if a read throws, the supplies after it are never built,
        /// although those already added stay in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Calling base first keeps the generic supplies ahead of the model-specific ones and
            // gives them to the device even if a later read below fails.
            base.LoadSuppliesList();

            // Each block follows the same pattern: the description and the remaining value are
            // read at matching indices (here 6 and 6), MaxCapacity is fixed, and Type assigns the
            // category. A ColorantValue in lowercase is given only to units that belong to one
            // toner colour.
            Monitor.Business.Supplies.Supply sTandem = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.TandemPpecified
            };
            // Level cannot be set from StatusRemain inside the object initializer, because the
            // object is not yet accessible there. It is therefore copied afterwards. For example,
            // a reply of 85 gives StatusRemain = Level = 85.
            sTandem.Level = sTandem.StatusRemain;
            Statistic.AddSupply(printerDevice, sTandem);

            // Indices 7 to 10 are read as one fixing device per colour, in cyan, magenta, yellow,
            // black order. The same colour order repeats for the cleaner and developer groups
            // below.
            Monitor.Business.Supplies.Supply sFixerCyan = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "cyan",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerCyan.Level = sFixerCyan.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixerCyan);

            Monitor.Business.Supplies.Supply sFixerMagenta = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "magenta",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerMagenta.Level = sFixerMagenta.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixerMagenta);

            Monitor.Business.Supplies.Supply sFixerYellow = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "yellow",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerYellow.Level = sFixerYellow.StatusRemain;
            printerDevice.SuppliesList.Add(sFixerYellow);

            Monitor.Business.Supplies.Supply sFixerBlack = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "black",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerBlack.Level = sFixerBlack.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixerBlack);

            // The cleaner group continues at indices 11 to 14. Index 15 is not read by this class.
            Monitor.Business.Supplies.Supply sFixingUnitCleanerCyan = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.11", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "cyan",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerCyan.Level = sFixingUnitCleanerCyan.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixingUnitCleanerCyan);

            Monitor.Business.Supplies.Supply sFixingUnitCleanerMagenta = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "magenta",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerMagenta.Level = sFixingUnitCleanerMagenta.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixingUnitCleanerMagenta);

            Monitor.Business.Supplies.Supply sFixingUnitCleanerYellow = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "yellow",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerYellow.Level = sFixingUnitCleanerYellow.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixingUnitCleanerYellow);

            Monitor.Business.Supplies.Supply sFixingUnitCleanerBlack = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "black",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerBlack.Level = sFixingUnitCleanerBlack.StatusRemain;
            Statistic.AddSupply(printerDevice, sFixingUnitCleanerBlack);

            // Indices 16 to 19 cover the uncoloured units, each without a ColorantValue.
            Monitor.Business.Supplies.Supply sReverseUnit = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.ReverseUnit
            };
            sReverseUnit.Level = sReverseUnit.StatusRemain;
            Statistic.AddSupply(printerDevice, sReverseUnit);

            Monitor.Business.Supplies.Supply sCurlUnit = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.17", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.ReverseUnit
            };
            sCurlUnit.Level = sCurlUnit.StatusRemain;
            Statistic.AddSupply(printerDevice, sCurlUnit);

            Monitor.Business.Supplies.Supply sDuplex = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.Duplexer
            };
            sDuplex.Level = sDuplex.StatusRemain;
            Statistic.AddSupply(printerDevice, sDuplex);

            Monitor.Business.Supplies.Supply sFremoteADFCleanerUnit = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.RemoteADFCleanerUnit
            };
            sFremoteADFCleanerUnit.Level = sFremoteADFCleanerUnit.StatusRemain;
            Statistic.AddSupply(printerDevice, sFremoteADFCleanerUnit);

            // Reading resumes at 22 and 23, so indices 20 and 21 are skipped.
            Monitor.Business.Supplies.Supply sSecondTransferBelt = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.22", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.SecondTransferBelt
            };
            sSecondTransferBelt.Level = sSecondTransferBelt.StatusRemain;
            Statistic.AddSupply(printerDevice, sSecondTransferBelt);

            Monitor.Business.Supplies.Supply sSecondTransferBeltCleaner = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.SecondTransferBelt
            };
            sSecondTransferBeltCleaner.Level = sSecondTransferBeltCleaner.StatusRemain;
            Statistic.AddSupply(printerDevice, sSecondTransferBeltCleaner);

            // The developer units occupy 25 to 28 in the same colour order. Index 24 is skipped.
            Monitor.Business.Supplies.Supply sDeveloperUnitCyan = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "cyan",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitCyan.Level = sDeveloperUnitCyan.StatusRemain;
            Statistic.AddSupply(printerDevice, sDeveloperUnitCyan);

            Monitor.Business.Supplies.Supply sDeveloperUnitMagenta = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "magenta",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitMagenta.Level = sDeveloperUnitMagenta.StatusRemain;
            Statistic.AddSupply(printerDevice, sDeveloperUnitMagenta);

            Monitor.Business.Supplies.Supply sDeveloperUnitYellow = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "yellow",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitYellow.Level = sDeveloperUnitYellow.StatusRemain;
            Statistic.AddSupply(printerDevice, sDeveloperUnitYellow);

            Monitor.Business.Supplies.Supply sDeveloperUnitBlack = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "black",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitBlack.Level = sDeveloperUnitBlack.StatusRemain;
            Statistic.AddSupply(printerDevice, sDeveloperUnitBlack);
        }

        /// <summary>
        /// Counter reading is delegated entirely. A new SharpDefaultEngine is built on every call
        /// from the same device, so no counter state is kept on this instance between calls.
        /// </summary>
        public override void LoadCountersList()
        {
            // The engine registers the counters itself; this method neither inspects nor adjusts
            // what the engine reads.
            new SharpDefaultEngine(printerDevice).LoadCountersList();
        }
    }
}
