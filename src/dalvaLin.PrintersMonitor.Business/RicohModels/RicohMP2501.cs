/*
 * Adapts a model that keeps the base capability probing but overrides supplies, firmware and
 * counters. Toner entries take one vendor OID value after base loading. Firmware joins three
 * labelled readings. Most counters copy one read into Mono and Total, and a color counter sums two
 * reads.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohMP2501 : RicohStatistics
    {

        public RicohMP2501(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // The base fills SuppliesList, and this loop then overwrites every toner level with
            // the same single reading.
            base.LoadSuppliesList();

            foreach (Supply sup in printerDevice.SuppliesList)
            {
                if (sup.Type == SupplyType.Toner)
                {
                    sup.Level = sup.StatusRemain = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1", printerDevice);
                }
            }
        }

        /// <summary>
        /// Builds "System:…¬Web:…¬NIB:…". Unlike the models with a try block, any read exception
        /// goes to the caller.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.21.1.2.1.1.1", printerDevice).ToString()
                + "¬" + "Web:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.2.23.1.2.1.1.3", printerDevice).ToString()
                + "¬NIB:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.367.3.2.1.6.1.1.4.1", printerDevice).ToString();
        }

        public override void LoadCountersList()
        {
            Counter counter = new(CounterType.Total);
            // Right-to-left chained assignment makes one read and copies it into Total and Mono,
            // so the two are always equal.
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.MonoPrints);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.CopyMono);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.ScanSent);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.FaxSent);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new Counter(CounterType.TotalPrinted);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.10", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // This counter and the Mono part of ColorPrints below both read the OID ending in 28.
            counter = new Counter(CounterType.TotalDuplexPrints);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Color comes from index 27 and Mono from index 28, and Total is their sum: 150 and
            // 2000 give 2150.
            counter = new Counter(CounterType.ColorPrints);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.27", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.28", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
        }
    }

}
