/*
 * Reports statistics for one monochrome HP multifunction model by filling the PrinterDevice passed
 * to the constructor. The capability flags are fixed values and are not read from the device.
 * Supplies start from the list the base class loads. Each entry is then given a colorant, a part
 * number or a new type by matching its lowercased description against phrases in several
 * languages, and three more entries are read by SNMP from supply indices 12 to 14. Counters are
 * first loaded by the base class and two engine helpers into the same device list; then one Total
 * entry is replaced with a value from an HP enterprise OID, and copier counters are added after
 * it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Each instance is bound to one device, and every method except GetFirmwareVersion writes its
    /// result into that device's properties or lists instead of returning it.
    /// </summary>
    public class HPLaserJetFlowMFPE82540 : HPStatistics
    {
        /// <summary>
        /// Stores the device in the inherited _printerDevice field, which every other member reads,
        /// and logs the manufacturer, model and resolved IP address at debug level.
        /// </summary>
        public HPLaserJetFlowMFPE82540(PrinterDevice printerDevice)
        {
            this._printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability setters below hard-code this model's features with no SNMP traffic:
        /// copier, fax, duplex and scan are on, and colour is off.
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

        /// <summary>
        /// Reads two HP firmware OIDs and converts each response with HexToString. It drops the
        /// first two characters of each decoded string and joins the two pieces with '¬', so
        /// decoded values 'xxA' and 'xxB' give 'A¬B'. Any exception in either query or conversion
        /// returns an empty string. This includes Remove throwing on a decoded string shorter than
        /// two characters.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString()).Remove(0, 2) + "¬" +
                    HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString()).Remove(0, 2);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The base loader must fill SuppliesList first, because the loop below only adjusts
        /// entries that are already there and does not read any supply itself.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            // Every group below is a separate if, so one description can match several groups, and
            // a later Type assignment overwrites an earlier one. Each phrase is compared
            // case-sensitively against ToLower() of the description.
            foreach (var supply in _printerDevice.SuppliesList)
            {
                // Any description that names black in one of the listed languages gets the
                // colorant 'black'. For example, a description containing 'Cartouche noire'
                // matches 'noir'.
                if (supply.Description.ToLower().Contains("preto") || supply.Description.ToLower().Contains("black")
                    || supply.Description.ToLower().Contains("zwart")
                    || supply.Description.ToLower().Contains("czarny")
                    || supply.Description.ToLower().Contains("negre")
                    || supply.Description.ToLower().Contains("nero")
                    || supply.Description.ToLower().Contains("noir")
                    || supply.Description.ToLower().Contains("dubh"))
                {
                    supply.ColorantValue = "black";
                }
                
                // Cartridge phrases set only a part number parsed by GetPartNumberFromDescription,
                // and the type stays as the base loader set it.
                if (supply.Description.ToLower().Contains("cartucho preto")
                    || supply.Description.ToLower().Contains("black cartridge")
                    || supply.Description.ToLower().Contains("cartucho negro")
                    || supply.Description.ToLower().Contains("zwarte cartridge")
                    || supply.Description.ToLower().Contains("czarny nabój")
                    || supply.Description.ToLower().Contains("cartutx negre")
                    || supply.Description.ToLower().Contains("cartuccia nera")
                    || supply.Description.ToLower().Contains("cartouche noire")
                    || supply.Description.ToLower().Contains("datha dubh"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // The two imaging-unit groups here and below follow the same rule: a match sets
                // only the part number.
                if (supply.Description.ToLower().Contains("tambor preto")
                    || supply.Description.ToLower().Contains("black drum")
                    || supply.Description.ToLower().Contains("tambor negro")
                    || supply.Description.ToLower().Contains("zwarte ontwikkelaar")
                    || supply.Description.ToLower().Contains("czarny deweloper")
                    || supply.Description.ToLower().Contains("desenvolupador negre")
                    || supply.Description.ToLower().Contains("sviluppatore nero")
                    || supply.Description.ToLower().Contains("développeur noir")
                    || supply.Description.ToLower().Contains("forbróir dubh"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                if (supply.Description.ToLower().Contains("revelador preto")
                    || supply.Description.ToLower().Contains("black developer")
                    || supply.Description.ToLower().Contains("revelador negro")
                    || supply.Description.ToLower().Contains("zwarte trommel")
                    || supply.Description.ToLower().Contains("czarny beben")
                    || supply.Description.ToLower().Contains("tambor negre")
                    || supply.Description.ToLower().Contains("tamburo nero")
                    || supply.Description.ToLower().Contains("tambour noir")
                    || supply.Description.ToLower().Contains("druma dubh"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // A transfer belt match also sets only the part number and leaves type and
                // colorant alone.
                if (supply.Description.ToLower().Contains("transferir correia")
                    || supply.Description.ToLower().Contains("transfer belt")
                    || supply.Description.ToLower().Contains("cinta de transferencia")
                    || supply.Description.ToLower().Contains("overdrachtband")
                    || supply.Description.ToLower().Contains("pasek transferu")
                    || supply.Description.ToLower().Contains("Cinturó de transferència")
                    || supply.Description.ToLower().Contains("cinghia di trasferimento")
                    || supply.Description.ToLower().Contains("courroie de transfert")
                    || supply.Description.ToLower().Contains("aistriú creasa"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // A toner collection unit is retyped to TonerCleaner and also gets a part number
                // parsed from its description.
                if (supply.Description.ToLower().Contains("unid col toner")
                    || supply.Description.ToLower().Contains("toner collection unit")
                     || supply.Description.ToLower().Contains("unidad de recogida de tóner")
                    || supply.Description.ToLower().Contains("tonerafvaleenheid")
                    || supply.Description.ToLower().Contains("modu zbiorczy tonera")
                    || supply.Description.ToLower().Contains("unitat de recollida de tòner")
                    || supply.Description.ToLower().Contains("unità di raccolta del toner")
                    || supply.Description.ToLower().Contains("unité de collecte de toner")
                    || supply.Description.ToLower().Contains("aonad bailiúcháin tonóra"))
                {
                    supply.Type = SupplyType.TonerCleaner; //36
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // ADF pickup rollers and ADF separator rollers both map to RollerKit. The two
                // groups differ only in the phrases they match.
                if (supply.Description.ToLower().Contains("rolete coletor adf")
                    || supply.Description.ToLower().Contains("adf pickup roller")
                    || supply.Description.ToLower().Contains("rodillo de recogida adf")
                    || supply.Description.ToLower().Contains("adf-oppakrol")
                    || supply.Description.ToLower().Contains("rolka pobierająca adf")
                    || supply.Description.ToLower().Contains("rodet de recollida adf")
                    || supply.Description.ToLower().Contains("rullo di prelievo adf")
                    || supply.Description.ToLower().Contains("rouleau d'entraînement adf")
                    || supply.Description.ToLower().Contains("sorcóir pickup adf"))
                {
                    supply.Type = SupplyType.RollerKit; //104
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                if (supply.Description.ToLower().Contains("rolete separador adf")
                    || supply.Description.ToLower().Contains("adf separator roller")
                    || supply.Description.ToLower().Contains("rodillo separador adf")
                    || supply.Description.ToLower().Contains("adf-scheidingsrol")
                    || supply.Description.ToLower().Contains("rolka separatora adf")
                    || supply.Description.ToLower().Contains("corró separador adf")
                    || supply.Description.ToLower().Contains("rullo separatore adf")
                    || supply.Description.ToLower().Contains("rouleau séparateur adf")
                    || supply.Description.ToLower().Contains("sorcóir deighilteora adf "))
                {
                    supply.Type = SupplyType.RollerKit; //104
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // Fuser kits are retyped to Fuser but keep whatever part number they already had,
                // because this group does not call GetPartNumberFromDescription.
                if (supply.Description.ToLower().Contains("kit do fusor")
                    || supply.Description.ToLower().Contains("fuser kit")
                    || supply.Description.ToLower().Contains("kit de fusor ")
                    || supply.Description.ToLower().Contains("fuserkit")
                    || supply.Description.ToLower().Contains("zestaw utrwalacza")
                    || supply.Description.ToLower().Contains("kit de fusió")
                    || supply.Description.ToLower().Contains("kit fusore")
                    || supply.Description.ToLower().Contains("kit de fusion")
                    || supply.Description.ToLower().Contains("trealamh fuser"))
                {
                    supply.Type = SupplyType.Fuser; //108
                }
            }


            // After the loop, three more supplies are read directly at supply indices 12, 13 and
            // 14. The .6 column supplies the description and the .9 column supplies StatusRemain.
            // Each entry is typed RollerKit, with MaxCapacity fixed at -2 and Level at -3 instead
            // of values read from the device.
            var nothing = new Supply()
                              {
                                  Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.12", _printerDevice).ToString(),
                                  StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", _printerDevice),
                                  MaxCapacity = -2,
                                  Level = -3,
                                  Type = SupplyType.RollerKit,
                              };
            // Only the index 12 entry gets a part number parsed from its description; the index 13
            // and 14 entries are added without one.
            nothing.PartNumber = GetPartNumberFromDescription(nothing.Description);
            Statistic.AddSupply(_printerDevice, nothing);

            // The variable is reassigned to a new Supply before each AddSupply call, so each call
            // receives a distinct object.
            nothing = new Supply()
                          {
                              Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.13", _printerDevice).ToString(),
                              StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", _printerDevice),
                              MaxCapacity = -2,
                              Level = -3,
                              Type = SupplyType.RollerKit,
                          };
            Statistic.AddSupply(_printerDevice, nothing);

            nothing = new Supply()
                          {
                              Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.14", _printerDevice).ToString(),
                              StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", _printerDevice),
                              MaxCapacity = -2,
                              Level = -3,
                              Type = SupplyType.RollerKit,
                          };
            Statistic.AddSupply(_printerDevice, nothing);
        }

        /// <summary>
        /// Order matters here. The base loader, then HPDefaultModel, then HPDuplexEngine each load
        /// counters into the same device list. Only after all three have run are entries removed
        /// and added below.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            new HPDefaultModel(_printerDevice).LoadCountersList();
            new HPDuplexEngine(_printerDevice).LoadCountersList();

            //Total
            foreach (Counter data in _printerDevice.CountersList.ToList())
            {
                // Looping over a ToList() copy lets the real list be changed inside the loop. The
                // break stops after the first Total entry, so if several exist only the first is
                // removed.
                if (data.Type == CounterType.Total)
                {
                    _printerDevice.CountersList.Remove(data);
                    break;
                }
            }

            // The replacement Total comes from an HP enterprise OID. Total is copied from Mono
            // because this class reports the device as monochrome.
            var counter = new Counter(CounterType.Total);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            //Total - A4
            counter = new Counter(CounterType.TotalDigitalSending);
            // Every block from here on follows the same steps: create a Counter of one type, read
            // Mono by SNMP, copy Mono into Total, then pass the counter to AddCounter.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            //Copies
            counter = new Counter(CounterType.Copier);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            //Count A4 Copies
            counter = new Counter(CounterType.CopierMonoA4);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            //Count Copier A3
            counter = new Counter(CounterType.Others);
            // The A3 copy count is filed under CounterType.Others.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            //Copier - Duplex
            counter = new Counter(CounterType.CopierMonoDuplex);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            // The simplex and mixed-size copier counts have no heading comment but follow the same
            // pattern, with Total equal to Mono.
            counter = new Counter(CounterType.CopierMonoSimplex);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);

            counter = new Counter(CounterType.CopierMonoMixedSize);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", _printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(_printerDevice, counter);
        }
    }
}
