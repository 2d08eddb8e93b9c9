/*
 * Reads one printer model's usage counters over SNMP and fills in missing supply part numbers, as
 * a model-specific subclass of KyoceraStatistics. The constructor stores the device that every
 * later query targets, so it must run before either load method. LoadSuppliesList lets the base
 * class fill the device's supply list and then patches that list in place. LoadCountersList builds
 * one Counter per category from Int32 SNMP reads and hands each to Statistic.AddCounter. Most
 * categories come from one table, where a fixed row index is read in three columns for total, mono
 * and color.
 */
using System;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFSC5400DN : KyoceraStatistics
    {
        /// <summary>
        /// PrinterDevice is the inherited property that every SnmpHelper call below receives, so it
        /// is the only state this class needs before the load methods run.
        /// </summary>
        public KyoceraFSC5400DN(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            // This runs after the assignment because it reads Manufacturer, Model and
            // IpAddressResolved from the stored device.
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");

        }

        public override void LoadSuppliesList()
        {
            // The base call has to come first, because the loop below walks the SuppliesList that
            // this call fills.
            base.LoadSuppliesList();
            foreach (Supply supply in this.PrinterDevice.SuppliesList)
            {
                // The match is a lowercase substring test anywhere in the description, and
                // existing part numbers are left alone. For example, "TK-123 Black" with an empty
                // PartNumber gets PartNumber "TK-123 Black" in its original casing.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }

        /// <summary>
        /// Counters for the Kyocera FS-C5400DN (IP)
        ///  Scan Mono and Color (.42.2.2.1.1.3.1.x)
        ///  Total - 42.2.1.1.1.6.1.x
        ///  Black and White - 42.2.1.1.1.7.1.x
        ///  Color - 42.2.1.1.1.8.1.x
        /// </summary>
        public override void LoadCountersList()
        {
            // The lifetime counter reads the single OID held in OidGeneral and sets only Total, so
            // Mono and Color keep the Counter's defaults.
            Counter counter = new Counter(CounterType.TotalLifeCounter);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.TotalScan);
            // Scan Total comes from a different subtree than the Mono and Color reads below. It is
            // not derived from them, so Total need not equal Mono plus Color.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);



            //Total Pages 				1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1
            //Total Black and White 	1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1
            //Total Color 				1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1
            counter = new Counter(CounterType.TotalPrints);
            // In this table the next-to-last OID component picks the column, with 6 for total, 7
            // for mono and 8 for color. The last component picks the row, and row 1 maps to
            // TotalPrints here.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", this.PrinterDevice);
            // Only a monochrome device that reports zero in both split columns takes this path.
            // For example, Total 1500 with Mono 0 and Color 0 becomes Mono 1500, while Color stays
            // 0.
            if (!PrinterDevice.IsColor && counter.Mono == 0 && counter.Color == 0)
            {
                counter.Mono = counter.Total;
            }
            Statistic.AddCounter(this.PrinterDevice, counter);

            // Each block creates a new Counter rather than reusing the one just added, so the
            // object already passed to AddCounter is not overwritten. Rows 2 to 7 follow in order.
            counter = new Counter(CounterType.CopyTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.TotalFaxesPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.Fax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.PrintTotal);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.FaxLinearPrints);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.FaxScannedPrinting);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

            counter = new Counter(CounterType.ScanFaxesPrinted);
            // ScanFaxesPrinted merges rows 8 and 9 column by column. For example, totals of 40 and
            // 10 give Total 50, and Mono and Color are summed the same way.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.PrinterDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", this.PrinterDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", this.PrinterDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);

        }
    }

}
