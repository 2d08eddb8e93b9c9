/*
 * Reports a device with fixed flags in which only duplex is true. Counters come from
 * EpsonDefaultEngineV2 plus one counter read from the inherited OidGeneral. Supplies are a waste
 * bin and one black ink. The serial number falls back to a second OID when the base value is
 * empty. The constructor stores the device in the inherited printerDevice field used by every
 * other method.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    public class EpsonM1180 : EpsonStatistics
    {
        public EpsonM1180(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsColor() => printerDevice.IsColor = false;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsFax() => printerDevice.IsFax = false;

        public override void GetIsScan() => printerDevice.IsScan = false;

        public override void GetIsCopier() => printerDevice.IsCopier = false;

        public override void LoadCountersList()
        {
            new EpsonDefaultEngineV2(printerDevice).LoadCountersList();

            var ctr = new Counter(CounterType.PagesPrintedProductivityBlackDense);
            // Total and Mono share one reading, so 1500 pages give Mono 1500; Color is not set
            // here.
            ctr.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            ctr.Mono = ctr.Total;

            Statistic.AddCounter(printerDevice, ctr);
        }

        public override void LoadSuppliesList()
        {
            // The bin's description and level OIDs share the last arc 2.
            var maintenanceBox = new Supply(SupplyType.WasteCollectionBin)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2", printerDevice),
                ColorantValue = "NoApply",
                MaxCapacity = -2
            };
            // Set after the initializer, because an object initializer cannot read the
            // StatusRemain it is assigning.
            maintenanceBox.Level = maintenanceBox.StatusRemain;
            maintenanceBox.PartNumber = GetPartnumberFromDescription(maintenanceBox.Description);
            Statistic.AddSupply(printerDevice, maintenanceBox);

            // Unlike the bin, the ink reads both its level and its MaxCapacity from the device
            // instead of using the fixed -2.
            var inkK = new Supply(SupplyType.TonerCartridge)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice),
                ColorantValue = "Black",
                MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice)
            };
            inkK.Level = inkK.StatusRemain;
            Statistic.AddSupply(printerDevice, inkK);
        }
        /// <summary>
        /// Returns the trimmed text after the last space. A description with no space, or a null
        /// one, ends in the catch and gives an empty string.
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                var indexLastChar = description.LastIndexOf(" ");
                var partnumber = description.Remove(0, indexLastChar).TrimStart().TrimEnd();
                return partnumber;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override string GetSerialNumber()
        {
            var serialNumber = base.GetSerialNumber();

            // A null or empty base value triggers the second read, which has no try, so its
            // failure reaches the caller.
            if (string.IsNullOrEmpty(serialNumber))
            {
                serialNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }

            return serialNumber;
        }
    }
}
