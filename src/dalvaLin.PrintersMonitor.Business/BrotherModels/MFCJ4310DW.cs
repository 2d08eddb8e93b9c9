/*
 * Collects statistics for one Brother model, writing everything onto the shared printerDevice,
 * with capability flags fixed to true. For supplies, the base loader's output is combined with
 * HL5340D's loader on the same device. Toner/ink entries are then dropped, drums are passed to
 * Statistic.AddSupply, and the remaining non-drums are relabelled as toner by colorant. For
 * counters, fixed private OIDs are registered first. An indexed table is then walked, where each
 * row's numeric code picks the counter type for the value stored at the same index.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaTra.SDK.Setup;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFCJ4310DW : BrotherStatistics
    {
        /// <summary>
        /// Keeps the device in the inherited field used by every override and logs it at debug
        /// level.
        /// </summary>
        public MFCJ4310DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));
        }

        /// <summary>
        /// Capability flags are hard-coded to true without querying the device.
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

        public override void LoadSuppliesList()
        {
            // The base list is loaded first, then HL5340D adds to the same printerDevice, so both
            // sources end up in SuppliesList.
            base.LoadSuppliesList();

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"{printerDevice.Model} using HL5340D's supplies loader");
            new HL5340D(printerDevice).LoadSuppliesList();

            // The snapshot lets the live list change during the loop; it keeps every entry from
            // both loaders, including those removed next.
            var tonercopy = new List<Supply>(printerDevice.SuppliesList);
            foreach (var toner in tonercopy)
            {
                // Entries whose description contains "toner/ink" in any case are removed; this
                // must run before the relabelling below, which gives every remaining non-drum
                // exactly such a description.
                if (toner.Description.ToLower().Contains("toner/ink"))
                {
                    printerDevice.SuppliesList.Remove(toner);
                }
            }

            // Every drum in the snapshot is passed to Statistic.AddSupply, including drums still
            // in the live list because they were never removed.
            foreach (var copiedSupply in tonercopy)
            {
                if (copiedSupply.Type == SupplyType.Drum)
                {
                    Statistic.AddSupply(printerDevice, copiedSupply);
                }
            }

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Type != SupplyType.Drum)
                {
                    // Each remaining non-drum is renamed from its colorant and retyped as Toner; a
                    // ColorantValue of "cyan" gives "Toner/Ink cyan".
                    supply.Description = "Toner/Ink " + supply.ColorantValue;
                    supply.Type = SupplyType.Toner;
                }
            }
        }

        public override void LoadCountersList()
        {
            // Fixed-OID counters come first, each built, filled and passed to Statistic.AddCounter
            // before the variable is reused.
            var counter = new Counter(CounterType.Total);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintedAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PagesDoneAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxAll);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            // FaxAll gets a Total and a Mono value here but no Color value.
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Scanned);

            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);

            Statistic.AddCounter(printerDevice, counter);

            // CopiesAll and CopiesDuplex totals are sums of their mono and color reads: 40 and 10
            // give 50.
            counter = new Counter(CounterType.CopiesAll);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.2", printerDevice);
            counter.Total = (counter.Mono + counter.Color);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.CopiesDuplex);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.4", printerDevice);
            counter.Total = (counter.Mono + counter.Color);
            Statistic.AddCounter(printerDevice, counter);

            // i walks the code column of an indexed table, and j receives each parsed code.
            int i = 0;
            int j = 0;

            // The walk queries index 1 at least once and stops at the first index whose reply is
            // empty, leaving i one past the last filled row. If rows 1 to 3 answer and row 4 is
            // blank, i is 4 and the for loop visits 1, 2 and 3. A blank row 1 leaves i at 1, so
            // the for loop never runs, and any gap in the table ends the walk there.
            do
            {
                i++;
            } while (!String.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString()));
            for (int i1 = 1; i1 < i; i1++)
            {
                // The code column is queried a second time for each row; a code that is not an
                // integer, or that matches no case, adds no counter.
                if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i1.ToString(), printerDevice).ToString(), out j))
                {
                    // Each case reads the value column (.3) at the same index as the code column
                    // (.2) and wraps it in a counter type chosen by the code. Several codes share
                    // one type, so a device reporting more than one of them passes more than one
                    // counter of that type to Statistic.AddCounter.
                    switch (j)
                    {

                        case 999: //Printed all impressiones    

                            counter = new Counter(CounterType.PrintedTotal);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            // Mono mirrors Total only when IsColor is false at this point;
                            // otherwise Mono and Color are left as the constructor set them.
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;
                        case 26: //copy total  
                        case 893://printer total 
                        case 894://printer unilateral 
                            
                            counter = new Counter(CounterType.CopiesTotal);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);
                            break;

                        case 898: //pagestotalfax 

                            counter = new Counter(CounterType.Copies);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);
                            break;

                        case 25:   //ScanOneSidedTotal 
                        case 910:  //Scantotal
                            counter = new Counter(CounterType.ScannedTotal);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);
                            break;

                        case 46:    ////    Dpx1SidedTotal

                            counter = new Counter(CounterType.PrintedOneSidedTotal);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;

                        case 45: //Dpx2sided
                        case 100: //Dpx2sided
                        case 899: //Dpx2sided
                            counter = new Counter(CounterType.PrintedTwoSided); 
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;

                        case 890: //CL3LogicalSheetsSent
                            counter = new Counter(CounterType.PagesDoneLogicalSheets);
                            // The value is added with += to the newly created counter instead of
                            // being assigned, as it is in case 891 as well.
                            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;
                        case 891: // CL1LogicalSheetsSent
                            counter = new Counter(CounterType.PrintedLogicalSheets);
                            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;

                        case 2: //FcyLogicalSheetsSent
                        case 892: // CloLogicalSheetsSent
                            counter = new Counter(CounterType.CopiesLogicalSheets);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;
                        case 3: //ClrLogicalSheetsSent
                        case 909: //ScnLogicalSheetsScan
                            counter = new Counter(CounterType.ScannedLogicalSheets);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);
                            break;

                        case 1: //CorLogicalSheetsSent
                        case 895: //FaxLogicalSheetsSent
                            counter = new Counter(CounterType.FaxLogicalSheets);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);

                            break;

                        case 903: //PprLogicalSheetsSent 


                            // Code 903 is the only code mapped to PrintsSent.
                            counter = new Counter(CounterType.PrintsSent);
                            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i1.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                                counter.Mono = counter.Total;
                            Statistic.AddCounter(printerDevice, counter);


                            break;

                    }

                }

            }
        }

    }
}
