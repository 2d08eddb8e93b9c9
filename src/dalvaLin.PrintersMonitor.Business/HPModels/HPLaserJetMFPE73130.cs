/*
 * Reads an E73130 multifunction printer over SNMP: fixed capability flags, a firmware string built
 * from two vendor objects, supplies and counters. Supply loading starts from the list the base
 * class builds. It remaps each entry's type by its base type, and transfer entries also by
 * description phrases in several languages. It then fills part numbers from fixed Printer MIB
 * description rows, chosen by phrase group. Three roller kits from rows 12 to 14 are appended
 * after that pass, so they skip the remapping, and counters come from two engine helpers that each
 * get the same device object, engine first and duplex second.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Status reader for the E73130: fixed capability flags, base supply types remapped,
    /// transfer-type entries split by multilingual descriptions, and three roller kits added from
    /// rows 12 to 14.
    /// </summary>
    public class HPLaserJetMFPE73130 : HPStatistics
    {
        public HPLaserJetMFPE73130(PrinterDevice printerDevice)
        {
            // The device is stored before logging because the log line and every SNMP call in this
            // class read from _printerDevice; the constructor itself queries nothing.
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are fixed for this model and set without querying the device:
        /// copier, duplex, fax and scan true, color false.
        /// </summary>
        public override void GetIsCopier()
        {
            _printerDevice.IsCopier = true;
        }
        public override void GetIsDuplex()
        {
            _printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            _printerDevice.IsColor = false;
        }
        public override void GetIsFax()
        {
            _printerDevice.IsFax = true;
        }
        public override void GetIsScan()
        {
            _printerDevice.IsScan = true;
        }
        public override string GetFirmwareVersion()
        {
            // Both reads sit in one try, so a failed SNMP call, or decoded text shorter than two
            // characters (which makes Remove throw), yields an empty string rather than a partial
            // result.
            try
            {
                // Unlike the E72535 reader, the raw response goes to HexToString without ToString
                // first; the output layout is the same revision¬date pair.
                var aux = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice)).Remove(0, 2);
                // Remove(0, 2) drops the first two characters of each decoded value; here .5.0 is
                // read first and .6.0 second.
                var auxCode = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice)).Remove(0, 2);
                // The two values are joined by ¬ with no labels, so a caller splitting on ¬ gets
                // the .5.0 value first and the .6.0 value second.
                return $"{aux}¬{auxCode}";
            }
            catch { return string.Empty; }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // The loop only changes properties of existing entries and never adds or removes any,
            // so editing while enumerating SuppliesList does not disturb the enumeration.
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // The if-else chain means each supply is remapped by its base type at most once
                // before the description checks below.
                if (supply.Type == SupplyType.Cartridge)
                {
                    // Part numbers below are matched by description, not by type, so renaming
                    // Cartridge to Toner does not change which row is read.
                    supply.Type = SupplyType.Toner;
                }
                else if (supply.Type == SupplyType.Options)
                {
                    // Every entry the base class typed as Options is treated as the fuser kit on
                    // this model.
                    supply.Type = SupplyType.FuserKit;
                }
                else if (supply.Type == SupplyType.Transfer)
                {
                    // Each branch lists the same phrase in several languages so the type does not
                    // depend on the device's display language.
                    if (supply.Description.ToLower().Contains("transferir roletes") ||
                        supply.Description.ToLower().Contains("transfer roller") ||
                        supply.Description.ToLower().Contains("rodillo de transferencia") ||
                        supply.Description.ToLower().Contains("overdrachtrol") ||
                        supply.Description.ToLower().Contains("wałek transferowy") ||
                        supply.Description.ToLower().Contains("corró de transferència") ||
                        supply.Description.ToLower().Contains("rullo di trasferimento") ||
                        supply.Description.ToLower().Contains("rouleau de transfert") ||
                        supply.Description.ToLower().Contains("sorcóir aistrithe"))
                    {
                        // A Transfer entry whose description matches none of the three phrase
                        // groups keeps the Transfer type.
                        supply.Type = SupplyType.TransferKit;
                    }
                    else if (
                        supply.Description.ToLower().Contains("clean rollers") ||
                        supply.Description.ToLower().Contains("clean document") ||
                        supply.Description.ToLower().Contains("limpiar rodillos") ||
                        supply.Description.ToLower().Contains("document propre") ||
                        supply.Description.ToLower().Contains("schoon document") ||
                        supply.Description.ToLower().Contains("czysty dokument") ||
                        supply.Description.ToLower().Contains("document net") ||
                        supply.Description.ToLower().Contains("documento pulito") ||
                        supply.Description.ToLower().Contains("doiciméad glan"))
                    {
                        supply.Type = SupplyType.ADFInFeedMaintenanceKit;
                    }
                    else if (
                        supply.Description.ToLower().Contains("kit aliment") ||
                        supply.Description.ToLower().Contains("document feeder") ||
                        supply.Description.ToLower().Contains("kit alimentador") ||
                        supply.Description.ToLower().Contains("limpiar rodillos") ||
                        supply.Description.ToLower().Contains("rouleaux propres") ||
                        supply.Description.ToLower().Contains("schone rollen") ||
                        supply.Description.ToLower().Contains("czyste rolki") ||
                        supply.Description.ToLower().Contains("netejar rodets") ||
                        supply.Description.ToLower().Contains("rulli puliti") ||
                        supply.Description.ToLower().Contains("rollóirí glan"))
                    {
                        // "limpiar rodillos" also appears in the previous group, which is tested
                        // first, so a Spanish description containing it becomes
                        // ADFInFeedMaintenanceKit and never reaches this branch.
                        supply.Type = SupplyType.PickupRoller;
                    }



                }
                else if (supply.Type == SupplyType.Drum)
                {
                    // Drum entries keep the Drum type and get a black colorant, matching IsColor
                    // being set to false above.
                    supply.ColorantValue = Colorant.Black.ToString();
                }

                // Part number lookups run for every supply regardless of type, and only the first
                // matching description group is used.
                if (supply.Description.ToLower().Contains("cartucho preto") ||
                    supply.Description.ToLower().Contains("black cartridge") ||
                    supply.Description.ToLower().Contains("cartucho negro") ||
                    supply.Description.ToLower().Contains("zwarte cartridge") ||
                    supply.Description.ToLower().Contains("czarny nabój") ||
                    supply.Description.ToLower().Contains("cartutx negre") ||
                    supply.Description.ToLower().Contains("cartuccia nera") ||
                    supply.Description.ToLower().Contains("cartouche noire") ||
                    supply.Description.ToLower().Contains("datha dubh"))
                {
                    // Example: a description of "Black Cartridge" lowercases to "black cartridge",
                    // matches this group and takes its part number from description row 1,
                    // whichever row the entry itself came from.
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.1");
                }
                else if (supply.Description.ToLower().Contains("tambor preto") ||
                         supply.Description.ToLower().Contains("black drum") ||
                         supply.Description.ToLower().Contains("tambor negro") ||
                         supply.Description.ToLower().Contains("zwarte trommel") ||
                         supply.Description.ToLower().Contains("czarny bęben") ||
                         supply.Description.ToLower().Contains("tambor negre") ||
                         supply.Description.ToLower().Contains("tamburo nero") ||
                         supply.Description.ToLower().Contains("tambour noir") ||
                         supply.Description.ToLower().Contains("druma dubh"))
                {
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.2");
                }
                else if (supply.Description.ToLower().Contains("revelador preto") ||
                         supply.Description.ToLower().Contains("black developer") ||
                         supply.Description.ToLower().Contains("revelador negro") ||
                         supply.Description.ToLower().Contains("zwarte ontwikkelaar") ||
                         supply.Description.ToLower().Contains("czarny deweloper") ||
                         supply.Description.ToLower().Contains("desenvolupador negre") ||
                         supply.Description.ToLower().Contains("sviluppatore nero") ||
                         supply.Description.ToLower().Contains("développeur noir") ||
                         supply.Description.ToLower().Contains("forbróir dubh"))
                {
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.3");
                }
                else if (supply.Description.ToLower().Contains("unid col toner") ||
                         supply.Description.ToLower().Contains("toner collection unit") ||
                         supply.Description.ToLower().Contains("unidad de recogida de tóner") ||
                         supply.Description.ToLower().Contains("tonerafvaleenheid") ||
                         supply.Description.ToLower().Contains("modu zbiorczy tonera") ||
                         supply.Description.ToLower().Contains("unitat de recollida de tòner") ||
                         supply.Description.ToLower().Contains("unità di raccolta del toner") ||
                         supply.Description.ToLower().Contains("unité de collecte de toner") ||
                         supply.Description.ToLower().Contains("aonad bailiúcháin tonóra"))

                {
                    // No group reads rows 4 or 5; the toner collection unit uses row 6 and the
                    // document feeder kit row 7.
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.6");
                }
                else if (supply.Description.ToLower().Contains("kit alimentador documentos") ||
                         supply.Description.ToLower().Contains("kit alimentador de documentos") ||
                         supply.Description.ToLower().Contains("kit chargeur de documents") ||
                         supply.Description.ToLower().Contains("document feeder kit") ||
                         supply.Description.ToLower().Contains("documentinvoerkit") ||
                         supply.Description.ToLower().Contains("zestaw podajnika dokumentów") ||
                         supply.Description.ToLower().Contains("kit d'alimentador de documents") ||
                         supply.Description.ToLower().Contains("kit alimentatore documenti") ||
                         supply.Description.ToLower().Contains("trealamh friothálacha doiciméad"))
                {
                    // An entry that matches no phrase group keeps its PartNumber unchanged.
                    supply.PartNumber = GetPartNumber(".1.3.6.1.2.1.43.11.1.1.6.1.7");
                }
            }

            // Unlike the E72525 supplies, Level is not set here, only StatusRemain.
            Supply suppKitPrinting = new(SupplyType.PickupRoller);
            // These three kits are added after the loop, so the type remapping and phrase-based
            // part numbers never touch them and they stay PickupRoller.
            suppKitPrinting.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", _printerDevice).ToString();
            suppKitPrinting.MaxCapacity = -2;
            // StatusRemain takes the raw integer at .9.1.12, the same row index as the
            // description, with no scaling against MaxCapacity.
            suppKitPrinting.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", _printerDevice);
            suppKitPrinting.ColorantValue = SupplyCounter.NoApply.ToString();
            // Only the first kit takes a part number from its own description; the other two get
            // none.
            suppKitPrinting.PartNumber = GetPartNumberFromDescription(suppKitPrinting.Description);
            Statistic.AddSupply(_printerDevice, suppKitPrinting);

            Supply suppKitTransfer = new(SupplyType.PickupRoller);
            // Rows 13 and 14 follow the row 12 pattern, with each description and level sharing a
            // row index.
            suppKitTransfer.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", _printerDevice).ToString();
            suppKitTransfer.MaxCapacity = -2;
            suppKitTransfer.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", _printerDevice);
            suppKitTransfer.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, suppKitTransfer);

            Supply suppKitPickupFeed = new(SupplyType.PickupRoller);
            suppKitPickupFeed.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", _printerDevice).ToString();
            suppKitPickupFeed.MaxCapacity = -2;
            suppKitPickupFeed.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", _printerDevice);
            suppKitPickupFeed.ColorantValue = SupplyCounter.NoApply.ToString();
            Statistic.AddSupply(_printerDevice, suppKitPickupFeed);
        }

        public override void LoadCountersList()
        {
            #region ENGINE
            // Engine counters come from the HPDefaultModel helper, not the FutureSmart helper the
            // E72525 reader uses.
            HPStatisticsInterface counter = new HPDefaultModel(_printerDevice);
            counter.LoadCountersList();
            #endregion
            #region DUPLEX
            // Duplex counters are loaded after the engine counters; the other two models do not
            // read them.
            HPStatisticsInterface counterDuplex = new HPDuplexEngine(_printerDevice);
            counterDuplex.LoadCountersList();
            #endregion

        }

        /// <summary>
        /// Reads the description text at a Printer MIB supply row and pulls the part number out of
        /// it.
        /// </summary>
        private string GetPartNumber(string oid)
        {
            // Each call makes its own SNMP request, so every supply that matches a phrase group
            // costs one extra round trip; the response is converted with ToString before the part
            // number is extracted.
            return GetPartNumberFromDescription(SnmpHelper.GetResponse(oid, _printerDevice).ToString());
        }



    }
}
