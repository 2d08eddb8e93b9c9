/*
 * Collects page counters for one TaskAlfa 250ci over SNMP and tidies its supply part numbers. The
 * constructor stores the device in the printerDevice field, which every later SNMP read and every
 * Statistic.AddCounter call is given, so it must run before either load method. LoadCountersList
 * reads integer values by OID, fills one Counter per job type or paper size, and hands each
 * finished counter to Statistic.AddCounter in a fixed order. LoadSuppliesList lets the base class
 * fill the device's SuppliesList, then edits those Supply objects in place.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Statistics reader for the TaskAlfa 250ci, which reads separate mono and color values for job
    /// types and paper sizes.
    /// </summary>
    public class KyoceraTaskAlfa250ci : KyoceraStatistics
    {
        /// <summary>
        /// Keeps the device for the load methods; the debug line reads Manufacturer, Model and
        /// IpAddressResolved from it straight away, so a null device throws here rather than later.
        /// </summary>
        public KyoceraTaskAlfa250ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each block builds a new Counter, sets only the fields that block reads, and passes it to
        /// Statistic.AddCounter before the variable is pointed at the next one, so no values carry
        /// over between counter types. Every value comes from its own SnmpHelper.GetResponseInt32
        /// call, which makes 49 reads per pass: 13 for the job counters, 30 for the ten paper sizes
        /// and 6 for PostCard.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter;

            counter = new Counter(Monitor.Business.Counters.CounterType.Generic);
            // Generic is the only counter read through the inherited OidGeneral value instead of a
            // literal OID string.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            // Generic gets only a Total; Mono and Color are left unset.
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.Copy);
            // Copy color comes from the .1.1.1.2 and .1.1.1.3 leaves and mono from .1.1.1.1, and
            // Total is their sum, e.g. 800 mono + 200 color gives 1000.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", this.printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", this.printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", this.printerDevice);
            // Total is derived here rather than read, so for Copy it always equals Mono + Color;
            // the order of the three reads does not change the result because each read is
            // independent.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.Fax);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", this.printerDevice);
            // Fax and Print add two color leaves each, so Color is leaves 2 + 3 and Total is Mono
            // + Color, e.g. 500 + 100 + 50 gives 650.
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", this.printerDevice);
            // The second color read uses += so it adds to the first instead of replacing it; Copy,
            // Fax and Print all follow this pattern.
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", this.printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.Print);
            // Print reads the .4 branch of the same job table; the .3 leaves of that table are not
            // read by any block.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.4.1", this.printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.4.2", this.printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.4.3", this.printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.Scan);
            // Scan, ScanSent and CopyPlusPrint carry only a Total, with no mono or color split.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // ScanSent reads leaf .4 of the same .42.3.1.3.1.1 table whose leaf .2 gives Scan;
            // leaf .3 is not read.
            counter = new Counter(Monitor.Business.Counters.CounterType.ScanSent);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", this.printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.CopyPlusPrint);
            // CopyPlusPrint comes from a third table, .42.3.1.4, rather than being summed from the
            // Copy and Print counters built above.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A3);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            // The Mono copied from Total is overwritten on the next line by the per-size mono leaf
            // (.7), while Color comes from the .8 leaf; Total remains the .6 value and is not
            // recomputed from Mono + Color.
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Paper-size counters step the final OID digit from 1 to 10 through A3, A3Color, A4,
            // A4Color, A5, A5Color, A6, A6Color, B4 and B4Color, using the same digit in the .6
            // total, .7 mono and .8 color columns; for example A4 reads .6.1.3, .7.1.3 and .8.1.3.
            counter = new Counter(Monitor.Business.Counters.CounterType.A3Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A4Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A5);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A5Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A6);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.A6Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.B4);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(Monitor.Business.Counters.CounterType.B4Color);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // PostCard takes both remaining digits, 11 and 12, so it is the only size counter
            // whose fields are each the sum of two reads.
            counter = new Counter(Monitor.Business.Counters.CounterType.PostCard);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            // PostCard sums leaves 11 and 12 in each of the total (.6), mono (.7) and color (.8)
            // tables, e.g. mono 30 + 4 gives 34.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
            counter.Mono = counter.Total;
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            // These += lines must come after the plain assignments on the two lines above;
            // swapping them would make the plain assignments replace, not add to, the leaf 12
            // values.
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
        }

        /// <summary>
        /// Supplies come from the base reader; this override only adjusts part numbers on the
        /// Supply objects left in printerDevice.SuppliesList, and does not add or remove entries.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The base list is loaded first so the part-number fill below applies to the supplies
            // it produced.
            base.LoadSuppliesList();
            // The loop changes properties of each supply but never the list itself, so the foreach
            // enumerator stays valid.
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // Any "tk" supply, matched case-insensitively, that has no part number takes its
                // description as the part number; supplies that already have one are left alone.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    // The whole description string is copied, so any text around the code becomes
                    // part of the part number too.
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
