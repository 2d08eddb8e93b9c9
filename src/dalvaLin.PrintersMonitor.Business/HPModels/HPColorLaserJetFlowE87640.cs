/*
 * Reports statistics for another HP color multifunction model over SNMP, with fixed capability
 * flags and a firmware string built from two vendor values. LoadSuppliesList lets the base class
 * fill Device.SuppliesList, then classifies each entry by searching its lower-cased description
 * for words in several languages. The matches set colorant, type and a part number taken from the
 * text after "hp", and three roller entries from the standard supplies table are appended
 * afterwards. LoadCountersList layers the base loader, the default HP model and the duplex engine,
 * prunes some of their counters, then adds Total-only counters read from vendor values. The
 * constructor must run first, since every method works on the Device it stores.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Device, HexToString and the base loaders are reached through HPStatistics.
    /// </summary>
    public class HPColorLaserJetFlowE87640 : HPStatistics
    {
        public HPColorLaserJetFlowE87640(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            Device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are fixed for this model and never queried; each of the five capability
        /// overrides sets one flag to true.
        /// </summary>
        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            Device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Each response string passes through the inherited HexToString before its first
                // two characters are dropped, and the two results are joined with '¬'.
                return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device).ToString()).Remove(0, 2)
                    + "¬" + HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device).ToString()).Remove(0, 2);
            }
            catch
            {
                // An exception in either query, in the conversion or in Remove, for example a
                // converted string shorter than two characters, yields an empty string for both
                // parts.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Runs first so the loop has the base class's entries to rewrite; the roller entries
            // added at the end of this method are never visited by the loop.
            base.LoadSuppliesList();

            foreach (Supply supply in Device.SuppliesList)
            {
                // The checks are independent ifs, not an else-if chain, so one supply can match
                // several of them and later assignments overwrite earlier ones. The black test
                // ignores Type, so it also sets a part number on any developer, belt or other
                // entry whose description names black in one of these languages.
                if (supply.Description.ToLower().Contains("noir") ||
                    supply.Description.ToLower().Contains("black") ||
                    supply.Description.ToLower().Contains("negro") ||
                    supply.Description.ToLower().Contains("zwarte") ||
                    supply.Description.ToLower().Contains("czarny") ||
                    supply.Description.ToLower().Contains("negre") ||
                    supply.Description.ToLower().Contains("nero") ||
                    supply.Description.ToLower().Contains("dubh") ||
                    supply.Description.ToLower().Contains("preto"))
                {
                    supply.ColorantValue = "Black";
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                // Cyan, magenta and yellow are recognized for toner only when the entry is already
                // TONERCARTRIDGE_UNBRANDED, and its type is left unchanged.
                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_TONERCARTRIDGE_UNBRANDED)
                {
                    if (supply.Description.ToLower().Contains("cyan") ||
                        supply.Description.ToLower().Contains("cyaan") ||
                        supply.Description.ToLower().Contains("cian") ||
                        supply.Description.ToLower().Contains("cyjan") ||
                        supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "Cyan";
                        supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    }
                }

                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_TONERCARTRIDGE_UNBRANDED &&
                supply.Description.ToLower().Contains("magenta"))
                {
                    supply.ColorantValue = "Magenta";
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_TONERCARTRIDGE_UNBRANDED)
                {
                    if (supply.Description.ToLower().Contains("jaune")
                    || supply.Description.ToLower().Contains("yellow")
                    || supply.Description.ToLower().Contains("gele")
                    || supply.Description.ToLower().Contains("groc")
                    || supply.Description.ToLower().Contains("giallo")
                    || supply.Description.ToLower().Contains("buí")
                    || supply.Description.ToLower().Contains("amarillo")
                    || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "Yellow";
                        supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    }
                }

                // Intermediate transfer entries keep their type and only gain a part number.
                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_INTERMEDIATETRANSFERORGAN)
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                // Developer entries get a colorant but no part number here; black developers were
                // already handled by the first test, part number included.
                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_PRINTERDEVELOPER)
                {
                    if (supply.Description.ToLower().Contains("cyan") ||
                        supply.Description.ToLower().Contains("cyaan") ||
                        supply.Description.ToLower().Contains("cian") ||
                        supply.Description.ToLower().Contains("cyjan") ||
                        supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    if (supply.Description.ToLower().Contains("jaune")
                    || supply.Description.ToLower().Contains("yellow")
                    || supply.Description.ToLower().Contains("gele")
                    || supply.Description.ToLower().Contains("groc")
                    || supply.Description.ToLower().Contains("giallo")
                    || supply.Description.ToLower().Contains("buí")
                    || supply.Description.ToLower().Contains("amarillo")
                    || supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                }

                // The belt, transfer-roller and fuser matches reassign Type from the description
                // alone, whatever type the base loader gave the entry; fuser entries get no part
                // number in this method.
                if (supply.Description.ToLower().Contains("courroie de transfert") ||
                    supply.Description.ToLower().Contains("transfer belt") ||
                    supply.Description.ToLower().Contains("correia de transferencia") ||
                    supply.Description.ToLower().Contains("overdrachtband") ||
                    supply.Description.ToLower().Contains("pasek transferu") ||
                    supply.Description.ToLower().Contains("cinturó de transferència") ||
                    supply.Description.ToLower().Contains("cinghia di trasferimento") ||
                    supply.Description.ToLower().Contains("crios aistrithe") ||
                    supply.Description.ToLower().Contains("correia transf"))
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINTERBELT_UNBRANDED;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                if (supply.Description.ToLower().Contains("transferir roletes") ||
                    supply.Description.ToLower().Contains("transfer roll") ||
                    supply.Description.ToLower().Contains("rolo de transferência") ||
                    supply.Description.ToLower().Contains("rouleaux de transfert") ||
                    supply.Description.ToLower().Contains("overdrachtbroodje") ||
                    supply.Description.ToLower().Contains("rotllo de transferència") ||
                    supply.Description.ToLower().Contains("rullo di trasferimento") ||
                    supply.Description.ToLower().Contains("rolla aistrithe"))
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_TRANSFER_ROLLER_UNBRANDED;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                if (supply.Description.ToLower().Contains("kit de fusion") ||
                    supply.Description.ToLower().Contains("fusion kit") ||
                    supply.Description.ToLower().Contains("kit do fusor") ||
                    supply.Description.ToLower().Contains("fusiekit") ||
                    supply.Description.ToLower().Contains("kit de fusio") ||
                    supply.Description.ToLower().Contains("kit de fusio") ||
                    supply.Description.ToLower().Contains("kit di fusione") ||
                    supply.Description.ToLower().Contains("trealamh comhleá"))
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_MAINTENANCE_KIT_SHORTLIFE;
                }

                // Runs after the reclassifications above, so anything already turned into a belt,
                // transfer roller or fuser kit is no longer OTHERPRINTERSUPPLY and skips this
                // roller test. The short word "rol" matches any description containing those three
                // letters, so "rolo", for example, also qualifies.
                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_OTHERPRINTERSUPPLY)
                {
                    if (supply.Description.ToLower().Contains("rouleau") ||
                        supply.Description.ToLower().Contains("roller") ||
                        supply.Description.ToLower().Contains("rodillo") ||
                        supply.Description.ToLower().Contains("rol") ||
                        supply.Description.ToLower().Contains("wałek") ||
                        supply.Description.ToLower().Contains("corró") ||
                        supply.Description.ToLower().Contains("rullo") ||
                        supply.Description.ToLower().Contains("sorcóir") ||
                        supply.Description.ToLower().Contains("rolete separador")
                        )
                    {
                        supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED;
                        supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                    }
                }

                // A toner-collection match overrides Type whatever the earlier tests set, so this
                // rule wins over all the type rules before it.
                if (supply.Description.ToLower().Contains("ration de toner") ||
                    supply.Description.ToLower().Contains("toner collection unit") ||
                    supply.Description.ToLower().Contains("unidade de coleta de toner") ||
                    supply.Description.ToLower().Contains("unidad de recogida de tóner") ||
                    supply.Description.ToLower().Contains("tonerafvaleenheid") ||
                    supply.Description.ToLower().Contains("unitat de recollida de tòner") ||
                    supply.Description.ToLower().Contains("unità di raccolta del toner") ||
                    supply.Description.ToLower().Contains("aonad bailiúcháin tonóra")
                    )
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_TONERCOLLECTIONUNIT;
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }

                // Cleaning entries keep their type and only gain a part number.
                if (supply.Description.ToLower().Contains("nettoyage") ||
                    supply.Description.ToLower().Contains("limpieza") ||
                    supply.Description.ToLower().Contains("schoonmaak") ||
                    supply.Description.ToLower().Contains("czyszczenie") ||
                    supply.Description.ToLower().Contains("neteja") ||
                    supply.Description.ToLower().Contains("pulizia") ||
                    supply.Description.ToLower().Contains("limpeza") ||
                    supply.Description.ToLower().Contains("glanadh")
                    )
                {
                    supply.PartNumber = GetPartNumberOnSupply(supply.Description);
                }
            }

            // Three extra roller entries are read from rows 23 to 25 of the standard Printer MIB
            // supplies table, with column 6 giving the description and column 9 the level. The
            // level is stored in StatusRemain only; Level is not assigned in this method.
            Supply supply1 = new Supply
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", Device).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", Device),
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };
            // Of the three added entries, only the first gets a part number. Type is set after the
            // initializer here and inside the initializer for the other two, with the same result.
            supply1.PartNumber = GetPartNumberOnSupply(supply1.Description);
            supply1.Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED;

            // Added after the loop, so none of the description rules apply to these entries.
            Statistic.AddSupply(Device, supply1);

            Supply supply2 = new Supply
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", Device).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", Device),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED
            };

            Statistic.AddSupply(Device, supply2);

            Supply supply3 = new Supply
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", Device).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", Device),
                MaxCapacity = -2,
                ColorantValue = "NoApply",
                Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED
            };

            Statistic.AddSupply(Device, supply3);
        }

        public override void LoadCountersList()
        {
            // The base loader runs first. Iterating a ToList copy lets the loop remove items from
            // the live CountersList without changing the sequence being walked.
            base.LoadCountersList();

            foreach (Counter meter in Device.CountersList.ToList())
            {
                if (meter.Type.Equals(CounterType.DEVICE_COUNTER_TYPE_TONER_COLLECTION_UNIT_PAGES))
                {
                    // Toner-collection counters keep their other fields, but Mono is forced to 0.
                    meter.Mono = 0;
                }

                if (meter.Type.Equals(CounterType.DEVICE_COUNTER_TYPE_TOTALPRINTS))
                {
                    // Base TOTALPRINTS entries are removed before the default model and duplex
                    // engine load; a TOTALPRINTS counter is added again at the end of this method
                    // from vendor readings.
                    Device.CountersList.Remove(meter);
                }
            }

            // The default HP model and the duplex engine share this Device and add their counters
            // on top of what the base loader left.
            HPDefaultModel hpDefaultModel = new HPDefaultModel(Device);
            hpDefaultModel.LoadCountersList();

            var Duplex = new HPDuplexEngine(Device);
            Duplex.LoadCountersList();

            /// This Counters does not have Full - Color - Mono
            foreach (Counter meter in Device.CountersList.ToList())
            {
                if (meter.Type.Equals(CounterType.DEVICE_COUNTER_TYPE_NUMBEROFJOBS))
                {
                    Device.CountersList.Remove(meter);
                }
            }

            // From here each counter carries only Total, read from the .4.1.8.5.1 vendor branch.
            // Total printed, prints and pages each add two suffixes: 2 with 258, 26 with 282, and
            // 25 with 281.
            Counter TotalCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALPRINTED);
            TotalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", Device);
            TotalCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.258.0", Device);
            Statistic.AddCounter(Device, TotalCounter);

            Counter CopiesCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_COPIESPRINTED);
            // Copies is the only counter here read from the .16.1.38.1 branch instead, at suffix
            // 3.
            CopiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", Device);
            Statistic.AddCounter(Device, CopiesCounter);

            Counter ScanCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALSCANNED);
            ScanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", Device);
            Statistic.AddCounter(Device, ScanCounter);

            Counter A3Counter = new Counter(CounterType.DEVICE_COUNTER_TYPE_A3);
            A3Counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", Device);
            Statistic.AddCounter(Device, A3Counter);

            Counter TotalPrintsCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALPRINTS);
            TotalPrintsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.282.0", Device);
            Statistic.AddCounter(Device, TotalPrintsCounter);

            Counter TotalPagesCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALPAGES);
            TotalPagesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.281.0", Device);
            Statistic.AddCounter(Device, TotalPagesCounter);

            // Stored under the FAXACTIVITY type and read from suffix 101.
            Counter OtherCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_FAXACTIVITY);
            OtherCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", Device);
            Statistic.AddCounter(Device, OtherCounter);
        }

        /// <summary>
        /// Returns the trimmed text after the first "hp", found case-insensitively, or an empty
        /// string when there is none. For example, "Black Toner HP ABC123" gives "ABC123". The
        /// match can also fall inside a longer word, in which case the text after that spot is
        /// returned.
        /// </summary>
        private string GetPartNumberOnSupply(string description)
        {
            if (description.ToLower().Contains("hp"))
            {
                return description.Substring(description.ToLower().IndexOf("hp") + 2).Trim();
            }
            return string.Empty;
        }
    }
}
