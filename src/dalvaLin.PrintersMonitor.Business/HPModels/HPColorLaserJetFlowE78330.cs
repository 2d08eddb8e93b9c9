/*
 * Reports the capabilities, firmware, supplies and page counters of one printer model over SNMP by
 * overriding the read steps of HPStatistics. The constructor stores the PrinterDevice that every
 * later method reads from and writes into. The capability flags are set to fixed values rather
 * than queried. LoadSuppliesList lets the base class fill SuppliesList, reclassifies its entries
 * by matching words from several languages in their descriptions, then appends three entries read
 * from fixed supply-table indexes. LoadCountersList stacks the base, HPDefaultModel and
 * HPDuplexEngine counters, removes their copy, fax and scanner counters, and adds readings from a
 * per-model counter table in their place.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

using dalvaLin.PrintersMonitor.Business;

using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using System.Linq;

using System;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// HPColorLaserJetFlowE78330 class.
    /// </summary>
    /// <seealso cref="HPStatistics"/>
    internal class HPColorLaserJetFlowE78330 : HPStatistics
    {
        /// <summary>
        /// The HP color laser jet flow e78330 class constructor method.
        /// </summary>
        /// <param name="printerDevice">Printer Object</param>
        /// <returns> N/A </returns>
        public HPColorLaserJetFlowE78330(PrinterDevice printerDevice)
        {
            // Every read method below queries and updates this device, so it has to be set before
            // any of them runs; the SNMP helpers take it as their target.
            this._printerDevice = printerDevice;

            // Logs which device is about to be read, using the manufacturer, model and resolved IP
            // address already held on the device; nothing is queried here.
            AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
        }

        /* Read Functions */

        /// <summary>
        /// Get is copier from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void GetIsCopier()
        {
            // This and the four capability overrides below set their flag to true unconditionally,
            // without any SNMP request, so every device handled by this class reports copier,
            // duplex, color, fax and scan support.
            this._printerDevice.IsCopier = true;
        }

        /// <summary>
        /// Get is duplex from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void GetIsDuplex()
        {
            this._printerDevice.IsDuplex = true;
        }


        /// <summary>
        /// Get is color from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void GetIsColor()
        {
            this._printerDevice.IsColor = true;
        }


        /// <summary>
        /// Get is fax from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void GetIsFax()
        {
            this._printerDevice.IsFax = true;
        }


        /// <summary>
        /// Get is scan from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void GetIsScan()
        {
            this._printerDevice.IsScan = true;
        }


        /// <summary>
        /// Get firmware version from printer.
        /// </summary>
        /// <returns>The firmware version, or an empty string when it cannot be read.</returns>
        public override string GetFirmwareVersion()
        {
            try
            {
                // Remove(0, 2) drops the first two characters of the response text, so a reply of
                // "xy12" becomes "12"; a reply shorter than two characters throws, and so does a
                // null reply at ToString, and the catch below turns either case into an empty
                // result.
                string EngineVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", _printerDevice).ToString().Remove(0, 2);
                // Read the same way as the engine version, from the neighbouring OID that ends in
                // 6 instead of 5, with the same two-character trim.
                string FmwrVersion = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", _printerDevice).ToString().Remove(0,2);

                // Both parts are joined with '¬' as the separator, so readers of this value must
                // split on that character, not on a dot or space.
                return $"{EngineVersion}¬{FmwrVersion}";
            }
            catch
            {
                // Any failure in either request or trim discards both parts, so the caller gets an
                // empty string rather than a half-filled value.
                return string.Empty;
            }
        }


        /// <summary>
        /// Load supplies list from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void LoadSuppliesList()
        {
            // The base class must run first because it fills SuppliesList; the loop below only
            // reclassifies and completes the entries it created.
            base.LoadSuppliesList();

            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // Each test below runs in turn on the same supply, so a later match overrides an
                // earlier one: a MISC entry whose description also names a fuser kit becomes
                // MAINTENANCEKIT, then FUSERKIT, and keeps the part number set here.
                if (supply.Type == SupplyType.MISC)
                {
                    supply.Type = SupplyType.MAINTENANCEKIT;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // Colorant detection lowercases the description and looks for the color word
                // anywhere inside it, as a substring. The four color tests are independent, so
                // when a description contains words for two colors the later test wins; black is
                // checked first and can be overridden by cyan, magenta or yellow.
                if (supply.Description.ToLower().Contains("preto") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwart") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("dubh"))
                {
                    supply.ColorantValue = "black";
                }

                // Sets cyan on the same substring basis; a description matching both black and
                // cyan ends up cyan because this test runs after the black one.
                if (supply.Description.ToLower().Contains("ciano") ||
                    supply.Description.ToLower().Contains("cyan") ||
                    supply.Description.ToLower().Contains("cian") ||
                    supply.Description.ToLower().Contains("cyaan") ||
                    supply.Description.ToLower().Contains("cyjan") ||
                    supply.Description.ToLower().Contains("ciano"))
                {
                    supply.ColorantValue = "cyan";
                }

                // Magenta uses a single word because the same spelling is matched for every
                // language here.
                if (supply.Description.ToLower().Contains("magenta"))
                {
                    supply.ColorantValue = "magenta";
                }

                // Yellow is tested last among the colors, so its result stands over any earlier
                // color match for the same description.
                if (supply.Description.ToLower().Contains("amarelo") ||
                    supply.Description.ToLower().Contains("yellow") ||
                    supply.Description.ToLower().Contains("amarillo") ||
                    supply.Description.ToLower().Contains("geel") ||
                    supply.Description.ToLower().Contains("żółty") ||
                    supply.Description.ToLower().Contains("groc") ||
                    supply.Description.ToLower().Contains("giallo") ||
                    supply.Description.ToLower().Contains("jaune") ||
                    supply.Description.ToLower().Contains("bui"))
                {
                    supply.ColorantValue = "yellow";
                }


                // A description naming a transfer belt in any of the listed languages changes the
                // type and reads the part number from the description text, whatever type the base
                // class gave it.
                if ( supply.Description.ToLower().Contains("correia transf.") ||
                     supply.Description.ToLower().Contains("transf belt") ||
                     supply.Description.ToLower().Contains("cinta de transferencia") ||
                     supply.Description.ToLower().Contains("overdrachtband") ||
                     supply.Description.ToLower().Contains("pasek transferu") ||
                     supply.Description.ToLower().Contains("cinturó de transferència") ||
                     supply.Description.ToLower().Contains("cinghia di trasferimento") ||
                     supply.Description.ToLower().Contains("courroie de transfert") ||
                     supply.Description.ToLower().Contains("crios aistrithe"))
                {
                    supply.Type = SupplyType.TRANSFERBELT;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // Same pattern as the belt test, for transfer rollers; because it runs later, a
                // description that matches both ends as TRANSFERROLLER.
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
                    supply.Type = SupplyType.TRANSFERROLLER;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // A fuser kit match changes only the type; unlike the neighbouring tests it does
                // not set PartNumber, so the entry keeps whatever part number it had before.
                if (supply.Description.ToLower().Contains("kit do fusor") ||
                     supply.Description.ToLower().Contains("fuser kit") ||
                     supply.Description.ToLower().Contains("kid de fusor") ||
                     supply.Description.ToLower().Contains("fuserkit") ||
                     supply.Description.ToLower().Contains("zestaw utrwalacza") ||
                     supply.Description.ToLower().Contains("kit de fusió") ||
                     supply.Description.ToLower().Contains("kit fusore") ||
                     supply.Description.ToLower().Contains("kit de fusion") ||
                     supply.Description.ToLower().Contains("trealamh fuser"))
                {
                    supply.Type = SupplyType.FUSERKIT;
                }

                // Toner collection units become WASTETONER and get their part number parsed from
                // the description.
                if (supply.Description.ToLower().Contains("unidade de coleta de toner") ||
                     supply.Description.ToLower().Contains("toner collection unit") ||
                     supply.Description.ToLower().Contains("unidad de recogida de tóner") ||
                     supply.Description.ToLower().Contains("tonerafvaleenheid") ||
                     supply.Description.ToLower().Contains("moduł zbiorczy tonera") ||
                     supply.Description.ToLower().Contains("unitat de recollida de tòner") ||
                     supply.Description.ToLower().Contains("unità di raccolta del toner") ||
                     supply.Description.ToLower().Contains("unité de collecte de toner") ||
                     supply.Description.ToLower().Contains("aonad bailiúcháin tonóra"))
                {
                    supply.Type = SupplyType.WASTETONER;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }

                // Pickup-roller words and separator-roller words are two groups inside one
                // condition, and either group alone is enough to classify the entry as
                // TRANSFERKIT.
                if (supply.Description.ToLower().Contains("rolete coletor") ||
                     supply.Description.ToLower().Contains("pickup roller") ||
                     supply.Description.ToLower().Contains("rodillo de recogida") ||
                     supply.Description.ToLower().Contains("oppakrol") ||
                     supply.Description.ToLower().Contains("rolka pobierająca") ||
                     supply.Description.ToLower().Contains("corró de recollida") ||
                     supply.Description.ToLower().Contains("rullo di prelievo") ||
                     supply.Description.ToLower().Contains("rouleau d'entraînement") ||
                     supply.Description.ToLower().Contains("sorcóir pickup") ||
                     (supply.Description.ToLower().Contains("rolete separador") ||
                     supply.Description.ToLower().Contains("separator roller") ||
                     supply.Description.ToLower().Contains("rodillo separador") ||
                     supply.Description.ToLower().Contains("scheidingsrol") ||
                     supply.Description.ToLower().Contains("rolka separatora") ||
                     supply.Description.ToLower().Contains("corró separador") ||
                     supply.Description.ToLower().Contains("rullo separatore") ||
                     supply.Description.ToLower().Contains("rouleau séparateur") ||
                     supply.Description.ToLower().Contains("sorcóir deighilteora")))
                {
                    supply.Type = SupplyType.TRANSFERKIT; 
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
                // Drum and toner-waste-collector entries get a part number from their description
                // based only on their type, whether it came from the base class or from a test
                // above.
                if (supply.Type == SupplyType.DRUM || supply.Type == SupplyType.TONERWASTECOLLECTOR)
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                };

                // A transfer cleaning unit keeps the type it already has; only its part number is
                // filled from the description.
                if (supply.Description.ToLower().Contains("transferir unidade de limpeza") ||
                    supply.Description.ToLower().Contains("transfer cleaning unit") ||
                    supply.Description.ToLower().Contains("unidad de limpieza de transferencia") ||
                    supply.Description.ToLower().Contains("transfer reinigingseenheid") ||
                    supply.Description.ToLower().Contains("przenieś jednostkę czyszczącą") ||
                    supply.Description.ToLower().Contains("unitat de neteja de transferència") ||
                    supply.Description.ToLower().Contains("trasferimento unità di pulizia") ||
                    supply.Description.ToLower().Contains("unité de nettoyage de transfert") ||
                    supply.Description.ToLower().Contains("aonad glantacháin aistrithe"))
                {
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
            }

            // Separator Pad
            Supply supplySeparatorPad = new Supply(SupplyType.TRANSFERKIT);
            // Beyond the loop, three entries are read directly from supply-table indexes 23, 24
            // and 25; for each, the column ending .6 gives the description and the column ending
            // .9 gives the value stored as StatusRemain.
            supplySeparatorPad.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", _printerDevice).ToString(); 
            supplySeparatorPad.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", _printerDevice);
            // These entries get fixed negative MaxCapacity and Level values instead of readings;
            // the same pair is used for all three entries added here.
            supplySeparatorPad.MaxCapacity = -2;
            supplySeparatorPad.Level = -3;
            // Of the three fixed entries, only this one has its part number parsed from the
            // description.
            supplySeparatorPad.PartNumber = GetPartNumberFromDescription(supplySeparatorPad.Description);
            // The entry is handed to Statistic.AddSupply for this device rather than added
            // straight to SuppliesList.
            Statistic.AddSupply(_printerDevice, supplySeparatorPad);

            // Built like the entry above from index 24, but without a part number lookup.
            Supply supplyPickupRoller = new Supply(SupplyType.TRANSFERKIT);
            supplyPickupRoller.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", _printerDevice).ToString(); 
            supplyPickupRoller.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", _printerDevice);
            supplyPickupRoller.MaxCapacity = -2;
            supplyPickupRoller.Level = -3;
            Statistic.AddSupply(_printerDevice, supplyPickupRoller);

            // Built from index 25 with the same fixed values and no part number lookup.
            Supply supplyTransferUnit = new Supply(SupplyType.TRANSFERKIT);
            supplyTransferUnit.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", _printerDevice).ToString(); 
            supplyTransferUnit.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", _printerDevice);
            supplyTransferUnit.MaxCapacity = -2;
            supplyTransferUnit.Level = -3;
            Statistic.AddSupply(_printerDevice, supplyTransferUnit);
        }

        /// <summary>
        /// Load counters list from printer.
        /// </summary>
        /// <returns> N/A </returns>
        public override void LoadCountersList()
        {
            // Three sources add counters to the same CountersList in this order: the base class,
            // then HPDefaultModel and HPDuplexEngine, each given the same device so its counters
            // land on it.
            base.LoadCountersList();
            new HPDefaultModel(_printerDevice).LoadCountersList();
            new HPDuplexEngine(_printerDevice).LoadCountersList();

            // The loop walks a ToList copy so that removing entries from CountersList does not
            // change the collection being enumerated.
            foreach (var counter in _printerDevice.CountersList.ToList())
            {
                if (counter.Type == CounterType.COPIES ||
                    counter.Type == CounterType.FAX ||
                    counter.Type == CounterType.SCANNER)
                {
                    // Every COPIES, FAX and SCANNER counter added by the three sources above is
                    // dropped here, so only the ones built below remain for those types.
                    _printerDevice.CountersList.Remove(counter);
                }
            }
            
            // Each counter below reads three values from one counter table: the arc before the
            // index is 1 for Mono, 2 for Color and 13 for Total, and the index selects the
            // counter; this one uses index 2.
            Counter counterA4 = new Counter(CounterType.COPIES);
            counterA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", _printerDevice);
            counterA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", _printerDevice);
            counterA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", _printerDevice);
            // When the table reports a zero total, the total is read instead from a second OID
            // branch with the same index, and Mono and Color are reset to 0 so the split never
            // mixes sources; for example, a zero total with a fallback of 5000 gives Mono 0, Color
            // 0, Total 5000.
            if (counterA4.Total == 0)
            {
                counterA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", _printerDevice);
                counterA4.Mono = counterA4.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterA4);

            // Same read-and-fallback pattern as the A4 copy counter, using index 3.
            Counter counterA3 = new Counter(CounterType.COPIES_A3);
            counterA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", _printerDevice);
            counterA3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", _printerDevice);
            counterA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", _printerDevice);
            if (counterA3.Total == 0)
            {
                counterA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", _printerDevice);
                counterA3.Mono = counterA3.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterA3);

            Counter counterDuplexA4 = new Counter(CounterType.COPIESDUPLEXA4);
            counterDuplexA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", _printerDevice);
            counterDuplexA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", _printerDevice);
            // Mono, Color, the total and its fallback all use index 10; the A3 duplex block below
            // uses index 11.
            counterDuplexA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", _printerDevice);
            if (counterDuplexA4.Total == 0)
            {
                counterDuplexA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", _printerDevice);
                counterDuplexA4.Mono = counterDuplexA4.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterDuplexA4);

            Counter counterDuplexA3 = new Counter(CounterType.COPIESDUPLEXA3);
            counterDuplexA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.11.0", _printerDevice);
            counterDuplexA3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.11.0", _printerDevice);
            // Mirror of the A4 duplex block: Mono, Color, the total and its fallback all use
            // index 11.
            counterDuplexA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.11.0", _printerDevice);
            if (counterDuplexA3.Total == 0)
            {
                counterDuplexA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.11.0", _printerDevice);
                counterDuplexA3.Mono = counterDuplexA3.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterDuplexA3);

            // Print pages use index 25, with the same zero-total fallback and reset of Mono and
            // Color.
            Counter counterPrintA4 = new Counter(CounterType.PRINTPAGES);
            counterPrintA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", _printerDevice);
            counterPrintA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", _printerDevice);
            counterPrintA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", _printerDevice);
            if (counterPrintA4.Total == 0)
            {
                counterPrintA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", _printerDevice);
                counterPrintA4.Mono = counterPrintA4.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterPrintA4);

            // The FAX counter removed earlier is added back here from index 26, so the device ends
            // up with the value read by this class.
            Counter counterFax = new Counter(CounterType.FAX);
            counterFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", _printerDevice);
            counterFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", _printerDevice);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", _printerDevice);
            if (counterFax.Total == 0)
            {
                counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", _printerDevice);
                counterFax.Mono = counterFax.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterFax);

            // The SCANNER counter is likewise rebuilt from index 26's neighbour, index 27.
            Counter counterScanner = new Counter(CounterType.SCANNER);
            counterScanner.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", _printerDevice);
            counterScanner.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", _printerDevice);
            counterScanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.27.0", _printerDevice);
            if (counterScanner.Total == 0)
            {
                counterScanner.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", _printerDevice);
                counterScanner.Mono = counterScanner.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterScanner);

            // A3 scan pages come from index 101 with the usual fallback.
            Counter counterScanA3 = new Counter(CounterType.SCANNERPAGES_A3);
            counterScanA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", _printerDevice);
            counterScanA3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", _printerDevice);
            counterScanA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", _printerDevice);
            if (counterScanA3.Total == 0)
            {
                counterScanA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", _printerDevice);
                counterScanA3.Mono = counterScanA3.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterScanA3);

            // Duplex print on A4 uses index 258.
            Counter counterPrintDuplexA4 = new Counter(CounterType.PRINTDUPLEXA4);
            counterPrintDuplexA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", _printerDevice);
            counterPrintDuplexA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", _printerDevice);
            counterPrintDuplexA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.258.0", _printerDevice);
            if (counterPrintDuplexA4.Total == 0)
            {
                counterPrintDuplexA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.258.0", _printerDevice);
                counterPrintDuplexA4.Mono = counterPrintDuplexA4.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterPrintDuplexA4);

            // Duplex print on A3 uses index 281.
            Counter counterPrintDuplexA3 = new Counter(CounterType.PRINTDUPLEXA3);
            counterPrintDuplexA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", _printerDevice);
            counterPrintDuplexA3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", _printerDevice);
            counterPrintDuplexA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.281.0", _printerDevice);
            if (counterPrintDuplexA3.Total == 0)
            {
                counterPrintDuplexA3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.281.0", _printerDevice);
                counterPrintDuplexA3.Mono = counterPrintDuplexA3.Color = 0;
            }
            Statistic.AddCounter(_printerDevice, counterPrintDuplexA3);

            // This counter reads Mono and Color from index 282 but has no Total reading of its
            // own.
            Counter counterSEA4 = new Counter(CounterType.SINGLEFUNCTIONEQUIPMENT);
            counterSEA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", _printerDevice);
            counterSEA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", _printerDevice);
            // The total is derived as the sum of the two readings, for example Mono 300 and Color
            // 200 give Total 500.
            counterSEA4.Total = counterSEA4.Mono + counterSEA4.Color;
            if (counterSEA4.Total == 0)
            {
                // The fallback here replaces only the total; Mono and Color keep the values read
                // above instead of being reset to 0 as in the other counters.
                counterSEA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.282.0", _printerDevice);
            }
            // Added like the others through Statistic.AddCounter, after all the counters above.
            Statistic.AddCounter(_printerDevice, counterSEA4);
        }
    }
}
