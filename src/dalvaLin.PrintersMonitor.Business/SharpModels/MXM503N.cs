/*
 * Collects page counters from a Sharp MXM503N over SNMP and records them against the device, while
 * supply readings come from the shared Sharp loader. The constructor stores the device, and every
 * later SNMP read goes to that device. LoadCountersList reads each value with a synchronous Int32
 * SNMP query at a fixed OID. It groups the values into typed Counter objects and passes each one
 * to Statistic.AddCounter as soon as it is built.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels
{
    /// <summary>
    /// Statistics reader for the MXM503N: model-specific counters plus the base supplies.
    /// </summary>
    public class MXM503N : SharpStatistics
    {
        public MXM503N(PrinterDevice printerDevice)
        {
            // This must be assigned before any load method runs, since each SNMP query passes it;
            // the log line then reads its manufacturer, model and resolved address.
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are added in the order built here. A field that is not set keeps whatever
        /// default Counter gives it; for example, the copy counter never sets Color.
        /// </summary>
        public override void LoadCountersList()
        {
            /*** CONTADORES GERAIS ***/
            var counterGeneral = new Counter(CounterType.Printer);
            // The general counter fills Mono as well as Total, unlike the MXM453N and MXM623N.
            counterGeneral.Total = counterGeneral.Mono = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterGeneral);

            /*** CONTADORES DE IMPRESSÃO ***/
            var counterPrint = new Counter(CounterType.PrintAll)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", PrinterDevice)
            };

            Statistic.AddCounter(PrinterDevice, counterPrint);

            var counterPrintBlack = new Counter(CounterType.PrintPb);
            // The chained assignment stores one SNMP reply in both fields, so a reply of 1200
            // gives Mono 1200 and Total 1200 from a single query.
            counterPrintBlack.Total = counterPrintBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterPrintBlack);


            /*** CONTADORES DE CÓPIA ***/

            var counterCopy = new Counter(CounterType.Copier)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", PrinterDevice)
            };

            Statistic.AddCounter(PrinterDevice, counterCopy);

            var counterCopyBlack = new Counter(CounterType.CopierPb);
            // This uses the same single-read pattern as the print counter above, so Total and Mono
            // always match.
            counterCopyBlack.Total = counterCopyBlack.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterCopyBlack);

            // Only this counter and the fax counter set Color, each from a separate OID read.
            var counterPrintSize = new Counter(CounterType.PrinterSize)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50", PrinterDevice),
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51", PrinterDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.53", PrinterDevice)
            };

            Statistic.AddCounter(PrinterDevice, counterPrintSize);

            // Network In reads the same OID (9.4.51) that the MXM453N uses for mono scans.
            var counterIn = new Counter(CounterType.NetworkIn) // -- ENTRADA TOTAL ICP
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, counterIn);

            // Like Network In, this counter sets Total alone.
            var counterOut = new Counter(CounterType.NetworkOut) // -- SAIDA TOTAL MP
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.61", PrinterDevice),
            };

            Statistic.AddCounter(PrinterDevice, counterOut);

            var counterFax = new Counter(CounterType.Fax);

            // The fax counter is filled with the 10.4 values.
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", PrinterDevice);
            counterFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", PrinterDevice);
            counterFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterFax);
        }

        /// <summary>
        /// Supplies need no model-specific OIDs, so the override only defers to the shared Sharp
        /// loader.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList(); //Carrega os Sumários de TONERS
        }
    }
}
