/*
 * Reads page counters for one printer model over SNMP and records them through
 * Statistic.AddCounter on the shared PrinterDevice. LoadCountersList reads a general counter, then
 * a page counter with total, mono and color, and a color counter that keeps only the sum of its
 * two readings. It then calls GetColorLevelListCounters for the per-color and per-side totals.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorqube8870 : XeroxStatistics, IColorLevelBehavior
    {
        public XeroxColorqube8870(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // The base counter loading is not called; the first counter comes from the base
            // class's OidGeneral.
            Counter counterGeneral = new Counter(CounterType.TotalCopiesPrinted);
            counterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterGeneral);

            Counter counterTotalPagesPrinted = new Counter(CounterType.TotalPagesPrinted);
            // Total, Mono and Color are each read from their own OID; Total is not recomputed from
            // the parts.
            counterTotalPagesPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", PrinterDevice);
            counterTotalPagesPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", PrinterDevice);
            counterTotalPagesPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterTotalPagesPrinted);

            Counter counterTotalColorPrinted = new Counter(CounterType.TotalColorPrinted);
            counterTotalColorPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", PrinterDevice);
            counterTotalColorPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", PrinterDevice);

            counterTotalColorPrinted.Total = counterTotalColorPrinted.Mono + counterTotalColorPrinted.Color;
            // The chained assignment sets Mono to 0 and then Color to 0, so only Total carries the
            // values: Mono 300 and Color 200 leave Total 500 with both parts 0. Total must be
            // computed before this line.
            counterTotalColorPrinted.Color = counterTotalColorPrinted.Mono = 0;

            Statistic.AddCounter(PrinterDevice, counterTotalColorPrinted);

            // Adds nothing, since the returned list is empty; the counters are recorded inside the
            // call.
            PrinterDevice.CountersList.AddRange(GetColorLevelListCounters());
        }

        /// <summary>
        /// Five single-OID totals, for cyan, magenta, yellow, monochrome and colour-side, each
        /// recorded as read; the first Counter created is replaced at once, and result is returned
        /// empty.
        /// </summary>
        public List<Counter> GetColorLevelListCounters()
        {
            List<Counter> result = new List<Counter>();
            Counter counter = new Counter();

            counter = new Counter(CounterType.TotalCyanSheetsPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.90", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counter);

            Counter counterMagenta = new Counter(CounterType.TotalMagentaSheetsPrinted);
            counterMagenta.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.91", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterMagenta);

            Counter counterYellow = new Counter(CounterType.TotalYellowSheetsPrinted);
            counterYellow.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.92", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterYellow);

            Counter counterMonochrome = new Counter(CounterType.SheetsPrintedMonochrome);
            counterMonochrome.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.80", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterMonochrome);

            Counter counterColorsided = new Counter(CounterType.SheetsPrintedPrimaryColour);
            counterColorsided.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.81", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterColorsided);

            return result;
        }
    }
}
