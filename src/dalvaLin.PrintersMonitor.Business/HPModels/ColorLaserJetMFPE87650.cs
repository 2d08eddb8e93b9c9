/*
 * Reads an HP colour MFP over SNMP and fills the shared PrinterDevice with capability flags, a
 * firmware string, supplies and counters. The constructor stores the device, and every other
 * method reads and writes it through SnmpHelper and Statistic. LoadSuppliesList lets the base
 * class load the supply table first. It then appends five fixed entries and makes one pass over
 * the whole list, matching keywords in each description in several languages to set part number,
 * colorant and type. LoadCountersList runs two engine classes on the same device and removes the
 * duplex counter they leave. It then adds copier, fax, analog, scanner and back-side counters,
 * each with a second read when its total comes back zero.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class ColorLaserJetMFPE87650 : HPStatistics
    {
        //Constructor
        public ColorLaserJetMFPE87650(PrinterDevice printerDevice)
        {
            // Every later method reads and writes this device, so the loaders must be called on an
            // instance built with the device to be filled.
            this._printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
        }

        //Is Copier
        public override void GetIsCopier()
        {
            // Set unconditionally with no SNMP query, so this flag and the four below are true
            // even when the device cannot be reached.
            this._printerDevice.IsCopier = true;
        }

        //Is Fax
        public override void GetIsFax()
        {
            this._printerDevice.IsFax = true;
        }

        //Is Color
        public override void GetIsColor()
        {
            this._printerDevice.IsColor = true;
        }

        //Is Duplex
        public override void GetIsDuplex()
        {
            this._printerDevice.IsDuplex = true;
        }

        //Is Scan
        public override void GetIsScan()
        {
            this._printerDevice.IsScan = true;
        }

        /// <summary>
        /// Reads two HP values, turns each from hex into text with HexToString, drops the first two
        /// characters of each and joins them with "¬". For example, converted texts "ab1.2" and
        /// "cd3.4" give "1.2¬3.4".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                var pressEngineVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this._printerDevice);
                var printerEngineVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this._printerDevice);
                // Remove(0, 2) throws when a converted text is shorter than two characters. The
                // catch then returns String.Empty, so both parts are lost together.
                return HexToString(pressEngineVersion).Remove(0, 2) + "¬" + HexToString(printerEngineVersion).Remove(0, 2);
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// The base load must run first: the pass further down reclassifies everything in
        /// SuppliesList, including the entries the base class added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Entries 23 to 27 of the same supply table are appended by hand. Each takes its
            // description and remaining status from two columns and gets MaxCapacity -2 and
            // ColorantValue "NoApply". Only this first one gets a part number here; the other four
            // get one in the loop below only if their description matches one of its keyword
            // groups.
            Supply blackCyaMag = new Supply(SupplyType.OffPeakLoader);
            blackCyaMag.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this._printerDevice).ToString();
            blackCyaMag.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this._printerDevice);
            blackCyaMag.Type = SupplyType.OffPeakLoader;
            blackCyaMag.MaxCapacity = -2;
            blackCyaMag.PartNumber = HPStatistics.GetPartNumberFromDescription(blackCyaMag.Description);
            blackCyaMag.ColorantValue = "NoApply";
            Statistic.AddSupply(_printerDevice, blackCyaMag);

            Supply yellow = new Supply(SupplyType.OffPeakLoader);
            yellow.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this._printerDevice).ToString();
            yellow.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this._printerDevice);
            yellow.Type = SupplyType.OffPeakLoader;
            yellow.MaxCapacity = -2;            
            yellow.ColorantValue = "NoApply";
            Statistic.AddSupply(_printerDevice, yellow);

            Supply cyan = new Supply(SupplyType.OffPeakLoader);
            cyan.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this._printerDevice).ToString();
            cyan.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this._printerDevice);
            cyan.Type = SupplyType.OffPeakLoader;
            cyan.MaxCapacity = -2;            
            cyan.ColorantValue = "NoApply";
            Statistic.AddSupply(_printerDevice, cyan);

            Supply magenta = new Supply(SupplyType.OffPeakLoader);
            magenta.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.26", this._printerDevice).ToString();
            magenta.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.26", this._printerDevice);
            magenta.Type = SupplyType.OffPeakLoader;
            magenta.MaxCapacity = -2;            
            magenta.ColorantValue = "NoApply";
            Statistic.AddSupply(_printerDevice, magenta);

            Supply photoConductorUnit = new Supply(SupplyType.OffPeakLoader);
            photoConductorUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.27", this._printerDevice).ToString();
            photoConductorUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.27", this._printerDevice);
            photoConductorUnit.Type = SupplyType.OffPeakLoader;
            photoConductorUnit.MaxCapacity = -2;            
            photoConductorUnit.ColorantValue = "NoApply";
            Statistic.AddSupply(_printerDevice, photoConductorUnit);

            // Loops over a copy of the list. Supply must be a reference type, because properties
            // are assigned through the foreach variable, so every change reaches the objects held
            // in the device's list.
            foreach (var supply in this._printerDevice.SuppliesList.ToList())
            {
                // Toner: any colour word in the listed languages sets the part number through the
                // base helper HPStatistics.GetPartNumberFromDescription. These are substring tests
                // on the lower-cased text, so short words such as "gul" or "sort" also match
                // inside longer words. A toner with no colour word keeps whatever part number it
                // already had.
                if (supply.Type == SupplyType.TonerCartridge)
                {                    
                    if (supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("czarny") || supply.Description.ToLower().Contains("sort") || supply.Description.ToLower().Contains("svart") || supply.Description.ToLower().Contains("negre") || supply.Description.ToLower().Contains("nero") || supply.Description.ToLower().Contains("noir"))
                    {
                        supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                    }
                    if (supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("żółty") || supply.Description.ToLower().Contains("gul") || supply.Description.ToLower().Contains("groc") || supply.Description.ToLower().Contains("giallo") || supply.Description.ToLower().Contains("jaune"))
                    {
                        supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                    }
                    if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cyjan"))
                    {
                        supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                    }
                }
                // Developer units use the local GetPartnumberFromDescription below, which keeps
                // only the text after the last space. This is the base helper used for toner.
                if (supply.Type == SupplyType.Developer)
                {
                    if (supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("czarny") || supply.Description.ToLower().Contains("sort") || supply.Description.ToLower().Contains("svart") || supply.Description.ToLower().Contains("negre") || supply.Description.ToLower().Contains("nero") || supply.Description.ToLower().Contains("noir"))
                    {
                        supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    }
                    if (supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("żółty") || supply.Description.ToLower().Contains("gul") || supply.Description.ToLower().Contains("groc") || supply.Description.ToLower().Contains("giallo") || supply.Description.ToLower().Contains("jaune"))
                    {
                        supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    }
                    if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cyjan"))
                    {
                        supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    }
                }
                // Photo conductor units: black sets both the part number and the colorant, while
                // the other colours set only the colorant. When several colour words match, the
                // last test wins in the order Black, Yellow, Cyan, Magenta. For example, a
                // description containing both "black" and "magenta" ends with part number set and
                // ColorantValue "Magenta".
                if (supply.Type == SupplyType.PhotoConductorUnit)
                {
                    if (supply.Description.ToLower().Contains("black") || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("czarny") || supply.Description.ToLower().Contains("sort") || supply.Description.ToLower().Contains("svart") || supply.Description.ToLower().Contains("negre") || supply.Description.ToLower().Contains("nero") || supply.Description.ToLower().Contains("noir"))
                    {
                        supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                        supply.ColorantValue = "Black";
                    }
                    if (supply.Description.ToLower().Contains("yellow") || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo") || supply.Description.ToLower().Contains("żółty") || supply.Description.ToLower().Contains("gul") || supply.Description.ToLower().Contains("groc") || supply.Description.ToLower().Contains("giallo") || supply.Description.ToLower().Contains("jaune"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                    if (supply.Description.ToLower().Contains("cyan") || supply.Description.ToLower().Contains("cian") || supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("cyjan"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                }             
                // This test and the ones after it apply to every supply, whatever its type. A
                // transfer cleaning unit gets only a part number and keeps its type.
                if (supply.Description.ToLower().Contains("transfer cleaning unit") || supply.Description.ToLower().Contains("unidad de limpieza de transferencia") || supply.Description.ToLower().Contains("transferir unidade de limpeza") || supply.Description.ToLower().Contains("jednostka czyszcząca transfer") || supply.Description.ToLower().Contains("transfer rengøringsenhed") || supply.Description.ToLower().Contains("overføringsrengjøringsenhet") || supply.Description.ToLower().Contains("unitat de neteja de transferència") || supply.Description.ToLower().Contains("unità di pulizia di trasferimento") || supply.Description.ToLower().Contains("unité de nettoyage de transfert"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                }
                // Retypes matching entries to TransferBelt, so the type from the device or from
                // the hand-built entries above is replaced.
                if (supply.Description.ToLower().Contains("transfer belt") || supply.Description.ToLower().Contains("cinta de transferencia") || supply.Description.ToLower().Contains("cinturao de transferencia") || supply.Description.ToLower().Contains("pasek transferu") || supply.Description.ToLower().Contains("overførselsbælte") || supply.Description.ToLower().Contains("overføringsbelte") || supply.Description.ToLower().Contains("corretja de transferència") || supply.Description.ToLower().Contains("cinghia di trasferimento") || supply.Description.ToLower().Contains("courroie de transfert"))
                {
                    supply.Type = SupplyType.TransferBelt;
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                }
                // Rollers are retyped to TransferRoller after their part number is taken.
                if (supply.Description.ToLower().Contains("transfer rollers") || supply.Description.ToLower().Contains("rodillos de transferencia") || supply.Description.ToLower().Contains("rolos de transferencia") || supply.Description.ToLower().Contains("rolki transferowe") || supply.Description.ToLower().Contains("overføringsruller") || supply.Description.ToLower().Contains("overførselsruller") || supply.Description.ToLower().Contains("rodets de transferència") || supply.Description.ToLower().Contains("rulli di trasferimento") || supply.Description.ToLower().Contains("rouleaux de transfert"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.Type = SupplyType.TransferRoller;
                }
                // Matching entries become WasteTonerBox. The pickup and separation tests below run
                // afterwards and can change the type again. For example, a description containing
                // both "collection" and "pickup" ends as OffPeakLoader.
                if (supply.Description.ToLower().Contains("collection") || supply.Description.ToLower().Contains("colección") || supply.Description.ToLower().Contains("colecao") || supply.Description.ToLower().Contains("kolekcja") || supply.Description.ToLower().Contains("samling") || supply.Description.ToLower().Contains("kollektion") || supply.Description.ToLower().Contains("collecció") || supply.Description.ToLower().Contains("collezione") || supply.Description.ToLower().Contains("collection"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.Type = SupplyType.WasteTonerBox;
                }
                // Pickup and separation parts are both typed OffPeakLoader, the same type given to
                // the five hand-built entries above.
                if (supply.Description.ToLower().Contains("pickup") || supply.Description.ToLower().Contains("recoger") || supply.Description.ToLower().Contains("escolher") || supply.Description.ToLower().Contains("ulec poprawie") || supply.Description.ToLower().Contains("saml op") || supply.Description.ToLower().Contains("plukke opp") || supply.Description.ToLower().Contains("recollida") || supply.Description.ToLower().Contains("raccogliere") || supply.Description.ToLower().Contains("recuperer"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.Type = SupplyType.OffPeakLoader;
                }
    
                if (supply.Description.ToLower().Contains("separation") || supply.Description.ToLower().Contains("separacion") || supply.Description.ToLower().Contains("separacao") || supply.Description.ToLower().Contains("separacja") || supply.Description.ToLower().Contains("adskillelse") || supply.Description.ToLower().Contains("atskillelse") || supply.Description.ToLower().Contains("separacio") || supply.Description.ToLower().Contains("separazione") || supply.Description.ToLower().Contains("séparation"))
                {
                    supply.PartNumber = GetPartnumberFromDescription(supply.Description);
                    supply.Type = SupplyType.OffPeakLoader;
                }
                // Only the type changes here. A fuser kit keeps any part number set by an earlier
                // test, or the one it already had.
                if (supply.Description.ToLower().Contains("fuser kit") || supply.Description.ToLower().Contains("kit de fusor") || supply.Description.ToLower().Contains("kit fusor") || supply.Description.ToLower().Contains("zestaw utrwalający") || supply.Description.ToLower().Contains("fikseringssett") || supply.Description.ToLower().Contains("kit fusore") || supply.Description.ToLower().Contains("kit de fusion"))
                {
                    supply.Type = SupplyType.FuserKit;
                }
            }
        }
        /// <summary>
        /// Returns the trimmed text after the last space. For example, "Black Developer Kit ABC12"
        /// has its last space at index 19; Remove(0, 19) leaves " ABC12", which trims to "ABC12".
        /// </summary>
        private string GetPartnumberFromDescription(string description)
        {
            try
            {
                // With no space, LastIndexOf returns -1 and Remove throws. A null description
                // throws as well. Both cases end in the catch and return an empty string.
                var n = description.LastIndexOf(" ");

                return description.Remove(0, n).TrimStart().TrimEnd();
            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Both engines add their counters to the device's CountersList before the model-specific
        /// counters below are added.
        /// </summary>
        public override void LoadCountersList()
        {
            var hpDefaultModelEngine = new HPDefaultModel(this._printerDevice);
            hpDefaultModelEngine.LoadCountersList();

            var hpDuplexEngine = new HPDuplexEngine(_printerDevice);
            hpDuplexEngine.LoadCountersList();

            // Removes only the first PagesDuplex counter found, then stops. If there is none, the
            // list is unchanged. Looping over a ToList copy lets Remove run without breaking the
            // enumeration.
            foreach(var counter in _printerDevice.CountersList.ToList())
            {
                if(counter.Type == CounterType.PagesDuplex)
                {
                    _printerDevice.CountersList.Remove(counter);
                    break;
                }
            }

            //-------Começa a ler os contadores que o Engine não lê

            //Copiadora
            Counter copier = new Counter(CounterType.Copier);
            // Each of Total, Mono and Color is the sum of two readings that differ only in one
            // index, 2 or 258. For example, 1000 and 250 give 1250.
            copier.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.258.0", this._printerDevice);
            copier.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", this._printerDevice);
            copier.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", this._printerDevice);

            // The alternative read runs only when the summed total is exactly 0. Mono and Color
            // are not read again, so the counter can end with a total from this read and zero in
            // both parts. The same pattern repeats for every counter below.
            if (copier.Total == 0)
            {
                copier.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, copier);

            //Fax
            Counter fax = new Counter(CounterType.Fax);
            // Fax uses a single reading per field, at index 3, with no second index added.
            fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", this._printerDevice);
            fax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", this._printerDevice);
            fax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", this._printerDevice);

            if (fax.Total == 0)
            {
                fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, fax);

            //Analog
            Counter analog = new Counter(CounterType.Analog);
            // Same shape as fax, at index 10.
            analog.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", this._printerDevice);
            analog.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", this._printerDevice);
            analog.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", this._printerDevice);
            if (analog.Total == 0)
            {
                analog.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, analog);

            //Scanner Img
            Counter scanImg = new Counter(CounterType.ScannerIMG);
            // Scanner image sums indexes 26 and 282, the same pairing as the copier sums.
            scanImg.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.282.0", this._printerDevice);
            scanImg.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", this._printerDevice);
            scanImg.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", this._printerDevice);
            if (scanImg.Total == 0)
            {
                scanImg.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, scanImg);

            //Scanner Email
            Counter scanEmail = new Counter(CounterType.ScannerEmail);
            // Scanner email sums indexes 25 and 281.
            scanEmail.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.281.0", this._printerDevice);
            scanEmail.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", this._printerDevice);
            scanEmail.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", this._printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", this._printerDevice);
            if (scanEmail.Total == 0)
            {
                scanEmail.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, scanEmail);

            //Scanner Network
            Counter scanNetwork = new Counter(CounterType.ScannerNetwork);
            // Network scanning uses a single reading per field, at index 27.
            scanNetwork.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.27.0", this._printerDevice);
            scanNetwork.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", this._printerDevice);
            scanNetwork.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", this._printerDevice);
            if (scanNetwork.Total == 0)
            {
                scanNetwork.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, scanNetwork);

            // Back-side pages use index 101 and the same zero-total check before being added.
            Counter counterPrintsBackSide = new Counter(CounterType.PagesPagesBackSideEvenTray2);
            counterPrintsBackSide.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", this._printerDevice);
            counterPrintsBackSide.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", this._printerDevice);
            counterPrintsBackSide.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", this._printerDevice);
            if (counterPrintsBackSide.Total == 0)
            {
                counterPrintsBackSide.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", this._printerDevice);
            }
            Statistic.AddCounter(this._printerDevice, counterPrintsBackSide);
        }
    }
}
