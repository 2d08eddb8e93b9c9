/*
 * Holds two model readers. RicohSP5210sr replaces the base counter load with eight counters read
 * from fixed OIDs. Most of them have a single reading, stored as both Mono and Total. The colour
 * counter is built from two readings and summed. RicohSP5300 sets fixed capability flags and joins
 * two firmware strings. It marks drum kits and refreshes the remaining value of the exact "toner"
 * entry, and leaves counters to the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP5210sr : RicohStatistics
    {
        public RicohSP5210sr(PrinterDevice printerDevice)
        {
            // The device is assigned before logging, because the log message and all later reads
            // use it.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // 1. Geral
            Counter pageCount = new Counter(CounterType.LifeCount);
            // The chained assignment gives Mono and Total the same single reading, and Color stays
            // at its default.
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 2. Copier
            pageCount = new Counter(CounterType.ColorCopyCount);
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 3. Print
            pageCount = new Counter(CounterType.PrintBlackCount);
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 4. Scan
            pageCount = new Counter(CounterType.ScansCount);
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 5. Netwok
            pageCount = new Counter(CounterType.NetworkCount);
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 6. Copy Simple
            pageCount = new Counter(CounterType.MonoCopyCount);
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 7. Copy Double 
            pageCount = new Counter(CounterType.DuplexCopyCount);
            pageCount.Mono = pageCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice);
            Statistic.AddCounter(printerDevice, pageCount);

            // 08. Print Color            
            pageCount = new Counter(CounterType.ColorCount);
            // Color and Mono come from two separate OIDs.
            pageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
            pageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.29", printerDevice);
            // Total is derived, not read. For example, Color 120 and Mono 880 give Total 1000.
            pageCount.Total = pageCount.Mono + pageCount.Color;
            // Counters are added one at a time in this order, each as a new Counter instance, so
            // the shared variable can be reused safely.
            Statistic.AddCounter(printerDevice, pageCount);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }

    public class RicohSP5300 : RicohStatistics
    {
        public RicohSP5300(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        /// <summary>
        /// The flag overrides below hard-code this model's capabilities instead of querying the
        /// device.
        /// </summary>
        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsCopier()
        {
            printerDevice.IsCopier = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = false;
        }

        public override string GetFirmwareVersion()
        {
            string firmwarePanel = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
            string firmwaremain = SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.1.1.2.0", printerDevice).ToString();
            // The result is the panel firmware, then "¬", then the main firmware. For example,
            // "1.02" and "2.10" give "1.02¬2.10", so callers can split on that character.
            return firmwarePanel + "¬" + firmwaremain;
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply t in printerDevice.SuppliesList)
            {
                if (t.Type.Equals(SupplyType.DrumKit))
                {
                    t.ColorantValue = "NoApply";
                }
                // This matches only toner entries whose lower-cased description is exactly
                // "toner". Only StatusRemain is updated here, and Level keeps its base value.
                if (t.Type.Equals(SupplyType.TonerCartridge) && t.Description.ToLower().Equals("toner"))
                {
                    t.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);
                }
            }
        }
    }
}
