/*
 * Collects statistics for one colour multifunction device into the PrinterDevice object passed to
 * the constructor, reading values over SNMP through SnmpHelper. The capability flags are set to
 * true without asking the device. The firmware text is built from two hex-encoded SNMP values.
 * LoadSuppliesList first runs the inherited loader, then reclassifies each entry it left in
 * printerDevice.SuppliesList by matching words from several languages in the entry's description,
 * and finally adds three supplies read by index. LoadCountersList runs the inherited loader and
 * two other HP loaders on the same device, drops three counter types they produced, and adds nine
 * counters read from fixed OIDs.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Statistics reader for one colour multifunction model. Capabilities are fixed in code, and
    /// supplies and counters are added to the shared device object `printerDevice`.
    /// </summary>
    public class HPColorLaserJetFlowE87650 : HPStatistics
    {
        /// <summary>
        /// Every other member reads and writes through the inherited printerDevice field, so it
        /// must be set here before any Load or Get call.
        /// </summary>
        public HPColorLaserJetFlowE87650(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // Logs which device is being read, using its manufacturer, model and resolved IP
            // address.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This method and the four after it set their capability flag to true on every call,
        /// without any SNMP query, so every device handled by this class reports as copier, fax,
        /// colour, duplex and scanner.
        /// </summary>
        public override void GetIsCopier() => printerDevice.IsCopier = true;

        public override void GetIsFax() => printerDevice.IsFax = true;

        public override void GetIsColor() => printerDevice.IsColor = true;

        public override void GetIsDuplex() => printerDevice.IsDuplex = true;

        public override void GetIsScan() => printerDevice.IsScan = true;

        /// <summary>
        /// Returns the two values joined by "¬", or an empty string if anything in the try block
        /// throws.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string fwIhc, fbdl;

            try
            {
                // Each response is converted from hex text to a string, and then its first two
                // characters are dropped. A converted string shorter than two characters makes
                // Remove throw ArgumentOutOfRangeException, and an exception from the SNMP call
                // also ends up in the catch. In either case the method returns an empty string
                // rather than a partial value.
                fwIhc = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerDevice).ToString()).Remove(0, 2);
                fbdl = HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printerDevice).ToString()).Remove(0, 2);
                // Example: if the two converted values were "AB1.2" and "CD3.4", removing two
                // characters from each gives "1.2¬3.4".
                return fwIhc + "¬" + fbdl;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Must run first, because the loop below only reclassifies the entries this call
            // leaves in printerDevice.SuppliesList.
            base.LoadSuppliesList();

            Supply supplyIOComponet1, supplyIOComponet2, supplyIOComponet3;

            // Each test below is a separate if rather than an else-if, so a single description can
            // match several of them and later assignments overwrite earlier ones. Every test
            // lower-cases the description again and matches a substring anywhere in it.
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // The colour tests run in the order black, cyan, magenta, yellow. If a description
                // contains words from two of them, the later one sets ColorantValue; for example,
                // text containing both "black" and "yellow" ends up as "yellow".
                if (supply.Description.ToLower().Contains("preto") ||
                        supply.Description.ToLower().Contains("black") ||
                        supply.Description.ToLower().Contains("negro") ||
                        supply.Description.ToLower().Contains("zwart") ||
                        supply.Description.ToLower().Contains("czarny") ||
                        supply.Description.ToLower().Contains("negre") ||
                        supply.Description.ToLower().Contains("nero") ||
                        supply.Description.ToLower().Contains("noir") ||
                        supply.Description.ToLower().Contains("dubh"))
                    supply.ColorantValue = "black";
                if (supply.Description.ToLower().Contains("ciano") ||
                        supply.Description.ToLower().Contains("cyan") ||
                        supply.Description.ToLower().Contains("cian") ||
                        supply.Description.ToLower().Contains("cyaan") ||
                        supply.Description.ToLower().Contains("cyjan") ||
                        supply.Description.ToLower().Contains("ciano"))
                    supply.ColorantValue = "cyan";
                if (supply.Description.ToLower().Contains("magenta"))
                    supply.ColorantValue = "magenta";
                if (supply.Description.ToLower().Contains("amarelo") ||
                        supply.Description.ToLower().Contains("yellow") ||
                        supply.Description.ToLower().Contains("amarillo") ||
                        supply.Description.ToLower().Contains("geel") ||
                        supply.Description.ToLower().Contains("żółty") ||
                        supply.Description.ToLower().Contains("groc") ||
                        supply.Description.ToLower().Contains("giallo") ||
                        supply.Description.ToLower().Contains("jaune") ||
                        supply.Description.ToLower().Contains("bui"))
                    supply.ColorantValue = "yellow";

                // Transfer-belt descriptions get both a type and a part number taken from the
                // description text. The colorant set above is kept, so a belt named with a colour
                // word keeps that colour.
                if (supply.Description.ToLower().Contains("correia transf.") ||
                        supply.Description.ToLower().Contains("transf belt") ||
                        supply.Description.ToLower().Contains("cinta de transferencia") ||
                        supply.Description.ToLower().Contains("overdrachtband") ||
                        supply.Description.ToLower().Contains("pasek transferu") ||
                        supply.Description.ToLower().Contains("cinturó de transferència") ||
                        supply.Description.ToLower().Contains("cinghia di trasferimento") ||
                        supply.Description.ToLower().Contains("courroie de transfert") ||
                        supply.Description.ToLower().Contains("crios aistrithe"))
                {
                    supply.Type = SupplyType.TransferBelt;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
                // Transfer-roller descriptions are handled the same way as belts, with their own
                // supply type.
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
                    supply.Type = SupplyType.TransferRoller;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
                // Unlike most other part groups, the fuser branch only sets Type. It assigns no
                // part number here, and the GenericPart/Opcpudc test further down no longer
                // applies once Type is Fuser.
                if (supply.Description.ToLower().Contains("kit do fusor") ||
                        supply.Description.ToLower().Contains("fuser kit") ||
                        supply.Description.ToLower().Contains("kid de fusor") ||
                        supply.Description.ToLower().Contains("fuserkit") ||
                        supply.Description.ToLower().Contains("zestaw utrwalacza") ||
                        supply.Description.ToLower().Contains("kit de fusió") ||
                        supply.Description.ToLower().Contains("kit fusore") ||
                        supply.Description.ToLower().Contains("kit de fusion") ||
                        supply.Description.ToLower().Contains("trealamh fuser"))
                    supply.Type = SupplyType.Fuser;
                // Toner-collection-unit descriptions get their type and a part number taken from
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
                    supply.Type = SupplyType.TonerCollectionUnit;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
                // Pickup-roller descriptions get the PickupRoller type and a part number taken
                // from the description.
                if (supply.Description.ToLower().Contains("rolete coletor") ||
                        supply.Description.ToLower().Contains("pickup roller") ||
                        supply.Description.ToLower().Contains("rodillo de recogida") ||
                        supply.Description.ToLower().Contains("oppakrol") ||
                        supply.Description.ToLower().Contains("rolka pobierająca") ||
                        supply.Description.ToLower().Contains("corró de recollida") ||
                        supply.Description.ToLower().Contains("rullo di prelievo") ||
                        supply.Description.ToLower().Contains("rouleau d'entraînement") ||
                        supply.Description.ToLower().Contains("sorcóir pickup"))
                {
                    supply.Type = SupplyType.PickupRoller;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
                if (supply.Description.ToLower().Contains("rolete separador") ||
                        supply.Description.ToLower().Contains("separator roller") ||
                        supply.Description.ToLower().Contains("rodillo separador") ||
                        supply.Description.ToLower().Contains("scheidingsrol") ||
                        supply.Description.ToLower().Contains("rolka separatora") ||
                        supply.Description.ToLower().Contains("corró separador") ||
                        supply.Description.ToLower().Contains("rullo separatore") ||
                        supply.Description.ToLower().Contains("rouleau séparateur") ||
                        supply.Description.ToLower().Contains("sorcóir deighilteora"))
                {
                    // Separator-roller descriptions receive the same PickupRoller type as the
                    // pickup rollers above. Code that counts or reports pickup rollers will
                    // therefore see both kinds together.
                    supply.Type = SupplyType.PickupRoller;
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                }
                // Runs after the type assignments above. The types set in those branches are
                // neither GenericPart nor Opcpudc, so this only extracts a part number for entries
                // that still carry the type given by the base loader.
                if (supply.Type == SupplyType.GenericPart || supply.Type == SupplyType.Opcpudc) supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                // Drum descriptions only get a part number. Type stays as the base loader set it,
                // and ColorantValue was already set by the black test, since each of these phrases
                // also contains a black word.
                if (supply.Description.ToLower().Contains("tambor preto") ||
                        supply.Description.ToLower().Contains("black drum") ||
                        supply.Description.ToLower().Contains("tambor negro") ||
                        supply.Description.ToLower().Contains("zwarte trommel") ||
                        supply.Description.ToLower().Contains("czarny bęben") ||
                        supply.Description.ToLower().Contains("tambor negre") ||
                        supply.Description.ToLower().Contains("tamburo nero") ||
                        supply.Description.ToLower().Contains("tambour noir") ||
                        supply.Description.ToLower().Contains("druma dubh"))
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                // Transfer-cleaning-unit descriptions only get a part number; their type is left
                // as it was.
                if (supply.Description.ToLower().Contains("transferir unidade de limpeza") ||
                        supply.Description.ToLower().Contains("transfer cleaning unit") ||
                        supply.Description.ToLower().Contains("unidad de limpieza de transferencia") ||
                        supply.Description.ToLower().Contains("transfer reinigingseenheid") ||
                        supply.Description.ToLower().Contains("przenieś jednostkę czyszczącą") ||
                        supply.Description.ToLower().Contains("unitat de neteja de transferència") ||
                        supply.Description.ToLower().Contains("trasferimento unità di pulizia") ||
                        supply.Description.ToLower().Contains("unité de nettoyage de transfert") ||
                        supply.Description.ToLower().Contains("aonad glantacháin aistrithe"))
                    supply.PartNumber = GetPartNumberFromDescription(supply.Description);
            }

            // These three supplies are built after the loop, so the description matching above is
            // never applied to them. The reads are not inside a try block, so an exception from
            // SnmpHelper ends LoadSuppliesList after the base entries have already been updated.
            supplyIOComponet1 = new Supply();
            // Description and remaining value come from the same table at index 23, in columns .6
            // and .9; the next two supplies use indexes 24 and 25.
            supplyIOComponet1.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", printerDevice).ToString();
            supplyIOComponet1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", printerDevice);
            supplyIOComponet1.MaxCapacity = -2;
            supplyIOComponet1.Level = -3;
            // Of the three added supplies, only this first one gets a part number derived from its
            // description.
            supplyIOComponet1.PartNumber = GetPartNumberFromDescription(supplyIOComponet1.Description);
            // All three added supplies are typed PickupRoller whatever their description says.
            supplyIOComponet1.Type = SupplyType.PickupRoller;
            Statistic.AddSupply(printerDevice, supplyIOComponet1);

            supplyIOComponet2 = new Supply();
            supplyIOComponet2.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", printerDevice).ToString();
            supplyIOComponet2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", printerDevice);
            supplyIOComponet2.MaxCapacity = -2;
            supplyIOComponet2.Level = -3;
            supplyIOComponet2.Type = SupplyType.PickupRoller;
            Statistic.AddSupply(printerDevice, supplyIOComponet2);

            supplyIOComponet3 = new Supply();
            supplyIOComponet3.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", printerDevice).ToString();
            supplyIOComponet3.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", printerDevice);
            supplyIOComponet3.MaxCapacity = -2;
            supplyIOComponet3.Level = -3;
            supplyIOComponet3.Type = SupplyType.PickupRoller;
            Statistic.AddSupply(printerDevice, supplyIOComponet3);
        }

        /// <summary>
        /// Counter order matters here: the shared loaders must run before the removal loop so that
        /// their entries for the three replaced types exist when it runs and are taken out.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();
            // HPDefaultModel and HPDuplexEngine write their counters into the same device `printerDevice`, so
            // their results end up in printerDevice.CountersList.
            new HPDefaultModel(printerDevice).LoadCountersList();
            new HPDuplexEngine(printerDevice).LoadCountersList();
            // The nine counters below follow one pattern. For a counter selected by the OID
            // component after ".38", the components 1, 2 and 13 in front of it give Mono, Color
            // and Total. For example, TwoSidedImpressions reads ".38.1.2.0", ".38.2.2.0" and
            // ".38.13.2.0".
            Counter counterTwoSidedImpressions, counterTwoSidedCopies, counterScanToHost, counterScanImages, counterFaxesTransmitted, counterFaxesReceived, counterBlankImages, counterCopyImpressions, counterPrintableImages;
            // ToList makes a snapshot, so removing items from printerDevice.CountersList does not
            // change the collection being enumerated. Enumerating a List while changing it would
            // throw InvalidOperationException.
            foreach (Counter counter in printerDevice.CountersList.ToList())
            {
                // TwoSidedImpressions, FaxesTransmitted and FaxesReceived produced by the earlier
                // loaders are discarded, so only the values read further down remain for those
                // types. The other six types added below are not removed first.
                if (counter.Type == CounterType.TwoSidedImpressions) printerDevice.CountersList.Remove(counter);
                if (counter.Type == CounterType.FaxesTransmitted) printerDevice.CountersList.Remove(counter);
                if (counter.Type == CounterType.FaxesReceived) printerDevice.CountersList.Remove(counter);
            }
            counterTwoSidedImpressions = new Counter(CounterType.TwoSidedImpressions);
            counterTwoSidedImpressions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", printerDevice);
            counterTwoSidedImpressions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", printerDevice);
            counterTwoSidedImpressions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterTwoSidedImpressions);
            counterTwoSidedCopies = new Counter(CounterType.TwoSidedCopies);
            counterTwoSidedCopies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", printerDevice);
            counterTwoSidedCopies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", printerDevice);
            counterTwoSidedCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterTwoSidedCopies);
            counterScanToHost = new Counter(CounterType.ScanToHost);
            counterScanToHost.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", printerDevice);
            counterScanToHost.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", printerDevice);
            counterScanToHost.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanToHost);
            counterScanImages = new Counter(CounterType.ScanImages);
            counterScanImages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", printerDevice);
            counterScanImages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", printerDevice);
            counterScanImages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanImages);
            counterFaxesTransmitted = new Counter(CounterType.FaxesTransmitted);
            // Transmitted faxes add two counters, component 26 and component 282, for each of
            // Mono, Color and Total. For example, readings of 10 and 4 for Mono give Mono = 14.
            counterFaxesTransmitted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", printerDevice);
            counterFaxesTransmitted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", printerDevice);
            counterFaxesTransmitted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", printerDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.282.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterFaxesTransmitted);
            counterFaxesReceived = new Counter(CounterType.FaxesReceived);
            counterFaxesReceived.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", printerDevice);
            counterFaxesReceived.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", printerDevice);
            counterFaxesReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.27.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterFaxesReceived);
            // The CounterType used here is BlankImagesTotal, although the variable name omits
            // "Total".
            counterBlankImages = new Counter(CounterType.BlankImagesTotal);
            counterBlankImages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", printerDevice);
            counterBlankImages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", printerDevice);
            counterBlankImages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterBlankImages);
            counterCopyImpressions = new Counter(CounterType.CopyImpressions);
            counterCopyImpressions.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", printerDevice);
            counterCopyImpressions.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", printerDevice);
            counterCopyImpressions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.258.0", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopyImpressions);
            counterPrintableImages = new Counter(CounterType.PrintableImages);
            counterPrintableImages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", printerDevice);
            counterPrintableImages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", printerDevice);
            counterPrintableImages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.281.0", printerDevice);
            // Being the last AddCounter call, this completes printerDevice.CountersList. No value
            // read in this method is checked before it is stored.
            Statistic.AddCounter(printerDevice, counterPrintableImages);
       }
    }
}
