/*
 * Builds this model's counter and supply lists by running the shared Ricoh behaviour first and
 * then correcting it. LoadCountersList runs the base reading, drops any black-and-white counter it
 * produced, refreshes the total-impressions figure from OidGeneral, and adds its own
 * black-and-white counter read from two OIDs. LoadSuppliesList runs the base reading and retypes
 * waste-bag supplies as waste-box. The firmware string joins two labelled SNMP answers, and a
 * private routine builds a full counter set from numeric RicohDefaultHelper codes instead of
 * direct OIDs.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohGelSprinterGXe3300N : RicohStatistics
    {
        public RicohGelSprinterGXe3300N(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The base counters must be loaded first, because the loop below edits and removes
            // entries in the list that call fills.
            base.LoadCountersList();

            // Enumerating a copy lets Remove change CountersList without breaking the foreach; a
            // removed counter is still visited in the copy.
            foreach (var counter in new List<Counter>(this.PrinterDevice.CountersList))
            {
                if (counter.Type == CounterType.BlackAndWhite)
                {
                    this.PrinterDevice.CountersList.Remove(counter);
                }

                // check for counters
                if (counter.Type == CounterType.TotalImpressions)
                {
                    // Only Total is replaced here; the TotalImpressions counter keeps the Mono and
                    // Color values the base class gave it.
                    counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
                }
            }

            //TOTAL B/N
            var counterA4 = new Counter(CounterType.BlackAndWhite);
            counterA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.PrinterDevice);
            counterA4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", this.PrinterDevice);
            // Mono is Total minus Color, e.g. 5000 and 1200 give 3800, with no check for a
            // negative result. This counter takes the place of the black-and-white counters
            // removed above.
            counterA4.Mono = counterA4.Total - counterA4.Color;

            Statistic.AddCounter(this.PrinterDevice, counterA4);
        }

        /// <summary>
        /// Fills a full counter set through RicohDefaultHelper, where each GetCounter call takes a
        /// numeric code and returns one value.
        /// </summary>
        private void GetCountersListDefault()
        {
            var ricohDefaultHelper = new RicohDefaultHelper(this.PrinterDevice);
            Counter counter;

            //TOTAL
            counter = new Counter(CounterType.TotalImpressions);
            counter.Total = ricohDefaultHelper.GetCounter(10);//IMPRESORA EN BYN 
            // Mono and Color are read from their own codes, independently of Total, so the three
            // need not add up.
            counter.Mono = ricohDefaultHelper.GetCounter(609);
            counter.Color = ricohDefaultHelper.GetCounter(608);
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL B/N
            counter = new Counter(CounterType.BlackAndWhite);
            counter.Total = ricohDefaultHelper.GetCounter(400);//IMPRESORA EN BYN 
            counter.Mono = ricohDefaultHelper.GetCounter(609);
            counter.Color = ricohDefaultHelper.GetCounter(608);
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL A4
            counter = new Counter(CounterType.TotalA4);
            counter.Total = ricohDefaultHelper.GetCounter(200);//IMPRESORA EN BYN 
            counter.Mono = ricohDefaultHelper.GetCounter(605);
            counter.Color = ricohDefaultHelper.GetCounter(604);
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL A3
            counter = new Counter(CounterType.TotalA3);
            counter.Mono = ricohDefaultHelper.GetCounter(300);
            counter.Color = ricohDefaultHelper.GetCounter(361);
            // For A3 the Total is the sum of the two readings rather than a separate code.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL DUPLEX
            counter = new Counter(CounterType.TotalDuplex);
            // One reading is stored as both Total and Mono; Color stays unset.
            counter.Total = counter.Mono = ricohDefaultHelper.GetCounter(872);
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL DUPLEX COLOR
            counter = new Counter(CounterType.TotalDuplexColor);
            counter.Mono = ricohDefaultHelper.GetCounter(871);
            counter.Color = ricohDefaultHelper.GetCounter(870);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL COPIA
            counter = new Counter(CounterType.Copies);
            counter.Mono = ricohDefaultHelper.GetCounter(874);
            counter.Color = ricohDefaultHelper.GetCounter(873);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL SCAN
            counter = new Counter(CounterType.TotalScanner);
            counter.Total = ricohDefaultHelper.GetCounter(700);
            counter.Color = ricohDefaultHelper.GetCounter(610);
            counter.Mono = counter.Total - counter.Color;
            // A negative Mono means Color exceeded Total, e.g. Total 500 and Color 600 give -100;
            // both parts are then zeroed while Total stays 500.
            if (counter.Mono < 0)
            {
                counter.Mono = 0;
                counter.Color = 0;
            }

            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL FAX
            counter = new Counter(CounterType.TotalFax);
            counter.Total = ricohDefaultHelper.GetCounter(701);
            Statistic.AddCounter(this.PrinterDevice, counter);

            // On a monochrome device every counter in the list except Copies and TotalDuplexColor
            // gets Mono set equal to Total, overriding the split read above. The loop covers the
            // whole CountersList, not only the counters this method added.
            if (!this.PrinterDevice.IsColor)
            {
                foreach (var item in this.PrinterDevice.CountersList)
                {
                    if (item.Type != CounterType.Copies && item.Type != CounterType.TotalDuplexColor)
                    {
                        item.Mono = item.Total;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply item in this.PrinterDevice.SuppliesList)
            {
                // Only the Type changes, so the same Supply objects stay in the list with their
                // other values intact.
                if (item.Type == SupplyType.WasteBag)
                {
                    item.Type = SupplyType.WasteBox;
                }
            }
        }

        public override string GetFirmwareVersion()
        {
            // Produces "System:" plus one reading, then "¬NIB:" plus a second. There is no
            // try/catch, so any exception from SnmpHelper reaches the caller.
            return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", this.PrinterDevice).ToString()
                + "¬NIB:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", this.PrinterDevice).ToString();
        }
    }
}
