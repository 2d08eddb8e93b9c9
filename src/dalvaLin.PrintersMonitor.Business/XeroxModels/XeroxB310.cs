/*
 * Reports statistics for a monochrome model over SNMP, borrowing Lexmark's default counter loader
 * but building its supply list itself. The constructor fills the inherited printerDevice field
 * that all other methods read. Firmware and serial number catch exceptions and return an empty
 * string, while the counter and supply loaders let any SNMP failure propagate. Supplies are read
 * row by row from one table, and their remaining percentage is derived by CalculateStatus.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxB310 : XeroxStatistics
    {
        public XeroxB310(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are constants for this model, and nothing is read from the device to
        /// set them.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = false;
        public override void GetIsFax() => printerDevice.IsFax = false;
        public override void GetIsColor() => printerDevice.IsColor = false;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsScan() => printerDevice.IsScan = false;

        public override String GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        public override String GetFirmwareVersion()
        {
            try
            {
                // Uses the same pair format as the other models but over six rows, which gives
                // five "¬" separators. Any exception yields an empty string instead of a partial
                // list.
                return String.Concat(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString()," ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString(), " ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString(), " ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString(), " ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString(), " ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString(), "¬",
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString(), " ", SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString());
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Starts from the Lexmark default counters and then patches them in place. The order
        /// matters because the loop only sees counters that the Lexmark loader has already added.
        /// </summary>
        public override void LoadCountersList()
        {
            LexmarkDefaultModel lexmarkDefaultModel = new LexmarkDefaultModel(printerDevice);
            lexmarkDefaultModel.LoadCountersList();

            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.Mono)
                {
                    // A Mono counter's value is replaced by a direct read from a separate OID,
                    // discarding whatever the Lexmark loader put there.
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
                }
                else if (counter.Type == CounterType.Color)
                {
                    // Color-type counters stay in the list but are zeroed. The chained assignment
                    // sets Color to 0 and then sets Mono to that same 0.
                    counter.Mono = counter.Color = 0;
                }
            }
        }

        public override void LoadSuppliesList()
        {
            // Each supply reads the same four columns with a row suffix: 1 for the image unit, 2
            // for toner and 3 for the maintenance kit. Description, level, capacity and serial
            // come from columns 5, 16, 14 and 6.
            Supply imageUnit = new Supply(SupplyType.ImageUnit);
            imageUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.5.1.1", printerDevice).ToString();
            imageUnit.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1.1", printerDevice);
            imageUnit.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1.1", printerDevice);
            imageUnit.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.1", printerDevice).ToString();
            // StatusRemain must be computed after Level and MaxCapacity are assigned, because
            // CalculateStatus is given those two values.
            imageUnit.StatusRemain = CalculateStatus(imageUnit.Level, imageUnit.MaxCapacity);
            imageUnit.ColorantValue = "Black";
            // Supplies are added through Statistic.AddSupply, not straight into printerDevice.SuppliesList,
            // and none of these reads is wrapped in try/catch.
            Statistic.AddSupply(printerDevice, imageUnit);

            Supply toner = new Supply(SupplyType.Toner);
            toner.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.5.1.2", printerDevice).ToString();
            toner.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1.2", printerDevice);
            toner.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1.2", printerDevice);
            toner.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.2", printerDevice).ToString();
            toner.StatusRemain = CalculateStatus(toner.Level, toner.MaxCapacity);
            toner.ColorantValue = "Black";
            Statistic.AddSupply(printerDevice, toner);

            Supply maintenanceKit = new Supply(SupplyType.MaintenanceKit);
            maintenanceKit.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.5.1.3", printerDevice).ToString();
            maintenanceKit.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.16.1.3", printerDevice);
            maintenanceKit.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.4.1.1.14.1.3", printerDevice);
            maintenanceKit.SerialNumber = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.4.1.1.6.1.3", printerDevice).ToString();
            maintenanceKit.StatusRemain = CalculateStatus(maintenanceKit.Level, maintenanceKit.MaxCapacity);
            // The maintenance kit gets "NoApply" as its colorant, unlike the two supplies above,
            // which get "Black".
            maintenanceKit.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, maintenanceKit);
        }

        /// <summary>
        /// Returns the level as a whole percentage of capacity, using integer division, which
        /// truncates. For example, level 37 and capacity 120 give 3700 / 120 = 30. A capacity of
        /// zero or less returns 0 instead of dividing by zero.
        /// </summary>
        public int CalculateStatus(int level, int maxCapacity)
        {
            if (maxCapacity <= 0)
                return 0;

            return ((level * 100) / maxCapacity);
        }

    }
}
