/*
 * Reads usage counters from a device over SNMP, splitting them into mono and colour where the
 * device reports both, and records each through Statistic.AddCounter. The constructor sets the
 * inherited printerDevice that every read relies on. LoadCountersList first books Copied, using
 * IsColor to choose between a plain total and a derived split, and then a fixed set of print, fax
 * and scan totals. It then probes index 11 of one table to choose between two layouts of
 * per-category counters, and the early return means only one layout is recorded per call. Supply
 * part numbers are filled the same way as in KyoceraFS1118MFP.
 */
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraFS1128MFP : KyoceraStatistics
    {
        /// <summary>
        /// Keeps the device in the inherited field that both Load methods read, and writes a debug
        /// line naming its manufacturer, model and resolved address.
        /// </summary>
        public KyoceraFS1128MFP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Copied reads its total from the inherited OidGeneral.
            Counter counter = new(CounterType.Copied);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // For a mono device the whole Total is mono. A colour device instead sums nine mono
            // readings and derives colour from the difference.
            if (printerDevice.IsColor is false)
            {
                counter.Mono = counter.Total;
            }
            else
            {
                // Adds the mono table entries at indices 1 through 9 onto Mono's starting value.
                // For example, a Total of 1000 with mono readings adding up to 700 gives Color
                // 300.
                for (int i = 1; i <= 9; i++)
                {
                    counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + i, printerDevice);
                }

                // Colour is derived only when the total is at least the mono sum. Otherwise Mono is
                // set to 0 and Color keeps its starting value, so a negative colour count is never
                // produced.
                if (counter.Total >= counter.Mono)
                {
                    counter.Color = counter.Total - counter.Mono;
                }
                else
                {
                    counter.Mono = 0;
                }
            }

            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PrinterCopied);
            // The chained assignment makes one SNMP read serve both Total and Mono, so the two
            // always match.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.FaxPrinted);
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // This is the same chained single read as above with the assignment order reversed,
            // and the effect is identical.
            counter = new(CounterType.ReportPrinted);
            counter.Mono = counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            #region ***** FAX *****
            // The fax and scan counters fill only Total, so Mono and Color keep the Counter
            // constructor's values.
            counter = new(CounterType.FaxTransmitted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);
            #endregion ***** FAX *****

            #region ***** SCAN *****
            counter = new(CounterType.ScanJobsPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Mailbox reads from the same OID group as FaxTransmitted and also fills only Total.
            counter = new(CounterType.Mailbox);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            #region _| SUB TOTAL |_
            // Chooses the layout. If the response at index 11 of the totals table parses as an
            // integer, the layout using indices 1 to 12 runs; otherwise control falls through to
            // the layout using indices 1 to 9. Only whether parsing succeeds matters, not the
            // parsed number.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out int result))
            {
                #region _| ADF |_
                // Each counter in this layout reads the same index n from three parallel tables:
                // 6.1.n for Total, 7.1.n for Mono and 8.1.n for Color, starting with index 1 here.
                // Mono comes from its own reading rather than from Total, so Mono plus Color need
                // not equal Total.
                counter = new(CounterType.PagesCopied);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesByClientCopyingColorPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Index 3 is the only entry in this layout with no mono or colour reading, so Mono
                // mirrors Total and Color is not set.
                counter = new(CounterType.PagesByClientCopying);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                counter.Mono = counter.Total;
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesByClientCopyingPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesByClientPrinting);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesByClientPrintingPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesSentColorPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesSent);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.PagesSentPrinted);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.SentPrintedFax);
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                counter = new(CounterType.FirstGenerationCopied);
                // Combines indices 11 and 12 in all three tables. For example, Total readings of
                // 100 and 20 give 120, and the mono and colour pairs are summed the same way.
                counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                counter.Mono = counter.Total;
                counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
                counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, counter);

                // Returning here means the nine-index layout's counters, which reuse some of the
                // same counter types, are not recorded in this call.
                return;
                #endregion _| ADF |_
            }


            #endregion _| SUB TOTAL |_

            #endregion ***** SCAN *****


            #region _| ADF |_
            // Reached only when index 11 did not parse. This layout reads indices 1 to 9 from the
            // total, mono and colour tables and maps them to different counter types than the
            // branch above. For example, index 1 is PagesByClientCopying here but PagesCopied
            // above.
            counter = new(CounterType.PagesByClientCopying);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesByClientCopyingPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesByClientPrinting);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesByClientPrintingPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesSent);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.PagesSentPrinted);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            counter = new(CounterType.SentPrintedFax);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // Combines indices 8 and 9 across the three tables, the counterpart of indices 11 and
            // 12 in the other layout. For example, mono readings of 50 and 5 give Mono 55.
            counter = new(CounterType.FirstGenerationCopied);
            counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
            counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
            counter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            #endregion _| ADF |_
        }

        /// <summary>
        /// Applies the same post-processing as KyoceraFS1118MFP after the base load. A supply whose
        /// lower-cased Description contains "tk" and whose PartNumber is null or empty gets its
        /// Description copied as the PartNumber, so "TK-5230" becomes the part number. A supply
        /// that already has a part number is left alone.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in printerDevice.SuppliesList)
            {
                if ((supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber)))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
