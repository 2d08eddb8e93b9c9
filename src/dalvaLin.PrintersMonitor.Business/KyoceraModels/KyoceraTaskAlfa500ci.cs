/*
 * Collects counter and supply readings over SNMP for one printer model, as a subclass of the
 * shared statistics reader. The constructor stores the device that every later read targets.
 * LoadCountersList reads fixed OIDs, fills one Counter per reading group and passes each to
 * Statistic.AddCounter, and it probes one table entry to pick between two function-table layouts.
 * LoadSuppliesList lets the base build the supply list and then copies matching descriptions into
 * part numbers. Capability flags and firmware version are not overridden, so those calls run the
 * inherited behaviour.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Builds its whole counter list itself without calling the base, so nothing from the base list
    /// appears here.
    /// </summary>
    public class KyoceraTaskAlfa500ci : KyoceraStatistics
    {
        /// <summary>
        /// Every SNMP call in this class passes the device stored here, so the constructor must
        /// have run before any Load or Get method is called.
        /// </summary>
        public KyoceraTaskAlfa500ci(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // The log line dereferences the device, so a null device throws here, before any
            // reading is attempted.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds seven fixed counters first, then either eleven (twelve-row layout) or eight
        /// (nine-row layout) more. A full run therefore adds 18 or 15 counters.
        /// </summary>
        public override void LoadCountersList()
        {
            // Only Total is assigned. It comes from the inherited OidGeneral, and Mono and Color
            // are left at whatever the Counter constructor gives.
            var counter = new Counter(CounterType.AccLogged);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Colour is the sum of two separate colour readings, so Total may differ from Mono
            // plus Color if the device counts other categories.
            counter = new Counter(CounterType.PageLogged);
            // Total, mono and colour come from three different OID columns, so nothing forces
            // Total to equal Mono plus Color.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
            // For example, readings of 100 and 20 from the two colour OIDs give Color 120.
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Page);
            // Page, PageLogged and Fax2 read the same total column with last index 1, 2 and 3
            // respectively. The per-function mono and colour columns use the same index in their
            // second-to-last position.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Mono mirrors Total because the fax counter has no colour split.
            counter = new Counter(CounterType.Fax2);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.3", printerDevice);
            counter.Mono = counter.Total;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PageLoggedFax);
            // Only Total is set for this fax counter, from a separate table column.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PageLogged2);
            // PageLogged2 takes index 3 of the same column that Scan5 below reads at indexes 4 and
            // 1. Index 2 of that column is not read.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Scan5 sums two scan readings into one total with no mono or colour split.
            counter = new Counter(CounterType.Scan5);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            // For example, readings of 30 and 12 give a Scan5 total of 42.
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The response of the index-11 entry decides the table layout: if it parses as an
            // integer the device exposes twelve function rows, otherwise nine rows with a
            // different order. The same index maps to different counter types in each branch, so
            // the branches must not be merged.
            int ecoCopy = 0;
            // The probe reads the value as text. A response of "0" or "57" parses and selects the
            // twelve-row branch, while any non-numeric text selects the nine-row branch. The
            // parsed number itself is not used afterwards.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out ecoCopy))
            {
                // In this layout, row n of columns 6, 7 and 8 holds the total, mono and colour for
                // the counter created in the nth position. Copy is row 1 and Others starts at row
                // 11.
                counter = new Counter(CounterType.Copy);
                // Mono is first set to Total and then overwritten by the per-function mono
                // reading, so only the second read takes effect.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Row 2 of each column. The same read pattern repeats for every row through row
                // 10.
                counter = new Counter(CounterType.PageCopy);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Print);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Row 4 is PageMono here, but row 4 is Print2 in the nine-row layout.
                counter = new Counter(CounterType.PageMono);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PageColor);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Print2);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PageMono2);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Fax is row 8 here and row 5 in the other layout, so the index must follow the
                // branch.
                counter = new Counter(CounterType.Fax);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Scan);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // PageScan is the last single-row counter in this layout. Rows 11 and 12 are
                // merged below.
                counter = new Counter(CounterType.PageScan);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Others combines rows 11 and 12, summing total, mono and colour separately.
                counter = new Counter(CounterType.Others);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                counter.Mono = counter.Total;
                // The assignment from Total above is overwritten, so Mono ends as the row 11 mono
                // plus the row 12 mono, not the combined total.
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                // For example, mono readings of 5 and 3 give Mono 8, and colour readings of 2 and
                // 4 give Color 6.
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
            }
            else
            {
                // Nine-row layout: rows shift, so index 1 is Print here but Copy in the twelve-row
                // layout.
                counter = new Counter(CounterType.Print);
                // Unlike the twelve-row branch, Mono is read directly without first copying Total.
                // The OIDs are the same as for the first counter above, but the result is stored
                // under a different type.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PageMono);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Row 3 is PageColor here but Print in the twelve-row layout.
                counter = new Counter(CounterType.PageColor);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Print2);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Only eight counters are created in this layout: Copy, PageCopy and PageMono2
                // have no counterpart.
                counter = new Counter(CounterType.Fax);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.Scan);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new Counter(CounterType.PageScan);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Others combines rows 8 and 9 in this layout.
                counter = new Counter(CounterType.Others);
                // For example, totals of 4 and 6 from rows 8 and 9 give Total 10. Mono and Color
                // are summed from the same two rows of their own columns.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter);
            }
        }

        /// <summary>
        /// The base list must exist before this runs, because the loop only edits PartNumber on
        /// entries the base created and adds none.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Builds the supply entries that the loop below inspects.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // Any supply whose description contains "tk" in any case takes the description as
                // its part number; Description must not be null or ToLower throws.
                if (supply.Description.ToLower().Contains("tk"))
                {
                    // For example, a description "TK-100" lowercases to "tk-100" and matches. The
                    // match is a plain substring test, so "tk" anywhere in the text counts, and
                    // supplies of every type are checked, not only toner.
                    supply.PartNumber = supply.Description;
                }
            }
        }

    }
}
