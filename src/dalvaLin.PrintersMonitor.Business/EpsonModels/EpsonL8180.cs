/*
 * Fills a PrinterDevice over SNMP with fixed capability flags, a reordered firmware string, a
 * serial number, six ink supplies plus a waste bin, and counters. The constructor stores the
 * device in the inherited printerDevice field that all other methods use. Supplies go to
 * Statistic.AddSupply in slot order 1 to 7. Counters start from EpsonDefaultEngine's list, have
 * their copier-typed entries retyped to print types, and gain one AllImpressions counter.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonL8180 : EpsonStatistics
    {
        /// <summary>
        /// Only stores and logs the device; nothing is read from it yet.
        /// </summary>
        public EpsonL8180(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Flags are constants, not queried from the device.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;
        public override void GetIsDuplex() => printerDevice.IsDuplex = true;
        public override void GetIsColor() => printerDevice.IsColor = true;
        public override void GetIsFax() => printerDevice.IsFax = true;
        public override void GetIsScan() => printerDevice.IsScan = true;

        public override string GetFirmwareVersion()
        {
            try
            {
                // Moves the third dot-separated part to the front, so "1.02.AB" gives "AB 1.02". A
                // version with fewer than three parts throws IndexOutOfRangeException, which the
                // catch turns into an empty string.
                var fw = base.GetFirmwareVersion().Split('.');
                return $"{fw[2]} {fw[0]}.{fw[1]}";
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            try
            {
                // Any exception while reading or converting the serial yields an empty string.
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Ink slots run 1 to 6 in this order: photo black, black, cyan, magenta, yellow, gray.
            // Each description OID and level OID share the slot number as their last arc, so
            // reordering colours means changing both.
            var inkPB = new Supply(SupplyType.TonerCartridge);
            inkPB.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
            inkPB.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1", printerDevice);
            inkPB.ColorantValue = "PhotoBlack";
            // Every supply gets MaxCapacity -2 instead of a device reading.
            inkPB.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, inkPB);

            var in1K = new Supply(SupplyType.TonerCartridge);
            in1K.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
            in1K.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice);
            in1K.ColorantValue = "Black";
            in1K.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, in1K);

            var inkC = new Supply(SupplyType.TonerCartridge);
            inkC.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
            inkC.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3", printerDevice);
            inkC.ColorantValue = "Cyan";
            inkC.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, inkC);

            var inkM = new Supply(SupplyType.TonerCartridge);
            inkM.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
            inkM.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4", printerDevice);
            inkM.ColorantValue = "Magenta";
            inkM.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, inkM);

            var inkY = new Supply(SupplyType.TonerCartridge);
            inkY.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.5", printerDevice).ToString();
            inkY.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5", printerDevice);
            inkY.ColorantValue = "Yellow";
            inkY.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, inkY);

            var inkG = new Supply(SupplyType.TonerCartridge);
            inkG.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", printerDevice).ToString();
            inkG.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.6", printerDevice);
            inkG.ColorantValue = "Gray";
            inkG.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, inkG);

            // The waste bin is slot 7, one past the last ink, for both its description and its
            // level.
            var maintenanceBox = new Supply(SupplyType.WasteCollectionBin);
            maintenanceBox.Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.7", printerDevice).ToString();
            maintenanceBox.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.7", printerDevice);
            // Parsed after Description is set, because the helper reads that string.
            maintenanceBox.PartNumber = GetPartnumberFromDescription(maintenanceBox.Description);
            maintenanceBox.ColorantValue = "NoApply";
            maintenanceBox.MaxCapacity = -2;
            Statistic.AddSupply(printerDevice, maintenanceBox);
        }

        public override void LoadCountersList()
        {
            // Carrega o engine padrão!
            new EpsonDefaultEngine(printerDevice).LoadCountersList();

            // Troca o tipo do contador para que ele seja o contador total e não contador total do scanner!
            foreach (var ctr in printerDevice.CountersList)
            {
                // There is no break, so every CopierImpressions and every CopierPageCoverage
                // counter is retyped. Only properties change, so editing inside the foreach does
                // not disturb the enumeration.
                if (ctr.Type.Equals(CounterType.CopierImpressions))
                {
                    ctr.Type = CounterType.PrintedImpressions;
                }
                else if (ctr.Type.Equals(CounterType.CopierPageCoverage))
                {
                    ctr.Type = CounterType.PagesCoverage;
                }
            }

            // Rastreia todos os contadores!
            var ctrF = new Counter(CounterType.AllImpressions);
            // Uses one reading each, so Total 900 and Color 350 give Mono 550.
            ctrF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice);
            ctrF.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
            ctrF.Mono = ctrF.Total - ctrF.Color;
            Statistic.AddCounter(printerDevice, ctrF);
        }

        /// <summary>
        /// Returns the text after the last space, so "Waste Box X1" gives "X1". With no space, the
        /// index -1 makes Remove throw ArgumentOutOfRangeException and the catch returns an empty
        /// string; a null description also reaches the catch.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                var indexLastChar = description.LastIndexOf(" ");
                // Remove keeps the space at the index, which TrimStart drops; TrimEnd removes any
                // trailing whitespace.
                var partnumber = description.Remove(0, indexLastChar).TrimStart().TrimEnd();
                return partnumber;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
