using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Statistics reader for the BP70C31 colour copier. Its capabilities are fixed, firmware is
    /// read over SNMP, and counters come from SharpDefaultEngine.
    /// </summary>
    public class BP70C31 : SharpStatistics
    {
        /// <summary>
        /// bx must be assigned before any override runs, because all of them use it.
        /// </summary>
        public BP70C31(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are set to true here without an SNMP query.
        /// </summary>
        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }

        /// <summary>
        /// Reads the interpreter version at Printer MIB row 1.1.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", bx).ToString();
            }
            catch
            {
                // Any failure gives an empty string, so the rest of the device read can go on.
                return string.Empty;
            }
        }

        /// <summary>
        /// Supplies table rows are read by index N. Description is .6.1.N and level is .9.1.N, and
        /// both must share N. This model sets the type through the constructor and marks entries
        /// with no colour as "NoApply".
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Base supplies are added first, so they come before these rows.
            base.LoadSuppliesList();

            // Row 6 is recorded as WasteToner on this model.
            Supply sTandem = new(Monitor.Business.Supplies.SupplyType.WasteToner)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", bx)
            };
            // Level mirrors the raw remaining value. The -2 capacity set next is the Printer MIB
            // "unknown" value, so no percentage can be worked out from it.
            sTandem.Level = sTandem.StatusRemain;
            sTandem.MaxCapacity = -2;
            sTandem.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sTandem);

            // Rows 7 to 10 are the fixing devices for Cyan, Magenta, Yellow and Black. The colour
            // names are capitalised on this model.
            Supply sFixingDeviceCyan = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", bx)
            };
            sFixingDeviceCyan.Level = sFixingDeviceCyan.StatusRemain;
            sFixingDeviceCyan.MaxCapacity = -2;
            sFixingDeviceCyan.ColorantValue = "Cyan";
            Statistic.AddSupply(bx, sFixingDeviceCyan);

            Supply sFixingDeviceMagenta = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", bx)
            };
            sFixingDeviceMagenta.Level = sFixingDeviceMagenta.StatusRemain;
            sFixingDeviceMagenta.MaxCapacity = -2;
            sFixingDeviceMagenta.ColorantValue = "Magenta";
            Statistic.AddSupply(bx, sFixingDeviceMagenta);

            Supply sFixingDeviceYellow = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", bx)
            };
            sFixingDeviceYellow.Level = sFixingDeviceYellow.StatusRemain;
            sFixingDeviceYellow.MaxCapacity = -2;
            sFixingDeviceYellow.ColorantValue = "Yellow";
            Statistic.AddSupply(bx, sFixingDeviceYellow);

            Supply sFixingDeviceBlack = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", bx)
            };
            sFixingDeviceBlack.Level = sFixingDeviceBlack.StatusRemain;
            sFixingDeviceBlack.MaxCapacity = -2;
            sFixingDeviceBlack.ColorantValue = "Black";
            Statistic.AddSupply(bx, sFixingDeviceBlack);

            // Rows 16 and 17 both use the ReverseUnit type and differ only by Description.
            Supply sReverseUnit = new(Monitor.Business.Supplies.SupplyType.ReverseUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", bx)
            };
            sReverseUnit.Level = sReverseUnit.StatusRemain;
            sReverseUnit.MaxCapacity = -2;
            sReverseUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sReverseUnit);

            Supply sCurlUnit = new(Monitor.Business.Supplies.SupplyType.ReverseUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.17", bx)
            };
            sCurlUnit.Level = sCurlUnit.StatusRemain;
            sCurlUnit.MaxCapacity = -2;
            sCurlUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sCurlUnit);

            // The SupplyType passed to the constructor decides the reported type, whatever the
            // variable is named.
            Supply sSecondTransferBelt = new(Monitor.Business.Supplies.SupplyType.OtherThanOneListed)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", bx)
            };
            sSecondTransferBelt.Level = sSecondTransferBelt.StatusRemain;
            sSecondTransferBelt.MaxCapacity = -2;
            sSecondTransferBelt.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sSecondTransferBelt);

            Supply sDuplex = new(Monitor.Business.Supplies.SupplyType.RemoteADFCleanerUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", bx)
            };
            sDuplex.Level = sDuplex.StatusRemain;
            sDuplex.MaxCapacity = -2;
            sDuplex.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sDuplex);

            Supply sSecondTransferBeltCleaner = new(Monitor.Business.Supplies.SupplyType.SecondTransferBelt)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.22", bx)
            };
            sSecondTransferBeltCleaner.Level = sSecondTransferBeltCleaner.StatusRemain;
            sSecondTransferBeltCleaner.MaxCapacity = -2;
            sSecondTransferBeltCleaner.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sSecondTransferBeltCleaner);

            // Rows 19 and 23 both report RemoteADFCleanerUnit.
            Supply sFremoteADFCleanerUnit = new(Monitor.Business.Supplies.SupplyType.RemoteADFCleanerUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", bx)
            };
            sFremoteADFCleanerUnit.Level = sFremoteADFCleanerUnit.StatusRemain;
            sFremoteADFCleanerUnit.MaxCapacity = -2;
            sFremoteADFCleanerUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sFremoteADFCleanerUnit);

            // Rows 25 to 28 are the developer units, in Cyan, Magenta, Yellow and Black order.
            Supply sDeveloperUnitCyan = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", bx)
            };
            sDeveloperUnitCyan.Level = sDeveloperUnitCyan.StatusRemain;
            sDeveloperUnitCyan.MaxCapacity = -2;
            sDeveloperUnitCyan.ColorantValue = "Cyan";
            Statistic.AddSupply(bx, sDeveloperUnitCyan);

            Supply sDeveloperUnitMagenta = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", bx)
            };
            sDeveloperUnitMagenta.Level = sDeveloperUnitMagenta.StatusRemain;
            sDeveloperUnitMagenta.MaxCapacity = -2;
            sDeveloperUnitMagenta.ColorantValue = "Magenta";
            Statistic.AddSupply(bx, sDeveloperUnitMagenta);

            Supply sDeveloperUnitYellow = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", bx)
            };
            sDeveloperUnitYellow.Level = sDeveloperUnitYellow.StatusRemain;
            sDeveloperUnitYellow.MaxCapacity = -2;
            sDeveloperUnitYellow.ColorantValue = "Yellow";
            Statistic.AddSupply(bx, sDeveloperUnitYellow);

            Supply sDeveloperUnitBlack = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", bx)
            };
            sDeveloperUnitBlack.Level = sDeveloperUnitBlack.StatusRemain;
            sDeveloperUnitBlack.MaxCapacity = -2;
            sDeveloperUnitBlack.ColorantValue = "Black";
            Statistic.AddSupply(bx, sDeveloperUnitBlack);

            // Row 31 is recorded as Transfer. None of these reads is wrapped in try/catch, so a
            // failure here propagates to the caller.
            Supply sDeveloperFixingUnitCleaner = new(Monitor.Business.Supplies.SupplyType.Transfer)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.31", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.31", bx)
            };
            sDeveloperFixingUnitCleaner.Level = sDeveloperFixingUnitCleaner.StatusRemain;
            sDeveloperFixingUnitCleaner.MaxCapacity = -2;
            sDeveloperFixingUnitCleaner.ColorantValue = "NoApply";
            Statistic.AddSupply(bx, sDeveloperFixingUnitCleaner);
        }

        /// <summary>
        /// Counters are delegated fully to the default engine for this device.
        /// </summary>
        public override void LoadCountersList()
        {
            new SharpDefaultEngine(bx).LoadCountersList();
        }
    }
}
