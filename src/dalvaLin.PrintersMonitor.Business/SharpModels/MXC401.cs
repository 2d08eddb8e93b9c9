/*
 * Reads the counters of a Sharp MX C401 over SNMP. Most totals are sums of mono and color
 * readings, and some color values combine several color-mode columns. Copies are summed across two
 * tables, and copy Color is derived by subtraction. The long comment block after the method lists
 * table columns and their meanings. LoadSuppliesList keeps the base behaviour.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

using dalvaLin.PrintersMonitor.Business.SnmpHelpers;



namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SharpModels

{
    public class MXC401 : SharpStatistics
    {

        public MXC401(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds GeneralPage, Total, DuplexSheets, Printed, Scanned, DuplexScanned and Copied, in
        /// that order. Every value is a separate GetResponseInt32 call on the stored device.
        /// </summary>
        public override void LoadCountersList()
        {

            Counter counterMono = new Counter(CounterType.GeneralPage);
            counterMono.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.61", printerDevice);
            // Color adds the .63, .64 and .80 columns of the 5.4 table. For example, 300 + 40 + 10
            // = 350, and with Mono 700 the GeneralPage Total is 1050.
            counterMono.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.63", printerDevice);
            counterMono.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.64", printerDevice);
            counterMono.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.80", printerDevice);
            counterMono.Total = counterMono.Mono + counterMono.Color;
            Statistic.AddCounter(printerDevice, counterMono);


            Counter counterTotal = new Counter(CounterType.Total);
            // Total adds the .61 and .63 columns; the .60 column is not read.
            counterTotal.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61", printerDevice);
            counterTotal.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63", printerDevice);
            counterTotal.Total = counterTotal.Mono + counterTotal.Color;
            Statistic.AddCounter(printerDevice, counterTotal);

            Counter counterDuplex = new Counter(CounterType.DuplexSheets);
            // Suffix .75 of the renderings table feeds the duplex sheet count.
            counterDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75", printerDevice);
            Statistic.AddCounter(printerDevice, counterDuplex);

            Counter counterPrinted = new Counter(CounterType.Printed);
            counterPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61", printerDevice);
            // As with GeneralPage, the three color-mode columns of the 4.4 table are summed into
            // Color, and Total is Mono plus Color.
            counterPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63", printerDevice);
            counterPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64", printerDevice);
            counterPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80", printerDevice);

            counterPrinted.Total = counterPrinted.Mono + counterPrinted.Color;
            Statistic.AddCounter(printerDevice, counterPrinted);


            Counter counterScanned = new Counter(CounterType.Scanned);
            // Scanned and DuplexScanned read the .61 and .51 columns of the 10.4 table.
            counterScanned.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.61", printerDevice);
            Statistic.AddCounter(printerDevice, counterScanned);

            Counter counterScannedDuplex = new Counter(CounterType.DuplexScanned);
            counterScannedDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51", printerDevice);
            Statistic.AddCounter(printerDevice, counterScannedDuplex);

            Counter counterCopied = new Counter(CounterType.Copied);
            // Copy Total and Mono are each summed across the 6.4 and 11.4 tables.
            counterCopied.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50", printerDevice);
            counterCopied.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.11.4.50", printerDevice);

            counterCopied.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51", printerDevice);
            counterCopied.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2385.1.1.19.2.1.3.11.4.51", printerDevice);
            // Color is not read but derived as Total minus Mono. For example, totals of 900 + 100
            // = 1000 and mono readings of 600 + 40 = 640 give Color 360. If the mono sum exceeds
            // the total sum, Color comes out negative.
            counterCopied.Color = counterCopied.Total - counterCopied.Mono;
            Statistic.AddCounter(printerDevice, counterCopied);
        }
        //2 Printed
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80

        //5 Scanned
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.60 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.61 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.63

        //4 Copied
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.53

        //0Completed renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63
        //1Printed
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63
        //5Scanned
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.60
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.61
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.63
        //4Copied
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.51
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.53

        //Complete counter
        // .1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4
        //completed_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.10
        //full_black_and_white_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.20
        //full_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.30
        //one_and_two_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.40
        //automatic_color_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.50
        //royal_blue_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.60
        //light_green_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.70
        //This counter tracks the amount of paper that Toner specific images have printed to. This specifically is when a page has Toner.
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.75
        //incomplete_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.20
        //rendering_attempts
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.20
        //Printer
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4
        //completed_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.10
        //black_and_white
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.20
        //full_color
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.30
        //one_and_two_color
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.40
        //automatic_color
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.50
        //royal_blue
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.60
        //light_green
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.70
        //Toner_images
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.10.75
        //incomplete_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.20
        //rendering_attempts
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.20
        //Copy
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4
        //completed_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.10.10
        //black
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.10.20
        //color
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.10.30
        //incomplete_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.20
        //rendering_attempts
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.20
        //Scanner
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5
        //completed_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.10.10
        //black_and_white
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.10.20
        //color
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.10.30
        //incomplete_renderings
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.20
        //rendering_attempts
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.8.5.20
        // Duplex_TX_pages 
        //.1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.10.75
        public override void LoadSuppliesList()
        {
            // Forwards to the base supply reading with nothing added.
            base.LoadSuppliesList();
        }

    }
}
