/*
 * Reads a printer's page counters over SNMP and adds them to the shared statistics, one counter
 * per usage type, then fills in missing supply part numbers. The constructor stores the device,
 * and every later read queries that same device. LoadCountersList reads totals, copy, printer, fax
 * and paper-size counters from fixed OIDs. It then probes a single OID to choose between two
 * layouts of a job counter table and reads that table's rows into typed counters. LoadSuppliesList
 * extends the inherited supplies load by copying the description into the part number for matching
 * entries.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    /// <summary>
    /// Model-specific statistics reader that overrides the counter and supplies loading of its base
    /// class with OIDs and fallbacks for this device.
    /// </summary>
    public class KyoceraKM2050 : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field before anything else, because every SNMP read
        /// in LoadCountersList and the supplies loop take their target from it.
        /// </summary>
        public KyoceraKM2050(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // Debug-level trace of which device is being read, using its manufacturer, model and
            // resolved IP address.
            AgentSDK.Log.Debug($"Reading => { this.printerDevice.Manufacturer}, { this.printerDevice.Model}, { this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Builds each counter, fills its Total, Mono and Color fields from SNMP reads, and hands
        /// it to Statistic.AddCounter together with the device. The counters are added in the order
        /// they are read, and GetSpecificColorLevel runs last.
        /// </summary>
        public override void LoadCountersList()
        {
            #region TOTAL COUNTER
            // The overall counter comes from the inherited OidGeneral rather than a literal OID.
            var sc_0_1 = new Counter(CounterType.TOTAL);

            sc_0_1.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            // Only non-color devices copy the total into Mono. On a color device Mono and Color
            // are left as the Counter constructor set them.
            if (!printerDevice.IsColor)
            {
                sc_0_1.Mono = sc_0_1.Total;
            }

            Statistic.AddCounter(printerDevice, sc_0_1);
            #endregion

            #region copy

            var sc_1_2 = new Counter(CounterType.COPY);
            // Copy counters read three sub-OIDs. The one ending in 1 is mono, and the ones ending
            // in 3 and 2 are added together into Color.
            sc_1_2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
            sc_1_2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
            sc_1_2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);

            // Total is derived, not read. For example, mono 100, sub-OID 3 giving 20 and sub-OID 2
            // giving 5 produce Color 25 and Total 125.
            sc_1_2.Total = sc_1_2.Mono + sc_1_2.Color;
            Statistic.AddCounter(printerDevice, sc_1_2);
            #endregion

            #region printer

            // Printer counters use the same three-part read as copy, in the sibling column ending
            // 1.1.x.
            var sc_1_1 = new Counter(CounterType.PRINTER);
            sc_1_1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
            sc_1_1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
            sc_1_1.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
            sc_1_1.Total = sc_1_1.Mono + sc_1_1.Color;

            // When mono and both color parts all read 0, a different OID is tried. Its value
            // becomes both Total and Mono, and Color stays at its summed value of 0.
            if (sc_1_1.Total == 0)
            {
                sc_1_1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.18.4.1.2.1.1", printerDevice);
                sc_1_1.Mono = sc_1_1.Total;
            }
            Statistic.AddCounter(printerDevice, sc_1_1);
            #endregion

            #region FAX Counter
            // Fax reads mono and the two color parts like copy and printer, but the final values
            // are assigned differently below.
            var sc_2_3 = new Counter(CounterType.FAX);
            sc_2_3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
            sc_2_3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
            sc_2_3.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);

            // Fax Total comes from its own OID instead of Mono + Color. Mono is then set equal to
            // it, so a total of 40 gives Mono 40 whatever the first read returned, while Color
            // keeps the sum of sub-OIDs 3 and 2.
            sc_2_3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", printerDevice);
            sc_2_3.Mono = sc_2_3.Total;
            Statistic.AddCounter(printerDevice, sc_2_3);
            #endregion

            #region PRIMARY_LETTER_SIZE Counter
            var sc_3_33 = new Counter(CounterType.PRIMARY_LETTER_SIZE);
            // Paper-size and coverage counters set only Total, so Mono and Color stay at their
            // defaults.
            sc_3_33.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
            Statistic.AddCounter(printerDevice, sc_3_33);
            #endregion

            #region TWO_SIDED_FULL_COVERAGE

            var sc_3_72 = new Counter(CounterType.TWO_SIDED_FULL_COVERAGE);
            // Full-coverage duplex count, read from a single OID into Total only.
            sc_3_72.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, sc_3_72);
            #endregion

            #region PRIMARY_LEGAL_SIZE Counter
            var sc_4_34 = new Counter(CounterType.PRIMARY_LEGAL_SIZE);
            // Legal-size count, read from a single OID into Total only, like the letter-size
            // counter above.
            sc_4_34.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.4", printerDevice);
            Statistic.AddCounter(printerDevice, sc_4_34);
            #endregion PRIMARY_LEGAL_SIZE

            // Probes row 11 of the table's 6.1 column. If its response parses as an integer, the
            // table is read with the longer row layout. Otherwise the shorter layout is used, in
            // which the same row numbers map to different counter types: row 1 is copy in the long
            // layout but fax receive in the short one. The parsed value itself is discarded.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice).ToString(), out _))
            {
                //get new counter
                #region COPY_J04_J06
                var sc_5_2 = new Counter(CounterType.COPY_J04_J06);
                // Each row n of this table is read from three columns: 6.1.n into Total, 7.1.n
                // into Mono and 8.1.n into Color. Mono is first set to Total and then replaced by
                // the column 7 read, so the value stored is the column 7 one.
                sc_5_2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                sc_5_2.Mono = sc_5_2.Total;

                sc_5_2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                sc_5_2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, sc_5_2);
                #endregion COPY

                #region PRINTER_J01_J03
                // Row 2 in the long layout feeds the printer job counter, using the same three
                // columns.
                var sc_6_30 = new Counter(CounterType.PRINTER_J01_J03);
                sc_6_30.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                sc_6_30.Mono = sc_6_30.Total;

                sc_6_30.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                sc_6_30.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, sc_6_30);
                #endregion

                #region FAX_RX_J05
                // Row 3 in the long layout is fax receive. In the short layout this type is read
                // from row 1.
                var sc_7_6 = new Counter(CounterType.FAX_RX_J05);
                sc_7_6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                sc_7_6.Mono = sc_7_6.Total;

                sc_7_6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                sc_7_6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, sc_7_6);
                #endregion

                #region FAX_TX_J06
                // Row 4 in the long layout is fax transmit. In the short layout it is row 2.
                var sc_8_27 = new Counter(CounterType.FAX_TX_J06);
                sc_8_27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                sc_8_27.Mono = sc_8_27.Total;

                sc_8_27.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                sc_8_27.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, sc_8_27);
                #endregion

                #region Report_J09
                // Row 5 in the long layout is report output. In the short layout it is row 3.
                var sc_9_7 = new Counter(CounterType.REPORT_J09);
                sc_9_7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                sc_9_7.Mono = sc_9_7.Total;

                sc_9_7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                sc_9_7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, sc_9_7);
                #endregion

                #region ADDRESS_LIST_EDIT_J10
                // Row 6 in the long layout is address list editing. In the short layout it is row
                // 4.
                var sc_10_28 = new Counter(CounterType.ADDRESS_LIST_EDIT_J10);
                sc_10_28.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                sc_10_28.Mono = sc_10_28.Total;

                sc_10_28.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                sc_10_28.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, sc_10_28);
                #endregion

                #region Special_Function_J11
                // Row 7 in the long layout is the special-function counter, which exists only in
                // the long layout.
                var sc_11_31 = new Counter(CounterType.SPECIAL_FUNCTION_J11);
                sc_11_31.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                sc_11_31.Mono = sc_11_31.Total;

                sc_11_31.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                sc_11_31.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, sc_11_31);
                #endregion

                #region not smart user box J16
                // Row 8 in the long layout. In the short layout this type is read from row 5.
                var sc_12_8 = new Counter(CounterType.NOT_SMART_USER_BOX_J16);
                sc_12_8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                sc_12_8.Mono = sc_12_8.Total;

                sc_12_8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                sc_12_8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                Statistic.AddCounter(printerDevice, sc_12_8);
                #endregion

                #region Sort_J16
                // Row 9 in the long layout. In the short layout this type is read from row 6.
                var sc_13_12 = new Counter(CounterType.SORT_J16);
                sc_13_12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                sc_13_12.Mono = sc_13_12.Total;

                sc_13_12.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                sc_13_12.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, sc_13_12);
                #endregion

                #region Original_List_Output_J17
                // Row 10 in the long layout. In the short layout this type is read from row 7.
                var sc_14_32 = new Counter(CounterType.ORIGINAL_LIST_OUTPUT_J17);
                sc_14_32.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
                sc_14_32.Mono = sc_14_32.Total;

                sc_14_32.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
                sc_14_32.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
                Statistic.AddCounter(printerDevice, sc_14_32);
                #endregion

                #region Batch_J19
                var sc_15_26 = new Counter(CounterType.BATCH_J19_J23);
                // The batch counter combines rows 11 and 12 in each of the three columns. For
                // example, Total 30 plus 12 gives 42, and Mono and Color are each summed the same
                // way from columns 7 and 8.
                sc_15_26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
                sc_15_26.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", printerDevice);
                sc_15_26.Mono = sc_15_26.Total;

                sc_15_26.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
                sc_15_26.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);

                sc_15_26.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", printerDevice);
                sc_15_26.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", printerDevice);
                Statistic.AddCounter(printerDevice, sc_15_26);
                #endregion
            }
            else
            {
                //get old counter
                #region FAX_RX_J05
                var sc_7_6 = new Counter(CounterType.FAX_RX_J05);
                // The short layout has no copy, printer or special-function rows, so only eight
                // counters are added here, starting with fax receive at row 1. Unlike the long
                // layout, Mono is read directly and is not first set from Total.
                sc_7_6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
                sc_7_6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
                sc_7_6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
                Statistic.AddCounter(printerDevice, sc_7_6);
                #endregion

                #region FAX_TX_J06
                var sc_8_27 = new Counter(CounterType.FAX_TX_J06);
                // Fax transmit sits at row 2 in this layout, read with the same three columns.
                sc_8_27.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
                sc_8_27.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
                sc_8_27.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
                Statistic.AddCounter(printerDevice, sc_8_27);
                #endregion

                #region Report_J09
                var sc_9_7 = new Counter(CounterType.REPORT_J09);
                // Report output sits at row 3 in this layout.
                sc_9_7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
                sc_9_7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
                sc_9_7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
                Statistic.AddCounter(printerDevice, sc_9_7);
                #endregion

                #region ADDRESS_LIST_EDIT_J10
                var sc_10_28 = new Counter(CounterType.ADDRESS_LIST_EDIT_J10);
                // Address list editing sits at row 4 in this layout.
                sc_10_28.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
                sc_10_28.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
                sc_10_28.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
                Statistic.AddCounter(printerDevice, sc_10_28);
                #endregion

                #region not smart user box J16
                var sc_12_8 = new Counter(CounterType.NOT_SMART_USER_BOX_J16);
                // The user box counter sits at row 5 in this layout.
                sc_12_8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
                sc_12_8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
                sc_12_8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
                Statistic.AddCounter(printerDevice, sc_12_8);
                #endregion

                #region Sort_J16
                var sc_13_12 = new Counter(CounterType.SORT_J16);
                // The sort counter sits at row 6 in this layout.
                sc_13_12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
                sc_13_12.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
                sc_13_12.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
                Statistic.AddCounter(printerDevice, sc_13_12);
                #endregion

                #region Original_List_Output_J17
                var sc_14_32 = new Counter(CounterType.ORIGINAL_LIST_OUTPUT_J17);
                // Original list output sits at row 7 in this layout.
                sc_14_32.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
                sc_14_32.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
                sc_14_32.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
                Statistic.AddCounter(printerDevice, sc_14_32);
                #endregion

                #region Batch_J19
                var sc_15_26 = new Counter(CounterType.BATCH_J19_J23);
                // In this layout the batch counter sums rows 8 and 9 rather than 11 and 12, again
                // separately for the Total, Mono and Color columns.
                sc_15_26.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
                sc_15_26.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
                sc_15_26.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
                sc_15_26.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
                sc_15_26.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
                sc_15_26.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
                Statistic.AddCounter(printerDevice, sc_15_26);
                #endregion
            }

            // Runs only after every counter for both layouts has been added.
            GetSpecificColorLevel();
        }

        /// <summary>
        /// Runs the inherited supplies load first, then edits the entries it left in the device's
        /// SuppliesList in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Must come before the loop, since the loop only touches entries already present in
            // the list.
            base.LoadSuppliesList();
            foreach (var supp in printerDevice.SuppliesList)
            {
                // Matches "tk" anywhere in the description regardless of case, because of the
                // ToLower call. A part number that is already set is never overwritten, and an
                // empty string counts as missing, just like null.
                if (supp.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supp.PartNumber))
                {
                    // The whole description, not just the matched text, becomes the part number.
                    supp.PartNumber = supp.Description;
                }
            }
        }
    }
}
