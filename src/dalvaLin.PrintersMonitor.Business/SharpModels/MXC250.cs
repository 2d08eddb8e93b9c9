/*
 * Reads the page counters of a Sharp MX C250 over SNMP and records them against the device. The
 * constructor stores the device in the inherited printerDevice field. LoadCountersList passes that
 * field to every SnmpHelper.GetResponseInt32 call and to Statistic.AddCounter. Each counter is
 * created, filled from one or more OIDs, and handed to Statistic.AddCounter before the next one is
 * built.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{
    /// <summary>
    /// Sharp MX C250
    /// </summary>
    public class MXC250 : SharpStatistics
    {
        public MXC250(PrinterDevice printerDevice)
        {
            // LoadCountersList reads this inherited field for every request, so the device given
            // here is the one that gets queried and credited.
            this.printerDevice = printerDevice;
            // Logged at debug level before any SNMP request, so the device is identified even when
            // a later read fails.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Reads five counters in a fixed sequence. GeneralPage comes from the inherited
        /// OidGeneral, and Total, Printed, TotalScanned and Copied come from the vendor table
        /// listed at the end of the method. Each value is a separate GetResponseInt32 call.
        /// </summary>
        public override void LoadCountersList()
        {

            // Only Total is set for GeneralPage. Its OID is defined by the SharpStatistics base,
            // not here.
            Counter counterGeneralPage = new Counter(CounterType.GeneralPage);
            counterGeneralPage.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterGeneralPage);

            Counter counterTotal = new Counter(CounterType.Total);
            // Total, Printed and Copied take all three fields directly from the device. Suffix 60
            // (50 for copies) fills Total, 61 (51) fills Mono, and 63 (53) fills Color, as in the
            // reference list below.
            counterTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);
            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice);
            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice);
            Statistic.AddCounter(printerDevice, counterTotal);

            Counter counterPrinted = new Counter(CounterType.Printed);
            counterPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", printerDevice);
            counterPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice);
            counterPrinted.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrinted);

            // The scan table has a .60 entry in the list below, but it is not read; only the mono
            // and color columns are queried.
            Counter counterScanned = new Counter(CounterType.TotalScanned);
            counterScanned.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.61", printerDevice);
            counterScanned.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.63", printerDevice);
            // The scan Total is derived rather than read: 1200 mono plus 300 color gives 1500.
            counterScanned.Total = counterScanned.Mono + counterScanned.Color;
            Statistic.AddCounter(printerDevice, counterScanned);

            Counter counterCopied = new Counter(CounterType.Copied);
            counterCopied.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50", printerDevice);
            counterCopied.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51", printerDevice);
            counterCopied.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.53", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopied);


            //0 Completed renderings
            //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60 1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61 1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63
            //1 Printed
            //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60 .1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61 .1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63
            //5 Scanned
            //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.60 .1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.61 .1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.63
            //4 Copied
            //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50 .1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51 .1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.53


        }
    }
}
