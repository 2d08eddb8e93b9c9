/*
 * Reads this Sharp model's usage counters over SNMP and records six of them per poll: general,
 * print, copy, black-and-white print, black-and-white copy and scan. Counters are built one at a
 * time, and each is passed to Statistic.AddCounter right after its reads, in that order.
 * Capability flags, firmware and supplies come from SharpStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXM453N : SharpStatistics
    {
        public MXM453N(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            /*** CONTADORES GERAIS ***/
            var counterGeneral = new Counter(CounterType.Printer)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice)
            };

            // OidGeneral comes from SharpStatistics, unlike the literal OIDs below, so the general
            // total follows whatever the base class defines.
            Statistic.AddCounter(PrinterDevice, counterGeneral);

            /*** CONTADORES DE IMPRESSÃO ***/

            var counterPrint = new Counter(CounterType.PrintAll)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", PrinterDevice)
            };

            Statistic.AddCounter(PrinterDevice, counterPrint);


            /*** CONTADORES DE CÓPIA ***/

            var counterCopy = new Counter(CounterType.Copier)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", PrinterDevice)
            };

            Statistic.AddCounter(PrinterDevice, counterCopy);


            /*** CONTADORES DE IMPRESSÃO PRETO E BRANCO ***/
            var counterPrintBlack = new Counter(CounterType.PrintPb);
            // One read fills both Total and Mono, so a count of 500 gives 500 in each field.
            counterPrintBlack.Total = counterPrintBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterPrintBlack);


            /*** CONTADORES DE CÓPIA PRETO E BRANCO ***/
            var counterCopyBlack = new Counter(CounterType.CopierPb)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", PrinterDevice),
            };
            // Mono copies Total after the initializer. This gives the same Total = Mono result as
            // the black-and-white print counter, with an extra step.
            counterCopyBlack.Mono = counterCopyBlack.Total;

            Statistic.AddCounter(PrinterDevice, counterCopyBlack);


            /*** CONTADORES DE SCAN ***/

            var counterScan = new Counter(CounterType.ScanAll)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.53", PrinterDevice),
            };

            // Total is not read from the device but is the sum of the two reads. For example, 120
            // mono and 30 colour scans give a Total of 150.
            counterScan.Total = counterScan.Mono + counterScan.Color;

            Statistic.AddCounter(PrinterDevice, counterScan);
        }
    }
}
