/*
 * Builds the statistics for one multifunction device model by fixing its capability flags in code
 * and reading its firmware, supply part numbers and usage counters over SNMP. The constructor
 * stores the device, and every later method reads and writes that same inherited printerDevice
 * object. The supply and counter loaders call the base implementation first and then adjust what
 * it left in SuppliesList and CountersList. Counters are then added from a vendor table, where
 * each row has a total, a mono and a colour column. Two counters add two rows together.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysMA3500cix : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device in the inherited printerDevice field before logging it. Every override
        /// below reads this field, so it has to be set before any of them runs.
        /// </summary>
        public KyoceraEcosysMA3500cix(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are constants for this model and are not queried from the device.
        /// This model reports copier, colour, duplex and scan as true and fax as false.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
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
        /// Reads four vendor OIDs and joins their text values with the '¬' character. For example,
        /// replies "A", "B", "C" and "D" give "A¬B¬C¬D".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString()  + "¬" +
                                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString() + "¬" +
                                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString() + "¬" +
                                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString();
            }
            catch
            {
                // Any exception from any of the four reads drops the whole result, so the caller
                // gets an empty string rather than a partial version list.
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs the base loader first, then overwrites PartNumber on the supplies it produced.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in this.printerDevice.SuppliesList)
            {
                // Only supplies of type Ink are touched here. Other supply types keep the part
                // number the base loader gave them.
                if (supply.Type.Equals(SupplyType.Ink))
                {
                    if (supply.ColorantValue.Equals("cyan", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The colour is matched case-insensitively with the invariant culture.
                        // Each colour reads a fixed table index: 1 for cyan, 2 for magenta, 3 for
                        // yellow and 4 for black. The supply's own position in the list is not
                        // used, and a supply with any other colorant is left unchanged.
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
        }

        /// <summary>
        /// Runs the base loader, corrects or drops some of the counters it produced, and then
        /// appends counters read directly from the vendor counter table.
        /// </summary>
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // Enumerates a copy made by ToList, so removing entries from CountersList inside the
            // loop does not disturb the enumeration.
            foreach (Counter counter in this.printerDevice.CountersList.ToList())
            {
                if (counter.Type.Equals(CounterType.Faxes))
                {
                    // Keeps the Total of the Faxes counter but zeroes its mono and colour split.
                    counter.Mono = counter.Color = 0;
                }
                else if (counter.Type.Equals(CounterType.Fax))
                {
                    // Retypes the base Fax counter in place, so its values are kept under
                    // SendedFaxesPaginated.
                    counter.Type = CounterType.SendedFaxesPaginated;
                }
                else if (counter.Type.Equals(CounterType.CopiesAndFaxes))
                {
                    // The base CopiesAndFaxes counter is removed here because a CopiesAndFaxes
                    // counter is rebuilt from table row 4 further down.
                    this.printerDevice.CountersList.Remove(counter);
                }
                else if (counter.Type.Equals(CounterType.DuplicateCopiesBW))
                {
                    this.printerDevice.CountersList.Remove(counter);
                }
            }

            // The counter table uses a fixed pattern. Column 6 holds the total, column 7 the mono
            // count and column 8 the colour count, and the last number selects the row. Copies use
            // row 1, Print row 2, Scan row 3, and so on up to row 11.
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

            // Row 4 supplies the CopiesAndFaxes counter in place of the one dropped in the loop
            // above.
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

            // PrintDuplex adds rows 8 and 9 together in each column. For example, totals of 100
            // and 20 give a Total of 120, and mono and colour are summed the same way.
            Counter counterPrintDuplex = new Counter(CounterType.PrintDuplex);
            counterPrintDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counterPrintDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counterPrintDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counterPrintDuplex.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counterPrintDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counterPrintDuplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterPrintDuplex);

            // Duplex combines rows 10 and 11 in the same way that PrintDuplex combines rows 8 and
            // 9.
            Counter counterDuplex = new Counter(CounterType.Duplex);
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
            counterDuplex.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
            counterDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
            counterDuplex.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
            counterDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
            counterDuplex.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterDuplex);

            // Spooling size comes from a separate vendor subtree and only sets Total, so Mono and
            // Color keep whatever the Counter constructor gives them.
            Counter counterSpoolSize = new Counter(CounterType.SpoolingSize);
            counterSpoolSize.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(this.printerDevice, counterSpoolSize);
        }
    }
}
