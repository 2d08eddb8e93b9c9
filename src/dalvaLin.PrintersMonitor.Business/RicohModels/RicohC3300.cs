/*
 * Reads this model's page, copy, scan and fax counters over SNMP and registers each one as a
 * Counter for the monitored device. The constructor stores the device and logs its make, model and
 * resolved address. LoadCountersList queries one OID per value, derives any missing part, and
 * hands each finished counter to Statistic.AddCounter before building the next. Supplies are left
 * entirely to the base class.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohC3300 : RicohStatistics
    {
        public RicohC3300(Monitor.Business.PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter;

            //TOTAL
            counter = new Counter(CounterType.TotalImpressions);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.PrinterDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.21", this.PrinterDevice);
            // Mono is derived rather than read: Total 1000 and Color 300 give 700. Nothing clamps
            // the result, so a Color reading above Total gives a negative Mono.
            counter.Mono = counter.Total - counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL B/N
            counter = new Counter(CounterType.BlackAndWhite);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.19", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.20", this.PrinterDevice);
            // Here both halves are read from their own OIDs and Total is their sum, e.g. Color 40
            // and Mono 60 give Total 100.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL A4
            counter = new Counter(CounterType.TotalA4);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.18", this.PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL COPIA
            counter = new Counter(CounterType.Copies);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.75", this.PrinterDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.76", this.PrinterDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL SCAN
            counter = new Counter(CounterType.TotalScanner);
            // Scanner and fax counters carry only a Total; Mono and Color keep whatever the
            // Counter constructor sets.
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.66", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL FAX
            counter = new Counter(CounterType.TotalFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.67", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);
            //TOTAL A3
            counter = new Counter(CounterType.TotalA3);
            // The chained assignment stores one reading in both Mono and Total, so this counter is
            // all monochrome and Color is never set.
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6", this.PrinterDevice);
            Statistic.AddCounter(this.PrinterDevice, counter);
        }

        public override void LoadSuppliesList()
        {
            // Delegates straight to the base implementation, so behaviour matches not overriding
            // it.
            base.LoadSuppliesList();
        }
    }
}
