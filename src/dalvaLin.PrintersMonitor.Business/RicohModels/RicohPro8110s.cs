using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohPro8110s : RicohStatistics
    {
        public RicohPro8110s(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        /// <summary>
        /// The counter layout matches the 1107EX except for the index numbers used; keep the two in
        /// step when you change either one.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter c1 = new Counter(CounterType.LargeBlackOnly);
            c1.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            c1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1", bx);
            Statistic.AddCounter(bx, c1);

            Counter c2 = new Counter(CounterType.LargeMono);
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", bx);
            c2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5", bx);
            Statistic.AddCounter(bx, c2);

            Counter c3 = new Counter(CounterType.BigColorPrints);
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", bx);
            c3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3", bx);
            Statistic.AddCounter(bx, c3);

            Counter c4 = new Counter(CounterType.IndexBiS);
            // The chained assignment stores one reading in both Total and Mono.
            c4.Mono = c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", bx);
            Statistic.AddCounter(bx, c4);

            Counter c5 = new Counter(CounterType.IndexC);
            c5.Mono = c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", bx);
            Statistic.AddCounter(bx, c5);

            Counter c6 = new Counter(CounterType.IndexA);
            // IndexA reads Mono from index 24 and Color from 23, while LargeColor below reads
            // Color from 25 and Mono from 26; the order of the pair is reversed between the two.
            c6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.24", bx);
            c6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.23", bx);
            c6.Total = c6.Mono + c6.Color;
            Statistic.AddCounter(bx, c6);

            Counter c7 = new Counter(CounterType.LargeColor);
            c7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.25", bx);
            c7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.26", bx);
            c7.Total = c7.Mono + c7.Color;
            Statistic.AddCounter(bx, c7);
        }

        public override void LoadSuppliesList()
        {          
            // Supplies come only from the shared two-black-toner engine.
            var engineRicoh = new RicohDoubleBlackToner(bx);
            engineRicoh.LoadSuppliesList();
        }        
    }
}
