/*
 * Fills a PrinterDevice over SNMP with fixed capability flags, a firmware string joined from two
 * readings, a serial number, four inks plus a maintenance box, and counters. The constructor
 * stores the device in the inherited printerDevice field that every other method uses. Supplies go
 * to Statistic.AddSupply one at a time. Counters begin with EpsonDefaultEngine's list, which is
 * left untouched, and end with an added AllImpressions counter. GetIsCopier is not overridden, so
 * that flag is set by the base class implementation.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL6490 : EpsonStatistics
    {
        /// <summary>
        /// Stores the device and logs it; SNMP reads happen only in the other methods.
        /// </summary>
        public EpsonL6490(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are fixed constants rather than device queries.
        /// </summary>
        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins two firmware readings with a single space. A failure in either read gives
                // an empty string, never a partial one.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            // Not wrapped in a try, so an exception from the SNMP read propagates to the caller,
            // unlike GetFirmwareVersion.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            // Rastreia o preto!
            var tonerB = new Supply(SupplyType.TonerCartridge);
            // For each ink, the description and level OIDs share the same last arc, 1 through 4;
            // the maintenance box uses 5.
            tonerB.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            tonerB.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice);
            tonerB.ColorantValue = "Black";
            // Every supply here uses MaxCapacity -2 rather than a value read from the device.
            tonerB.MaxCapacity = -2;
            // Converte na nova região!
            tonerB.Level = tonerB.StatusRemain;
            Statistic.AddSupply(printerDevice, tonerB);

            // Rastreia o ciano!
            var tonerC = new Supply(SupplyType.TonerCartridge);
            tonerC.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            tonerC.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            tonerC.ColorantValue = "Cyan";
            tonerC.MaxCapacity = -2;
            // Converte na nova região!
            tonerC.Level = tonerC.StatusRemain;
            Statistic.AddSupply(printerDevice, tonerC);

            // Rastreia o magenta!
            var tonerM = new Supply(SupplyType.TonerCartridge);
            tonerM.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            tonerM.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", printerDevice);
            tonerM.ColorantValue = "Magenta";
            tonerM.MaxCapacity = -2;
            // Converte na nova região!
            tonerM.Level = tonerM.StatusRemain;
            Statistic.AddSupply(printerDevice, tonerM);

            // Rastreia o amarelo!
            var tonerY = new Supply(SupplyType.TonerCartridge);
            tonerY.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            tonerY.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", printerDevice);
            tonerY.ColorantValue = "Yellow";
            tonerY.MaxCapacity = -2;
            // Converte na nova região!
            tonerY.Level = tonerY.StatusRemain;
            Statistic.AddSupply(printerDevice, tonerY);

            var maintenanceBox = new Supply(SupplyType.MaintenanceBox);
            maintenanceBox.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5", printerDevice).ToString();
            maintenanceBox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            maintenanceBox.ColorantValue = "NoApply";
            // Parsed only after Description is set, because the helper works from that string.
            maintenanceBox.PartNumber = GetPartnumberFromDescription(maintenanceBox.Description);
            maintenanceBox.MaxCapacity = -2;
            // Converte na nova região!
            maintenanceBox.Level = maintenanceBox.StatusRemain;
            Statistic.AddSupply(printerDevice, maintenanceBox);
        }

        public override void LoadCountersList()
        {
            // Carrega o engine padrão!
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            // Rastreia todos os contadores!
            var ctrF = new Counter(CounterType.AllImpressions);
            // Each value is the sum of two readings. For example, 700 + 300 gives Total 1000 and
            // colour 250 + 150 gives Color 400, so Mono is 600.
            ctrF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
            ctrF.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
            ctrF.Mono = ctrF.Total - ctrF.Color;
            Statistic.AddCounter(printerDevice, ctrF);
        }

        /// <summary>
        /// Returns the trimmed text after the last space, so "Maintenance Box X1" gives "X1". With
        /// no space, the index is -1, Remove throws ArgumentOutOfRangeException and the catch
        /// returns an empty string. A null description also ends in the catch.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                // ToLower leaves the positions of spaces unchanged, so the index still fits the
                // original string used on the next line.
                var indexLastChar = description.ToLower().LastIndexOf(" "); 
                // Remove(0, index) keeps the space itself, which Trim then drops.
                var partnumber = description.Remove(0, indexLastChar).Trim();
                return partnumber;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
