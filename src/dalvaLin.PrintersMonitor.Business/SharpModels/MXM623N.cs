/*
 * Reads this Sharp model's counters over SNMP and records five per poll: general, print, copy,
 * black-and-white print and scan. Each is passed to Statistic.AddCounter in that order. No
 * black-and-white copy counter is recorded. The supply override only calls the base method, so
 * supplies match SharpStatistics.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXM623N : SharpStatistics
    {
        public MXM623N(PrinterDevice printerDevice)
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

            Statistic.AddCounter(PrinterDevice, counterGeneral);

            /*** CONTADORES DE IMPRESSÃO ***/
            var counterPrint = new Counter(CounterType.PrintAll)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", PrinterDevice)
            };

            // Print and copy counters take Total and Mono from separate OIDs, ending in 60 and 61.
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
            // A single read sets both Total and Mono of the black-and-white print counter.
            counterPrintBlack.Total = counterPrintBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterPrintBlack);


            /*** CONTADORES DE SCAN ***/

            var counterScan = new Counter(CounterType.ScanAll)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", PrinterDevice)
            };

            // All three scan fields are read separately from the device. Total is therefore the
            // device's own figure and need not equal Mono plus Color, unlike models that sum the
            // two.
            Statistic.AddCounter(PrinterDevice, counterScan);
        }

        public override void LoadSuppliesList()
        {
            // Only the base summary is loaded, and no model-specific supplies are added.
            base.LoadSuppliesList(); //Carrega os Sumários de TONERS
        }
    }
}
