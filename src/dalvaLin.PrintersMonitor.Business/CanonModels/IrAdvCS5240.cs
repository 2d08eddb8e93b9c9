/*
 * Builds this model's counters directly from Canon counter OIDs instead of through an engine. Six
 * values are read first and reused: the paper total, mono, and four color categories summed into
 * one color figure. Page totals follow, then one POD counter per color category. Supplies, serial
 * number and capability flags stay with the base class.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.CanonModels
{
    public class IrAdvCS5240 : CanonStatistics
    {
        public IrAdvCS5240(Monitor.Business.PrinterDevice printerDevice) { printer = printerDevice; FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}"); }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }

        ///.1.3.6.1.4.1.1602.1.11.1.3.1.3.101 Total
        ///.1.3.6.1.4.1.1602.1.11.1.3.1.4.108 Black/Mono
        ///.1.3.6.1.4.1.1602.1.11.1.3.1.4.229 Full Color
        ///.1.3.6.1.4.1.1602.1.11.1.3.1.4.230 Two Colors
        ///.1.3.6.1.4.1.1602.1.11.1.3.1.4.321 Single Color
        ///.1.3.6.1.4.1.1602.1.11.1.3.1.4.322 Highlight Color
        public override void LoadCountersList()
        {
            // Total comes from the inherited OidGeneral; the other five reads share one counter
            // column and are kept in locals because the POD counters reuse them.
            int totalPrints = SnmpHelper.GetResponseInt32(OidGeneral, printer);
            int mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.108", printer);
            int fullColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.229", printer);
            int custom1 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.321", printer);
            int custom2 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.230", printer);
            int custom3 = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.322", printer);

            // Color sums every non-mono category: with fullColor 100, custom1 5, custom2 10 and
            // custom3 2, the counter gets Color 117. Total is read independently, so Mono plus
            // Color need not equal it.
            Counter totalPrintCounter = new Counter(CounterType.C_TOTAL_PAPERS) { Total = totalPrints, Mono = mono, Color = fullColor + custom1 + custom2 + custom3 };
            Statistic.AddCounter(printer, totalPrintCounter);

            // Pages use other indexes in the same column: Total from .101, Mono summing .112 and
            // .113, and Color summing .122 and .123.
            Counter pagesCounter = new Counter(CounterType.C_TOTAL_PAGES) { Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.101", printer) };
            pagesCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.112", printer);
            pagesCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.113", printer);
            pagesCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.122", printer);
            pagesCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1602.1.11.1.3.1.4.123", printer);
            Statistic.AddCounter(printer, pagesCounter);

            //PodSize
            Counter podCounter = new Counter(CounterType.C_POD1) { Total = fullColor, Color = fullColor };
            // Each color category becomes its own POD counter with Total equal to Color: full
            // color (.229) goes to POD1, .230 to POD2, .321 to POD3 and .322 to POD5. No POD4 is
            // produced here.
            Statistic.AddCounter(printer, podCounter);

            Counter cPod2Counter = new Counter(CounterType.C_POD2) { Total = custom2, Color = custom2 };
            Statistic.AddCounter(printer, cPod2Counter);

            Counter cPod3Counter = new Counter(CounterType.C_POD3) { Total = custom1, Color = custom1 };
            Statistic.AddCounter(printer, cPod3Counter);

            Counter cPod5Counter = new Counter(CounterType.C_POD5) { Total = custom3, Color = custom3 };
            Statistic.AddCounter(printer, cPod5Counter);

        }


    }
}
