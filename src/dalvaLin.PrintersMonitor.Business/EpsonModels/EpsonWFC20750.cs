/*
 * Reports one multifunction inkjet model to the monitor by overriding the per-device hooks of
 * EpsonStatistics, each of which reads or writes the shared printerDevice stored by the
 * constructor. The capability getters set fixed flags, and the serial number comes from a single
 * SNMP read. LoadSuppliesList starts from the base class list, drops the black cartridge entries,
 * retypes the rest, and adds two black parts plus a maintenance box. LoadCountersList builds every
 * counter from individual SNMP reads, summing several readings and deriving Mono as Total minus
 * Color. The simplex counter reuses the duplex counter's totals, so those two blocks must stay in
 * that order.
 */
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.EpsonModels
{
    /// <summary>
    /// Declares no fields of its own; every override works on the inherited printerDevice, so the
    /// constructor must run before any of them.
    /// </summary>
    public class EpsonWFC20750 : EpsonStatistics
    {
        /// <summary>
        /// Stores the device that every later SNMP read targets and logs which device is being
        /// read; no device reads happen here.
        /// </summary>
        public EpsonWFC20750(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capability flags are fixed for this model rather than queried, so each of these five
        /// getters just sets its flag to true.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }
        /// <summary>
        /// Reads the serial from the standard Printer MIB general table. Any exception during the
        /// read or the ToString call returns an empty string instead of propagating.
        /// </summary>
        public override string GetSerialNumber()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.2.1.43.5.1.1.17.1", printerDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        public override void LoadSuppliesList()
        {
            // The base class fills printerDevice.SuppliesList; everything below edits and extends
            // that list, so this call must come first.
            base.LoadSuppliesList();

            // Iterates a ToList snapshot so that entries can be removed from the live list inside
            // the loop without invalidating the enumeration.
            foreach (var supply in printerDevice.SuppliesList.ToList())
            {
                // Lower-casing once lets the black-word checks below match any capitalisation, for
                // example "Black" or "NOIR".
                string description = supply.Description.ToLower();

                // A plain ink cartridge whose description names black in any of the listed
                // languages is removed from the list, and black is added back below as two
                // separate parts tagged K1 and K2.
                if (supply.Type == SupplyType.InkCartridge && (description.Contains("noir") || description.Contains("black") || description.Contains("negro") || description.Contains("zwarte") || description.Contains("czarny") || description.Contains("negre") || description.Contains("nero") || description.Contains("dubh") || description.Contains("preto")))
                {
                    printerDevice.SuppliesList.Remove(supply);
                }

                // Entries left in the list are all typed InkCartridgeArray and given MaxCapacity
                // -2, the same as the parts added below. Their part number is the last word of
                // their description.
                supply.Type = SupplyType.InkCartridgeArray;
                supply.PartNumber = GetPartNumberFromDescription(supply.Description);
                supply.MaxCapacity = -2;
            }

            // The first black part takes its description and remaining value from row 1 of the
            // standard Printer MIB supplies table (column 6 description, column 9 level). A null
            // description interpolates as empty, which leaves only " [K1]".
            var suppliesBlackPartOne = new Supply(SupplyType.InkCartridgeArray)
            {
                Description = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice)} [K1]",
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice),
                MaxCapacity = -2,
                ColorantValue = "Black"
            };

            // Level mirrors the raw remaining value read above; it is not scaled against
            // MaxCapacity.
            suppliesBlackPartOne.Level = suppliesBlackPartOne.StatusRemain;

            Statistic.AddSupply(printerDevice, suppliesBlackPartOne);

            // The second black part uses the same two reads on row 2 of the supplies table and is
            // tagged [K2]; it is added after K1, so K1 comes first in the list.
            var suppliesBlackPartTwo = new Supply(SupplyType.InkCartridgeArray)
            {
                Description = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice)} [K2]",
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice),
                MaxCapacity = -2,
                ColorantValue = "Black"
            };

            suppliesBlackPartTwo.Level = suppliesBlackPartTwo.StatusRemain;

            Statistic.AddSupply(printerDevice, suppliesBlackPartTwo);

            // The maintenance box is read from two vendor-specific OIDs, one for its description
            // and one for its remaining value. ColorantValue "NoApply" keeps it out of any colour.
            var supplyMaintenanceBox = new Supply(SupplyType.MaintenanceKit)
            {
                Description = SnmpHelper.GetResponse(".1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.6", printerDevice).ToString(),
                StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.6", printerDevice),
                MaxCapacity = -2,
                ColorantValue = "NoApply"
            };

            supplyMaintenanceBox.Level = supplyMaintenanceBox.StatusRemain;

            // Unlike the black parts, the box gets a part number taken from the last word of its
            // description; for example, "Box XY9" gives "XY9".
            supplyMaintenanceBox.PartNumber = GetPartNumberFromDescription(supplyMaintenanceBox.Description);

            Statistic.AddSupply(printerDevice, supplyMaintenanceBox);
        }

        /// <summary>
        /// Each block reads raw device counters over SNMP, sets Total and Color, derives Mono as
        /// Total minus Color and registers the counter. Nothing clamps the result, so a Color
        /// larger than Total gives a negative Mono.
        /// </summary>
        public override void LoadCountersList()
        {
            //Contador total do dispositivo
            var counterTotal = new Counter(CounterType.total)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            // OidGeneral is inherited from the base class; this overall total carries no colour
            // split.
            Statistic.AddCounter(printerDevice, counterTotal);

            //Contador total de impressões
            var counterTotalPrinted = new Counter(CounterType.totalPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1", printerDevice),
            };

            // The printed total adds the vendor readings ending .1.1.1 and .1.1.4. The .1.1.4
            // reading is also the whole Total of the totalPrintedInColor counter below, so it
            // appears in both counters.
            counterTotalPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", printerDevice);

            // Color reads the same two suffixes under the neighbouring .5 branch, so Color and
            // Total cover the same sources. For example, Total 1000 and Color 300 give Mono 700.
            counterTotalPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1", printerDevice);
            counterTotalPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", printerDevice);

            counterTotalPrinted.Mono = counterTotalPrinted.Total - counterTotalPrinted.Color;

            Statistic.AddCounter(printerDevice, counterTotalPrinted);

            //Contador total de cópias
            var counterCopies = new Counter(CounterType.copy)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2", printerDevice),
            };

            // Copies use the .1.1.2 suffix of the same two branches, so they are not part of the
            // printed total above.
            counterCopies.Mono = counterCopies.Total - counterCopies.Color;

            Statistic.AddCounter(printerDevice, counterCopies);

            //Contador de impressões coloridas
            var counterColorPrinted = new Counter(CounterType.totalPrintedInColor)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4", printerDevice)
            };

            // Total and Color here are the .1.1.4 readings alone, the same pair already added into
            // counterTotalPrinted.
            counterColorPrinted.Mono = counterColorPrinted.Total - counterColorPrinted.Color;

            Statistic.AddCounter(printerDevice, counterColorPrinted);

            //Contador de folhas impressas por trás
            var counterSheetPrinted = new Counter(CounterType.commonDuplexCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1", printerDevice) * 2
            };

            // The duplex total sums eight rows of vendor column .7, with row 1 counted twice. For
            // example, row 1 = 10 and rows 2 to 8 = 1 each gives 20 + 7 = 27.
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", printerDevice);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", printerDevice);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", printerDevice);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5", printerDevice);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", printerDevice);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", printerDevice);
            counterSheetPrinted.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", printerDevice);

            // Duplex colour applies the same weighting (row 1 doubled, rows 2 to 8 once) to the
            // eight rows of column .9.
            counterSheetPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1", printerDevice) * 2;
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", printerDevice);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", printerDevice);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", printerDevice);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5", printerDevice);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", printerDevice);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", printerDevice);
            counterSheetPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8", printerDevice);

            counterSheetPrinted.Mono = counterSheetPrinted.Total - counterSheetPrinted.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrinted);

            //Contador de impressões frente
            var counterSheetPrintedSimplex = new Counter(CounterType.commonSimplexCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", printerDevice) * 2
            };

            // The simplex total sums the eight rows of column .4, with row 1 again doubled, and
            // then subtracts the duplex total. Because this reads counterSheetPrinted, the duplex
            // block must come first.
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", printerDevice);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", printerDevice);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", printerDevice);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", printerDevice);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", printerDevice);
            counterSheetPrintedSimplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice);
            // For example, a weighted column .4 sum of 100 with a duplex total of 27 leaves 73.
            counterSheetPrintedSimplex.Total -= counterSheetPrinted.Total;

            counterSheetPrintedSimplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", printerDevice) * 2;
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", printerDevice);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", printerDevice);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", printerDevice);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", printerDevice);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", printerDevice);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", printerDevice);
            counterSheetPrintedSimplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", printerDevice);
            // Colour follows the same pattern on column .5 minus the duplex colour. As a result,
            // the Mono here equals the weighted column .4 minus column .5 difference, less the
            // duplex Mono.
            counterSheetPrintedSimplex.Color -= counterSheetPrinted.Color;

            counterSheetPrintedSimplex.Mono = counterSheetPrintedSimplex.Total - 
                counterSheetPrintedSimplex.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplex);

            //Contador de folhas impressas por anverso
            var counterSheetPrintedSimplexSide = new Counter(CounterType.commonSimplexAndDuplexAreFront)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", printerDevice),
            };

            // From here, each per-area counter takes row n of column .4 as Total and row n of
            // column .5 as Color, without the doubling or subtraction used above. Row 1 feeds the
            // front-side counter.
            counterSheetPrintedSimplexSide.Mono = counterSheetPrintedSimplexSide.Total - 
                counterSheetPrintedSimplexSide.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexSide);

            //Contador de folha impressas por verso
            var counterSheetPrintedSimplexReverse = new Counter(CounterType.commonSimplexAndDuplexAreBack)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", printerDevice),
            };

            // Row 2 feeds the back-side counter, read the same way as the front side.
            counterSheetPrintedSimplexReverse.Mono = counterSheetPrintedSimplexReverse.Total - 
                counterSheetPrintedSimplexReverse.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexReverse);

            //Contador de folhas impressas na área 3
            var counterSheetPrintedSimplexAreaThree = new Counter(CounterType.commonSimplexAndDuplexArea3)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", printerDevice),
            };

            // Rows 3 to 8 feed the area 3 to area 8 counters in the same way, so these six blocks
            // differ only in the row suffix and the CounterType.
            counterSheetPrintedSimplexAreaThree.Mono = counterSheetPrintedSimplexAreaThree.Total - 
                counterSheetPrintedSimplexAreaThree.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexAreaThree);

            //Contador de folha impressas na área 4
            var counterSheetPrintedSimplexAreaFour = new Counter(CounterType.commonSimplexAndDuplexArea4)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", printerDevice),
            };

            counterSheetPrintedSimplexAreaFour.Mono = counterSheetPrintedSimplexAreaFour.Total - 
                counterSheetPrintedSimplexAreaFour.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexAreaFour);

            //Contador de folhas impressas na área 5
            var counterSheetPrintedSimplexAreaFive = new Counter(CounterType.commonSimplexAndDuplexArea5)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", printerDevice),
            };

            counterSheetPrintedSimplexAreaFive.Mono = counterSheetPrintedSimplexAreaFive.Total - 
                counterSheetPrintedSimplexAreaFive.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexAreaFive);

            //Contador de folhas impressas na área 6
            var counterSheetPrintedSimplexAreaSix = new Counter(CounterType.commonSimplexAndDuplexArea6)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", printerDevice),
            };

            counterSheetPrintedSimplexAreaSix.Mono = counterSheetPrintedSimplexAreaSix.Total - 
                counterSheetPrintedSimplexAreaSix.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexAreaSix);


            //Contador de folhas impressas na área 7
            var counterSheetPrintedSimplexAreaSeven = new Counter(CounterType.commonSimplexAndDuplexArea7)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", printerDevice),
            };

            counterSheetPrintedSimplexAreaSeven.Mono = counterSheetPrintedSimplexAreaSeven.Total - 
                counterSheetPrintedSimplexAreaSeven.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexAreaSeven);

            //Contador de folhas impressar na área 8
            var counterSheetPrintedSimplexAreaEight = new Counter(CounterType.commonSimplexAndDuplexArea8)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8", printerDevice),
            };

            counterSheetPrintedSimplexAreaEight.Mono = counterSheetPrintedSimplexAreaEight.Total - 
                counterSheetPrintedSimplexAreaEight.Color;

            Statistic.AddCounter(printerDevice, counterSheetPrintedSimplexAreaEight);

            //Contador dde impressões da área 5
            var areaFiveCounter = new Counter(CounterType.areaFiveCounter)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1", printerDevice)
            };

            // Area five reads a different vendor branch (.1.4.2 rather than .1.2.2). Total sums
            // its rows .4.3.1 and .4.3.2, and Color sums the matching .7.3.1 and .7.3.2 rows.
            areaFiveCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2", printerDevice);
            areaFiveCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.1", printerDevice);
            areaFiveCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1248.1.4.2.6.1.1.7.3.2", printerDevice);
            areaFiveCounter.Mono = areaFiveCounter.Total - areaFiveCounter.Color;

            Statistic.AddCounter(printerDevice, areaFiveCounter);
        }

        /// <summary>
        /// Returns the text after the last space, trimmed. For example, in "Ink Pack AB12" the last
        /// space is at index 8, Remove(0, 8) leaves " AB12" and Trim gives "AB12".
        /// </summary>
        private static string GetPartNumberFromDescription(string description)
        {
            try
            {
                // With no space, LastIndexOf returns -1 and Remove(0, -1) throws, so the catch
                // returns an empty string. A null description also ends in the catch.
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
