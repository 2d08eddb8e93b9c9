/*
 * Adjusts supplies and counters after their default loads. Roller and container supplies get
 * MaxCapacity -2. Counters come from SamsungDefaultEngine, and every ScansSent counter is dropped.
 * The two-sided counter is reduced by six SNMP readings, and a fresh ScansSent counter is added
 * from two other readings. The new ScansSent is created after the removal loop, so that loop
 * cannot remove it.
 */
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class SamsungK7500LX : SamsungStatistics
    {
        #region Methods

        public SamsungK7500LX(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.Description.ToLower().Contains("forward roller")
                     || supply.Description.ToLower().Contains("retard roller")
                         || supply.Description.ToLower().Contains("container"))
                {
                    // MaxCapacity is overwritten with -2 for any description containing one of
                    // these three phrases, compared case-insensitively.
                    supply.MaxCapacity = -2;
                }
            }
        }


        public override void LoadCountersList()
        {
            var samsungEngine = new SamsungDefaultEngine(printerDevice);
            samsungEngine.LoadCountersList();

            // Iterating over a copy lets Remove change the real list mid-loop. It also means every
            // ScansSent counter is removed, not just the first.
            foreach (var c in new List<Counter>(this.printerDevice.CountersList))
            {
                if (c.Type == CounterType.ScansSent)
                {
                    this.printerDevice.CountersList.Remove(c);
                }

                if (c.Type == CounterType.BlackAndWhite2SidedImpressions)
                {
                    // Total 5000 with readings 100, 50, 0, 0, 20 and 30 becomes 4800. Each
                    // matching counter costs six SNMP reads.
                    c.Total = c.Total - SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.8", printerDevice) -
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.16", printerDevice) -
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.24", printerDevice) -
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.32", printerDevice) -
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.40", printerDevice) -
                              SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.48", printerDevice);
                    // Mono is set to the reduced Total, so Mono and Total match after the
                    // adjustment.
                    c.Mono = c.Total;
                }
            }

            var counter = new Counter(CounterType.ScansSent);
            // The new scan total is the sum of indices 50 and 51, so 300 and 45 give 345.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.50", printerDevice) +
                            SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.51", printerDevice);

            Statistic.AddCounter(printerDevice, counter);
        }

        #endregion
    }
}
