/*
 * Collects page, fax, scan, jam and waste counters and rescales some supply levels for one printer
 * model over SNMP. The constructor stores the device that every later read targets.
 * LoadCountersList issues one SNMP read per value against fixed vendor OIDs and passes each filled
 * Counter to Statistic.AddCounter. LoadSuppliesList lets the base class fill the supply list
 * first, then rewrites only the entries whose unit code is 13, so it relies on the base call
 * running before its loop.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Overrides both load methods of the base class with this model's fixed counter OIDs and its
    /// supply scaling.
    /// </summary>
    public class XeroxWorkCentre7232 : XeroxStatistics
    {
        /// <summary>
        /// The stored device is the target of every SNMP read in the load methods, so it must be
        /// set before they run; the debug line records which device is being read.
        /// </summary>
        public XeroxWorkCentre7232(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// Each counter is built, filled and added in turn. Total is either read directly or, for
        /// copy and fax, derived as Mono plus Color: 1200 mono and 300 color copies give a Total of
        /// 1500.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.PagesTotalAllSizes);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            Counter counter2 = new Counter(CounterType.PagesTotalCopy);
            counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printerDevice);
            counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", printerDevice);
            counter2.Total = counter2.Mono + counter2.Color;
            Statistic.AddCounter(printerDevice, counter2);
            Counter counter3 = new Counter(CounterType.PagesTotalFax);
            counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3", printerDevice);
            counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.25", printerDevice);
            counter3.Total = counter3.Mono + counter3.Color;
            Statistic.AddCounter(printerDevice, counter3);
            Counter counter4 = new Counter(CounterType.PagesTotalPrinter);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.71", printerDevice);
            // The printer counter is treated as all mono: its single read becomes both Total and
            // Mono, and Color is not set.
            counter4.Mono = counter4.Total;
            Statistic.AddCounter(printerDevice, counter4);
            Counter counter6 = new Counter(CounterType.PaperJamm);
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.66", printerDevice);
            Statistic.AddCounter(printerDevice, counter6);
            Counter counter7 = new Counter(CounterType.PaperWaste);
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.39", printerDevice);
            Statistic.AddCounter(printerDevice, counter7);
            Counter counter9 = new Counter(CounterType.PagesTotalDuplexA4);
            counter9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", printerDevice);
            counter9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", printerDevice);
            // Duplex Total comes from its own OID rather than from Mono plus Color, so these three
            // values are independent reads and need not add up.
            counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.47", printerDevice);
            Statistic.AddCounter(printerDevice, counter9);
            Counter counter13 = new Counter(CounterType.PagesTotalScan);
            counter13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.12", printerDevice);
            Statistic.AddCounter(printerDevice, counter13);
            Counter counter14 = new Counter(CounterType.PagesTotalAllSize);
            counter14.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.21", printerDevice);
            Statistic.AddCounter(printerDevice, counter14);
            Counter counter15 = new Counter(CounterType.PagesTotalScanToEmail);
            counter15.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.102.20.23", printerDevice);
            Statistic.AddCounter(printerDevice, counter15);
        }
        public override void LoadSuppliesList()
        {
            // The base load must run first because the loop below only rewrites entries that are
            // already in the device's supply list.
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Only unit code 13 supplies are changed. Their MaxCapacity is forced to -2,
                // whatever the device reported.
                if (supply.Unit == 13)
                {
                    supply.MaxCapacity = -2;
                    try
                    {
                        // The level is multiplied by 6.02 and rounded to a whole number.
                        // Math.Round on a decimal rounds midpoints to even, so a level of 25 gives
                        // 150.5 and becomes 150, while 50 gives 301.
                        double value = Convert.ToDouble(supply.Level) * 6.02;
                        supply.Level = Convert.ToInt32(Math.Round(Convert.ToDecimal(value), 0));
                    }
                    catch
                    {
                        // If any conversion throws, such as an int overflow on a very large level,
                        // the level falls back to a plain integer multiply by 6.
                        supply.Level = supply.Level * 6;
                    }
                }
            }
        }
    }
}
