/*
 * Handles a mono copier with duplex, fax and scan, whose capability flags are fixed rather than
 * queried. LoadCountersList doesn't call the base loader; it reads twelve counters from OidGeneral
 * and from indexes of one counter table, adding each through Statistic.AddCounter.
 * LoadSuppliesList keeps the base supplies but overwrites their level fields, so the base's level
 * readings are discarded.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP3610SF : RicohStatistics
    {
        #region Initialization

        public RicohSP3610SF(PrinterDevice printerDevice)
        {
            this.MyPrinter = printerDevice;
            AgentSDK.Log.Debug(String.Format("Reading => {0}, {1}, {2}", MyPrinter.Manufacturer,
                                    MyPrinter.Model,
                                    MyPrinter.IpAddressResolved));
        }

        #endregion

        #region Get Methods

        /// <summary>
        /// These values are fixed for the model and not queried from the device.
        /// </summary>
        public override void GetIsColor()
        {
            MyPrinter.IsColor = false;
        }

        public override void GetIsCopier()
        {
            MyPrinter.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            MyPrinter.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            MyPrinter.IsFax = true;
        }

        public override void GetIsScan()
        {
            MyPrinter.IsScan = true;
        }

        #endregion

        #region Loaders

        public override void LoadCountersList()
        {
            // Número total de impressões feitas 

            Counter myCounter = new Counter(CounterType.NumberofPagesPrintedasCopierorPrintFunction);
            // The chained assignment gives Total and Mono the same value. The first six counters
            // are built this way, and the last six set only Total.
            myCounter.Total = myCounter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter);

            Counter myCounter2 = new Counter(CounterType.NumberofPagesPrintedasCopier);
            // Indexes don't follow counter order: copier uses 5, print 4, duplex 7,
            // printed-as-scan 6 and pages 15.
            myCounter2.Mono = myCounter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter2);

            Counter myCounter3 = new Counter(CounterType.NumberofPagesPrintedasPrintFunction);
            myCounter3.Mono = myCounter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter3);

            Counter myCounter4 = new Counter(CounterType.TermDUPLEX);
            myCounter4.Mono = myCounter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter4);

            Counter myCounter5 = new Counter(CounterType.NumberofPagesPrintedasScan);
            myCounter5.Mono = myCounter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter5);

            Counter myCounter6 = new Counter(CounterType.NumberofPages);
            myCounter6.Mono = myCounter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter6);

            Counter myCounter7 = new Counter(CounterType.NumberofScans);
            // From here on only Total is set, from indexes 9 through 14 in order.
            myCounter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter7);

            Counter myCounter8 = new Counter(CounterType.Faxesscanned);
            myCounter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter8);

            Counter myCounter9 = new Counter(CounterType.Initiallysentorscaneddocuments);
            myCounter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.11", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter9);

            Counter myCounter10 = new Counter(CounterType.AnalogFAX);
            myCounter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter10);

            Counter myCounter11 = new Counter(CounterType.counterforScanforward);
            myCounter11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter11);

            Counter myCounter12 = new Counter(CounterType.Sendthevalueofthesendrelatedcounter2);
            myCounter12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.14", this.MyPrinter);
            Statistic.AddCounter(MyPrinter, myCounter12);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var item in MyPrinter.SuppliesList)
            {
                // Every supply's StatusRemain and Level become -3 and MaxCapacity becomes -2,
                // replacing whatever the base loader read.
                item.StatusRemain = item.Level = -3;
                item.MaxCapacity = -2;
                
                // Unlike RicohSP3600DN there is no break, so every waste-toner entry gets NoApply.
                if (item.Type.Equals(SupplyType.WasteToner))
                {
                    item.ColorantValue = "NoApply";
                }
            }
        }

        #endregion
    }
}
