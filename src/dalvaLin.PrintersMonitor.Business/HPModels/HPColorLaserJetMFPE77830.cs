/*
 * Builds the monitoring record for another colour multifunction model over SNMP, bound to one
 * PrinterDevice that all methods read and modify. Capability flags are fixed, and the firmware
 * string is assembled from two SNMP values. Counters are built in stages: a default HP model fills
 * the list, one IMAGES counter is removed, a duplex engine adds its counters, and this class
 * appends seven mono/colour counters with a fallback for Total when both halves read zero.
 * Supplies from the HPStatistics base are re-typed and given colorant names by multilingual
 * description keywords, and three tray-roller supplies are appended afterwards.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Keeps no state beyond the PrinterDevice set by its constructor.
    /// </summary>
    public class HPColorLaserJetMFPE77830 : HPStatistics
    {
        /// <summary>
        /// PrinterDevice is assigned first because the debug line dereferences it straight away;
        /// the device passed in must be non-null.
        /// </summary>
        public HPColorLaserJetMFPE77830(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// All five capability flags are fixed to true without reading the device.
        /// </summary>
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// The result is two values joined by "¬". Each SNMP response is passed through
        /// HexToString, and Remove(0, 2) then drops its first two characters. Any exception,
        /// including the ArgumentOutOfRangeException Remove throws when a converted string is
        /// shorter than two characters, makes the method return an empty string rather than a
        /// partial result.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", this.PrinterDevice).ToString()).Remove(0, 2)
                    + "¬" + this.HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", this.PrinterDevice).ToString()).Remove(0, 2);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Order matters: HPDefaultModel fills CountersList first, its IMAGES entry is removed, and
        /// only then do HPDuplexEngine and the counters below add their own entries.
        /// </summary>
        public override void LoadCountersList()
        {
            new HPDefaultModel(this.PrinterDevice)
                .LoadCountersList();

            // The loop iterates a ToList copy so that Remove on the live list does not invalidate
            // the enumerator. The break stops after the first IMAGES counter, so at most one is
            // removed even if several exist.
            foreach (var item in this.PrinterDevice.CountersList.ToList())
            {
                if (item.Type.Equals(CounterType.IMAGES))
                {
                    this.PrinterDevice.CountersList.Remove(item);
                    break;
                }
            }

            // This runs after the removal, so any IMAGES counter added from here on is kept.
            new HPDuplexEngine(this.PrinterDevice)
                .LoadCountersList();

            // ALL IMPRESSION - COLOR + MONO
            var impressionCounter = new Counter(CounterType.IMPRESSIONS);
            // Each half is the sum of two readings, and Total is the sum of the halves. Example:
            // mono 1000 + 200 and colour 300 + 50 give Mono 1200, Color 350 and Total 1550.
            impressionCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", this.PrinterDevice);
            impressionCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", this.PrinterDevice);
            impressionCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", this.PrinterDevice);
            impressionCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", this.PrinterDevice);
            impressionCounter.Total = impressionCounter.Mono + impressionCounter.Color;

            // ALL PAGES
            if (impressionCounter.Total == 0)
            {
                // Reached only when the mono and colour sum is zero. Total is then set from two
                // other readings while Mono and Color stay 0, so a recorded counter can show a
                // nonzero Total with zero halves.
                impressionCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", this.PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.258.0", this.PrinterDevice);
            }

            // Added only after the fallback, so the stored Total already includes it.
            Statistic.AddCounter(this.PrinterDevice, impressionCounter);

            // The remaining counters follow the same pattern: mono and colour readings, Total as
            // their sum, and a Total-only fallback read when that sum is zero. Each is recorded
            // under the CounterType passed to its constructor.
            var flatbedImageCounter = new Counter(CounterType.FLATBED_IMAGES);

            flatbedImageCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", this.PrinterDevice);
            flatbedImageCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", this.PrinterDevice);
            flatbedImageCounter.Total = flatbedImageCounter.Mono + flatbedImageCounter.Color;

            if (flatbedImageCounter.Total == 0)
            {
                flatbedImageCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", this.PrinterDevice);
            }
            Statistic.AddCounter(this.PrinterDevice, flatbedImageCounter);

            // IMAGES COPIED
            var imagesCopiedCounter = new Counter(CounterType.IMAGES_COPIED);

            imagesCopiedCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", this.PrinterDevice);
            imagesCopiedCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", this.PrinterDevice);
            imagesCopiedCounter.Total = imagesCopiedCounter.Mono + imagesCopiedCounter.Color;

            if (imagesCopiedCounter.Total == 0)
            {
                imagesCopiedCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", this.PrinterDevice);
            }
            Statistic.AddCounter(this.PrinterDevice, imagesCopiedCounter);

            // Impression
            var impression = new Counter(CounterType.TOTAL_PRINTED_IMPRESSIONS);

            // Recorded as TOTAL_PRINTED_IMPRESSIONS; each half sums two readings, and the fallback
            // also adds two readings together.
            impression.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", this.PrinterDevice);
            impression.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", this.PrinterDevice);
            impression.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", this.PrinterDevice);
            impression.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", this.PrinterDevice);
            impression.Total = impression.Mono + impression.Color;

            if (impression.Total == 0)
            {
                impression.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", this.PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.281.0", this.PrinterDevice);
            }
            Statistic.AddCounter(this.PrinterDevice, impression);

            // Media Total
            var mediaTotal = new Counter(CounterType.TOTAL_PRINTED_SIMPLEX_IMPRESSIONS);

            // Recorded as TOTAL_PRINTED_SIMPLEX_IMPRESSIONS, with two summed readings per half and
            // a two-reading fallback, as in the counter above.
            mediaTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", this.PrinterDevice);
            mediaTotal.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", this.PrinterDevice);
            mediaTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", this.PrinterDevice);
            mediaTotal.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", this.PrinterDevice);
            mediaTotal.Total = mediaTotal.Mono + mediaTotal.Color;

            if (mediaTotal.Total == 0)
            {
                mediaTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", this.PrinterDevice) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.282.0", this.PrinterDevice);
            }
            Statistic.AddCounter(this.PrinterDevice, mediaTotal);

            // Duplex Print
            var duplexPrint = new Counter(CounterType.TOTAL_PRINTED_SINGLE_SIDED_IMPRESSIONS);

            // Recorded as TOTAL_PRINTED_SINGLE_SIDED_IMPRESSIONS from a single reading per half
            // and a single-reading fallback.
            duplexPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", this.PrinterDevice);
            duplexPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", this.PrinterDevice);
            duplexPrint.Total = duplexPrint.Mono + duplexPrint.Color;

            if (duplexPrint.Total == 0)
            {
                duplexPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", this.PrinterDevice);
            }
            Statistic.AddCounter(this.PrinterDevice, duplexPrint);

            // Lifetime Large Format Page Count
            var lifetimeLFPC = new Counter(CounterType.TOTAL_LARGE_FORMAT_PAGE_COUNT);

            // Recorded as TOTAL_LARGE_FORMAT_PAGE_COUNT, again with one reading per half and one
            // fallback reading.
            lifetimeLFPC.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", this.PrinterDevice);
            lifetimeLFPC.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", this.PrinterDevice);
            lifetimeLFPC.Total = lifetimeLFPC.Mono + lifetimeLFPC.Color;

            if (lifetimeLFPC.Total == 0)
            {
                lifetimeLFPC.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", this.PrinterDevice);
            }
            Statistic.AddCounter(this.PrinterDevice, lifetimeLFPC);
        }

        /// <summary>
        /// The loop depends on base.LoadSuppliesList having filled SuppliesList with Description,
        /// Type and ColorantValue. The three tray supplies are appended only after the loop, so the
        /// keyword rules below never touch them.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in this.PrinterDevice.SuppliesList)
            {
                // Each keyword list names the same part in several languages and is matched
                // against the lower-cased description. The blocks are separate ifs, so a later
                // match overrides a Type set by an earlier one.
                if (supply.Description.ToLower().Contains("correa de transfer")
                    || supply.Description.ToLower().Contains("correia transf")
                    || supply.Description.ToLower().Contains("transfer belt")
                    || supply.Description.ToLower().Contains("courroie de transfert")
                    || supply.Description.ToLower().Contains("pasek transferu")
                    || supply.Description.ToLower().Contains("overføringsbelte")
                    || supply.Description.ToLower().Contains("overførselsbælte")
                    || supply.Description.ToLower().Contains("cinturó de transferència")
                    || supply.Description.ToLower().Contains("cinghia di trasferimento"))
                {
                    supply.Type = SupplyType.TRANSFER_BELT;
                }

                // Descriptions naming transfer rollers become STAPLER_UNIT. This test must stay
                // before the "rodillo"/"rolete" test, which skips STAPLER_UNIT entries; otherwise
                // "rodillos de trans" would match "rodillo" and become TRANSFER_ROLLER.
                if (supply.Description.ToLower().Contains("rodillos de trans")
                    || supply.Description.ToLower().Contains("transferir roletes")
                    || supply.Description.ToLower().Contains("transfer rollers")
                    || supply.Description.ToLower().Contains("rouleaux de transfert")
                    || supply.Description.ToLower().Contains("overføringsvalser")
                    || supply.Description.ToLower().Contains("overførselsruller")
                    || supply.Description.ToLower().Contains("rulli di trasferimento")
                    || supply.Description.ToLower().Contains("rolki transferowe")
                    || supply.Description.ToLower().Contains("rodets de transferència"))
                {
                    supply.Type = SupplyType.STAPLER_UNIT;
                }

                if (supply.Description.ToLower().Contains("kit de fusor")
                    || supply.Description.ToLower().Contains("kit do fusor")
                    || supply.Description.ToLower().Contains("fuser kit")
                    || supply.Description.ToLower().Contains("kit de fusion")
                    || supply.Description.ToLower().Contains("fikseringssett")
                    || supply.Description.ToLower().Contains("fikseringssæt")
                    || supply.Description.ToLower().Contains("kit fusore")
                    || supply.Description.ToLower().Contains("zestaw utrwalający"))
                {
                    supply.Type = SupplyType.FUSER;
                }

                if (supply.Description.ToLower().Contains("unidad de recogida")
                    || supply.Description.ToLower().Contains("unidade de coleta")
                    || supply.Description.ToLower().Contains("collection unit")
                    || supply.Description.ToLower().Contains("unité de collecte")
                    || supply.Description.ToLower().Contains("oppsamlingsenhet")
                    || supply.Description.ToLower().Contains("indsamlingsenhed")
                    || supply.Description.ToLower().Contains("jednostka odbioru")
                    || supply.Description.ToLower().Contains("unitat de recollida")
                    || supply.Description.ToLower().Contains("unità di raccolta"))
                {
                    supply.Type = SupplyType.WASTE_BOTTLE;
                }

                // Any other description containing "rodillo" or "rolete" becomes TRANSFER_ROLLER,
                // including entries just set to FUSER or WASTE_BOTTLE above.
                if ((supply.Description.ToLower().Contains("rodillo") == true && supply.Type != SupplyType.STAPLER_UNIT)
                    || (supply.Description.ToLower().Contains("rolete") == true && supply.Type != SupplyType.STAPLER_UNIT))
                {
                    supply.Type = SupplyType.TRANSFER_ROLLER;
                }

                // Part numbers are parsed from the description except for toners and for
                // descriptions containing "fusor". Only that substring is tested, so an English
                // "fuser kit" description still gets a parsed part number.
                if (supply.Description.ToLower().Contains("fusor") == false)
                {
                    if (supply.Type.Equals(SupplyType.TONER) == false)
                    {
                        supply.PartNumber = HPStatistics.GetPartNumberFromDescription(supply.Description);
                    }
                }

                // Colour is inferred only when ColorantValue is "noapply" in any letter case. The
                // else-if chain checks black, cyan, magenta and yellow in that order, so the first
                // match wins, and an entry with no match is written back as "NoApply".
                if (supply.ColorantValue.ToLower().Equals("noapply"))
                {
                    if (supply.Description.ToLower().Contains("black")
                        || supply.Description.ToLower().Contains("negro")
                        || supply.Description.ToLower().Contains("preto")
                        || supply.Description.ToLower().Contains("noir")
                        || supply.Description.ToLower().Contains("czarny")
                        || supply.Description.ToLower().Contains("svart")
                        || supply.Description.ToLower().Contains("sort")
                        || supply.Description.ToLower().Contains("negre")
                        || supply.Description.ToLower().Contains("nero")
                        )
                    {
                        supply.ColorantValue = "black";
                    }
                    else if (supply.Description.ToLower().Contains("cyan")
                        || supply.Description.ToLower().Contains("cian")
                        || supply.Description.ToLower().Contains("ciano")
                        || supply.Description.ToLower().Contains("cyjan")
                        )
                    {
                        supply.ColorantValue = "cyan";
                    }
                    else if (supply.Description.ToLower().Contains("magenta")
                        || supply.Description.ToLower().Contains("magneta")
                        )
                    {
                        supply.ColorantValue = "magenta";
                    }
                    else if (supply.Description.ToLower().Contains("yellow")
                        || supply.Description.ToLower().Contains("amarillo")
                        || supply.Description.ToLower().Contains("amarelo")
                        || supply.Description.ToLower().Contains("jaune")
                        || supply.Description.ToLower().Contains("gul")
                        || supply.Description.ToLower().Contains("groc")
                        || supply.Description.ToLower().Contains("giallo")
                        || supply.Description.ToLower().Contains("żółty")
                        )
                    {
                        supply.ColorantValue = "yellow";
                    }
                    else
                    {
                        supply.ColorantValue = "NoApply";
                    }
                }
            }


            // DUPLEX FOLDER
            // YELLOW
            var supplyYellowDuplex = new dalvaLin.Monitor.Business.Supplies.Supply(SupplyType.TRANSFER_ROLLER);

            // Reads the description (.6) and level (.9) columns of row 23. StatusRemain is copied
            // from Level, and MaxCapacity is the fixed value -2. The part number is parsed from
            // this description with the same helper used in the loop above.
            supplyYellowDuplex.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", this.PrinterDevice).ToString();
            supplyYellowDuplex.PartNumber = HPStatistics.GetPartNumberFromDescription(supplyYellowDuplex.Description);
            supplyYellowDuplex.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", this.PrinterDevice);
            supplyYellowDuplex.MaxCapacity = -2;
            supplyYellowDuplex.StatusRemain = supplyYellowDuplex.Level;
            Statistic.AddSupply(this.PrinterDevice, supplyYellowDuplex);

            // MAGENTA
            var supplyMagentaDuplex = new dalvaLin.Monitor.Business.Supplies.Supply(SupplyType.TRANSFER_ROLLER);

            // Row 24 follows the yellow pattern, but no part number is set.
            supplyMagentaDuplex.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", this.PrinterDevice).ToString();
            supplyMagentaDuplex.MaxCapacity = -2;
            supplyMagentaDuplex.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", this.PrinterDevice);
            supplyMagentaDuplex.StatusRemain = supplyMagentaDuplex.Level;
            Statistic.AddSupply(this.PrinterDevice, supplyMagentaDuplex);

            // CYAN
            var supplyCyanDuplex = new dalvaLin.Monitor.Business.Supplies.Supply(SupplyType.TRANSFER_ROLLER);

            // Row 25 follows the same pattern as the magenta supply, and no part number is set.
            supplyCyanDuplex.Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", this.PrinterDevice).ToString();
            supplyCyanDuplex.MaxCapacity = -2;
            supplyCyanDuplex.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", this.PrinterDevice);
            supplyCyanDuplex.StatusRemain = supplyCyanDuplex.Level;
            Statistic.AddSupply(this.PrinterDevice, supplyCyanDuplex);
        }
    }
}
