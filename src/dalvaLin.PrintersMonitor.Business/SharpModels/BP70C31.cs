/*
 * Describes another colour Sharp model, structured like BP30C25: capability flags are hard-coded
 * to true, firmware comes from one SNMP read with failures mapped to an empty string, and counters
 * come from a new SharpDefaultEngine. Supplies are the base list followed by sixteen units, each
 * built from a description and a remaining value at a shared trailing index, which makes
 * thirty-two requests. Unlike BP30C25, the supply type goes into the Supply constructor, and every
 * unit receives a capitalised ColorantValue or "NoApply". All of this reads through printerDevice,
 * set in the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Model class with fixed capabilities, a slightly different supply index set from BP30C25 (it
    /// adds index 31), and counters delegated to the default engine.
    /// </summary>
    public class BP70C31 : SharpStatistics
    {
        /// <summary>
        /// printerDevice must be assigned before any override runs, because all of them use it.
        /// </summary>
        public BP70C31(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each of the five capability overrides sets its flag to true unconditionally and makes no
        /// device request, so these flags never depend on the device's replies.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// The OID and the catch-all handling match BP30C25. Any exception, including a
        /// NullReferenceException from calling ToString on a null reply, yields an empty string
        /// instead of propagating.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.15.1.1.6.1.1", printerDevice).ToString();
            }
            catch
            {
                // An empty string is the only failure signal this method gives its caller.
                return string.Empty;
            }
        }

        /// <summary>
        /// Base supplies load first, then the units below are appended. No exception handling
        /// surrounds the reads, so a throwing read stops every supply after it, while earlier ones
        /// remain registered.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // The type is passed to the constructor, and only Description and StatusRemain come
            // from the device in the initializer. Level, MaxCapacity and ColorantValue are filled
            // in afterwards, before AddSupply sees the object.
            Supply sTandem = new(Monitor.Business.Supplies.SupplyType.WasteToner)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", printerDevice)
            };
            // Level mirrors StatusRemain. For example, a remaining value of 40 sets both to 40.
            sTandem.Level = sTandem.StatusRemain;
            // Every supply in this method receives the same fixed MaxCapacity, whatever the device
            // reports.
            sTandem.MaxCapacity = -2;
            // Units not tied to one toner colour get "NoApply" rather than being left unset.
            // Coloured units get capitalised names, unlike BP30C25's lowercase ones.
            sTandem.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sTandem);

            // Indices 7 to 10 are read as fixing devices in cyan, magenta, yellow, black order.
            Supply sFixingDeviceCyan = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", printerDevice)
            };
            sFixingDeviceCyan.Level = sFixingDeviceCyan.StatusRemain;
            sFixingDeviceCyan.MaxCapacity = -2;
            sFixingDeviceCyan.ColorantValue = "Cyan";
            Statistic.AddSupply(printerDevice, sFixingDeviceCyan);

            Supply sFixingDeviceMagenta = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", printerDevice)
            };
            sFixingDeviceMagenta.Level = sFixingDeviceMagenta.StatusRemain;
            sFixingDeviceMagenta.MaxCapacity = -2;
            sFixingDeviceMagenta.ColorantValue = "Magenta";
            Statistic.AddSupply(printerDevice, sFixingDeviceMagenta);

            Supply sFixingDeviceYellow = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", printerDevice)
            };
            sFixingDeviceYellow.Level = sFixingDeviceYellow.StatusRemain;
            sFixingDeviceYellow.MaxCapacity = -2;
            sFixingDeviceYellow.ColorantValue = "Yellow";
            Statistic.AddSupply(printerDevice, sFixingDeviceYellow);

            Supply sFixingDeviceBlack = new(Monitor.Business.Supplies.SupplyType.FixingDevice)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", printerDevice)
            };
            sFixingDeviceBlack.Level = sFixingDeviceBlack.StatusRemain;
            sFixingDeviceBlack.MaxCapacity = -2;
            sFixingDeviceBlack.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, sFixingDeviceBlack);

            // Reading jumps from 10 to 16, so indices 11 to 15 are not read by this model.
            Supply sReverseUnit = new(Monitor.Business.Supplies.SupplyType.ReverseUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", printerDevice)
            };
            sReverseUnit.Level = sReverseUnit.StatusRemain;
            sReverseUnit.MaxCapacity = -2;
            sReverseUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sReverseUnit);

            Supply sCurlUnit = new(Monitor.Business.Supplies.SupplyType.ReverseUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.17", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.17", printerDevice)
            };
            sCurlUnit.Level = sCurlUnit.StatusRemain;
            sCurlUnit.MaxCapacity = -2;
            sCurlUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sCurlUnit);

            // Indices 18 and 19 are read next, followed by 22 and 23, so 20 and 21 are skipped.
            Supply sSecondTransferBelt = new(Monitor.Business.Supplies.SupplyType.OtherThanOneListed)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.18", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.18", printerDevice)
            };
            sSecondTransferBelt.Level = sSecondTransferBelt.StatusRemain;
            sSecondTransferBelt.MaxCapacity = -2;
            sSecondTransferBelt.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sSecondTransferBelt);

            Supply sDuplex = new(Monitor.Business.Supplies.SupplyType.RemoteADFCleanerUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.19", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.19", printerDevice)
            };
            sDuplex.Level = sDuplex.StatusRemain;
            sDuplex.MaxCapacity = -2;
            sDuplex.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sDuplex);

            Supply sSecondTransferBeltCleaner = new(Monitor.Business.Supplies.SupplyType.SecondTransferBelt)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.22", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.22", printerDevice)
            };
            sSecondTransferBeltCleaner.Level = sSecondTransferBeltCleaner.StatusRemain;
            sSecondTransferBeltCleaner.MaxCapacity = -2;
            sSecondTransferBeltCleaner.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sSecondTransferBeltCleaner);

            Supply sFremoteADFCleanerUnit = new(Monitor.Business.Supplies.SupplyType.RemoteADFCleanerUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", printerDevice)
            };
            sFremoteADFCleanerUnit.Level = sFremoteADFCleanerUnit.StatusRemain;
            sFremoteADFCleanerUnit.MaxCapacity = -2;
            sFremoteADFCleanerUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sFremoteADFCleanerUnit);

            // The developer units use indices 25 to 28 in the same colour order as the fixing
            // devices.
            Supply sDeveloperUnitCyan = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", printerDevice)
            };
            sDeveloperUnitCyan.Level = sDeveloperUnitCyan.StatusRemain;
            sDeveloperUnitCyan.MaxCapacity = -2;
            sDeveloperUnitCyan.ColorantValue = "Cyan";
            Statistic.AddSupply(printerDevice, sDeveloperUnitCyan);

            Supply sDeveloperUnitMagenta = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", printerDevice)
            };
            sDeveloperUnitMagenta.Level = sDeveloperUnitMagenta.StatusRemain;
            sDeveloperUnitMagenta.MaxCapacity = -2;
            sDeveloperUnitMagenta.ColorantValue = "Magenta";
            Statistic.AddSupply(printerDevice, sDeveloperUnitMagenta);

            Supply sDeveloperUnitYellow = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", printerDevice)
            };
            sDeveloperUnitYellow.Level = sDeveloperUnitYellow.StatusRemain;
            sDeveloperUnitYellow.MaxCapacity = -2;
            sDeveloperUnitYellow.ColorantValue = "Yellow";
            Statistic.AddSupply(printerDevice, sDeveloperUnitYellow);

            Supply sDeveloperUnitBlack = new(Monitor.Business.Supplies.SupplyType.DeveloperUnit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.28", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.28", printerDevice)
            };
            sDeveloperUnitBlack.Level = sDeveloperUnitBlack.StatusRemain;
            sDeveloperUnitBlack.MaxCapacity = -2;
            sDeveloperUnitBlack.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, sDeveloperUnitBlack);

            // This is the last supply read. It uses index 31, so indices 29 and 30 are skipped.
            Supply sDeveloperFixingUnitCleaner = new(Monitor.Business.Supplies.SupplyType.Transfer)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.31", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.31", printerDevice)
            };
            sDeveloperFixingUnitCleaner.Level = sDeveloperFixingUnitCleaner.StatusRemain;
            sDeveloperFixingUnitCleaner.MaxCapacity = -2;
            sDeveloperFixingUnitCleaner.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, sDeveloperFixingUnitCleaner);
        }

        /// <summary>
        /// Delegates counters to a new SharpDefaultEngine on every call. This class reads no
        /// counter itself.
        /// </summary>
        public override void LoadCountersList()
        {
            new SharpDefaultEngine(printerDevice).LoadCountersList();
        }
    }
}
