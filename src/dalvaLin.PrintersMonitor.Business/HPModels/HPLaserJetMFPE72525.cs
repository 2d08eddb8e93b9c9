/*
 * Describes one monochrome HP multifunction model to the monitoring pipeline: fixed capability
 * flags, a firmware string read over SNMP from two HP-enterprise OIDs, and supply and counter
 * lists. Supplies start from the base class list, and then five extra entries are added from
 * supply-table rows 12 to 16. Every supply in the device list is then retyped and given a part
 * number by matching its lowercased description or its current type. Counters come from two
 * helpers, an engine reader and a scan reader, each built on the same device.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetMFPE72525 : HPStatistics
    {
        /// <summary>
        /// Keeps the device in the inherited field that every other member reads for SNMP access;
        /// the debug line records which device this reader is bound to.
        /// </summary>
        public HPLaserJetMFPE72525(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override string GetFirmwareVersion()
        {
            // Any failure in a read, in HexToString or in Remove (a converted string shorter than
            // two characters) yields an empty string instead of a partial value.
            try
            {
                // The revision comes from index 6 and the code from index 5; each reply is
                // converted by HexToString and its first two characters dropped before both are
                // joined with ¬.
                var aux = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice)).Remove(0, 2);
                var auxcode = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice)).Remove(0, 2);
                return $"FirmwareRevision:{aux}¬FirmwareDataCode:{auxcode}";
            }
            catch { return string.Empty; }
        }
        /// <summary>
        /// Capability flags are set as constants for this model, without querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }

        public override void LoadSuppliesList()
        {
            // The base list is loaded first, so the loop below also reclassifies the supplies it
            // created.
            base.LoadSuppliesList();

            // Each of these five blocks reads one row of the printer supplies table: column 6
            // gives the description and column 9 the level, which is written to both Level and
            // StatusRemain. Only the row number (12 to 16) differs between blocks, and all five
            // start typed PickupRoller with no colorant.
            Supply HPTransferIIILaserJetRollerKit = new(SupplyType.PickupRoller);
            HPTransferIIILaserJetRollerKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", _printerDevice).ToString();
            HPTransferIIILaserJetRollerKit.MaxCapacity = -2;
            HPTransferIIILaserJetRollerKit.Level = HPTransferIIILaserJetRollerKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", _printerDevice);
            HPTransferIIILaserJetRollerKit.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, HPTransferIIILaserJetRollerKit);

            Supply HPTransferLaserJetRollerKit = new(SupplyType.PickupRoller);
            HPTransferLaserJetRollerKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", _printerDevice).ToString();
            HPTransferLaserJetRollerKit.MaxCapacity = -2;
            HPTransferLaserJetRollerKit.Level = HPTransferLaserJetRollerKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", _printerDevice);
            HPTransferLaserJetRollerKit.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, HPTransferLaserJetRollerKit);

            Supply HPPickupFeedLaserJetRollerKit = new(SupplyType.PickupRoller);
            HPPickupFeedLaserJetRollerKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", _printerDevice).ToString();
            HPPickupFeedLaserJetRollerKit.MaxCapacity = -2;
            HPPickupFeedLaserJetRollerKit.Level = HPPickupFeedLaserJetRollerKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", _printerDevice);
            HPPickupFeedLaserJetRollerKit.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, HPPickupFeedLaserJetRollerKit);

            Supply HPTransferLaserJetRollerKit15 = new(SupplyType.PickupRoller);
            HPTransferLaserJetRollerKit15.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.15", _printerDevice).ToString();
            HPTransferLaserJetRollerKit15.MaxCapacity = -2;
            HPTransferLaserJetRollerKit15.Level = HPTransferLaserJetRollerKit15.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", _printerDevice);
            HPTransferLaserJetRollerKit15.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, HPTransferLaserJetRollerKit15);

            Supply HPVisibleLaserExposureLampAssemblyKit = new(SupplyType.PickupRoller);
            HPVisibleLaserExposureLampAssemblyKit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.16", _printerDevice).ToString();
            HPVisibleLaserExposureLampAssemblyKit.MaxCapacity = -2;
            HPVisibleLaserExposureLampAssemblyKit.Level = HPVisibleLaserExposureLampAssemblyKit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.16", _printerDevice);
            HPVisibleLaserExposureLampAssemblyKit.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, HPVisibleLaserExposureLampAssemblyKit);

            // Checks run in order, so a later match overwrites a Type set by an earlier one. The
            // Type checks at the end see types already changed by description matches, so a supply
            // retyped to TransferKit no longer gets the Cartridge part number.
            foreach (Supply supp in _printerDevice.SuppliesList)
            {
                if (supp.Description.ToLower().Contains("transferir roletes"))
                {
                    supp.Type = SupplyType.TransferKit;
                    // Part numbers come from a fixed supplies-table row, not from the current
                    // supply, with a fixed-length prefix cut off. Remove(0, n) throws if the reply
                    // is shorter than n, and nothing in this method catches it, so one short reply
                    // ends the whole supply load.
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", _printerDevice).ToString().Remove(0, 22);
                }

                if (supp.Description.ToLower().Contains("kit do fusor"))
                {
                    supp.Type = SupplyType.FuserKit;
                }

                if (supp.Description.ToLower().Contains("unid col toner"))
                {
                    supp.Type = SupplyType.WasteToner;
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.6", _printerDevice).ToString().Remove(0, 18);
                }

                // Both roller phrases set PickupRoller but read different rows (7 and 8) and strip
                // different prefix lengths (22 and 24).
                if (supp.Description.ToLower().Contains("rolete coletor"))
                {
                    supp.Type = SupplyType.PickupRoller;
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.7", _printerDevice).ToString().Remove(0, 22);
                }
                if (supp.Description.ToLower().Contains("rolete separador"))
                {
                    supp.Type = SupplyType.PickupRoller;
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.8", _printerDevice).ToString().Remove(0, 24);
                }

                if (supp.Type == SupplyType.Cartridge)
                {
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", _printerDevice).ToString().Remove(0, 18);
                }

                // Drum supplies are forced to black colorant, in line with this model's IsColor
                // being false.
                if (supp.Type == SupplyType.Drum)
                {
                    supp.ColorantValue = Colorant.Black.ToString();
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", _printerDevice).ToString().Remove(0, 16);
                }

                if (supp.Type == SupplyType.Other)
                {
                    supp.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", _printerDevice).ToString().Remove(0, 19);
                }
            }
        }

        public override void LoadCountersList()
        {
            #region ENGINE
            // Engine counters are loaded before scan counters; each helper receives the same
            // device and fills its counters itself.
            HPStatisticsInterface engineCounter = new HPFutureSmartDefault(_printerDevice);
            engineCounter.LoadCountersList();
            #endregion

            #region SCAN
            HPStatisticsInterface counterScan = new HPScan(_printerDevice);
            counterScan.LoadCountersList();
            #endregion
        }
    }
}
