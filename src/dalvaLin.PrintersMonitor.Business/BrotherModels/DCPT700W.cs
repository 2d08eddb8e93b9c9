/*
 * Describes one device model whose capability flags are all fixed and whose counters are read over
 * SNMP. The constructor stores the PrinterDevice in the inherited device field, and every other
 * member reads from or writes to that field. The Get* overrides set their flags to true without
 * querying the device. LoadCountersList builds five Counter objects from single SNMP readings, one
 * of them summed, and registers each one through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPT700W : BrotherStatistics
    {
        /// <summary>
        /// base() runs before device is assigned, so the base constructor cannot see this device. A
        /// null printerDevice throws in the log line, because the interpolation reads
        /// device.Manufacturer.
        /// </summary>
        public DCPT700W(PrinterDevice printerDevice) : base()
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }
        /// <summary>
        /// The flag is set to true unconditionally, with no SNMP call.
        /// </summary>
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }
        public override void GetIsFax()
        {
            device.IsFax = true;
        }
        public override void GetIsColor()
        {
            device.IsColor = true;
        }
        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }
        public override void GetIsScan()
        {
            device.IsScan = true;
        }
        public override void LoadCountersList()
        {
            // Only Total is filled, taken from the inherited OidGeneral. Mono and Color keep
            // whatever default Counter gives them.
            Counter Copier = new Counter(CounterType.Copier);
            Copier.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);
            Statistic.AddCounter(device, Copier);
            
            Counter Generals = new Counter(CounterType.Totalised);
            // Suffix 1 maps to Total, 3 to Mono and 2 to Color. Suffixes 4, 6 and 5 follow the
            // same Total, Mono, Color pattern for Copies.
            Generals.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", device);
            Generals.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", device);
            Generals.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", device);
            Statistic.AddCounter(device, Generals);
            
            Counter Copies = new Counter(CounterType.Copies);
            Copies.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", device);
            Copies.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", device);
            Copies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", device);
            Statistic.AddCounter(device, Copies);

            Counter Scans = new Counter(CounterType.Scan);
            // Scans.Total is the sum of three readings: 100, 20 and 5 give 125. Mono and Color are
            // left unset.
            Scans.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", device);
            Scans.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", device);
            Scans.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", device);
            Statistic.AddCounter(device, Scans);

            Counter DuplexPages = new Counter(CounterType.DuplexPrint);
            // Here suffix 8 maps to Color and suffix 9 maps to Mono.
            DuplexPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", device);
            DuplexPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", device);
            DuplexPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", device);
            Statistic.AddCounter(device, DuplexPages);

            return;            
        }
    }
}
