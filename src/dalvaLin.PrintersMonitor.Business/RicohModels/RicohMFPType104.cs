/*
 * Reads a multifunction device's page counters over SNMP by walking a 99-row table. Each row
 * supplies a function code, a channel type, a color type, a function flag and a page count. Each
 * row's page count is sorted by those codes into seven Counter objects, which are registered with
 * Statistic.AddCounter after a Total counter read from OidGeneral. LoadSuppliesList lets the base
 * class fill printerDevice.SuppliesList and then takes a serial number out of each matching toner
 * description. Every SNMP read depends on the printerDevice that the constructor stores.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    /// <summary>
    /// Overrides only counter and supply loading, so capability flags and the firmware string come
    /// from RicohStatistics.
    /// </summary>
    public class RicohMFPType104 : RicohStatistics
    {

        /// <summary>
        /// Stores the device in the inherited field that every SnmpHelper call in this class uses;
        /// the debug line reads three device properties, so the device must be set before logging.
        /// </summary>
        public RicohMFPType104(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Adds the Total counter first and the seven table-derived counters only after the loop,
        /// so an exception inside the loop leaves just the Total counter registered.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter total = new(CounterType.Total);
            // Only Total is set here; Mono and Color keep whatever Counter gives them by default.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, total);

            // Each string is a column prefix, and the row index is appended to it: for row 7 the
            // page-count OID is printPageCount + "7". The five columns share the same row
            // numbering.
            string printEnable = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1.";
            string printFuncSupplied = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.3.1.";
            string printChannelTypeSupplied = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.5.1.";
            string printColor = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.6.1.";
            string printPageCount = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.";

            // Some variable names differ from the type they are reported under: printTotalColor
            // goes out as TotalPrinted and printTotalFaxes as ColorPrints, so consumers see these
            // sums under those CounterType values.
            Counter printTotalMono = new(CounterType.MonoPrints);
            Counter printTotalDuplex = new(CounterType.Duplex);
            Counter printTotalColor = new(CounterType.TotalPrinted);
            Counter printTotalCopies = new(CounterType.CopyMono);
            Counter printTotalScans = new(CounterType.ScanSent);
            Counter printTotalPrintedPages = new(CounterType.TotalPrintedPages);
            Counter printTotalFaxes = new(CounterType.ColorPrints);

            // All rows from 1 to 99 are queried whatever the device returns, with four reads per
            // row before any page count is fetched.
            for (int i = 1; i < 100; i++)
            {
                int printEnableCounter = SnmpHelper.GetResponseInt32(printEnable + i.ToString(), printerDevice);
                int printChannelType = SnmpHelper.GetResponseInt32(printChannelTypeSupplied + i.ToString(), printerDevice);
                int printColorType = SnmpHelper.GetResponseInt32(printColor + i.ToString(), printerDevice);
                int printFuncType = SnmpHelper.GetResponseInt32(printFuncSupplied + i.ToString(), printerDevice);

                // The function code picks the target counter: 1 printTotalMono, 2
                // printTotalCopies, 3 printTotalScans, 5 printTotalFaxes, 6
                // printTotalPrintedPages. Any other value, 4 included, adds nothing.
                switch (printEnableCounter)
                {
                    case 1:
                        // Channel type 1 rows feed only the function's own counter. Color type 3
                        // goes to Mono and color type 1 goes to Color, and any other color type is
                        // skipped.
                        if (printChannelType == 1)
                        {
                            if (printColorType == 3)
                            {
                                // The page count is read only once a row matches, so a row that
                                // matches nothing costs no fifth request. Example: code 1, channel
                                // 1, color 3, flag 2 and a count of 500 add 500 to
                                // printTotalMono.Mono and 500 to printTotalDuplex.Mono.
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalMono.Mono = printTotalMono.Mono + pageCounter;

                                // A flag of 2 also adds the same pages to printTotalDuplex, which
                                // therefore sums across all functions except code 5.
                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }

                            // Color types 3 and 1 cannot both hold, so at most one of these two
                            // blocks runs per row.
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalMono.Color = printTotalMono.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }
                        }

                        // Channel type 2 rows are counted twice. Example: code 1, channel 2, color
                        // 1 and a count of 40 add 40 to printTotalColor.Color and 40 to
                        // printTotalMono.Color.
                        if (printChannelType == 2)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Mono = printTotalColor.Mono + pageCounter;
                                printTotalMono.Mono = printTotalMono.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }

                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Color = printTotalColor.Color + pageCounter;
                                printTotalMono.Color = printTotalMono.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }
                        }
                        break;

                    // Code 2 follows the same layout as code 1, with printTotalCopies as the
                    // function counter.
                    case 2:
                        if (printChannelType == 1)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalCopies.Mono = printTotalCopies.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalCopies.Color = printTotalCopies.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }

                        }

                        if (printChannelType == 2)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Mono = printTotalColor.Mono + pageCounter;
                                printTotalCopies.Mono = printTotalCopies.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Color = printTotalColor.Color + pageCounter;
                                printTotalCopies.Color = printTotalCopies.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }

                        }
                        break;
                    // For code 3 the second block tests channel type 3, not 2. Scan rows with
                    // channel 3 also feed printTotalColor, and scan rows with channel 2 add
                    // nothing.
                    case 3:
                        if (printChannelType == 1)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalScans.Mono = printTotalScans.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalScans.Color = printTotalScans.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }

                        }
                        if (printChannelType == 3)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Mono = printTotalColor.Mono + pageCounter;
                                printTotalScans.Mono = printTotalScans.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Color = printTotalColor.Color + pageCounter;
                                printTotalScans.Color = printTotalScans.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }

                        }
                        break;
                    // Code 5 rows never touch printTotalDuplex. Each addition makes its own
                    // page-count read, so a channel 2 row is requested twice and the two counters
                    // each get the value of their own read.
                    case 5:
                        if (printChannelType == 1)
                        {
                            if (printColorType == 3)
                            {
                                printTotalFaxes.Mono = printTotalFaxes.Mono + SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                            }
                            if (printColorType == 1)
                            {
                                printTotalFaxes.Color = printTotalFaxes.Color + SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                            }

                        }
                        if (printChannelType == 2)
                        {
                            if (printColorType == 3)
                            {
                                printTotalColor.Mono = printTotalColor.Mono + SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalFaxes.Mono = printTotalFaxes.Mono + SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                            }
                            if (printColorType == 1)
                            {
                                printTotalColor.Color = printTotalColor.Color + SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalFaxes.Color = printTotalFaxes.Color + SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                            }

                        }
                        break;
                    // Code 6 mirrors code 1, with printTotalPrintedPages as the function counter.
                    case 6:
                        if (printChannelType == 1)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalPrintedPages.Mono = printTotalPrintedPages.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalPrintedPages.Color = printTotalPrintedPages.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }

                        }
                        if (printChannelType == 2)
                        {
                            if (printColorType == 3)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Mono = printTotalColor.Mono + pageCounter;
                                printTotalPrintedPages.Mono = printTotalPrintedPages.Mono + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Mono = printTotalDuplex.Mono + pageCounter;
                                }
                            }
                            if (printColorType == 1)
                            {
                                int pageCounter = SnmpHelper.GetResponseInt32(printPageCount + i.ToString(), printerDevice);
                                printTotalColor.Color = printTotalColor.Color + pageCounter;
                                printTotalPrintedPages.Color = printTotalPrintedPages.Color + pageCounter;

                                if (printFuncType == 2)
                                {
                                    printTotalDuplex.Color = printTotalDuplex.Color + pageCounter;
                                }
                            }

                        }
                        break;
                    default:
                        break;
                }
            }

            // Each Total is derived as Mono + Color, for example 1200 mono and 300 color give
            // 1500.
            printTotalMono.Total = printTotalMono.Mono + printTotalMono.Color;
            printTotalCopies.Total = printTotalCopies.Mono + printTotalCopies.Color;

            printTotalColor.Total = printTotalColor.Mono + printTotalColor.Color;
            printTotalScans.Total = printTotalScans.Mono + printTotalScans.Color;
            printTotalPrintedPages.Total = printTotalPrintedPages.Mono + printTotalPrintedPages.Color;
            printTotalFaxes.Total = printTotalFaxes.Mono + printTotalFaxes.Color;
            printTotalDuplex.Total = printTotalDuplex.Mono + printTotalDuplex.Color;

            Statistic.AddCounter(printerDevice, printTotalMono);
            Statistic.AddCounter(printerDevice, printTotalCopies);
            Statistic.AddCounter(printerDevice, printTotalScans);
            Statistic.AddCounter(printerDevice, printTotalPrintedPages);
            Statistic.AddCounter(printerDevice, printTotalColor);
            Statistic.AddCounter(printerDevice, printTotalDuplex);
            Statistic.AddCounter(printerDevice, printTotalFaxes);
        }

        /// <summary>
        /// The base call has to run first, because the loop only edits entries it has already
        /// placed in SuppliesList.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply item in printerDevice.SuppliesList)
            {
                // The "s/n" test is case-insensitive through ToLower, but only toner entries are
                // considered.
                if (item.Type == SupplyType.Toner && item.Description.ToLower().Contains("s/n"))
                {
                    // IndexOf finds the first dash in the original description, even if it comes
                    // before the "S/N" text. Without a dash, SerialNumber is left unchanged.
                    int serialPos = item.Description.IndexOf('-');

                    if (serialPos > -1)
                    {
                        // Takes everything after the dash to the end. "Toner S/N-AB12" gives
                        // "AB12", and a trailing dash gives an empty string.
                        item.SerialNumber = item.Description.Substring(serialPos + 1, item.Description.Length - serialPos - 1);
                    }

                }
            }
        }

    }
}
