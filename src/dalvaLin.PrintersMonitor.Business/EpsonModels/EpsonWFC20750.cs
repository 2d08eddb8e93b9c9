using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Reads one inkjet model over SNMP; capability flags are fixed for the model rather than
    /// queried from the device.
    /// </summary>
    public class EpsonWFC20750 : EpsonStatistics
    {
        public EpsonWFC20750(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            bx.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            bx.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            bx.IsColor = true;
        }

        public override void GetIsFax()
        {
            bx.IsFax = true;
        }

        public override void GetIsScan()
        {
            bx.IsScan = true;
        }
        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", bx).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // The base list is loaded first so the loop below can rewrite or drop its entries
            // before the split black cartridges are added.
            base.LoadSuppliesList();

            // Iterates over a copy because entries are removed from the live list inside the loop.
            foreach (var supply in bx.SuppliesList.ToList())
            {
                // Lower-casing lets the black-name check match whatever case the device reports in
                // any of the listed languages.
                string description = supply.Description.ToLower();

                // Single black ink cartridges are dropped here because black is re-added below as
                // the two halves K1 and K2.
                if (supply.Type == SupplyType.InkCartridge && (description.Contains("noir") || description.Contains("black") || description.Contains("negro") || description.Contains("zwarte") || description.Contains("czarny") || description.Contains("negre") || description.Contains("nero") || description.Contains("dubh") || description.Contains("preto")))
                {
                    bx.SuppliesList.Remove(supply);
                }

                // This still runs on a removed entry, but that entry is no longer in the list, so
                // only the kept supplies change.
                supply.Type = SupplyType.InkCartridgeArray;
                supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                // Every supply from this model gets MaxCapacity -2, and the added black and
                // maintenance entries use the same value.
                supply.MaxCapacity = -2;
            }

            // Black is read from the standard printer supply table at indices 1 and 2 and tagged
            // [K1] and [K2] so the two halves stay distinguishable.
            var suppliesBlackPartOne = new Supply(SupplyType.InkCartridgeArray)
            {
                Description = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", bx)} [K1]",
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", bx),
                MaxCapacity = -2,
                ColorantValue = "Black"
            };

            // Level copies the raw remaining value; no percentage is computed because no maximum
            // capacity is read.
            suppliesBlackPartOne.Level = suppliesBlackPartOne.StatusRemain;

            Statistic.AddSupply(bx, suppliesBlackPartOne);

            var suppliesBlackPartTwo = new Supply(SupplyType.InkCartridgeArray)
            {
                Description = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", bx)} [K2]",
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", bx),
                MaxCapacity = -2,
                ColorantValue = "Black"
            };

            suppliesBlackPartTwo.Level = suppliesBlackPartTwo.StatusRemain;

            Statistic.AddSupply(bx, suppliesBlackPartTwo);

            // The maintenance box is read from the vendor supply table at index 6, not from the
            // standard supply table.
            var supplyMaintenanceBox = new Supply(SupplyType.MaintenanceKit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.6", bx).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.6", bx),
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };

            supplyMaintenanceBox.Level = supplyMaintenanceBox.StatusRemain;

            // The maintenance box part number is the last word of its description.
            supplyMaintenanceBox.PartNumber = GetPartNumberFromDescription(supplyMaintenanceBox.Description);

            Statistic.AddSupply(bx, supplyMaintenanceBox);
        }

        public override void LoadCountersList()
        {
            //Contador total do dispositivo
            var counterTotal = new Counter(CounterType.total)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, bx)
            };

            Statistic.AddCounter(bx, counterTotal);

            //Contador total de impressões
            var counterTotalPrinted = new Counter(CounterType.totalPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", bx),
            };

            // Printed pages are the sum of entries 1 and 4, for example 1000 + 300 = 1300.
            counterTotalPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", bx);

            counterTotalPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", bx);
            counterTotalPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", bx);

            // Mono is whatever is not colour, for example 1300 total and 500 colour give 800 mono.
            counterTotalPrinted.Mono = counterTotalPrinted.Total - counterTotalPrinted.Color;

            Statistic.AddCounter(bx, counterTotalPrinted);

            //Contador total de cópias
            var counterCopies = new Counter(CounterType.copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", bx),
            };

            // Copies come from entry 2 of the same table, so they are kept apart from the printed
            // totals above.
            counterCopies.Mono = counterCopies.Total - counterCopies.Color;

            Statistic.AddCounter(bx, counterCopies);

            //Contador de impressões coloridas
            var counterColorPrinted = new Counter(CounterType.totalPrintedInColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", bx)
            };

            counterColorPrinted.Mono = counterColorPrinted.Total - counterColorPrinted.Color;

            Statistic.AddCounter(bx, counterColorPrinted);

            //Contador de folhas impressas por trás
            var counterSheetPrinted = new Counter(CounterType.commonDuplexCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1", bx) * 2
            };

            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", bx);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", bx);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", bx);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5", bx);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", bx);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", bx);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", bx);

            // Colour uses the same weighting as the total, so mono stays consistent.
            counterSheetPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1", bx) * 2;
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", bx);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", bx);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", bx);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5", bx);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", bx);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", bx);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8", bx);

            counterSheetPrinted.Mono = counterSheetPrinted.Total - counterSheetPrinted.Color;

            Statistic.AddCounter(bx, counterSheetPrinted);

            //Contador de impressões frente
            var counterSheetPrintedSimplex = new Counter(CounterType.commonSimplexCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", bx) * 2
            };

            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", bx);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", bx);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", bx);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", bx);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", bx);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", bx);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", bx);
            // The simplex figure is the sum of the 4.x areas minus the duplex counter, so the
            // duplex counter must be built first.
            counterSheetPrintedSimplex.Total -= counterSheetPrinted.Total;

            counterSheetPrintedSimplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", bx) * 2;
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", bx);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", bx);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", bx);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", bx);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", bx);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", bx);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", bx);
            // The colour part takes away the duplex colour in the same way.
            counterSheetPrintedSimplex.Color -= counterSheetPrinted.Color;

            counterSheetPrintedSimplex.Mono = counterSheetPrintedSimplex.Total - 
                counterSheetPrintedSimplex.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplex);

            //Contador de folhas impressas por anverso
            var counterSheetPrintedSimplexSide = new Counter(CounterType.commonSimplexAndDuplexAreFront)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", bx),
            };

            counterSheetPrintedSimplexSide.Mono = counterSheetPrintedSimplexSide.Total - 
                counterSheetPrintedSimplexSide.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexSide);

            //Contador de folha impressas por verso
            var counterSheetPrintedSimplexReverse = new Counter(CounterType.commonSimplexAndDuplexAreBack)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", bx),
            };

            counterSheetPrintedSimplexReverse.Mono = counterSheetPrintedSimplexReverse.Total - 
                counterSheetPrintedSimplexReverse.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexReverse);

            //Contador de folhas impressas na área 3
            var counterSheetPrintedSimplexAreaThree = new Counter(CounterType.commonSimplexAndDuplexArea3)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", bx),
            };

            counterSheetPrintedSimplexAreaThree.Mono = counterSheetPrintedSimplexAreaThree.Total - 
                counterSheetPrintedSimplexAreaThree.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexAreaThree);

            //Contador de folha impressas na área 4
            var counterSheetPrintedSimplexAreaFour = new Counter(CounterType.commonSimplexAndDuplexArea4)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", bx),
            };

            counterSheetPrintedSimplexAreaFour.Mono = counterSheetPrintedSimplexAreaFour.Total - 
                counterSheetPrintedSimplexAreaFour.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexAreaFour);

            //Contador de folhas impressas na área 5
            var counterSheetPrintedSimplexAreaFive = new Counter(CounterType.commonSimplexAndDuplexArea5)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", bx),
            };

            counterSheetPrintedSimplexAreaFive.Mono = counterSheetPrintedSimplexAreaFive.Total - 
                counterSheetPrintedSimplexAreaFive.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexAreaFive);

            //Contador de folhas impressas na área 6
            var counterSheetPrintedSimplexAreaSix = new Counter(CounterType.commonSimplexAndDuplexArea6)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", bx),
            };

            counterSheetPrintedSimplexAreaSix.Mono = counterSheetPrintedSimplexAreaSix.Total - 
                counterSheetPrintedSimplexAreaSix.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexAreaSix);


            //Contador de folhas impressas na área 7
            var counterSheetPrintedSimplexAreaSeven = new Counter(CounterType.commonSimplexAndDuplexArea7)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", bx),
            };

            counterSheetPrintedSimplexAreaSeven.Mono = counterSheetPrintedSimplexAreaSeven.Total - 
                counterSheetPrintedSimplexAreaSeven.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexAreaSeven);

            //Contador de folhas impressar na área 8
            var counterSheetPrintedSimplexAreaEight = new Counter(CounterType.commonSimplexAndDuplexArea8)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", bx),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", bx),
            };

            counterSheetPrintedSimplexAreaEight.Mono = counterSheetPrintedSimplexAreaEight.Total - 
                counterSheetPrintedSimplexAreaEight.Color;

            Statistic.AddCounter(bx, counterSheetPrintedSimplexAreaEight);

            //Contador dde impressões da área 5
            var areaFiveCounter = new Counter(CounterType.areaFiveCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", bx)
            };

            areaFiveCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", bx);
            areaFiveCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", bx);
            areaFiveCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", bx);
            areaFiveCounter.Mono = areaFiveCounter.Total - areaFiveCounter.Color;

            Statistic.AddCounter(bx, areaFiveCounter);
        }

        /// <summary>
        /// Returns the last space-separated word, for example "Ink Cartridge T123" gives "T123".
        /// </summary>
        private static string GetPartNumberFromDescription(string description)
        {
            try
            {
                // When there is no space, LastIndexOf returns -1, Remove throws, and an empty
                // string is returned.
                var startIndex = description.LastIndexOf(" ");
                var value = description;

                value = value.Remove(0, startIndex);
                value = value.Trim();

                return value;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
