using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Statistics reader for the BP30C25 colour copier. Capabilities are fixed here, firmware comes
    /// from SNMP, and counters are delegated to SharpDefaultEngine.
    /// </summary>
    public class BP30C25 : SharpStatistics
    {
        /// <summary>
        /// bx must be set here because the overrides below read and write through it.
        /// </summary>
        public BP30C25(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are set to true without querying the device, so they hold even if
        /// the agent does not answer.
        /// </summary>
        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        /// <summary>
        /// Reads the version column of the Printer MIB interpreter table at row 1.1.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", bx).ToString();
            }
            catch
            {
                // Any SNMP or conversion failure gives an empty string, so a missing firmware
                // value does not stop the rest of the read.
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds one Supply per row of the Printer MIB supplies table. For each row, .6.1.N is the
        /// description and .9.1.N is the level, and both must use the same N. For example, rows 7
        /// to 10 are the fixing devices for cyan, magenta, yellow and black.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Runs the base supplies first, so the model-specific rows come after them in the
            // list.
            base.LoadSuppliesList();

            // In the Printer MIB a capacity of -2 means unknown. Every supply here uses it, so
            // Level holds the raw remaining value and not a percentage.
            Monitor.Business.Supplies.Supply sTandem = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.TandemPpecified
            };
            // Level is copied from StatusRemain after construction because the initializer cannot
            // read a property it is still setting.
            sTandem.Level = sTandem.StatusRemain;
            Statistic.AddSupply(bx, sTandem);

            // These reads are not wrapped in try/catch. An SNMP failure here ends the method and
            // skips every row after it.
            Monitor.Business.Supplies.Supply sFixerCyan = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "cyan",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerCyan.Level = sFixerCyan.StatusRemain;
            Statistic.AddSupply(bx, sFixerCyan);

            Monitor.Business.Supplies.Supply sFixerMagenta = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "magenta",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerMagenta.Level = sFixerMagenta.StatusRemain;
            Statistic.AddSupply(bx, sFixerMagenta);

            Monitor.Business.Supplies.Supply sFixerYellow = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "yellow",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerYellow.Level = sFixerYellow.StatusRemain;
            bx.SuppliesList.Add(sFixerYellow);

            Monitor.Business.Supplies.Supply sFixerBlack = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "black",
                Type = Monitor.Business.Supplies.SupplyType.FixingDevice
            };
            sFixerBlack.Level = sFixerBlack.StatusRemain;
            Statistic.AddSupply(bx, sFixerBlack);

            // Rows 11 to 14 are the fixing-unit cleaners, in the same cyan, magenta, yellow and
            // black order as the fixing devices.
            Monitor.Business.Supplies.Supply sFixingUnitCleanerCyan = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.11", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "cyan",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerCyan.Level = sFixingUnitCleanerCyan.StatusRemain;
            Statistic.AddSupply(bx, sFixingUnitCleanerCyan);

            Monitor.Business.Supplies.Supply sFixingUnitCleanerMagenta = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "magenta",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerMagenta.Level = sFixingUnitCleanerMagenta.StatusRemain;
            Statistic.AddSupply(bx, sFixingUnitCleanerMagenta);

            Monitor.Business.Supplies.Supply sFixingUnitCleanerYellow = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "yellow",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerYellow.Level = sFixingUnitCleanerYellow.StatusRemain;
            Statistic.AddSupply(bx, sFixingUnitCleanerYellow);

            Monitor.Business.Supplies.Supply sFixingUnitCleanerBlack = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "black",
                Type = Monitor.Business.Supplies.SupplyType.FixingCleanerUnit
            };
            sFixingUnitCleanerBlack.Level = sFixingUnitCleanerBlack.StatusRemain;
            Statistic.AddSupply(bx, sFixingUnitCleanerBlack);

            // Rows 15, 20, 21 and 24 are not read. The indexes jump to keep each entry on its own
            // table row.
            Monitor.Business.Supplies.Supply sReverseUnit = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.ReverseUnit
            };
            sReverseUnit.Level = sReverseUnit.StatusRemain;
            Statistic.AddSupply(bx, sReverseUnit);

            // This row is recorded with the same SupplyType as the reverse unit, so consumers can
            // tell the two apart only by Description.
            Monitor.Business.Supplies.Supply sCurlUnit = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.17", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.ReverseUnit
            };
            sCurlUnit.Level = sCurlUnit.StatusRemain;
            Statistic.AddSupply(bx, sCurlUnit);

            Monitor.Business.Supplies.Supply sDuplex = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.Duplexer
            };
            sDuplex.Level = sDuplex.StatusRemain;
            Statistic.AddSupply(bx, sDuplex);

            Monitor.Business.Supplies.Supply sFremoteADFCleanerUnit = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.RemoteADFCleanerUnit
            };
            sFremoteADFCleanerUnit.Level = sFremoteADFCleanerUnit.StatusRemain;
            Statistic.AddSupply(bx, sFremoteADFCleanerUnit);

            Monitor.Business.Supplies.Supply sSecondTransferBelt = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.22", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.SecondTransferBelt
            };
            sSecondTransferBelt.Level = sSecondTransferBelt.StatusRemain;
            Statistic.AddSupply(bx, sSecondTransferBelt);

            // This entry shares the SecondTransferBelt type with row 22 and is distinguished only
            // by Description.
            Monitor.Business.Supplies.Supply sSecondTransferBeltCleaner = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", PrinterDevice),
                MaxCapacity = -2,
                Type = Monitor.Business.Supplies.SupplyType.SecondTransferBelt
            };
            sSecondTransferBeltCleaner.Level = sSecondTransferBeltCleaner.StatusRemain;
            Statistic.AddSupply(bx, sSecondTransferBeltCleaner);

            // Rows 25 to 28 are the developer units, in cyan, magenta, yellow and black order.
            Monitor.Business.Supplies.Supply sDeveloperUnitCyan = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "cyan",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitCyan.Level = sDeveloperUnitCyan.StatusRemain;
            Statistic.AddSupply(bx, sDeveloperUnitCyan);

            Monitor.Business.Supplies.Supply sDeveloperUnitMagenta = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "magenta",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitMagenta.Level = sDeveloperUnitMagenta.StatusRemain;
            Statistic.AddSupply(bx, sDeveloperUnitMagenta);

            Monitor.Business.Supplies.Supply sDeveloperUnitYellow = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "yellow",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitYellow.Level = sDeveloperUnitYellow.StatusRemain;
            Statistic.AddSupply(bx, sDeveloperUnitYellow);

            Monitor.Business.Supplies.Supply sDeveloperUnitBlack = new()
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", PrinterDevice),
                MaxCapacity = -2,
                ColorantValue = "black",
                Type = Monitor.Business.Supplies.SupplyType.DeveloperUnit
            };
            sDeveloperUnitBlack.Level = sDeveloperUnitBlack.StatusRemain;
            Statistic.AddSupply(bx, sDeveloperUnitBlack);
        }

        /// <summary>
        /// Counters come entirely from the shared default engine, built on the same device.
        /// </summary>
        public override void LoadCountersList()
        {
            new SharpDefaultEngine(bx).LoadCountersList();
        }
    }
}
