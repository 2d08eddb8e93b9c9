/*
 * Reads one printer's statistics over SNMP and writes them onto the PrinterDevice given to the
 * constructor. The capability getters set fixed flags without querying the device.
 * GetFirmwareVersion, LoadCountersList and LoadSuppliesList read object identifiers through
 * SnmpHelper. Counters are built one at a time and passed to Statistic.AddCounter together with
 * the device. The function-counter section picks one of two row layouts, depending on whether one
 * probe object parses as an integer. Supplies are loaded by the base class first and then adjusted
 * here.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Every override below reads and writes the inherited printerDevice field, so the constructor
    /// must have set it before any of them is called.
    /// </summary>
    public class KyoceraTaskAlfa4501i : KyoceraStatistics
    {
        public KyoceraTaskAlfa4501i(PrinterDevice printerDevice)
        {
            // Apart from GetFirmwareVersion, which returns a string, the getters and loaders store
            // their results on this object instead of returning them.
            this.printerDevice = printerDevice;

            // Logs at debug level which device is about to be read, before any SNMP request is
            // made.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /***********************************************************************/
        /*                             Implementations                         */
        /***********************************************************************/

        /// <summary>
        /// IsCopier
        /// </summary>
        public override void GetIsCopier()
        {
            // The capability flags are constants for this model. Copier, fax, duplex and scan are
            // set to true and color to false, and no device query stands behind any of them.
            printerDevice.IsCopier = true;
        }

        /// <summary>
        /// IsFax
        /// </summary>
        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        /// <summary>
        /// IsColor
        /// </summary>
        public override void GetIsColor()
        {
            // A false value here matches the counters below: the print, copy, copier-reference and
            // paper-jam counters copy Total into Mono and never set Color.
            printerDevice.IsColor = false;
        }

        /// <summary>
        /// IsDuplex
        /// </summary>
        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        /// <summary>
        /// IsScan
        /// </summary>
        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// GetFirmwareVersion
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Joins eleven separate GetResponse results with the "¬" character, in this order:
            // sub-identifiers .5.1 to .5.4, then .5.6 to .5.10, then .5.13 and .5.14. A reader
            // splitting on "¬" gets eleven fields in that sequence, so inserting or removing a
            // line shifts every later field.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.10", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.13", printerDevice).ToString() + "¬" +
                   SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.14", printerDevice).ToString();
        }

        /// <summary>
        /// LoadCountersList
        /// </summary>
        public override void LoadCountersList()
        {
            // CounterTotal
            Counter c = new Counter(CounterType.CounterTotal);
            // OidGeneral is inherited from the base class. Its value becomes the overall total,
            // with no mono or color part.
            c.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // CounterTotalPrinted
            c = new Counter(CounterType.CounterTotalPrinted);
            // Printed and copied counts come from rows .2 and .1 of the same .42.3.1.1.1.1 table.
            // Setting Mono equal to Total records the whole count as monochrome.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            c.Mono = c.Total;
            Statistic.AddCounter(printerDevice, c);

            // CounterTotalCopied
            c = new Counter(CounterType.CounterTotalCopied);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            c.Mono = c.Total;
            Statistic.AddCounter(printerDevice, c);

            // CounterTotalUnresolved
            c = new Counter(CounterType.CounterTotalUnresolved);
            // The unresolved count, like the ID-LC count read after the branch, comes from the
            // .42.3.1.3.1.1 table (rows .2 and .4). Only Total is set.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // CounterScannerReferenceCount
            c = new Counter(CounterType.CounterScannerReferenceCount);
            // The scanner reference count is row .3 of the .42.3.1.4.1.1 table; the scanned total
            // below is built from rows .4 and .1 of that table.
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // CounterTotalScanned
            c = new Counter(CounterType.CounterTotalScanned);
            c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
            // The scanned total is the sum of two objects. For example, 100 from row .4 plus 20
            // from row .1 gives a Total of 120.
            c.Total = c.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, c);

            // Probes row 11 of the function-counter table to choose a layout. If its response
            // parses as an integer, the twelve-row layout below is read. Otherwise the else branch
            // reads a shorter layout in which the same counters sit at lower row numbers.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(),
                    out int result))
            {
                // CounterFaxSend
                c = new Counter(CounterType.CounterFaxSend);
                // In this table, for row n, sub-identifier .6.1.n gives the total, .7.1.n the
                // monochrome part and .8.1.n the color part. Each counter ends with Total from .6,
                // Mono from .7 and Color from .8.
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterPcFaxSend
                c = new Counter(CounterType.CounterPcFaxSend);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterPrintFax
                c = new Counter(CounterType.CounterPrintFax);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterPrintDocuments
                c = new Counter(CounterType.CounterPrintDocuments);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterTotalScanSend
                c = new Counter(CounterType.CounterTotalScanSend);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterScanRemote
                c = new Counter(CounterType.CounterScanRemote);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterAppDocProcessSend
                c = new Counter(CounterType.CounterAppDocProcessSent);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterPrintsScanning
                c = new Counter(CounterType.CounterPrintsScanning);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, c);
                
                // CounterPrintDocSend
                c = new Counter(CounterType.CounterPrintDocSend);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, c);
                
                // CounterBox0Save
                 c = new Counter(CounterType.CounterBox0Save);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, c);
                
                // CounterTotalPrint
                c = new Counter(CounterType.CounterTotalPrint);
                // In this layout the total print counter spans two rows. Total, Mono and Color are
                // each the sum of rows 11 and 12 of their column. For example, a total of 500 on
                // row 11 and 30 on row 12 gives a Total of 530.
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                c.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                c.Mono = c.Total;
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, c);
            }
            else
            {
                // CounterPrintFax
                c = new Counter(CounterType.CounterPrintFax);
                // This shorter layout has no fax-send, PC-fax-send or app-document rows. The
                // print-fax counter moves from row 3 to row 1, and later counters shift down by
                // two or three rows. Here Mono is read directly from the .7 column without first
                // copying Total.
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterPrintDocuments
                c = new Counter(CounterType.CounterPrintDocuments);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterTotalScanSend
                c = new Counter(CounterType.CounterTotalScanSend);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterScanRemote
                c = new Counter(CounterType.CounterScanRemote);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, c);
                
                // CounterPrintsScanning
                c = new Counter(CounterType.CounterPrintsScanning);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, c);

                // CounterPrintDocSend
                c = new Counter(CounterType.CounterPrintDocSend);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, c);
                
                // CounterBox0Save
                c = new Counter(CounterType.CounterBox0Save);
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, c);
                
                // CounterTotalPrint
                c = new Counter(CounterType.CounterTotalPrint);
                // The total print counter here sums rows 8 and 9 of each column. These correspond
                // to rows 11 and 12 in the other layout.
                c.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                c.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                c.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                c.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                c.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                c.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, c);
            }

            // CounterIdLcCount
            Counter c1 = new Counter(CounterType.CounterIdLcCount);
            // The counters from here on are read after the branch, so they are added whichever
            // layout was chosen. Separate variables keep them apart from the c instance used
            // above.
            c1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, c1);

            // CounterCopierReferenceCount
            Counter c2 = new Counter(CounterType.CounterCopierReferenceCount);
            // The copier reference count is row .4 of the table that holds the printed and copied
            // counts. Like those counts, it is recorded entirely as Mono.
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            c2.Mono = c2.Total;
            Statistic.AddCounter(printerDevice, c2);

            // CounterPaperJams
            Counter c3 = new Counter(CounterType.CounterPaperJams);
            // The paper jam count is a single object outside the counter tables, and the whole
            // value is recorded as Mono.
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            c3.Mono = c3.Total;
            Statistic.AddCounter(printerDevice, c3);
        }

        /// <summary>
        /// SupplyList
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Supplies
            base.LoadSuppliesList();

            // The base call above fills SuppliesList. This loop must run after it, or there would
            // be nothing to adjust.
            foreach (Supply s in printerDevice.SuppliesList)
            {
                // Lowercasing makes the match case-insensitive, and Contains matches "tk" anywhere
                // in the description. For example, both "TK-100 unit" and "abcTkxyz" qualify,
                // while a description without those two letters together is left unchanged.
                if (s.Description.ToLower().Contains("tk"))
                {
                    // The whole description, not just the matched part, is copied into PartNumber.
                    // Entries that don't match keep whatever PartNumber the base loader gave them.
                    s.PartNumber = s.Description;
                }
            }
        }
    }
}
