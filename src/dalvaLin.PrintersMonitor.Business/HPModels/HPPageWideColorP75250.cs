/*
 * Reports this PageWide P75250 printer over SNMP, with fixed capability flags and supply and
 * counter loading layered on the shared HP code. The supply load first lets the base class fill
 * the list, then rewrites every part number from its description, then appends four extra supplies
 * read from the standard Printer MIB supply table at indices 8 to 11, using the description column
 * (.6) and the level column (.9). Counters come entirely from three shared engines. Every member
 * reads or writes the printerDevice field, so the constructor must set it before any of them runs.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    using FensaTra.SDK.Setup;
    using dalvaLin.Monitor.Business;
    using dalvaLin.Monitor.Business.Supplies;
    using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
    using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

    public class HPPageWideColorP75250 : HPStatistics
    {
        #region Builder

        public HPPageWideColorP75250(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
#pragma warning disable S2629 // Logging arguments should be computed lazily
            // The log line reads printerDevice, so it has to follow the assignment above.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
#pragma warning restore S2629 // Logging arguments should be computed lazily
        }

        #endregion Builder

        #region Methods

        public override void GetIsCopier()
        {
            // These flags are constants rather than device queries; copier, fax and scan are false
            // here, which matches the counter load below adding no copy, scan or fax counters.
            printerDevice.IsCopier = false;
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
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Both parts must decode and each must be at least two characters long; otherwise the
            // catch turns the whole version into an empty string instead of returning a partial
            // value.
            try
            {
                // Unlike the MFP model, the response is passed straight to HexToString without
                // ToString.
                var first = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice)).Remove(0, 2);
                var second = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice)).Remove(0, 2);
                return (first + "¬" + second);
            }
            catch
            {
                return string.Empty;
            }
        }

        #region Load Suplies

        public override void LoadSuppliesList()
        {
            // The base load has to run first: the loop below rewrites only the entries it
            // produced, and the supplies appended afterwards are not in the list yet, so they are
            // not touched by that loop.
            base.LoadSuppliesList();

            // Part numbers are rebuilt from each description, replacing whatever the base load
            // stored.
            foreach (var item in printerDevice.SuppliesList)
                item.PartNumber = GetPartNumberFromDescription(item.Description);

            #region Waste Container

            // Although kept under a waste container region, this entry is typed CleanerUnit, not
            // WasteBox.
            var wasteContainer = new Supply(SupplyType.CleanerUnit);
            // Null characters are stripped, since this description is passed on to part number
            // parsing.
            wasteContainer.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", printerDevice).ToString().Replace("\0", string.Empty);
            // Level and StatusRemain always hold the same raw reading.
            wasteContainer.Level = wasteContainer.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", printerDevice);
            // The part number comes from the already cleaned description, so null characters never
            // reach the parser.
            wasteContainer.PartNumber = GetPartNumberFromDescription(wasteContainer.Description);
            // MaxCapacity -2 and ColorantValue "NoApply" are set on every extra supply added here,
            // marking them as non-ink items without a known capacity.
            wasteContainer.MaxCapacity = -2;
            wasteContainer.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, wasteContainer);

            #endregion Waste Container

            #region Supply Kit 1

            var supplyKit1 = new Supply(SupplyType.DeveloperUnit);
            // Unlike the waste container, this description keeps any null characters, and they are
            // passed on to part number parsing.
            supplyKit1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.9", printerDevice).ToString();
            supplyKit1.Level = supplyKit1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", printerDevice);
            supplyKit1.PartNumber = GetPartNumberFromDescription(supplyKit1.Description);
            supplyKit1.MaxCapacity = -2;
            supplyKit1.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyKit1);

            #endregion Supply Kit 1

            #region Supply Kit 2

            // Unlike kit 1, kits 2 and the roller kit get no part number parsed from their
            // description.
            var supplyKit2 = new Supply(SupplyType.DeveloperUnit);
            // Supply index 10; without a parsed part number, this entry keeps whatever PartNumber
            // a new Supply holds.
            supplyKit2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.10", printerDevice).ToString();
            supplyKit2.Level = supplyKit2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", printerDevice);
            supplyKit2.MaxCapacity = -2;
            supplyKit2.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyKit2);

            #endregion Supply Kit 2

            #region Supply kit roller

            var supplyKitRolder = new Supply(SupplyType.DeveloperUnit);
            // Supply index 11 is the last of the four extra entries added here.
            supplyKitRolder.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.11", printerDevice).ToString();
            supplyKitRolder.Level = supplyKitRolder.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.11", printerDevice);
            supplyKitRolder.MaxCapacity = -2;
            supplyKitRolder.ColorantValue = "NoApply";
            Statistic.AddSupply(printerDevice, supplyKitRolder);

            #endregion Supply kit roller
        }

        #endregion Load Suplies

        public override void LoadCountersList()
        {
            // This model has no copy, scan or fax, so only the generic, accent and duplex counters
            // are loaded.
            new HPFutureSmartDefault(printerDevice).LoadCountersList();
            // Accent counters load before duplex here, whereas the MFP model loads duplex first.
            new HPAccentCountersRule(printerDevice).LoadCountersList();
            new HPDuplexEngine(printerDevice).LoadCountersList();
        }

        #endregion Methods
    }
}
