/*
 * Reports statistics for one HP color multifunction model over SNMP. Capability flags are fixed to
 * true, and the firmware string is read from two vendor values. Supplies and counters are built on
 * top of what shared loaders have already placed on the device. The constructor stores the
 * PrinterDevice that every other method reads and writes, so it must run first. LoadSuppliesList
 * lets the base class fill Device.SuppliesList, rewrites the type, colorant and part number of
 * those entries, then appends three roller entries; LoadCountersList runs the default HP counter
 * loader and the duplex engine before adding model-specific counters through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    /// <summary>
    /// Members used here without a declaration, such as Device and GetPartNumberFromDescription,
    /// are reached through HPStatistics.
    /// </summary>
    public class HPColorLaserJetFlowE78635 : HPStatistics
    {
        public HPColorLaserJetFlowE78635(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            Device = printerDevice;

            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// No capability is queried from the device; each of the five capability overrides sets one
        /// flag to true for this model.
        /// </summary>
        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            Device.IsColor = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        /// <summary>
        /// GetFirmwareVersion
        /// </summary>
        /// <returns>string { Íncio Firmware ¬ Fim Firmware }</returns>
        public override string GetFirmwareVersion()
        {

            try
            {
                // Joins two vendor SNMP values with '¬' after dropping the first two characters of
                // each response string; for example, responses "XY1.0" and "XY2.0" give "1.0¬2.0".
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", Device).ToString().Remove(0, 2)
                    + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", Device).ToString().Remove(0, 2);
            }
            catch
            {
                // Any exception from either query or from Remove, such as a response shorter than
                // two characters, makes the whole result empty rather than returning only one
                // half.
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // Must come first, because the loop below only rewrites entries that the base loader
            // has already put in Device.SuppliesList.
            base.LoadSuppliesList();

            foreach (Supply supply in Device.SuppliesList)
            {
                // The branches form one else-if chain, so each supply changes type at most once
                // per pass. An OTHERPRINTERSUPPLY turned into TRANSFERUNIT below is not then
                // turned into a printer belt, which is what would happen if the chain were split
                // into separate ifs.
                if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_TONERCARTRIDGE_UNBRANDED) //  (Unbranded Toner Cartridge)
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_TONERCARTRIDGE;
                }
                else if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_TRANSFERUNIT)
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINTERBELT_UNBRANDED;
                }
                else if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_OTHERPRINTERSUPPLY)
                {
                    // Matching is done on the lower-cased description with Portuguese words:
                    // "roletes" selects the transfer unit, and any other description becomes an
                    // unbranded print roller.
                    if (supply.Description.ToLower().Contains("roletes"))
                    {
                        supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_TRANSFERUNIT;
                    }
                    else
                    {
                        supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED;
                    }
                }
                else if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_MAINTENANCE_KIT)
                {
                    supply.Type = SupplyType.DEVICE_SUPPLY_TYPE_MAINTENANCE_KIT_SHORTLIFE;
                }
                else if (supply.Type == SupplyType.DEVICE_SUPPLY_TYPE_PRINTERDEVELOPER)
                {
                    // Developer entries keep their type and only get a colorant from a Portuguese
                    // color word. The first match in the order preto, ciano, magenta, amarelo
                    // wins, and no match leaves ColorantValue unchanged.
                    if (supply.Description.ToLower().Contains("preto"))
                    {
                        supply.ColorantValue = "Black";
                    }
                    else if (supply.Description.ToLower().Contains("ciano"))
                    {
                        supply.ColorantValue = "Cyan";
                    }
                    else if (supply.Description.ToLower().Contains("magenta"))
                    {
                        supply.ColorantValue = "Magenta";
                    }
                    else if (supply.Description.ToLower().Contains("amarelo"))
                    {
                        supply.ColorantValue = "Yellow";
                    }
                }

                // Part numbers are skipped for short-life maintenance kits, including those
                // converted from MAINTENANCE_KIT just above, and for any description containing
                // "none".
                if (supply.Type != SupplyType.DEVICE_SUPPLY_TYPE_MAINTENANCE_KIT_SHORTLIFE && !supply.Description.ToLower().Contains("none"))
                {
                    // Developers are the exception: one whose description has "tambor" together
                    // with ciano, magenta or amarelo keeps its existing PartNumber. "Tambor ciano"
                    // fails both parts of the else-if test and is skipped, while "Tambor preto"
                    // passes the color part and gets a number.
                    if (supply.Type != SupplyType.DEVICE_SUPPLY_TYPE_PRINTERDEVELOPER)
                    {
                        supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    }
                    else if (!supply.Description.ToLower().Contains("tambor") ||
                        !(supply.Description.ToLower().Contains("ciano") || supply.Description.ToLower().Contains("magenta") || supply.Description.ToLower().Contains("amarelo")))
                    {
                        supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                    }
                }
            }

            // Three extra roller entries are read from rows 23 to 25 of the standard Printer MIB
            // supplies table, with column 6 giving the description and column 9 the level; the
            // three blocks differ in the row they read.
            Supply Suplly1 = new Supply(SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.23", Device).ToString()
            };
            // Of the three added entries, only this first one derives a PartNumber from its
            // description.
            Suplly1.PartNumber = GetPartNumberFromDescription(Suplly1.Description);
            // Level and StatusRemain receive the same integer reading.
            Suplly1.Level = Suplly1.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.23", Device);
            // MaxCapacity -2 and ColorantValue "NoApply" are set the same way on all three added
            // rollers.
            Suplly1.MaxCapacity = -2;
            Suplly1.ColorantValue = "NoApply";

            // This entry is added after the rewrite loop has finished, so none of the type or
            // part-number rules above apply to it.
            Statistic.AddSupply(Device, Suplly1);

            Supply Suplly2 = new Supply(SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.24", Device).ToString()
            };
            Suplly2.Level = Suplly2.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.24", Device);
            Suplly2.MaxCapacity = -2;
            Suplly2.ColorantValue = "NoApply";

            Statistic.AddSupply(Device, Suplly2);

            Supply Suplly3 = new Supply(SupplyType.DEVICE_SUPPLY_TYPE_PRINT_ROLLER_UNBRANDED)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.25", Device).ToString()
            };
            Suplly3.Level = Suplly3.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.25", Device);
            Suplly3.MaxCapacity = -2;
            Suplly3.ColorantValue = "NoApply";

            Statistic.AddSupply(Device, Suplly3);
        }

        public override void LoadCountersList()
        {
            // This method does not call the base loader. The default HP model and the duplex
            // engine, both given the same Device, load their counters first, and the
            // model-specific counters follow.
            HPDefaultModel hpDefaultModel = new HPDefaultModel(Device);
            hpDefaultModel.LoadCountersList();

            var Duplex = new HPDuplexEngine(Device);
            Duplex.LoadCountersList();

            Counter TotalCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALPRINTED);
            // Every counter here fills Total from the .13 branch, Mono from the .1 branch and
            // Color from the .2 branch. For this counter, each field adds two readings: suffix 2
            // and suffix 258.
            TotalCounter.Total =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.2.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.258.0", Device);
            TotalCounter.Mono =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.2.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.258.0", Device);
            TotalCounter.Color =
            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.2.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.258.0", Device);
            // When the summed Total is zero, only Total is replaced, by one reading from the
            // .4.1.8.5.1 vendor branch; Mono and Color keep their values. For example, 0 + 0 = 0
            // triggers the fallback, while 0 + 5 = 5 does not.
            if (TotalCounter.Total == 0)
            {
                TotalCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.2.0", Device);
            }

            Statistic.AddCounter(Device, TotalCounter);

            // Copies, scans, A3 and the suffix-101 counter use a single reading per field, with
            // the same zero-Total fallback on the matching suffix.
            Counter CopiesCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_COPIESPRINTED)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.3.0", Device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.3.0", Device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.3.0", Device),
            };
            if (CopiesCounter.Total == 0)
            {
                CopiesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.3.0", Device);
            }

            Statistic.AddCounter(Device, CopiesCounter);

            Counter ScanCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALSCANNED)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.10.0", Device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.10.0", Device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.10.0", Device),
            };
            if (ScanCounter.Total == 0)
            {
                ScanCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.10.0", Device);
            }
            Statistic.AddCounter(Device, ScanCounter);

            // Prints and pages sum two suffixes per field, 26 with 282 and 25 with 281, like the
            // total-printed counter; their fallback reads only the first suffix.
            Counter TotalPrintsCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALPRINTS)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.26.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.282.0", Device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.26.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.282.0", Device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.26.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.282.0", Device),
            };
            if (TotalPrintsCounter.Total == 0)
            {
                TotalPrintsCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.26.0", Device);
            }

            Statistic.AddCounter(Device, TotalPrintsCounter);

            Counter TotalPagesCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_TOTALPAGES)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.25.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.281.0", Device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.25.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.281.0", Device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.25.0", Device) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.281.0", Device)
            };
            if (TotalPagesCounter.Total == 0)
            {
                TotalPagesCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.25.0", Device);
            }

            Statistic.AddCounter(Device, TotalPagesCounter);

            Counter A3Counter = new Counter(CounterType.DEVICE_COUNTER_TYPE_A3)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.27.0", Device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.27.0", Device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.27.0", Device),
            };
            if (A3Counter.Total == 0)
            {
                A3Counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.27.0", Device);
            }

            Statistic.AddCounter(Device, A3Counter);

            // This counter is stored under the FAXACTIVITY type and is read from suffix 101 in all
            // three branches and in the fallback.
            Counter OtherCounter = new Counter(CounterType.DEVICE_COUNTER_TYPE_FAXACTIVITY)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.13.101.0", Device),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.1.101.0", Device),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.38.2.101.0", Device),
            };
            if (OtherCounter.Total == 0)
            {
                OtherCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.8.5.1.101.0", Device);
            }

            Statistic.AddCounter(Device, OtherCounter);
        }
    }
}
