/*
 * Reports the CLX-6260's capability flags as fixed true values and leaves counter reading entirely
 * to SamsungDefaultEngine. For supplies, the default engine fills printerDevice.SuppliesList
 * first. A single pass then reclassifies tray and fuser entries by description text. It also looks
 * up toner part numbers over SNMP by colorant. Retyping happens before the part-number checks
 * within each supply, so a retyped entry no longer counts as Toner and gets no part number.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungCLX6260_SnmpUsb : SamsungStatistics
    {
        #region Methods

        /// <summary>
        /// The device is kept in the base field printerDevice. Every override below reads or writes
        /// that same object rather than returning values.
        /// </summary>
        public SamsungCLX6260_SnmpUsb(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags for this model are not queried from the device. Each Get method here
        /// just sets its flag to true.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// The default engine fills printerDevice.SuppliesList first, and the loop below then corrects types
        /// and part numbers in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            var samsungEngine = new SamsungDefaultEngine(printerDevice);
            samsungEngine.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                // These are separate ifs rather than an else-if chain, so a description matching
                // several words takes the type of the last match. For example, "Tray1 Fuser" ends
                // up as FuserCleaner. ToLower makes the matching case-insensitive.
                if (supply.Description.ToLower().Contains("t2"))
                {
                    supply.Type = SupplyType.VendorConsumable;
                    supply.ColorantValue = "NoApply";
                }

                if (supply.Description.ToLower().Contains("tray1"))
                {
                    supply.Type = SupplyType.VendorConsumable;
                    supply.ColorantValue = "NoApply";
                }

                if (supply.Description.ToLower().Contains("fuser"))
                {
                    supply.Type = SupplyType.FuserCleaner;
                    supply.ColorantValue = "NoApply";
                }

                // Colorant comparisons are exact and case-sensitive. A supply retyped above also
                // has ColorantValue "NoApply", so it can never match here.
                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Cyan")
                {
                    // Cyan reads OidDescriptionInitial + 2 and drops the first 5 characters of the
                    // reply before trimming.
                    supply.PartNumber = GetPartNumber(2, 5);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Magenta")
                {
                    supply.PartNumber = GetPartNumber(3, 8);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Yellow")
                {
                    supply.PartNumber = GetPartNumber(4, 7);
                }

                if (supply.Type == SupplyType.Toner && supply.ColorantValue == "Black")
                {
                    supply.PartNumber = GetPartNumber(1, 6);
                }
            }
        }

        /// <summary>
        /// Appends indexOid to OidDescriptionInitial and reads that value over SNMP. It then cuts
        /// the reply twice: first it drops countRemove leading characters, then it keeps 8
        /// characters and removes the next 21. Any text after those 21 is kept. For example, a
        /// 40-character reply with countRemove 5 becomes 35 characters, then 8 + 6 = 14. A reply
        /// too short for either Remove, or any SNMP failure, lands in the catch and yields
        /// string.Empty.
        /// </summary>
        string GetPartNumber(int indexOid, int countRemove)
        {
            try
            {
                return SnmpHelper.GetResponse(OidDescriptionInitial + indexOid, printerDevice).ToString().Remove(0, countRemove).Remove(8, 21);
            }
            catch
            { return string.Empty; }
        }

        public override void LoadCountersList()
        {
            // Counters for this model are taken from the default engine unchanged.
            var samsungEngine = new SamsungDefaultEngine(printerDevice);
            samsungEngine.LoadCountersList();
        }

        #endregion

    }

}
