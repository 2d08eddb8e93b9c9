/*
 * Reads one color, duplex model over SNMP and writes the results onto the PrinterDevice given to
 * the constructor. The capability flags are constants, and no device read is made for them. The
 * firmware string is joined from three reads. Supplies take the list already in PrinterDevice and
 * add part numbers to the toner entries by colorant name. Counters are built only here: each
 * counter gets total, mono and color values from a per-usage table and is passed to
 * Statistic.AddCounter. Apart from the firmware string, results are stored on PrinterDevice and
 * not returned.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Per-model reader that builds its whole counter set itself, with mono and color splits for
    /// each usage category.
    /// </summary>
    public class KyoceraEcosysPA3500cx : KyoceraStatistics
    {
        /// <summary>
        /// PrinterDevice is set before the log line because the log reads its Manufacturer, Model
        /// and IpAddressResolved. A null device throws at that line, and every later override reads
        /// this same field.
        /// </summary>
        public KyoceraEcosysPA3500cx(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These five flags are fixed values for this model, so they are correct even if the device
        /// answers nothing. A change to this model's hardware means editing these constants.
        /// </summary>
        public override void GetIsCopier()
        {
            this.PrinterDevice.IsCopier = false;
        }

        public override void GetIsFax()
        {
            this.PrinterDevice.IsFax = false;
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
            this.PrinterDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            // Any failure in the three reads gives an empty string, never a partial result.
            try
            {
                // The three firmware parts are joined with "¬", so readers of the stored value
                // must split on that character.
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.PrinterDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.PrinterDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.PrinterDevice).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public override void LoadSuppliesList()
        {
            // The base load runs first. The loop below creates no entries and only sets PartNumber
            // on entries already in SuppliesList, so an empty list leaves nothing to update.
            base.LoadSuppliesList();

            foreach (var supply in PrinterDevice.SuppliesList)
            {
                // Non-toner supplies are left untouched. ColorantValue must not be null for a
                // toner entry, because ToLower is called on it.
                if (supply.Type == Monitor.Business.Supplies.SupplyType.Toner)
                {
                    // Contains is used rather than equality, so a colorant name such as "cyan
                    // toner" still matches.
                    var colorant = supply.ColorantValue.ToLower();
                    // The checks run in a fixed order and only the first match applies. A colorant
                    // containing both "cyan" and "black" gets the cyan row, and a toner matching
                    // none of the four names keeps its PartNumber.
                    if (colorant.Contains("cyan"))
                    {
                        // The row is fixed per color and does not come from the supply's own
                        // index. This depends on the device listing cyan, magenta, yellow and
                        // black in rows 1 to 4 of the standard Printer MIB supply table.
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.PrinterDevice).ToString();
                    }
                    else if (colorant.Contains("magenta"))
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.PrinterDevice).ToString();
                    }
                    else if (colorant.Contains("yellow"))
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.PrinterDevice).ToString();
                    }
                    else if (colorant.Contains("black"))
                    {
                        supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.PrinterDevice).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// The base counter load is not called, so every counter for this model comes from this
        /// method.
        /// </summary>
        public override void LoadCountersList()
        {
            // OidGeneral is a member of the base class, so the total print count comes from the
            // OID that the base class defines.
            var cntTotalGeneral = new Counter(CounterType.Prints);
            // Only Total is set on this Prints counter, and Mono and Color are left unset. There
            // is no try/catch in this method, so if a read throws, counters already passed to
            // AddCounter stay and the later ones are never built.
            cntTotalGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotalGeneral);

            var cntTotal1 = new Counter(CounterType.PrintedPages);
            // Total has its own object and is not computed from the two readings below. For
            // example, mono 300 and color 200 do not force a total of 500, and whatever the device
            // reports is stored as read.
            var totalTemp = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.3.1", this.PrinterDevice);
            var monoTemp1 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice);
            var colorTemp1 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice);
            cntTotal1.Total = totalTemp;
            cntTotal1.Mono = monoTemp1;
            cntTotal1.Color = colorTemp1;
            Statistic.AddCounter(this.PrinterDevice, cntTotal1);

            // The jam counter has only a device-wide Total, with no mono or color split.
            var cntTotal2 = new Counter(CounterType.JamPages);
            cntTotal2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal2);

            // From here on, Total, Mono and Color come from columns 6, 7 and 8 of one table, and
            // the last number picks the usage row. For example, row 1 gives .6.1.1, .7.1.1 and
            // .8.1.1, and each later counter moves to the next row up to row 7.
            var cntTotal5 = new Counter(CounterType.AllPrints);
            cntTotal5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice);
            cntTotal5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.PrinterDevice);
            cntTotal5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal5);

            //Imprimir Copiar - Fotocópia
            var cntTotalCopyCopy = new Counter(CounterType.CopyCopy);
            // Row 2 feeds CopyCopy. The row order here must match the device table, because a
            // shifted row would silently store another usage's counts.
            cntTotalCopyCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.PrinterDevice);
            cntTotalCopyCopy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.PrinterDevice);
            cntTotalCopyCopy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.PrinterDevice);
            Statistic.AddCounter(PrinterDevice, cntTotalCopyCopy);

            var cntTotal27 = new Counter(CounterType.PrintPrint);
            cntTotal27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.PrinterDevice);
            cntTotal27.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.PrinterDevice);
            cntTotal27.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal27);

            var cntTotal7 = new Counter(CounterType.ReportsPagesPrinted);
            cntTotal7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice);
            cntTotal7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.PrinterDevice);
            cntTotal7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal7);

            var cntTotal28 = new Counter(CounterType.PrintCopy);
            cntTotal28.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice);
            cntTotal28.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.PrinterDevice);
            cntTotal28.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal28);

            var cntTotal8 = new Counter(CounterType.PrintFolds);
            cntTotal8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice);
            cntTotal8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.PrinterDevice);
            cntTotal8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal8);

            var cntTotal29 = new Counter(CounterType.LittlePrint);
            cntTotal29.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice);
            cntTotal29.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.PrinterDevice);
            cntTotal29.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal29);

            // Rows 8 and 9 are not stored separately anywhere, so once added together their
            // individual values cannot be recovered from the counter.
            var cntTotal26 = new Counter(CounterType.PrnscrPrint);
            cntTotal26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.PrinterDevice);
            // PrnscrPrint adds two table rows for each field, for example 40 plus 10 gives a total
            // of 50, and mono and color are added in the same way.
            cntTotal26.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.PrinterDevice);
            cntTotal26.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.PrinterDevice);
            cntTotal26.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.PrinterDevice);
            cntTotal26.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.PrinterDevice);
            cntTotal26.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, cntTotal26);

            // This is the last counter built, so it covers the remaining rows 10 and 11.
            var cntTotal157 = new Counter(CounterType.OthersPrnscrCopy);
            // OthersPrnscrCopy adds rows 10 and 11 in the same way as PrnscrPrint does with rows 8
            // and 9.
            cntTotal157.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.PrinterDevice);
            cntTotal157.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.PrinterDevice);
            cntTotal157.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", this.PrinterDevice);
            cntTotal157.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", this.PrinterDevice);
            cntTotal157.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", this.PrinterDevice);
            cntTotal157.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", this.PrinterDevice);
            // AddCounter is called only after all three fields hold the summed values, so the
            // stored counter never carries a single-row reading.
            Statistic.AddCounter(this.PrinterDevice, cntTotal157);
        }
    }
}
