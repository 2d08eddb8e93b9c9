/*
 * Reads page counters for one printer over SNMP and registers them with Statistic. The constructor
 * stores the device in the inherited field that every later SNMP read and log line uses.
 * LoadCountersList then builds eight Counter objects in a fixed sequence, fills Mono, Color and
 * Total from fixed OIDs, and hands each one to Statistic.AddCounter. Supplies are loaded by the
 * base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MX4100N : SharpStatistics
    {
        public MX4100N(PrinterDevice printerDevice)
        {
            // Assigned before logging, because the debug line below reads Manufacturer, Model and
            // IpAddressResolved through this same field.
            base.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter counter = new Counter(CounterType.Coverage);
            // Only Total is filled for this counter, and it is read from the OidGeneral member of
            // the base class rather than from a literal OID.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            Counter counterImpGeral = new Counter(CounterType.Printed);
            counterImpGeral.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", this.printerDevice);
            counterImpGeral.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", this.printerDevice);
            // Total is summed here rather than read from the device; for example, Mono 1200 and
            // Color 300 give a Total of 1500.
            counterImpGeral.Total = counterImpGeral.Mono + counterImpGeral.Color;
            Statistic.AddCounter(this.printerDevice, counterImpGeral);

            // Each counter is identified by the CounterType passed to its constructor, not by its
            // local variable name; this one carries only a Total.
            Counter counterImpAll = new Counter(CounterType.A3);
            counterImpAll.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterImpAll);

            Counter counterImpA3 = new Counter(CounterType.PaperSize);
            counterImpA3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", this.printerDevice);
            // Color is built by adding three readings onto whatever value it holds after
            // construction; starting from 0, readings of 10, 20 and 5 leave it at 35.
            counterImpA3.Color = counterImpA3.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", this.printerDevice);
            counterImpA3.Color = counterImpA3.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", this.printerDevice);
            counterImpA3.Color = counterImpA3.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", this.printerDevice);
            // Total combines Mono with the accumulated Color, so Mono 100 and Color 35 give 135.
            counterImpA3.Total = counterImpA3.Mono + counterImpA3.Color;
            Statistic.AddCounter(this.printerDevice, counterImpA3);

            Counter counterImpLegal = new Counter(CounterType.Printed2Sided);
            counterImpLegal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.61", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterImpLegal);

            Counter counterCopiaPB = new Counter(CounterType.Printed2SidedMono);
            // Here Total comes from its own OID instead of being summed, so it need not equal Mono
            // plus Color.
            counterCopiaPB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", this.printerDevice);
            counterCopiaPB.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", this.printerDevice);
            counterCopiaPB.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterCopiaPB);

            Counter counterCopiaCor = new Counter(CounterType.Scan);
            counterCopiaCor.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.51", this.printerDevice);
            counterCopiaCor.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.12.4.53", this.printerDevice);
            counterCopiaCor.Total = counterCopiaCor.Mono + counterCopiaCor.Color;
            Statistic.AddCounter(this.printerDevice, counterCopiaCor);

            Counter counterCopiaImp = new Counter(CounterType.ScanMultipleDuplex);
            counterCopiaImp.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", this.printerDevice);
            counterCopiaImp.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", this.printerDevice);
            // Summed the same way as the other counters; Mono 40 and Color 2 give a Total of 42.
            counterCopiaImp.Total = counterCopiaImp.Mono + counterCopiaImp.Color;
            Statistic.AddCounter(this.printerDevice, counterCopiaImp);
        }

        public override void LoadSuppliesList()
        {
            // This method adds nothing of its own, so supplies are loaded exactly as the base
            // class does.
            base.LoadSuppliesList();
        }
    }
}
