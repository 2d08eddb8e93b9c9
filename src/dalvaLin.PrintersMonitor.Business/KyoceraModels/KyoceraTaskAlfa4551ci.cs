/*
 * Fills a PrinterDevice with capability flags, firmware text, usage counters and supplies for one
 * Kyocera color multifunction model, reading values over SNMP through SnmpHelper. Every counter is
 * built as a new Counter and handed to Statistic.AddCounter together with the device. The
 * capability methods set fixed values without querying the device. LoadCountersList reads a fixed
 * set of meter OIDs, then probes one OID to decide which of two row layouts the per-function
 * counter table uses. LoadSuppliesList takes the list the base class builds, rewrites part numbers
 * and may empty it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrinterDataCollector.Domain;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Model-specific KyoceraStatistics subclass that replaces the inherited flag, firmware,
    /// counter and supply readers with values and OIDs for this device.
    /// </summary>
    public class KyoceraTaskAlfa4551ci : KyoceraStatistics
    {
        public KyoceraTaskAlfa4551ci(PrinterDevice printerDevice)
        {
            // Every override reads and writes through printerDevice, so it must be set before any Get or Load
            // method runs.
            this.printerDevice = printerDevice;
            // Dereferences printerDevice for the log line, so a null argument throws a
            // NullReferenceException in the constructor itself.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// This and the next four overrides set their capability flag to true unconditionally, so
        /// the device reports every option whether or not the unit actually has it installed.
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
        /// Appends the .5.2, .5.3 and .5.4 entries directly after the base version with no
        /// separator; C# string concatenation turns a null operand into nothing, so base "A" with
        /// responses "B", null and "C" yields "ABC".
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return base.GetFirmwareVersion()
                   + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice)
                   + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice)
                   + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice);
        }

        /// <summary>
        /// Adds counters in a fixed order: general meters, color-coverage meters, job count, the
        /// inherited color-level read, scan and send counters, then one of two layouts of the
        /// per-function table.
        /// </summary>
        public override void LoadCountersList()
        {
            // Only Total is set, from the inherited OidGeneral; Mono and Color keep whatever the
            // Counter constructor gives them.
            Counter allCounter = new(CounterType.BlackAndWhiteAndColor);
            allCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, allCounter);

            Counter bwAndColorCounter = new(CounterType.TotalPrints);
            // Mono comes from entry .1 and Color is the sum of entries .3 and .2, so Mono 1000, .3
            // = 200 and .2 = 50 give Color 250 and Total 1250; PageCount and MainImpression below
            // follow the same pattern on columns .1 and .3.
            bwAndColorCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            bwAndColorCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            bwAndColorCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
            bwAndColorCounter.Total = bwAndColorCounter.Mono + bwAndColorCounter.Color;
            Statistic.AddCounter(printerDevice, bwAndColorCounter);

            Counter totalCounter = new(CounterType.PageCount);
            totalCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            totalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            totalCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            totalCounter.Total = totalCounter.Mono + totalCounter.Color;
            Statistic.AddCounter(printerDevice, totalCounter);

            Counter countersMain = new(CounterType.MainImpression);
            countersMain.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
            countersMain.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
            countersMain.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
            countersMain.Total = countersMain.Mono + countersMain.Color;
            // Mono is replaced by the full sum while Color keeps only the color part, so with the
            // numbers above MainImpression ends with Mono 1250, Color 250 and Total 1250.
            countersMain.Mono = countersMain.Total;
            Statistic.AddCounter(printerDevice, countersMain);

            // Each of the next two counters is a single reading stored in Total only.
            Counter hugeSizeCounter = new(CounterType.SensorFailsOnTray3);
            hugeSizeCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, hugeSizeCounter);

            Counter oneSideColor = new(CounterType.ColorFullPageImpression);
            oneSideColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, oneSideColor);

            Counter twoSideColor = new(CounterType.ColorFullPageImpressionTwoSides);
            // The .1 and .4 readings are added together to form this counter.
            twoSideColor.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            twoSideColor.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, twoSideColor);

            Counter jobCount = new(CounterType.NumberOfPrintedJobs);
            jobCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            Statistic.AddCounter(printerDevice, jobCount);

            // Runs the inherited color-level read at this point in the sequence, after the meter
            // counters and before the scan counters are added.
            GetSpecificColorLevel();

            // The six scan and send counters read columns 10, 11 and 12 of one table: suffix .1.1
            // feeds Scan, FaxScan and OtherScan, and suffix .1.3 feeds EmailAddressEnvelopePrints,
            // FaxSend and OtherSend.
            Counter counterScan1 = new(CounterType.Scan);
            counterScan1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan1);

            Counter counterScan2 = new(CounterType.FaxScan);
            counterScan2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan2);

            Counter counterScan3 = new(CounterType.OtherScan);
            counterScan3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan3);

            Counter counterScan4 = new(CounterType.EmailAddressEnvelopePrints);
            counterScan4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan4);

            Counter counterScan5 = new(CounterType.FaxSend);
            counterScan5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan5);

            Counter counterScan6 = new(CounterType.OtherSend);
            counterScan6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterScan6);

            // Probes row 11 of column 6 to choose the table layout: if its text parses as an
            // integer, the twelve-row layout below is used, otherwise the nine-row layout after
            // the return. The trailing ! is the postfix null-forgiving operator, not a negation.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(),
                    out _)!)
            {
                // In this layout each counter takes Total from column 6, Mono from column 7 and
                // Color from column 8 of the same row, with rows 1 to 10 mapping to one counter
                // type each.
                Counter counter1 = new(CounterType.ColorFullPage);
                counter1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter1.Mono = counter1.Total;
                counter1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter1);

                Counter counter2 = new(CounterType.Reports);
                counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter2.Mono = counter2.Total;
                counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter2);

                Counter counter3 = new(CounterType.BlackAndWhite);
                counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter3.Mono = counter3.Total;
                counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, counter3);

                Counter counter4 = new(CounterType.AwsCounter);
                counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter4.Mono = counter4.Total;
                counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter4);

                Counter counter5 = new(CounterType.FileServersPrints);
                counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter5.Mono = counter5.Total;
                counter5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter5);

                Counter counter6 = new(CounterType.Executive);
                counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter6.Mono = counter6.Total;
                counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter6);

                Counter counter7 = new(CounterType.BwGrayscalePrints);
                counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter7.Mono = counter7.Total;
                counter7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter7);

                Counter counter8 = new(CounterType.SendPrints);
                counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter8.Mono = counter8.Total;
                counter8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, counter8);

                Counter counter9 = new(CounterType.CopyPrints);
                counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter9.Mono = counter9.Total;
                counter9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter9);

                Counter counter10 = new(CounterType.DependedPagesPrints);
                counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                counter10.Mono = counter10.Total;
                counter10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                counter10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, counter10);

                // Copy combines rows 11 and 12 in every column, so column 6 readings of 300 and 40
                // give Total 340, and columns 7 and 8 are summed the same way into Mono and Color.
                Counter counter11 = new(CounterType.Copy);
                counter11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                counter11.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                counter11.Mono = counter11.Total;
                counter11.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                counter11.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                counter11.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                counter11.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, counter11);

                // Leaves the method so the nine-row readings below are not added on top of the
                // twelve-row ones.
                return;
            }

            // In the nine-row layout the same counter types sit on earlier rows: BlackAndWhite is
            // row 1 instead of row 3, and so on through DependedPagesPrints on row 7.
            // ColorFullPage, Reports and BwGrayscalePrints are not added at all.
            Counter counterX1 = new(CounterType.BlackAndWhite);
            counterX1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counterX1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counterX1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counterX1);

            Counter counterX2 = new(CounterType.AwsCounter);
            counterX2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counterX2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counterX2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counterX2);

            Counter counterX3 = new(CounterType.FileServersPrints);
            counterX3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counterX3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counterX3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counterX3);

            Counter counterX4 = new(CounterType.Executive);
            counterX4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counterX4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counterX4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counterX4);

            Counter counterX5 = new(CounterType.SendPrints);
            counterX5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counterX5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counterX5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counterX5);

            Counter counterX6 = new(CounterType.CopyPrints);
            counterX6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counterX6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counterX6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counterX6);

            Counter counterX7 = new(CounterType.DependedPagesPrints);
            counterX7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counterX7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counterX7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counterX7);

            // Copy combines rows 8 and 9 in each of columns 6, 7 and 8, so Mono readings of 120
            // and 30 give Mono 150.
            Counter counterX11 = new(CounterType.Copy);
            counterX11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counterX11.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counterX11.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counterX11.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counterX11.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counterX11.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counterX11);
        }

        /// <summary>
        /// Runs the base supply reader first, then makes a single pass over its result that
        /// rewrites part numbers and counts how many entries have a black colorant.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            var blackCounter = 0;
            foreach (var item in printerDevice.SuppliesList)
            {
                // Any entry whose description contains "tk" in any letter case gets that whole
                // description copied into PartNumber.
                if (item.Description.ToLower().Contains("tk"))
                {
                    item.PartNumber = item.Description;
                }

                // The colorant comparison is case-insensitive, so "Black" and "BLACK" both count.
                if (item.ColorantValue.ToLower().Equals("black"))
                {
                    blackCounter++;
                }
            }

            // Two or more black entries, for example black, cyan, magenta, yellow, black, make the
            // count 2 and replace the list with an empty collection; the part numbers set above
            // are discarded with it.
            if (blackCounter >= 2)
            {
                printerDevice.SuppliesList = [];
            }
        }
    }
}
