/*
 * Reads page, full-colour, duplex, scan, print-duplex, flatbed and A4 counters over SNMP from
 * Ricoh-specific OIDs and records each through Statistic.AddCounter for the stored device. Some
 * counters derive one part from the others, while the rest take values straight from the device.
 * Supplies come from RicohStatistics.
 */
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
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        #region Counter

        public override void LoadCountersList()
        {
            // Page reads Total from OidGeneral and Color from its own OID, then derives Mono as
            // the remainder: a Total of 5000 and a Color of 1200 give a Mono of 3800.
            var counter = new Counter(CounterType.Page);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", printerDevice);
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            // FullColor and Duplex read both parts and sum them, so 150 colour and 350 mono give a
            // Total of 500.
            counter = new Counter(CounterType.FullColor);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice); 
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.Duplex);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", printerDevice); 
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice); 
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);
            
            // Scan and PrintDuplex each take a single Total with no colour split.
            counter = new Counter(CounterType.Scan);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.47", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.PrintDuplex);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.48", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // FlatBed reads Total and Mono independently. Color is not set, and Total is not
            // recomputed from the parts.
            counter = new Counter(CounterType.FlatBed);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // MonoChromeA4 sums its two read parts into Total, in the same way as FullColor and
            // Duplex.
            counter = new Counter(CounterType.MonoChromeA4);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.76", printerDevice);
            counter.Total = counter.Color + counter.Mono;
            Statistic.AddCounter(printerDevice, counter);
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
