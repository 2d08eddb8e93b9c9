/*
 * Reads a Develop ineo 458 over SNMP without the default engine. It adds eight counters itself,
 * which match the engine's first nine in types and OIDs except that no ImpresionCovarage counter
 * is read. Paired counters take Mono from the .1 row and Color from the .2 row of the vendor table
 * and set Total to their sum; the others carry only a Total.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels
{
    public class DevelopIneo458 : DevelopStatistics
    {
        /// <summary>
        /// The device is stored before logging because the log message reads its manufacturer,
        /// model and resolved address.
        /// </summary>
        public DevelopIneo458(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            var countersGeneral = new Counter(CounterType.General)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
            };
            // General takes only a Total from the shared OidGeneral, and no mono or colour split
            // is set here.
            Statistic.AddCounter(PrinterDevice, countersGeneral);

            // Total Printed
            var oidValue = new Counter(CounterType.Printed)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", PrinterDevice)
            };
            // Total is derived, not read: Mono 1200 and Color 300 give Total 1500.
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // Procurement
            oidValue = new Counter(CounterType.Procurement)
            {
                // Procurement - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", PrinterDevice)
            };
            // Procurement reads index .1 of the same table rows where Printed reads index .2.
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedCovarage
            oidValue = new Counter(CounterType.PrintedCovarage)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", PrinterDevice)
            };
            // Coverage counters read column .7 of the table instead of .5, with the same row and
            // index suffixes as Printed and Procurement.
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // ProcurementCovarage
            oidValue = new Counter(CounterType.ProcurementCovarage)
            {
                // Procurement Covarage - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", PrinterDevice)
            };
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // Printed Duplex
            oidValue = new Counter(CounterType.PrintedDuplex)
            {
                // Total Printed Duplex - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", PrinterDevice)
            };
            // Duplex comes from a single scalar OID ending .0, so it has a Total only.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedScanner
            oidValue = new Counter(CounterType.PrintedScanner)
            {
                // Total PrintedScanner - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedScannerMono
            oidValue = new Counter(CounterType.PrintedScannerMono)
            {
                // Total PrintedScannerMono - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", PrinterDevice)
            };
            // The two scanner counters read suffixes .1.14 and .1.15, the same OIDs the engine
            // uses, and nothing after them is read for this model.
            Statistic.AddCounter(PrinterDevice, oidValue);
        }
    }
}
