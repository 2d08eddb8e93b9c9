/*
 * Tallies a printer's page counts from a per-job counter table read over SNMP. LoadCountersList
 * first records a general total read from OidGeneral. It then probes table rows 1 to 99, and for
 * each row reads the job type, operation, colour and media size columns. The operation code picks
 * which of twelve local Counter objects get the row's value, the colour code picks Mono or Color,
 * and media size 2 or 20 adds extra copies of the value. After the loop each Total is set from
 * Mono plus Color, and all twelve counters are handed to Statistic.AddCounter for the same Device,
 * which the constructor sets before any call.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Engines
{
    /// <summary>
    /// Reads a table of per-job counters over SNMP and sorts them into counters by operation, job
    /// type and colour.
    /// </summary>
    public class SamsungDefaultEngine : SamsungStatistics
    {
        /// <summary>
        /// Operation column of the table. The row index is appended after the trailing dot, so
        /// index 5 reads OID_CURRENT + "5". The value read here drives the switch in
        /// LoadCountersList.
        /// </summary>
        private const string OID_CURRENT = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1.";
        /// <summary>
        /// Media size column. Only the values 2 and 20 change the result, and only in operations 1,
        /// 2, 3 and 6.
        /// </summary>
        private const string OID_MEDIA_SIZE = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.3.1.";
        /// <summary>
        /// Job type column. Operation 3 checks for type 1 or 3, and every other operation checks
        /// for type 1 or 2. Any other type adds nothing.
        /// </summary>
        private const string OID_JOB_TYPE = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.5.1.";
        /// <summary>
        /// Colour column. Code 3 routes the value to Mono and code 1 routes it to Color.
        /// </summary>
        private const string OID_JOB_COLOR = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.6.1.";
        /// <summary>
        /// Value column. It is read only after a row's operation, job type and colour have all
        /// matched a branch.
        /// </summary>
        private const string OID_COUNTER_VALUE = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.";

        /// <summary>
        /// Sets Device, which every SNMP read and every AddCounter call in this class uses, and
        /// logs the model and resolved address.
        /// </summary>
        public SamsungDefaultEngine(Monitor.Business.PrinterDevice printerDevice)
        {
            Device = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug("Engine: Samsung 1 requested from printer => " + this.Device.Model + " with ip => " + this.Device.IpAddressResolved);
        }

        public override void LoadCountersList()
        {
            // Only Total is set on this counter. Its Mono and Color are never assigned here.
            var total = new Monitor.Business.Counters.Counter(CounterType.Total);
            // The overall total comes from OidGeneral and is added first, apart from the per-job
            // counters.
            total.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            // This counter is recorded before the loop, so it is stored separately from the twelve
            // per-job counters added at the end.
            Statistic.AddCounter(this.Device, total);
            // The twelve counters below are accumulators shared by all rows. Inside the loop only
            // their Mono and Color are changed, and Total is set once the loop has finished.
            var copy = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteCopy);
            var scan = new Monitor.Business.Counters.Counter(CounterType.Scan);
            var report = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteReports);
            var print = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhitePrint);
            var bw = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhite);
            var report_summary = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhitePrintsReports);
            var fax = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteFax);
            var copy_copy = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteCopyOrScanInCopy);
            var scan_scan = new Monitor.Business.Counters.Counter(CounterType.ScanInScan);
            var bw_copy = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteInCopyJob);
            var bw_fax = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteInFaxJob);
            var bw_scan = new Monitor.Business.Counters.Counter(CounterType.BlackAndWhiteInScanJob);
            // Row indexes 1 to 99 are probed. Each row costs four SNMP reads, plus more for its
            // value.
            for (int index = 1; index < 100; index++)
            {
                // Each of the four column reads builds its OID from the same index, so all four
                // values describe one table row.
                int jobtype = SnmpHelper.GetResponseInt32(OID_JOB_TYPE + index.ToString(), Device);
                int operation = SnmpHelper.GetResponseInt32(OID_CURRENT + index.ToString(), Device);
                int jobcolor = SnmpHelper.GetResponseInt32(OID_JOB_COLOR + index.ToString(), Device);
                // Media size is read for every row, including rows whose operation skips the row
                // or never looks at media size (5, 11, 12 and 21).
                int mediasize = SnmpHelper.GetResponseInt32(OID_MEDIA_SIZE + index.ToString(), Device);
                // Operations 4 and 7 to 10 skip the row without reading its value. Any operation
                // not listed also counts nothing.
                switch (operation)
                {
                    // Inside the for loop, continue jumps straight to the next index. The break in
                    // the other cases only leaves the switch, but nothing follows the switch, so
                    // the effect is the same.
                    case 4:
                        continue;
                    case 7:
                        continue;
                    case 8:
                        continue;
                    case 9:
                        continue;
                    case 10:
                        continue;
                    // In operation 1, job type 1 feeds print only, while job type 2 also feeds bw.
                    // For example, job type 2, colour 3, media size 20 and value 50 add 100 each
                    // to bw.Mono and print.Mono, and 50 each to copy.Mono and scan_scan.Mono.
                    case 1:
                        {
                            // Job colour 3 adds to Mono and 1 adds to Color. Any other colour code
                            // adds nothing.
                            if (jobtype == 1)
                            {
                                // The two colour tests are separate ifs, but a single colour code
                                // cannot equal both 3 and 1. At most one branch runs, so the value
                                // is read at most once per row.
                                if (jobcolor == 3)
                                {
                                    int b_copy = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    print.Mono += b_copy;
                                    // For media size 2 or 20 the row's value is added to print a
                                    // second time. A value of 100 there gives print.Mono 200.
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        // Here copy and scan_scan get the value once, while print
                                        // gets it a second time.
                                        copy.Mono += b_copy;
                                        print.Mono += b_copy;
                                        scan_scan.Mono += b_copy;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_copy = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    print.Color += c_copy;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_copy;
                                        print.Color += c_copy;
                                        scan_scan.Color += c_copy;
                                    }
                                }
                            }
                            else if (jobtype == 2)
                            {
                                // Job type 2 mirrors job type 1 but also adds the value to bw,
                                // doubling it there too when the media size is 2 or 20.
                                if (jobcolor == 3)
                                {
                                    int b_copy = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Mono += b_copy;
                                    print.Mono += b_copy;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_copy;
                                        bw.Mono += b_copy;
                                        print.Mono += b_copy;
                                        scan_scan.Mono += b_copy;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_copy = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Color += c_copy;
                                    print.Color += c_copy;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_copy;
                                        bw.Color += c_copy;
                                        print.Color += c_copy;
                                        scan_scan.Color += c_copy;
                                    }
                                }
                            }

                            break;

                        }
                    // Operation 2 rows go to report and, for media size 2 or 20, also to copy and
                    // copy_copy.
                    case 2:
                        {
                            // In operation 2, the value goes to report. With media size 2 or 20,
                            // report gets it again, and copy and copy_copy get it once each.
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_fax = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    report.Mono += b_fax;

                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_fax;
                                        report.Mono += b_fax;
                                        copy_copy.Mono += b_fax;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_fax = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    report.Color += c_fax;

                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_fax;
                                        report.Color += c_fax;
                                        copy_copy.Color += c_fax;
                                    }
                                }
                            }
                            else if (jobtype == 2)
                            {
                                // For example, job type 2, colour 3, media size 2 and value 10 add
                                // 20 each to bw.Mono and report.Mono, and 10 each to copy.Mono and
                                // copy_copy.Mono.
                                if (jobcolor == 3)
                                {
                                    int b_fax = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Mono += b_fax;
                                    report.Mono += b_fax;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_fax;
                                        bw.Mono += b_fax;
                                        report.Mono += b_fax;
                                        copy_copy.Mono += b_fax;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_fax = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Color += c_fax;
                                    report.Color += c_fax;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_fax;
                                        bw.Color += c_fax;
                                        report.Color += c_fax;
                                        copy_copy.Color += c_fax;
                                    }
                                }
                            }
                            break;
                        }
                    // Operation 3 rows go to fax. Here the second job type checked is 3, not 2.
                    case 3:
                        {
                            // In operation 3 with job type 1, the value goes to fax. Media size 2
                            // or 20 doubles fax and adds the value once to copy. This operation
                            // never touches scan_scan or copy_copy.
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_scan = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    fax.Mono += b_scan;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_scan;
                                        fax.Mono += b_scan;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_scan = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    fax.Color += c_scan;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_scan;
                                        fax.Color += c_scan;
                                    }
                                }
                            }
                            else if (jobtype == 3)
                            {
                                // With job type 3, bw and fax each get the value once, and media
                                // size 2 or 20 adds it only to copy, with no doubling. Value 30
                                // with media size 2 gives 30 each to bw, fax and copy. Operation 3
                                // rows with job type 2 add nothing.
                                if (jobcolor == 3)
                                {
                                    int b_scan = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Mono += b_scan;
                                    fax.Mono += b_scan;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_scan;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_scan = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Color += c_scan;
                                    fax.Color += c_scan;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_scan;
                                    }
                                }
                            }
                            break;
                        }
                    // Operation 5 rows go to scan, with no media-size doubling.
                    case 5:
                        {
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    // Each colour branch reads the value inside its own addition,
                                    // so no local variable holds it.
                                    scan.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                }
                                if (jobcolor == 1)
                                {
                                    scan.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                }
                            }
                            else if (jobtype == 2)
                            {
                                // Job type 2 in operation 5 feeds bw as well as scan.
                                if (jobcolor == 3)
                                {
                                    // Each addition here reads the value again over SNMP, so bw
                                    // and scan can get different readings if the counter changes
                                    // between reads.
                                    bw.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    scan.Mono += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                }
                                if (jobcolor == 1)
                                {
                                    bw.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    scan.Color += SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                }
                            }
                            break;
                        }
                    // Operation 6 rows go to report_summary.
                    case 6:
                        {
                            // In operation 6, the value goes to report_summary. Media size 2 or 20
                            // doubles report_summary and adds the value once to copy.
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    report_summary.Mono += b_report;

                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_report;
                                        report_summary.Mono += b_report;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    report_summary.Color += c_report;

                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_report;
                                        report_summary.Color += c_report;
                                    }
                                }
                            }
                            else if (jobtype == 2)
                            {
                                // Job type 2 also adds the value to bw, and bw is doubled along
                                // with report_summary when the media size is 2 or 20.
                                if (jobcolor == 3)
                                {
                                    int b_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Mono += b_report;
                                    report_summary.Mono += b_report;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Mono += b_report;
                                        bw.Mono += b_report;
                                        report_summary.Mono += b_report;
                                    }
                                }
                                if (jobcolor == 1)
                                {
                                    int c_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Color += c_report;
                                    report_summary.Color += c_report;
                                    if (mediasize == 2 || mediasize == 20)
                                    {
                                        copy.Color += c_report;
                                        bw.Color += c_report;
                                        report_summary.Color += c_report;
                                    }
                                }
                            }
                            break;
                        }

                    // Operation 11 rows go to bw_copy. Only job type 2 also counts toward bw.
                    case 11:
                        {
                            // Job type 1 feeds only bw_copy. Media size is not consulted anywhere
                            // in operation 11.
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_network_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_copy.Mono += b_network_report;
                                }
                                if (jobcolor == 1)
                                {
                                    int c_network_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_copy.Color += c_network_report;
                                }
                            }
                            else if (jobtype == 2)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_network_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Mono += b_network_report;
                                    bw_copy.Mono += b_network_report;
                                }
                                if (jobcolor == 1)
                                {
                                    int c_network_report = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw.Color += c_network_report;
                                    bw_copy.Color += c_network_report;
                                }
                            }
                            break;
                        }
                    // Operations 12 and 21 both go to bw_scan, and neither counts toward bw.
                    case 12:
                        {
                            // In operation 12, job types 1 and 2 run identical code, adding the
                            // value only to bw_scan. Any other job type adds nothing.
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_email = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Mono += b_email;
                                }
                                if (jobcolor == 1)
                                {
                                    int c_email = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Color += c_email;
                                }
                            }
                            else if (jobtype == 2)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_email = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Mono += b_email;
                                }
                                if (jobcolor == 1)
                                {
                                    int c_email = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Color += c_email;
                                }
                            }
                            break;
                        }
                    // Operation 21 repeats operation 12 exactly, so the two operations' values are
                    // combined in bw_scan.
                    case 21:
                        {
                            if (jobtype == 1)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_count = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Mono += b_count;
                                }
                                if (jobcolor == 1)
                                {
                                    int c_count = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Color += c_count;
                                }
                            }
                            else if (jobtype == 2)
                            {
                                if (jobcolor == 3)
                                {
                                    int b_count = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Mono += b_count;
                                }
                                if (jobcolor == 1)
                                {
                                    int c_count = SnmpHelper.GetResponseInt32(OID_COUNTER_VALUE + index.ToString(), Device);
                                    bw_scan.Color += c_count;
                                }
                            }
                            break;
                        }
                }


            }



            // Totals are set from Mono plus Color only after the loop, once every row has been
            // summed.
            print.Total = (print.Mono + print.Color);
            report.Total = (report.Mono + report.Color);
            // bw collects job type 2 rows from operations 1, 2, 5, 6 and 11, plus job type 3 rows
            // from operation 3. It is doubled wherever the media size rule doubles its branch.
            bw.Total = (bw.Mono + bw.Color);
            fax.Total = (fax.Mono + fax.Color);
            report_summary.Total = (report_summary.Mono + report_summary.Color);
            scan.Total = (scan.Mono + scan.Color);
            // copy only receives rows with media size 2 or 20, from operations 1, 2, 3 and 6, and
            // takes each such value once.
            copy.Total = (copy.Mono + copy.Color);
            scan_scan.Total = (scan_scan.Mono + scan_scan.Color);
            copy_copy.Total = (copy_copy.Mono + copy_copy.Color);
            bw_copy.Total = (bw_copy.Mono + bw_copy.Color);
            bw_scan.Total = (bw_scan.Mono + bw_scan.Color);
            // bw_fax gets no values in the loop, so its total is always zero here.
            bw_fax.Total = (bw_fax.Mono + bw_fax.Color);



            // All twelve counters are added, even when their totals are zero.
            Statistic.AddCounter(this.Device, copy);
            Statistic.AddCounter(this.Device, fax);
            Statistic.AddCounter(this.Device, report);
            Statistic.AddCounter(this.Device, scan);
            Statistic.AddCounter(this.Device, print);
            Statistic.AddCounter(this.Device, report_summary);
            Statistic.AddCounter(this.Device, bw);
            Statistic.AddCounter(this.Device, copy_copy);
            Statistic.AddCounter(this.Device, scan_scan);
            Statistic.AddCounter(this.Device, bw_copy);
            Statistic.AddCounter(this.Device, bw_fax);
            Statistic.AddCounter(this.Device, bw_scan);
        }

        /// <summary>
        /// Supplies are loaded entirely by the base class. This override keeps that behaviour
        /// unchanged.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }

}
