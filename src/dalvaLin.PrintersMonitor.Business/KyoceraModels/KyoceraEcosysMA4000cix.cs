/*
 * Produces the statistics for a second multifunction device model, following the same pattern as
 * its sibling models. Capability flags are fixed in code, while firmware, supply part numbers and
 * usage counters come from SNMP. All methods share the printerDevice object set by the
 * constructor. The supply and counter loaders first run the base loaders and then patch the lists
 * those loaders filled. Counters are appended from a vendor table laid out as rows with total,
 * mono and colour columns. Unlike the sibling model, this one reports fax support, sets part
 * numbers without checking the supply type, and leaves the base CopiesAndFaxes counter in place.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysMA4000cix : KyoceraStatistics
    {
        /// <summary>
        /// Assigns the shared printerDevice field and logs the manufacturer, model and resolved
        /// address. Every override below depends on that field being set first.
        /// </summary>
        public KyoceraEcosysMA4000cix(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        /// <summary>
        /// This model is flagged as fax-capable. The other flags are constants too, all set to
        /// true, and none of them is read from the device.
        /// </summary>
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        /// <summary>
        /// Joins four vendor OID values with '¬' between them. Replies "A", "B", "C" and "D" become
        /// "A¬B¬C¬D".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString() + "¬" +
                                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString() + "¬" +
                                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString() + "¬" +
                                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString();
            }
            catch
            {
                // If any of the four reads throws, the whole version string is discarded and an
                // empty string is returned.
                return string.Empty;
            }
        }

        /// <summary>
        /// The base loader runs first. Afterwards, each supply whose colorant matches one of four
        /// colours gets its PartNumber replaced.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // There is no supply-type filter here, so every supply with a matching colorant is
                // updated, whatever its type. The match is case-insensitive and uses the invariant
                // culture.
                if (supply.ColorantValue.Equals("cyan", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Each colour maps to a fixed table index: 1 for cyan, 2 for magenta, 3 for
                    // yellow and 4 for black. Supplies with other colorants keep their earlier
                    // part number.
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                }
                else if (supply.ColorantValue.Equals("magenta", StringComparison.InvariantCultureIgnoreCase))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", printerDevice).ToString();
                }
                else if (supply.ColorantValue.Equals("yellow", StringComparison.InvariantCultureIgnoreCase))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", printerDevice).ToString();
                }
                else if (supply.ColorantValue.Equals("black", StringComparison.InvariantCultureIgnoreCase))
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", printerDevice).ToString();
                }
            }
        }

        /// <summary>
        /// Patches the counters left by the base loader and then appends counters read from the
        /// vendor table.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // ToList makes a copy to iterate over, which lets the loop remove entries from
            // CountersList without disturbing the enumeration.
            foreach (Counter counter in this.printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.Faxes))
                {
                    // The Faxes counter keeps its Total, but its mono and colour split is reset to
                    // zero.
                    counter.Mono = counter.Color = 0;
                }
                else if (counter.Type.Equals(CounterType.Fax))
                {
                    // The base Fax counter stays in the list with its values and is retyped to
                    // SendedFaxesPaginated.
                    counter.Type = CounterType.SendedFaxesPaginated;
                }
                else if (counter.Type.Equals(CounterType.DuplicateCopiesBW))
                {
                    // Only DuplicateCopiesBW is dropped here. Any CopiesAndFaxes counter from the
                    // base loader stays in the list alongside the one added from row 4 below.
                    this.printerDevice.CountersList.Remove(counter);
                }
            }

            // Spooling size is read from a separate vendor subtree, and only its Total is set.
            Counter counterSpoolSize = new Counter(CounterType.SpoolingSize);
            counterSpoolSize.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterSpoolSize);

            // In the counter table, column 6 is the total, column 7 is mono and column 8 is
            // colour, and the final number picks the row. Row 1 gives Copies, row 2 Print, row 3
            // Scan, row 4 CopiesAndFaxes, row 5 Duplexers, row 6 ReceivedFaxes and row 7
            // CopiesDuplex.
            Counter counterCopies = new Counter(CounterType.Copies);
            counterCopies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counterCopies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counterCopies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterCopies);

            Counter counterPrint = new Counter(CounterType.Print);
            counterPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counterPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counterPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterPrint);

            Counter counterScan = new Counter(CounterType.Scan);
            counterScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counterScan.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counterScan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterScan);

            Counter counterCopyAndFax = new Counter(CounterType.CopiesAndFaxes);
            counterCopyAndFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counterCopyAndFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counterCopyAndFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterCopyAndFax);

            Counter counterRectoverso = new Counter(CounterType.Duplexers);
            counterRectoverso.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counterRectoverso.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counterRectoverso.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterRectoverso);

            Counter counterFax = new Counter(CounterType.ReceivedFaxes);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counterFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counterFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterFax);

            Counter counterCopyDuplex = new Counter(CounterType.CopiesDuplex);
            counterCopyDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counterCopyDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counterCopyDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterCopyDuplex);

            // PrintDuplex is the sum of rows 8 and 9 in each column. Mono values of 40 and 5, for
            // example, give a Mono of 45.
            Counter counterPrintDuplex = new Counter(CounterType.PrintDuplex);
            counterPrintDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counterPrintDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counterPrintDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counterPrintDuplex.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counterPrintDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counterPrintDuplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterPrintDuplex);

            // Duplex sums rows 10 and 11 in each column in the same way.
            Counter counterDuplex = new Counter(CounterType.Duplex);
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counterDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counterDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counterDuplex.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counterDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            counterDuplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterDuplex);
        }
    }
}
