/*
 * Adapts a monochrome model whose capability flags are fixed constants rather than probed.
 * Firmware comes from two labelled OIDs. Six counters are each filled from a single OID, and after
 * base supply loading the toner entries get their level from one vendor OID.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>
    /// Derives from RicohStatistics and overrides capabilities, firmware, counters and supplies.
    /// </summary>
    public class RicohMP2500 : RicohStatistics
    {

        public RicohMP2500(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reports no color while the copier, duplex, fax and scan overrides below report true, and
        /// none of them queries the device.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// Builds "System:&lt;value&gt;¬NIB:&lt;value&gt;". If either read throws, the whole result
        /// becomes an empty string instead of a partial one.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString()
                    + "¬" + "NIB:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // Each initializer reads its OID twice, once for Total and once for Mono, so every
            // counter costs two requests and Color stays at its default.
            Counter counter = new(CounterType.Total)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice),
                Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            // The counter OIDs differ only in their last number, and each one feeds both fields of
            // one counter.
            counter = new Counter(CounterType.MonoPrints)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.CopyMono)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScanMono)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxSent)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", printerDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.22", printerDevice)
            };
            Statistic.AddCounter(printerDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // The base loads the list first, then every toner entry is overwritten.
            base.LoadSuppliesList();
            foreach (Supply sup in printerDevice.SuppliesList)
            {
                if (sup.Type.Equals(SupplyType.Toner))
                {
                    // The chained assignment makes a single read and puts the same value into
                    // Level and StatusRemain for every toner entry.
                    sup.StatusRemain = sup.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);
                }
            }
        }
    }
}
