/*
 * Fills a PrinterDevice for one model with fixed capability flags, a firmware string and usage
 * counters read over SNMP, building on the KyoceraStatistics base. The constructor stores the
 * device that every other method reads and writes, so it must be set before any of them runs.
 * LoadCountersList reads each counter with SnmpHelper, combines the values into Counter objects
 * and passes each one to Statistic.AddCounter. The paper-size counters come from one of two OID
 * index layouts, picked by probing a single value. LoadSuppliesList lets the base class fill
 * SuppliesList first and then fills in missing part numbers.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Overrides capability detection and counter loading with values fixed or read for this model;
    /// supplies reuse the base loader and only get part numbers patched.
    /// </summary>
    public class KyoceraTaskAlfa5551ci : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field that every override here reads,
        /// then logs which device is being read.
        /// </summary>
        public KyoceraTaskAlfa5551ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Builds a single string from twelve SNMP reads under one OID prefix, with the values
        /// joined by "¬".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            string oidDomainVersion = ".1.3.6.1.4.1.1347.42.5.4.1.5.";
            // Index 9 and indexes 11 to 14 are not read; only the twelve listed indexes are
            // appended, in this order.
            var Entradas = new System.Collections.Generic.List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 10, 15, 16, 17 };
            string firmware = "";
            foreach (var entrada in Entradas)
            {
                // Each response is followed by the separator, so three reads "A", "B" and "C" give
                // "A¬B¬C¬" before trimming.
                firmware += SnmpHelper.GetResponse(oidDomainVersion + entrada, printerDevice).ToString() + "¬";
            }

            // Drops the trailing separator, turning "A¬B¬C¬" into "A¬B¬C". The list is never
            // empty, so the string has at least one character and the Remove call is in range.
            return firmware.Remove(firmware.Length - 1, 1);
        }

        /// <summary>
        /// The capability flags are fixed to true for this model and no SNMP query is made.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Counters are built one at a time in a single reused local and handed to
        /// Statistic.AddCounter, so each Counter must be fully filled before it is added.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter count;

            count = new Counter(CounterType.TOTAL_COPIED);
            // OidGeneral is inherited from the base class, so this total depends on the OID the
            // base defines.
            count.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, count);

            count = new Counter(CounterType.COPY);
            // Mono comes from the sub-index 1 read. Color adds the sub-index 3 and sub-index 2
            // reads, and Total is the sum of the three: mono 100, reads of 40 and 10 give Color 50
            // and Total 150. PRINTER and SCAN follow the same pattern.
            count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            count.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
            count.Total = count.Mono + count.Color;
            Statistic.AddCounter(printerDevice, count);

            count = new Counter(CounterType.PRINTER);
            count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            count.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            count.Total = count.Mono + count.Color;
            Statistic.AddCounter(printerDevice, count);

            count = new Counter(CounterType.SCAN);
            count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
            count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
            count.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
            count.Total = count.Mono + count.Color;
            // After Total is computed, SCAN reports all of it as Mono: with mono 100 and color 50,
            // both Total and Mono end up as 150, while Color keeps 50.
            count.Mono = count.Total;
            Statistic.AddCounter(printerDevice, count);

            count = new Counter(CounterType.COPY_SCAN_FROM_ADF);
            count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, count);

            count = new Counter(CounterType.PRINT_JOBS);
            count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, count);

            count = new Counter(CounterType.WET_PRINTED);
            // WET_PRINTED adds two separate OID reads into one total; reads of 300 and 20 give
            // 320.
            count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            count.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, count);

            int impresso;
            // Chooses the paper-size index layout by probing index 11. If that response parses as
            // an int, indexes 1 to 12 are mapped to the sizes from A4 through OTHERS. If it does
            // not parse, the shorter layout in the else branch is used, where index 1 is A3. Only
            // the parse result matters; the parsed value itself is not used.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out impresso))
            {
                // In this layout, for each size index n, Total comes from the .6.1.n read, Mono
                // from .7.1.n and Color from .8.1.n. A4 uses n = 1, B5 n = 2, and so on up to
                // LEDGER at n = 10.
                count = new Counter(CounterType.COPY_A4);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_B5);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_A3);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_LETTER);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_LEGAL);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_TABLOID);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_STATEMENT);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_SUPER_A3);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_EXECUTIVE);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_LEDGER);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_OTHERS);
                // OTHERS combines indexes 11 and 12 for each of Total, Mono and Color: totals of 5
                // and 7 give 12.
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                count.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                count.Mono = count.Total;
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                count.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                count.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, count);
            }
            else
            {
                // Fallback layout with nine indexes, starting with A3 at index 1 and ending with
                // LEDGER at 7. No A4, B5 or STATEMENT counter is added on this path.
                count = new Counter(CounterType.COPY_A3);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_LETTER);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_LEGAL);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_TABLOID);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_SUPER_A3);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_EXECUTIVE);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_LEDGER);
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, count);

                count = new Counter(CounterType.COPY_OTHERS);
                // OTHERS here sums indexes 8 and 9 for Total, Mono and Color alike.
                count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                count.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                count.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                count.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                count.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                count.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, count);
            }
            // GetSpecificColorLevel is inherited and runs after the size counters and before
            // SCAN_TWO_SIDE is added, whichever size branch was taken.
            GetSpecificColorLevel();

            count = new Counter(CounterType.SCAN_TWO_SIDE);
            // Only Total is set for SCAN_TWO_SIDE; Mono and Color are left as the Counter
            // constructor leaves them.
            count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, count);
        }

        /// <summary>
        /// The base loader must fill SuppliesList first; the loop only adjusts supplies it already
        /// added.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // A supply whose description contains "tk" in any letter case and has a null or
                // empty part number gets the whole description as its part number. For example,
                // "ABC TK 1" becomes the part number "ABC TK 1". Part numbers that are already set
                // are kept.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
