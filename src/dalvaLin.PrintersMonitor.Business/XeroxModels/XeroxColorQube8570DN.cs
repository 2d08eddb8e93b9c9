/*
 * Reads page counters for one printer model over SNMP and records them through
 * Statistic.AddCounter on the shared PrinterDevice. LoadCountersList reads a general counter, then
 * a page counter with total, mono and color, and a color counter whose total is the sum of its
 * parts. It then calls GetColorLevelListCounters for the per-color and per-side totals. Supplies
 * are handled entirely by the base class.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxColorqube8570dn : XeroxStatistics, IColorLevelBehavior
    {
        public XeroxColorqube8570dn(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The base counter loading is not called; every counter comes from the OIDs read here, the
        /// first one from the base class's OidGeneral.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter counterGeneral = new Counter(CounterType.TotalCopiesPrinted);
            counterGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterGeneral);

            Counter counterTotalPagesPrinted = new Counter(CounterType.TotalPagesPrinted);
            // Total, Mono and Color are each read from their own OID, so Total here is not
            // recomputed from the parts.
            counterTotalPagesPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1", PrinterDevice);
            counterTotalPagesPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", PrinterDevice);
            counterTotalPagesPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", PrinterDevice);

            Statistic.AddCounter(PrinterDevice, counterTotalPagesPrinted);

            Counter counterTotalColorPrinted = new Counter(CounterType.TotalColorPrinted);
            counterTotalColorPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", PrinterDevice);
            counterTotalColorPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", PrinterDevice);

            // Example: Mono 120 and Color 80 give Total 200.
            counterTotalColorPrinted.Total = counterTotalColorPrinted.Mono + counterTotalColorPrinted.Color;

            Statistic.AddCounter(PrinterDevice, counterTotalColorPrinted);

            // GetColorLevelListCounters records its counters through Statistic.AddCounter itself
            // and returns an empty list, so this AddRange adds nothing more.
            PrinterDevice.CountersList.AddRange(GetColorLevelListCounters());
        }

        /// <summary>
        /// Reads cyan, magenta and yellow totals plus monochrome and colour-side totals, one OID
        /// each and each recorded as it is read; result is never filled, so callers get an empty
        /// list.
        /// </summary>
        public List<Counter> GetColorLevelListCounters()
        {
            List<Counter> result = new List<Counter>();

            Counter counterCyan = new Counter(CounterType.TotalCyanSheetsPrinted);
            counterCyan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.90", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, counterCyan);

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

        /// <summary>
        /// Supply reading is left entirely to the base class.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
