/*
 * Reads statistics for one HP color MFP model by overriding steps of HPStatistics. The capability
 * flags are forced true, and the firmware text is built from two hex-decoded device values.
 * Counters come from the default model, then the duplex engine, then six added device counters.
 * Supplies are first filled by base.LoadSuppliesList, and each one is then matched by substring
 * against groups of localized keywords. Toner and kit part numbers are cut from the description by
 * two private helpers that follow different rules. The printerDevice field set in the constructor
 * is the shared state that all the overrides read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Statistics reader for this model. Supplies are identified from localized descriptions, and
    /// part numbers are cut out of those descriptions.
    /// </summary>
    public class HPColorLaserJetMFPE67650 : HPStatistics
    {
        public HPColorLaserJetMFPE67650(PrinterDevice printerDevice)
        {
            // The inherited printerDevice field must be set before logging, because the log line
            // and every later override read it.
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Copier support is declared unconditionally for this model rather than queried from the
        /// device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Fax is likewise set to true without asking the device.
        /// </summary>
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        /// <summary>
        /// The device is always flagged as color, with no query.
        /// </summary>
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        /// <summary>
        /// The device is always flagged as duplex, with no query.
        /// </summary>
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        /// <summary>
        /// Scanning is likewise declared without asking the device.
        /// </summary>
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Both firmware values are hex-decoded, lose their first two characters and are
                // joined with "¬". Any failure yields an empty version.
                return this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.printerDevice).ToString()).Remove(0, 2) + "¬" +
                       this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.printerDevice).ToString()).Remove(0, 2);
            }
            catch
            {
                // Remove(0, 2) throws when a decoded value is shorter than two characters, and
                // that exception also ends here.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base load must run first, because the loop below only adjusts supplies already
            // in SuppliesList and adds none.
            base.LoadSuppliesList();

            // The checks below are separate ifs, not else-ifs, so one description can match
            // several groups. When that happens, the last matching group sets the Type and
            // PartNumber. The toner groups only set PartNumber and leave Type as the base load
            // gave it.
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // PN para TONER BLACK
                if(((supply.Description.ToLower().Contains("noir")) ||
                    (supply.Description.ToLower().Contains("black")) ||
                    (supply.Description.ToLower().Contains("negro")) ||
                    (supply.Description.ToLower().Contains("zwarte")) ||
                    (supply.Description.ToLower().Contains("czarny")) ||
                    (supply.Description.ToLower().Contains("negre")) ||
                    (supply.Description.ToLower().Contains("nero")) ||
                    (supply.Description.ToLower().Contains("dubh")) ||
                    (supply.Description.ToLower().Contains("preto"))))
                {
                    // Toner part numbers come from the text inside parentheses.
                    supply.PartNumber = this.GetPartNumberOnSupplyToner(supply.Description);
                }

                // PN para TONER CYAN
                if((supply.Description.ToLower().Contains("cyan")) ||
                    (supply.Description.ToLower().Contains("cyaan")) ||
                    (supply.Description.ToLower().Contains("cian")) ||
                    (supply.Description.ToLower().Contains("cyjan")) ||
                    (supply.Description.ToLower().Contains("ciano")))
                {
                    // Cyan uses the same parenthesis rule as black.
                    supply.PartNumber = this.GetPartNumberOnSupplyToner(supply.Description);
                }

                // PN para TONER MAGENTA
                if(supply.Description.ToLower().Contains("magenta"))
                {
                    // Magenta has a single keyword because the word is shared across the listed
                    // languages.
                    supply.PartNumber = this.GetPartNumberOnSupplyToner(supply.Description);
                }

                // PN para TONER YELLOW
                if((supply.Description.ToLower().Contains("jaune")) ||
                    (supply.Description.ToLower().Contains("amarillo")) ||
                    (supply.Description.ToLower().Contains("gele")) ||
                    (supply.Description.ToLower().Contains("groc")) ||
                    (supply.Description.ToLower().Contains("giallo")) ||
                    (supply.Description.ToLower().Contains("buí")) ||
                    (supply.Description.ToLower().Contains("amarelo")))
                {
                    // Yellow toners also take their part number from inside the parentheses.
                    supply.PartNumber = this.GetPartNumberOnSupplyToner(supply.Description);
                }

                // PN para TRANSFER KIT
                if ((supply.Description.ToLower().Contains("kit de transfert")) ||
                    (supply.Description.ToLower().Contains("transfer kit")) ||
                    (supply.Description.ToLower().Contains("kit de transferencia")) ||
                    (supply.Description.ToLower().Contains("overdrachtskit")) ||
                    (supply.Description.ToLower().Contains("zestaw transferowy")) ||
                    (supply.Description.ToLower().Contains("kit de transferència")) ||
                    (supply.Description.ToLower().Contains("kit di trasferimento")) ||
                    (supply.Description.ToLower().Contains("trealamh aistrithe")))
                {
                    // Kit part numbers come from the text after "hp", unlike toners.
                    supply.Type = SupplyType.TransferKit;
                    // The first "hp" anywhere in the description is used, even one inside a longer
                    // word.
                    supply.PartNumber = this.GetPartNumberOnSupply(supply.Description);
                }

                // PN para COLLECTION UNIT
                if ((supply.Description.ToLower().Contains("unité de collecte")) ||
                    (supply.Description.ToLower().Contains("collection unit")) ||
                    (supply.Description.ToLower().Contains("unidad de recogida")) ||
                    (supply.Description.ToLower().Contains("verzameleenheid")) ||
                    (supply.Description.ToLower().Contains("jednostka zbiorcza")) ||
                    (supply.Description.ToLower().Contains("unitat de recollida")) ||
                    (supply.Description.ToLower().Contains("unità di raccolta")) ||
                    (supply.Description.ToLower().Contains("aonad bailiúcháin")) ||
                    (supply.Description.ToLower().Contains("unidade de coleta")))
                {
                    // A collection unit is retyped, and its part number is read with the same "hp"
                    // rule as the transfer kit.
                    supply.Type = SupplyType.CollectionUnit;
                    // If "hp" is absent this stores an empty part number, replacing whatever the
                    // base load set.
                    supply.PartNumber = this.GetPartNumberOnSupply(supply.Description);
                }

                // PN para FEEDER KIT
                if ((supply.Description.ToLower().Contains("kit d'alimentation")) ||
                    (supply.Description.ToLower().Contains("feeder kit")) ||
                    (supply.Description.ToLower().Contains("kit alimentador")) ||
                    (supply.Description.ToLower().Contains("zestaw podajnika")) ||
                    (supply.Description.ToLower().Contains("kit alimentatore")) ||
                    (supply.Description.ToLower().Contains("trealamh friothálacha")))
                {
                    // The feeder kit and clean rollers below both map to Rollers.
                    supply.Type = SupplyType.Rollers;
                    // The feeder kit is one of the two groups that map to Rollers.
                    supply.PartNumber = this.GetPartNumberOnSupply(supply.Description);
                }

                // PN para FUSER KIT
                if ((supply.Description.ToLower().Contains("kit de fusion")) ||
                    (supply.Description.ToLower().Contains("fusion kit")) ||
                    (supply.Description.ToLower().Contains("kit de fusor")) ||
                    (supply.Description.ToLower().Contains("fusiekit")) ||
                    (supply.Description.ToLower().Contains("kit de fusio")) ||
                    (supply.Description.ToLower().Contains("kit de fusio")) ||
                    (supply.Description.ToLower().Contains("kit di fusione")) ||
                    (supply.Description.ToLower().Contains("trealamh comhleá")))
                {
                    // Fuser kits are only retyped, and their part number stays as the base load
                    // left it.
                    supply.Type = SupplyType.FuserKit;
                }

                // PN para HOLDING ROLLERS
                if ((supply.Description.ToLower().Contains("rouleaux propres")) ||
                    (supply.Description.ToLower().Contains("clean rollers")) ||
                    (supply.Description.ToLower().Contains("limpiar rodillos")) ||
                    (supply.Description.ToLower().Contains("schone rollen")) ||
                    (supply.Description.ToLower().Contains("czyste rolki")) ||
                    (supply.Description.ToLower().Contains("netejar rodets")) ||
                    (supply.Description.ToLower().Contains("rulli puliti")) ||
                    (supply.Description.ToLower().Contains("rollóirí glan")) ||
                    (supply.Description.ToLower().Contains("rolos limpos")))
                {
                    // Clean rollers are only retyped, so any part number set by an earlier group
                    // or by the base load is kept.
                    supply.Type = SupplyType.Rollers;
                }
            }
        }

        public override void LoadCountersList()
        {
            // The duplex engine runs straight after the default counters. Unlike the other models,
            // no DuplexSheets entry is removed first.
            new HPDefaultModel(this.printerDevice).LoadCountersList();

            // The duplex counters are added to the list the default model just filled, so both
            // sets end up on the device.
            new HPDuplexEngine(this.printerDevice).LoadCountersList();

            // Tamanho Pequeno
            Counter small = new Counter(CounterType.Small);
            // Each counter below follows the same pattern: build it, read Total as a 32-bit value
            // from one device index, then hand it to Statistic.AddCounter for this device.
            small.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, small);

            // ColorPageEquivalent
            Counter colorPageEquivalent = new Counter(CounterType.EquivalentColorPages);
            // The equivalent color page count is read from the same counter table as the
            // small-size count.
            colorPageEquivalent.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, colorPageEquivalent);

            // JobsPrinted
            Counter jobsPrinted = new Counter(CounterType.JobsPrinted);
            // This counter holds the total number of jobs printed.
            jobsPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, jobsPrinted);

            // MonoJobsPrinted
            Counter monoJobsPrinted = new Counter(CounterType.MonoJobsPrinted);
            // This counter holds only the monochrome jobs.
            monoJobsPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, monoJobsPrinted);

            // Edge to Edge
            Counter edgeToEdge = new Counter(CounterType.EdgeToEdge);
            // Edge-to-edge pages come from their own index in the same table.
            edgeToEdge.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, edgeToEdge);

            // PrivateBlackPageEquivalent
            Counter privateBlackPage = new Counter(CounterType.PrivateBlackPageEquivalent);
            // This is the last of the six model-specific counters appended after the engines.
            privateBlackPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", printerDevice);
            Statistic.AddCounter(this.printerDevice, privateBlackPage);
        }

        /// <summary>
        /// Returns the text after the first "(", with every ")" replaced by a space and then
        /// trimmed. Example: "Black Cartridge (HP 656X)" gives "HP 656X". Returns empty when the
        /// description has no "(".
        /// </summary>
        private string GetPartNumberOnSupplyToner(string description)
        {
            // Any "(" enables extraction. Without one, no part number is produced.
            if(description.ToLower().Contains("(")){
                // Only the first "(" is used, and every ")" becomes a space. Trim strips only the
                // ends, so "Cyan (HP 656X) (x)" gives "HP 656X  (x".
                return description.Substring(description.IndexOf("(") + 1).Replace(')', ' ').Trim().Trim();
            }
            
            // An empty string here overwrites any part number the base load set.
            return string.Empty;
        }

        /// <summary>
        /// Returns the text after the first case-insensitive "hp", trimmed, so "HP" itself is
        /// dropped. Example: "Transfer Kit HP 3WT89A" gives "3WT89A". Returns empty when "hp" is
        /// absent.
        /// </summary>
        private string GetPartNumberOnSupply(string description)
        {
            // The match is case-insensitive, so "Hp" and "hP" are also accepted.
            if(description.ToLower().Contains("hp")){
                // The +2 skips the two letters of "hp". A description ending in "hp" yields an
                // empty string, not an exception.
                return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();
            }
            
            // An empty part number is returned when "hp" does not appear at all.
            return string.Empty;
        }
    }
}
