/*
 * Describes one HP colour MFP model for the monitor: it reports fixed capabilities, reads firmware
 * over SNMP, and reworks the supply and counter lists after the shared HP logic has run.
 * LoadSuppliesList lets the base class run first, then matches each lowercased supply description
 * against phrases in several languages to set colorant, type, remaining status and a part number
 * cut from the text after "HP". LoadCountersList runs the default HP model and the duplex engine
 * against the same device and removes five counter types from the resulting list. It then adds an
 * A4/letter equivalent counter read over SNMP when the list has none. Every result except the
 * firmware string is written onto the shared printerDevice rather than returned.
 */
using System;
using System.Linq;

using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Every override writes into the inherited printerDevice field, so the constructor must set
    /// that field before any other member is called.
    /// </summary>
    public class HPColorLaserJetMFPE87660 : HPStatistics
    {
        /// <summary>
        /// Storing the device first means the debug line and every later SNMP read and list edit
        /// work on the same instance.
        /// </summary>
        public HPColorLaserJetMFPE87660(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }


        /// <summary>
        /// The capability getters report fixed answers for this model instead of querying the
        /// device: copier, fax, colour, duplex and scan are each set to true unconditionally.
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
        /// Builds the result from two SNMP firmware values joined by "¬", each passed through
        /// HexToString with its first two characters dropped; both reads sit in one expression, so
        /// a failure in either gives an empty string rather than a partial result.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Remove(0, 2) throws on a converted string shorter than two characters, and that
                // exception is also caught below and turned into an empty string.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0",printerDevice).ToString()).Remove(0,2) + "¬" +
                       HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0",printerDevice).ToString()).Remove(0,2);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Base loading must come first, because the loop only edits supplies already in
        /// printerDevice.SuppliesList. The blocks are independent ifs, not else-if, so one
        /// description can match several blocks, and the last matching block decides Type and
        /// PartNumber.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Each test lowercases the description, so matching ignores case but not accents or
            // punctuation: "corró d’entrada" uses a typographic apostrophe and will not match a
            // straight one. A null Description would throw on ToLower.
            foreach (Supply supply in printerDevice.SuppliesList) 
            {
                #region customizations

                // Black...
                if (supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwarte") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("dubh")) 
                {
                     // Drum descriptions such as "Tambour noir" or "Black drum" also land here, so
                     // a drum gets a black colorant as well as the part number set in the drum
                     // block further down.
                     supply.ColorantValue = "Black";
                }
 
                // Cyan...
                if (supply.Description.ToLower().Contains("cyan") ||
                    supply.Description.ToLower().Contains("cyaan") ||
                    supply.Description.ToLower().Contains("cian") ||
                    supply.Description.ToLower().Contains("cyjan")) 
                {
                    // Colour checks run one after another, so a description containing both "cyan"
                    // and "magenta" ends as Magenta, because the later block overwrites
                    // ColorantValue.
                    supply.ColorantValue = "Cyan";
                }

                // Magenta...
                if (supply.Description.ToLower().Contains("magenta")) 
                {
                    supply.ColorantValue = "Magenta";
                }

                // Yellow...
                if (supply.Description.ToLower().Contains("jaune") ||
                    supply.Description.ToLower().Contains("amarillo") ||
                    supply.Description.ToLower().Contains("gele") ||
                    supply.Description.ToLower().Contains("groc") ||
                    supply.Description.ToLower().Contains("giallo") ||
                    supply.Description.ToLower().Contains("buí")) 
                {
                    supply.ColorantValue = "Yellow";
                }

                // Only transfer belt with part number...
                if (supply.Description.ToLower().Contains("courroie de transfert") ||
                    supply.Description.ToLower().Contains("transfer belt") ||
                    supply.Description.ToLower().Contains("correia de transferencia") ||
                    supply.Description.ToLower().Contains("cinta de transferencia") ||
                    supply.Description.ToLower().Contains("overdrachtband") ||
                    supply.Description.ToLower().Contains("pasek transferu") ||
                    supply.Description.ToLower().Contains("cinturó de transferència") ||
                    supply.Description.ToLower().Contains("cinghia di trasferimento") ||
                    supply.Description.ToLower().Contains("crios aistrithe"))
                {
                    // Type is overwritten outright, so any later block that also matches this
                    // description replaces it.
                    supply.Type = SupplyType.TransferBelt;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                } 
                
                // Only pickup roller with part number...
                if (supply.Description.ToLower().Contains("rouleau d'entra") ||
                    supply.Description.ToLower().Contains("pickup roller") ||
                    supply.Description.ToLower().Contains("rolo de entrada") ||
                    supply.Description.ToLower().Contains("invoerrol") ||
                    supply.Description.ToLower().Contains("corró d’entrada") ||
                    supply.Description.ToLower().Contains("rullo di ingresso") ||
                    supply.Description.ToLower().Contains("sorcóir ionchuir"))
                {
                    supply.Type = SupplyType.PickupRoller;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                } 

                // Fuser kit without part number because it is not correct...
                if (supply.Description.ToLower().Contains("kit de fusion") ||
                    supply.Description.ToLower().Contains("fusion kit") ||
                    supply.Description.ToLower().Contains("kit de fusor") ||
                    supply.Description.ToLower().Contains("fusiekit") ||
                    supply.Description.ToLower().Contains("kit de fusio") ||
                    supply.Description.ToLower().Contains("kit de fusio") ||
                    supply.Description.ToLower().Contains("kit di fusione") ||
                    supply.Description.ToLower().Contains("trealamh comhleá"))
                {
                    // Fuser kits get only a type here; PartNumber is not touched in this block.
                    supply.Type = SupplyType.FuserKit;
                }     
                
                // Only separation roller with part number...
                if (supply.Description.ToLower().Contains("paration baa") ||
                    supply.Description.ToLower().Contains("rolo separador") ||
                    supply.Description.ToLower().Contains("rodillo separador") ||
                    supply.Description.ToLower().Contains("scheidingsrol") ||
                    supply.Description.ToLower().Contains("rotlle separador") ||
                    supply.Description.ToLower().Contains("rullo separatore") ||
                    supply.Description.ToLower().Contains("rolla deighilteora"))
                {
                    // Separation rollers and the tray roll kits below all share PickupRoller, so
                    // Type alone does not tell them apart.
                    supply.Type = SupplyType.PickupRoller;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }   
                
                // Only tray 1 roll kit with part number...
                if (supply.Description.ToLower().Contains("kit du rouleau du bac 1") ||
                    supply.Description.ToLower().Contains("tray roll kit 1") ||
                    supply.Description.ToLower().Contains("kit de rolos de bandeja 1") ||
                    supply.Description.ToLower().Contains("kit de rodillo de bandeja 1") ||
                    supply.Description.ToLower().Contains("dienblad rolkit 1") ||
                    supply.Description.ToLower().Contains("kit de rotllos de safata 1") ||
                    supply.Description.ToLower().Contains("kit rotolo vassoio 1") ||
                    supply.Description.ToLower().Contains("trealamh rolla tráidire 1"))
                {
                    // The tray digit is part of every phrase, so each tray block matches only its
                    // own number; unlike trays 2 to 5, tray 1 also takes a part number.
                    supply.Type = SupplyType.PickupRoller;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                // Only tray 2 roll kit without part number because it is not correct...
                if (supply.Description.ToLower().Contains("kit de rouleau du bac 2") ||
                    supply.Description.ToLower().Contains("tray roll kit 2") ||
                    supply.Description.ToLower().Contains("kit de rolos de bandeja 2") ||
                    supply.Description.ToLower().Contains("kit de rodillo de bandeja 2") ||
                    supply.Description.ToLower().Contains("dienblad rolkit 2") ||
                    supply.Description.ToLower().Contains("kit de rotllos de safata 2") ||
                    supply.Description.ToLower().Contains("kit rotolo vassoio 2") ||
                    supply.Description.ToLower().Contains("trealamh rolla tráidire 2"))
                {
                    supply.Type = SupplyType.PickupRoller;
                }

                // Only tray 3 roll kit without part number because it is not correct...
                if (supply.Description.ToLower().Contains("kit du rouleau du bac 3") ||
                    supply.Description.ToLower().Contains("tray roll kit 3") ||
                    supply.Description.ToLower().Contains("kit de rolos de bandeja 3") ||
                    supply.Description.ToLower().Contains("kit de rodillo de bandeja 3") ||
                    supply.Description.ToLower().Contains("dienblad rolkit 3") ||
                    supply.Description.ToLower().Contains("kit de rotllos de safata 3") ||
                    supply.Description.ToLower().Contains("kit rotolo vassoio 3") ||
                    supply.Description.ToLower().Contains("trealamh rolla tráidire 3")) 
                {
                    supply.Type = SupplyType.PickupRoller;
                }

                // Only tray 4 roll kit without part number because it is not correct...
                if (supply.Description.ToLower().Contains("kit du rouleau du bac 4") ||
                    supply.Description.ToLower().Contains("tray roll kit 4") ||
                    supply.Description.ToLower().Contains("kit de rolos de bandeja 4") ||
                    supply.Description.ToLower().Contains("kit de rodillo de bandeja 4") ||
                    supply.Description.ToLower().Contains("dienblad rolkit 4") ||
                    supply.Description.ToLower().Contains("kit de rotllos de safata 4") ||
                    supply.Description.ToLower().Contains("kit rotolo vassoio 4") ||
                    supply.Description.ToLower().Contains("trealamh rolla tráidire 4"))
                {
                    supply.Type = SupplyType.PickupRoller;
                }  

                // Only tray 5 roll kit without part number because it is not correct...
                if (supply.Description.ToLower().Contains("kit du rouleau du bac 5") ||
                    supply.Description.ToLower().Contains("tray roll kit 5") ||
                    supply.Description.ToLower().Contains("kit de rolos de bandeja 5") ||
                    supply.Description.ToLower().Contains("kit de rodillo de bandeja 5") ||
                    supply.Description.ToLower().Contains("dienblad rolkit 5") ||
                    supply.Description.ToLower().Contains("kit de rotllos de safata 5") ||
                    supply.Description.ToLower().Contains("kit rotolo vassoio 5") ||
                    supply.Description.ToLower().Contains("trealamh rolla tráidire 5"))
                {
                    supply.Type = SupplyType.PickupRoller;
                } 

                // Only waste toner with part number...
                if (supply.Description.ToLower().Contains("ration de toner") ||
                    supply.Description.ToLower().Contains("toner collection unit") ||
                    supply.Description.ToLower().Contains("unidade de coleta de toner") ||
                    supply.Description.ToLower().Contains("unidad de recogida de tóner") ||
                    supply.Description.ToLower().Contains("tonerafvaleenheid") ||
                    supply.Description.ToLower().Contains("unitat de recollida de tòner") ||
                    supply.Description.ToLower().Contains("unità di raccolta del toner") ||
                    supply.Description.ToLower().Contains("aonad bailiúcháin tonóra"))
                {
                    // Both type and part number are set. A colour matched earlier for the same
                    // description stays in ColorantValue, because no block clears it.
                    supply.Type = SupplyType.WasteToner;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }   
                
                // Only transfer roller with part number...
                if (supply.Description.ToLower().Contains("rouleaux de transfert") ||
                    supply.Description.ToLower().Contains("transfer roll") ||
                    supply.Description.ToLower().Contains("rolo de transferência") ||
                    supply.Description.ToLower().Contains("rodillo de transferencia") ||
                    supply.Description.ToLower().Contains("overdrachtbroodje") ||
                    supply.Description.ToLower().Contains("rotllo de transferència") ||
                    supply.Description.ToLower().Contains("rullo di trasferimento") ||
                    supply.Description.ToLower().Contains("rolla aistrithe"))
                {
                    // Spanish descriptions match "rodillo de transferencia" here, kept apart from
                    // the belt phrase "cinta de transferencia" in the transfer belt list above.
                    supply.Type = SupplyType.TransferRoller;
                    // The English phrase "transfer roll" is a prefix of "transfer roller", so
                    // singular and plural roller descriptions both match this block.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                // Staple 1...
                if (supply.Description.ToLower().Contains("agrafeuse 1") ||
                    supply.Description.ToLower().Contains("stapler 1") ||
                    supply.Description.ToLower().Contains("agrafador 1") ||
                    supply.Description.ToLower().Contains("engrapadora 1") ||
                    supply.Description.ToLower().Contains("nietmachine 1") ||
                    supply.Description.ToLower().Contains("grapadora 1") ||
                    supply.Description.ToLower().Contains("cucitrice 1") ||
                    supply.Description.ToLower().Contains("stáplóir 1")) 
                {
                    // StatusRemain is replaced, not combined with what the base loader read, and
                    // the next block uses the same -2; only stapler 1 also receives a part number.
                    supply.StatusRemain = -2;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }                
                
                // Staples 2 & 3 without duplicate data...
                if (supply.Description.ToLower().Contains("agrafeuse 2") ||
                    supply.Description.ToLower().Contains("stapler 2") ||
                    supply.Description.ToLower().Contains("agrafador 2") ||
                    supply.Description.ToLower().Contains("engrapadora 2") ||
                    supply.Description.ToLower().Contains("nietmachine 2") ||
                    supply.Description.ToLower().Contains("grapadora 2") ||
                    supply.Description.ToLower().Contains("cucitrice 2") ||
                    supply.Description.ToLower().Contains("stáplóir 2") ||
                    supply.Description.ToLower().Contains("agrafeuse 3") ||
                    supply.Description.ToLower().Contains("stapler 3") ||
                    supply.Description.ToLower().Contains("agrafador 3") ||
                    supply.Description.ToLower().Contains("engrapadora 3") ||
                    supply.Description.ToLower().Contains("nietmachine 3") ||
                    supply.Description.ToLower().Contains("grapadora 3") ||
                    supply.Description.ToLower().Contains("cucitrice 3"))
                {
                    // Here StatusRemain is the only field changed, so type and part number keep
                    // whatever they held before this loop.
                    supply.StatusRemain = -2;
                }

                // Only cleaning transfer with part number...
                if (supply.Description.ToLower().Contains("nettoyage transfert") ||
                    supply.Description.ToLower().Contains("limpeza de transferência") ||
                    supply.Description.ToLower().Contains("transfer cleaning") ||
                    supply.Description.ToLower().Contains("transferencia de limpieza") ||
                    supply.Description.ToLower().Contains("transfer schoonmaken") ||
                    supply.Description.ToLower().Contains("neteja de transferència") ||
                    supply.Description.ToLower().Contains("trasferimento di pulizia") ||
                    supply.Description.ToLower().Contains("glanadh aistrithe"))
                {
                    // The order of these two assignments is irrelevant, because
                    // GetPartNumberOnSupply reads only the description and not Type.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    supply.Type = SupplyType.Cleaner;
                } 
                
                //Drum with part number...
                if (supply.Description.ToLower().Contains("tambour noir") ||
                    supply.Description.ToLower().Contains("tambor preto") ||
                    supply.Description.ToLower().Contains("tambor negro") ||
                    supply.Description.ToLower().Contains("black drum") ||
                    supply.Description.ToLower().Contains("zwarte trommel") ||
                    supply.Description.ToLower().Contains("tambor negre") ||
                    supply.Description.ToLower().Contains("tamburo nero") ||
                    supply.Description.ToLower().Contains("druma dubh")) 
                {
                    // Drums keep the Type they already had; only the part number is taken from the
                    // text.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }  

                // Only maintenance kit and fuser with part number...
                if (supply.Type == SupplyType.MaintenanceKit || supply.Type == SupplyType.Fuser)
                {
                    // This test runs after all the description blocks, so it sees any Type
                    // assigned above; a supply retyped earlier in this pass is judged by its new
                    // type.
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                #endregion customizations

            }

        }

        /// <summary>
        /// Builds this model's counters by running two other HP readers and then pruning and adding
        /// to printerDevice.CountersList.
        /// </summary>
        public override void LoadCountersList()
        {
            // Both readers must finish before the pruning loop, or counters added after it would
            // escape removal.
            var hpDefaultModel = new HPDefaultModel(printerDevice);
            hpDefaultModel.LoadCountersList();

            var hpDuplexEngine = new HPDuplexEngine(printerDevice);
            hpDuplexEngine.LoadCountersList();

            // Iterating a ToList snapshot lets Remove change CountersList without altering the
            // sequence being enumerated.
            foreach (Counter item in printerDevice.CountersList.ToList())
            {
                // Every item is checked, so duplicates of a listed type are all removed, not just
                // the first.
                if (item.Type.Equals(CounterType.PageCount))                            // Total
                    printerDevice.CountersList.Remove(item);
                if (item.Type.Equals(CounterType.Maintenance_Total))                    // Maintenance
                    printerDevice.CountersList.Remove(item);
                if (item.Type.Equals(CounterType.Print_Total))                          // PrintTotal
                    printerDevice.CountersList.Remove(item);
                if (item.Type.Equals(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_TOTAL))
                    printerDevice.CountersList.Remove(item);
                if (item.Type.Equals(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES))
                    printerDevice.CountersList.Remove(item);
            }

            // FirstOrDefault yields null when neither reader produced an A4/letter equivalent
            // counter, and only then is the value read directly over SNMP.
            var imagingA4 = printerDevice.CountersList.Where(x => x.Type.Equals(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_A4_LETTER)).FirstOrDefault();
            if (imagingA4 == null)
            {
                var modifiedEquivalentPages = new Counter(CounterType.IMAGING_EQUIVALENT_OF_8_IPM_IMPRIMEES_A4_LETTER);
                // The mono and colour values come from two HP vendor OIDs that differ only in the
                // second-to-last arc (.1 and .2), each decoded by GetValueFromByteArray.
                modifiedEquivalentPages.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47.1.0");
                modifiedEquivalentPages.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.47.2.0");
                // Total is the plain sum; for example, Mono 1200 and Color 800 give 2000. No zero
                // check follows, so the counter is added even when both reads return 0.
                modifiedEquivalentPages.Total = modifiedEquivalentPages.Mono + modifiedEquivalentPages.Color;

                Statistic.AddCounter(printerDevice, modifiedEquivalentPages);
            }
        }

        /// <summary>
        /// Returns the trimmed text after the first "hp" found case-insensitively, so "Transfer
        /// Belt HP X123" gives "X123". The first occurrence anywhere counts, even inside another
        /// word, and a description without "hp" gives an empty string.
        /// </summary>
        private string GetPartNumberOnSupply(string description)
        {
            if (description.ToLower().Contains("hp"))
            {
                // Adding 2 skips the two letters themselves; when "hp" ends the text, Substring at
                // the string's length returns an empty string instead of throwing.
                return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
