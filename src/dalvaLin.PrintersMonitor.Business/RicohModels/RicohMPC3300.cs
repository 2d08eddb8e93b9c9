using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMPC3300 : RicohStatistics
    {
        public RicohMPC3300(PrinterDevice printerDevice)
        {
            bx = printerDevice;
            AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
        }

        #region Counter

        public override void LoadCountersList()
        {
            var counter = new Counter(CounterType.Page);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, bx);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", bx);
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter(bx, counter);

            counter = new Counter(CounterType.FullColor);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", bx); 
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", bx);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(bx, counter);

            counter = new Counter(CounterType.Duplex);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", bx); 
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", bx); 
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(bx, counter);
            
            counter = new Counter(CounterType.Scan);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", bx);
            Statistic.AddCounter(bx, counter);

            counter = new Counter(CounterType.PrintDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.48", bx);
            Statistic.AddCounter(bx, counter);

            counter = new Counter(CounterType.FlatBed);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", bx);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", bx);
            Statistic.AddCounter(bx, counter);

            counter = new Counter(CounterType.MonoChromeA4);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", bx);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.76", bx);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(bx, counter);
        }
        
        #endregion

        #region Supply

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        #endregion
    }
}
