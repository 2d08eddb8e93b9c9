/*
 * Reads the page, duplex, scan and copy counters of a Sharp MX C301 over SNMP. The constructor
 * stores the device, and LoadCountersList uses it for every query. LoadCountersList fills eight
 * counters one after another, each through Statistic.AddCounter. Some totals are read directly
 * from the device and others are sums of the fields read. The OID list after the method records
 * which table column holds which kind of rendering. LoadSuppliesList keeps the base behaviour
 * unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;



namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{
    public class MXC301 : SharpStatistics
    {

        public MXC301(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds GeneralPage, Total, DuplexSheets, Printed, Scanned, DuplexScanned, Copied and
        /// TotalScanned, in that order. The helper is called by its full namespace because this
        /// file has no using for SnmpHelpers.
        /// </summary>
        public override void LoadCountersList()
        {



            // GeneralPage uses the base OidGeneral and sets only Total.
            Counter counterGeneralPage = new Counter(CounterType.GeneralPage);
            counterGeneralPage.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counterGeneralPage);

            Counter counterTotal = new Counter(CounterType.Total);
            counterTotal.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice);
            counterTotal.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice);
            // Total is read from .60, not added up. It therefore comes from the device and need
            // not equal Mono plus Color.
            counterTotal.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60", printerDevice);
            Statistic.AddCounter(printerDevice, counterTotal);

            Counter counterDuplex = new Counter(CounterType.DuplexSheets);
            // Suffix .75 in the renderings table, listed below as Total Duplex-TX pages, feeds the
            // duplex sheet counter.
            counterDuplex.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
            Statistic.AddCounter(printerDevice, counterDuplex);


            Counter counterPrinted = new Counter(CounterType.Printed);
            counterPrinted.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice);
            // Color accumulates full color (.63), one-and-two color (.64) and automatic color
            // (.80) renderings. For example, 100 + 20 + 5 gives Color 125.
            counterPrinted.Color += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice);
            counterPrinted.Color += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", printerDevice);
            counterPrinted.Color += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", printerDevice);
            // Printed Total is read from .60 (rendering attempts), independent of the summed Color
            // and the Mono value.
            counterPrinted.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60", printerDevice);
            Statistic.AddCounter(printerDevice, counterPrinted);


            Counter counterScanned = new Counter(CounterType.Scanned);
            // Scanned and DuplexScanned both come from the 9.4 table: .61 is total scanning and
            // .51 is duplex scanning, per the list below.
            counterScanned.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32("1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.61", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanned);

            Counter counterScannedDuplex = new Counter(CounterType.DuplexScanned);
            counterScannedDuplex.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51", printerDevice);
            Statistic.AddCounter(printerDevice, counterScannedDuplex);

            Counter counterCopied = new Counter(CounterType.Copied);
            // Copies use the 10.4 table: .50 is the total, .51 black, and .53 color.
            counterCopied.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50", printerDevice);
            counterCopied.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", printerDevice);
            counterCopied.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53", printerDevice);
            Statistic.AddCounter(printerDevice, counterCopied);

            Counter counterScanner = new Counter(CounterType.TotalScanned);
            // TotalScanned comes from the 5.5 (TX Scans) table and has no total column, so Total
            // is the sum: 400 mono plus 50 color gives 450.
            counterScanner.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61", printerDevice);
            counterScanner.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63", printerDevice);
            counterScanner.Total = counterScanner.Mono + counterScanner.Color;
            Statistic.AddCounter(printerDevice, counterScanner);
        }

        //completed_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60
        //full_black_and_white_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61
        //full_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63
        //one_and_two_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.64
        //automatic_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.80 
        //This counter tracks the amount of paper that Toner specific images have printed to.
        //This specifically is when a page has Toner.
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.65
        //Total Duplex-TX pages
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75
        //rendering_attempts
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60
        //full_black_and_white_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61
        //full_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63
        //one_and_two_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64
        //automatic_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80
        //duplexTX
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.75
        //total scanning
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.61
        //duplex scanning
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51
        //Copied
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.50
        //black
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51
        //color
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53
        //TX Scans
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.61 black and white
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.5.5.63 color
        public override void LoadSuppliesList()
        {
            // Defers entirely to the SharpStatistics supply reading.
            base.LoadSuppliesList();
        }
    }
}
