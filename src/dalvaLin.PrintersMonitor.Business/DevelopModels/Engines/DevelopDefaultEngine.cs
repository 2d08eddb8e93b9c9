/*
 * Holds the standard Develop counter reading, which model classes use as a helper. A model builds
 * it on its own PrinterDevice and calls LoadCountersList, which adds nineteen counters in a fixed
 * order through Statistic.AddCounter: the general count, mono and colour pairs for printed,
 * procurement and their coverage, then single totals for duplex, scanner, drum, task and
 * original-unit readings, and two overall totals. It also overrides the serial number lookup with
 * a read of one fixed OID. Models remove or append counters after this call, so they rely on the
 * order and types set here.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.DevelopModels.Engines
{
    public class DevelopDefaultEngine : DevelopStatistics
    {
        /// <summary>
        /// Logging comes after the device is stored, since the message reads its model and resolved
        /// address.
        /// </summary>
        public DevelopDefaultEngine(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Develop 1 requested from printer => " + PrinterDevice.Model + " with ip => " +
                               PrinterDevice.IpAddressResolved);
        }

        public override string GetSerialNumber()
        {
            string oid = "1.3.6.1.2.1.43.5.1.1.17.1 ";
            var serialNumber = SnmpHelper.GetResponse(oid, PrinterDevice);
            // The serial number is the raw SNMP response turned into text with no parsing or
            // trimming.
            return serialNumber.ToString();
        }

        /// <summary>
        /// One call makes twenty-four GetResponseInt32 reads in sequence, one or two per counter.
        /// </summary>
        public override void LoadCountersList()
        {
            var countersGeneral = new Counter(CounterType.General)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
            };
            // General carries only a Total from the base class's OidGeneral.
            Statistic.AddCounter(PrinterDevice, countersGeneral);

            // Total Printed
            var oidValue = new Counter(CounterType.Printed)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", PrinterDevice)
            };
            // Printed reads row .1 as Mono and row .2 as Color at index .2 of column .5, and Total
            // is their sum, so 900 + 100 gives 1000.
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // Procurement
            oidValue = new Counter(CounterType.Procurement)
            {
                // Procurement - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", PrinterDevice)
            };
            // Procurement uses the same rows at index .1 instead of .2, and Total is again Mono
            // plus Color.
            oidValue.Total = oidValue.Mono + oidValue.Color;
            Statistic.AddCounter(PrinterDevice, oidValue);

            // Impresion Covarage
            oidValue = new Counter(CounterType.ImpresionCovarage)
            {
                // Procurement - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1 + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", PrinterDevice)
            };
            // The second reading is added after construction, so Total is the sum of two OIDs: 40
            // from the first and 2 from the second give 42. Mono and Color are not assigned for
            // this counter.
            oidValue.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedCovarage
            oidValue = new Counter(CounterType.PrintedCovarage)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2 (Mono) + OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2 (Magenta)
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", PrinterDevice)
            };
            // Coverage counters read column .7 with the same row and index pattern as Printed and
            // Procurement.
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
            // Duplex is one scalar OID ending .0, so only Total is set.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedScanner
            oidValue = new Counter(CounterType.PrintedScanner)
            {
                // Total PrintedScanner - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.14", PrinterDevice)
            };
            // This counter and the next nine each take one Total from the consecutive suffixes
            // .1.14 to .1.23 of the same vendor table, one counter per suffix in order.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // PrintedScannerMono
            oidValue = new Counter(CounterType.PrintedScannerMono)
            {
                // Total PrintedScannerMono - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.15", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // OriginalUnitPromotted
            oidValue = new Counter(CounterType.OriginalUnitPromotted)
            {
                // Total OriginalUnitPromotted - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.16", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // OriginalUnitOthers
            oidValue = new Counter(CounterType.OriginalUnitOthers)
            {
                // Total OriginalUnitOthers - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.17", PrinterDevice)
            };
            // DevelopIneo3351 removes this counter after the engine runs and reads suffix .1.17
            // again under PrintedScannerMono.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitPromotted
            oidValue = new Counter(CounterType.DrumUnitPromotted)
            {
                // Total DrumUnitPromotted - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.18
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.18", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitCopied
            oidValue = new Counter(CounterType.DrumUnitCopied)
            {
                // Total DrumUnitCopied - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.19
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.19", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitCopiedMono
            oidValue = new Counter(CounterType.DrumUnitCopiedMono)
            {
                // Total DrumUnitCopiedMono - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.20
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.20", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // TaskScannedPrinted
            oidValue = new Counter(CounterType.TaskScannedPrinted)
            {
                // Total TaskScannedPrinted - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.21
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.21", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // DrumUnitScannedPrinted
            oidValue = new Counter(CounterType.DrumUnitScannedPrinted)
            {
                // Total DrumUnitScannedPrinted - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.22
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.22", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // OriginalUnitScannePrintedd
            oidValue = new Counter(CounterType.OriginalUnitScannePrinted)
            {
                // Total OriginalUnitScannePrinted - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.23
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1.23", PrinterDevice)
            };
            Statistic.AddCounter(PrinterDevice, oidValue);

            // TotalPrinted
            oidValue = new Counter(CounterType.TotalPrinted)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1", PrinterDevice)
            };
            // TotalPrinted and Scanned read the same .3 table as the ImpresionCovarage readings,
            // but from columns .5 and .6 instead of .9 and .10.
            Statistic.AddCounter(PrinterDevice, oidValue);

            // Scanned
            oidValue = new Counter(CounterType.Scanned)
            {
                // Total Printed - OID => 1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1", PrinterDevice)
            };
            // Scanned is the last counter added here, so counters that models append after calling
            // this method come after it.
            Statistic.AddCounter(PrinterDevice, oidValue);
        }
    }
}
