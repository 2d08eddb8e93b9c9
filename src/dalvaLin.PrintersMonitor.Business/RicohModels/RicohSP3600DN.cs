/*
 * Handles a mono duplex printer without copier, fax or scan, whose capability getters set fixed
 * flags. Supplies come from the base loader with waste toner marked NoApply. Two counters read
 * over SNMP are added to the base counters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP3600DN : RicohStatistics
    {

        public RicohSP3600DN(PrinterDevice printerDevice)
        {
            this.MyPrinter = printerDevice;
            AgentSDK.Log.Debug(String.Format("Reading => {0}, {1}, {2}", MyPrinter.Manufacturer,
                                    MyPrinter.Model,
                                    MyPrinter.IpAddressResolved));
        }

        public override void GetIsCopier()
        {
            MyPrinter.IsCopier = false;
        }

        public override void GetIsFax()
        {
            MyPrinter.IsFax = false;
        }

        public override void GetIsColor()
        {
            MyPrinter.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            MyPrinter.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            MyPrinter.IsScan = false;
        }

        public override void LoadSuppliesList()
        {
            // Only the first waste-toner supply is changed, because the break stops the scan
            // there.
            base.LoadSuppliesList();

            foreach (var item in MyPrinter.SuppliesList)
            {
                if (item.Type.Equals(SupplyType.WasteToner))
                {
                    item.ColorantValue = "NoApply";
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The copier total is copied into Mono, matching the mono flag set in GetIsColor;
            // Color is not set.
            Counter counter = new Counter(CounterType.NumberofPagesPrintedasCopier)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", MyPrinter)
            };
            counter.Mono = counter.Total;
            Statistic.AddCounter(MyPrinter, counter);

            // Duplex gets only a Total, from the next index of the same counter table.
            Counter myCounter = new Counter(CounterType.TermDUPLEX)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", MyPrinter)
            };
            Statistic.AddCounter(MyPrinter, myCounter);
        }
    }
}
