/*
 * Reads this Sharp model's counters over SNMP and records six per poll, in order: general, print,
 * black-and-white print, copy, a NetworkOut counter and scan. Most counters take one read and copy
 * it into both Total and Mono. The NetworkOut counter falls back to a second OID when the first
 * read comes back non-positive. Supplies come unchanged from the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    public class MXM753N : SharpStatistics
    {
        public MXM753N(PrinterDevice printerDevice)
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

            var counterPrint = new Counter(CounterType.PrintAll);
            // Total and Mono both come from the single read ending in 60, so no separate mono
            // figure is kept for print. Copy below works the same way.
            counterPrint.Total = counterPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterPrint);

            /*** CONTADORES DE IMPRESSÃO PRETO E BRANCO ***/
            var counterPrintBlack = new Counter(CounterType.PrintPb);
            counterPrintBlack.Total = counterPrintBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterPrintBlack);


            /*** CONTADORES DE CÓPIA ***/

            var counterCopy = new Counter(CounterType.Copier);
            counterCopy.Total = counterCopy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterCopy);

            // counterCopyBlack is recorded with CounterType.NetworkOut.
            var counterCopyBlack = new Counter(CounterType.NetworkOut);
            counterCopyBlack.Total = counterCopyBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.60", PrinterDevice);

            // A result of zero or below triggers one retry on the OID ending in 61. For example,
            // if the first read gives 0 and the second gives 240, Total and Mono both become 240.
            // The fallback result is kept even if it is also zero or negative.
            if (counterCopyBlack.Total <= 0)
            {
                counterCopyBlack.Total = counterCopyBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.61", PrinterDevice);
            }

            Statistic.AddCounter(PrinterDevice, counterCopyBlack);


            // counterPrintSize holds the scan counter. Its three fields are read separately, so
            // Total is the device's figure and is not derived from Mono and Color.
            var counterPrintSize = new Counter(CounterType.ScanAll)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", PrinterDevice)
            };

            Statistic.AddCounter(PrinterDevice, counterPrintSize);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList(); //Carrega os Sumários de TONERS
        }
    }
}
