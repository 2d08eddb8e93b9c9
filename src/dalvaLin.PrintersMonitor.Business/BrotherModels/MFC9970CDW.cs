/*
 * Fills a PrinterDevice with capability flags, supplies and page counters read over SNMP, by
 * overriding the BrotherStatistics hooks. The constructor stores the device in the inherited
 * printerDevice field, which every later method reads and writes. The capability methods set fixed
 * flags without asking the device. LoadSuppliesList turns a private maintenance record into bytes
 * for PrivateMibInfoMaintenance and then drops some parsed entries. LoadCountersList reads fixed
 * counters, then walks a code/value table until it reaches an empty row. The table counters copy
 * Total into Mono only while IsColor is false, so whether GetIsColor runs before LoadCountersList
 * changes the counters produced.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Handles one Brother model through the BrotherStatistics overrides. It keeps no state of its
    /// own beyond the inherited device field.
    /// </summary>
    public class MFC9970CDW : BrotherStatistics
    {
        /// <summary>
        /// The device must be set here before any override runs, because every method reads
        /// printerDevice and none of them checks it for null.
        /// </summary>
        public MFC9970CDW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;            
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Fixed answer: the flag is set to true with no SNMP read. The four capability methods
        /// below work the same way.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        /// <summary>
        /// If the maintenance record is present, the parsed list replaces the supplies list
        /// entirely. Only a blank record falls back to the base reader.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The record is read once as text only to check that it exists. A blank or
            // whitespace-only answer counts as missing and leaves supplies to the base reader.
            var brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (brInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }

            try
            {

                string[] valores = null;
                // A text answer that already contains " ff" or "-ff" (in any case) is parsed as it
                // stands. Any other answer is read again as raw bytes and rebuilt as hex text.
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    // BitConverter.ToString writes each byte as two uppercase hex digits joined by
                    // dashes, so bytes {0x01, 0x0A} become "01-0A". If the response isn't a
                    // byte[], the cast yields null and BitConverter throws ArgumentNullException
                    // inside the try.
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // Longer patterns are replaced first. If "01-04-20" went first,
                    // "01-04-20-20-20" would become "01-04-00-20-20" and the later patterns could
                    // no longer match the remaining bytes.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }

                // Same parsing as the sibling model: dash-separated hex first, then
                // space-separated hex.
                valores = brInfoMaintenance.Trim().Split(new char[] { '-' });
                // Splitting on '-' returns a single element when the text has no dashes, and that
                // marks the space-separated form. For example, "01 04 00" gives ["01 04 00"] and
                // then ["01","04","00"].
                if (valores.Length == 1)
                    valores = brInfoMaintenance.Trim().Split(' ');

                var hexadecimal = new List<byte>();
                foreach (var hex in valores)
                {
                    // Each piece must be a one-byte hex value. An empty piece from a double space
                    // throws FormatException, and "100" (256) throws OverflowException, so the
                    // whole reader fails rather than skipping a bad byte.
                    hexadecimal.Add(Byte.Parse(hex, System.Globalization.NumberStyles.HexNumber));
                }

                // DoParser must run before SuppliesList is read, because the list is taken from
                // the parser afterwards.
                var privateMibInfoMaintenance = new PrivateMibInfoMaintenance(hexadecimal);
                privateMibInfoMaintenance.DoParser();
                // From here on the device list is the parser's own list object, so the removals
                // below change that list.
                printerDevice.SuppliesList = privateMibInfoMaintenance.SuppliesList;

                // Each loop removes at most one matching entry and breaks at once. Continuing to
                // enumerate after Remove would throw. A second fuser entry would stay.
                foreach (var supply in printerDevice.SuppliesList)
                {
                    if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        printerDevice.SuppliesList.Remove(supply);
                        break;
                    }
                }

                // As above, only the first "laser unit" entry is removed.
                foreach (var supply in printerDevice.SuppliesList)
                {
                    if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        printerDevice.SuppliesList.Remove(supply);
                        break;
                    }
                }
            }
            catch
            {
                // The bare throw keeps the original stack trace. A failure before the assignment
                // above leaves the device's supplies list as it was.
                throw;
            }
        }

        /// <summary>
        /// Unlike the sibling model, this reader doesn't call the base counters. It builds every
        /// counter here from SNMP reads.
        /// </summary>
        public override void LoadCountersList()
        {
            // Fixed counters come first, each from set OIDs. This one reads only a total, from the
            // OID held in the inherited OidGeneral.
            var mono = new Counter(CounterType.MonoPrintMedia);
            mono.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, mono);

            var duplex = new Counter(CounterType.ColorCopyFromScan);
            duplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            duplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            duplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            Statistic.AddCounter(printerDevice, duplex);

            // The total is the sum of indexes 1–3 of the 54.2.2.1.3 table, which the sibling model
            // reports as three separate counters.
            var scan = new Counter(CounterType.FaxScanImpression_);
            scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            scan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            scan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, scan);

            // Indexes 7, 8 and 9 of the same table give Total, Color and Mono.
            var lrgImpression = new Counter(CounterType.MonoLargePrintMediaImpressions);
            lrgImpression.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            lrgImpression.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            lrgImpression.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);            
            Statistic.AddCounter(printerDevice, lrgImpression);


            // Indexes 1, 2 and 3 of the same table give Total, Color and Mono.
            var total = new Counter(CounterType.MonoCopyFromScan);
            total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            total.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            total.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, total);

            // The probe stops at the first empty code row. If rows 1 to 3 answer and row 4 is
            // empty, count ends at 4 and the loop below visits 1 to 3. If row 1 is already empty,
            // count is 1 and no table counter is added. Any gap in the indexes ends the scan
            // early.
            int count = 0;
            do
            {
                count++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + count.ToString(), printerDevice).ToString()));


            // Each row's code is read a second time here, so a device that changes between the two
            // reads can give a different code than the probe saw.
            for (int i = 1; i < count; i++)
            {
                int codigo = 0;
                // A row whose code isn't an integer is skipped. Codes not listed in the switch add
                // no counter.
                if (!int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out codigo))
                    continue;

                // The code picks the counter type, and the value always comes from the matching
                // .52.1.1.3.i entry. Codes that share a case, or repeated codes, each add a
                // separate counter of the same type through AddCounter.
                switch (codigo)
                {
                    #region Memorias                    
                    // Only Total and, for non-colour devices, Mono are set. Color is never filled
                    // for table counters.
                    case 999:
                        var Angle90Color = new Counter(CounterType.AngleTurnedFromSimplex);
                        Angle90Color.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        // Only when the device isn't colour is the whole total copied into Mono.
                        // For colour devices the split is left unset.
                        if (!printerDevice.IsColor) Angle90Color.Mono = Angle90Color.Total;
                        Statistic.AddCounter(printerDevice, Angle90Color);
                        break;

                    // Three different codes lead to the same counter type, so a device reporting
                    // more than one of them adds more than one counter of that type.
                    case 26:
                    case 893:
                    case 894:
                        var sCol = new Counter(CounterType.SimplexImpression);
                        sCol.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) sCol.Mono = sCol.Total;
                        Statistic.AddCounter(printerDevice, sCol);
                        break;

                    // Same pattern as above for a single code: the total is read from the row's
                    // value entry, and Mono is copied only while IsColor is false.
                    case 898:
                        var rCol = new Counter(CounterType.RotatedPage);
                        rCol.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) rCol.Mono = rCol.Total;
                        Statistic.AddCounter(printerDevice, rCol);
                        break;

                    case 27:
                        var dCol = new Counter(CounterType.DuplexImpression);
                        dCol.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) dCol.Mono = dCol.Total;
                        Statistic.AddCounter(printerDevice, dCol);
                        break;

                    // Codes 25 and 910 both lead to this counter type, with the same Mono rule.
                    case 25:
                    case 910:
                        var MPCol = new Counter(CounterType.MultiPages);
                        MPCol.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) MPCol.Mono = MPCol.Total;
                        Statistic.AddCounter(printerDevice, MPCol);
                        break;

                    case 46:
                        var MPD = new Counter(CounterType.Print_Duplex);
                        MPD.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) MPD.Mono = MPD.Total;
                        Statistic.AddCounter(printerDevice, MPD);
                        break;

                    // Three codes share this counter type. Each matching row adds its own counter.
                    case 45:
                    case 100:
                    case 899:
                        var Notes = new Counter(CounterType.ReceivedPage);
                        Notes.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) Notes.Mono = Notes.Total;
                        Statistic.AddCounter(printerDevice, Notes);
                        break;

                    case 890:
                        var ream = new Counter(CounterType.Printed_Duplex_FromFax);
                        // += adds to a freshly created counter, so it works the same as assigning
                        // the read value.
                        ream.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) ream.Mono = ream.Total;
                        Statistic.AddCounter(printerDevice, ream);
                        break;

                    // As with code 890, += on a new counter amounts to assigning the read value.
                    case 891:
                        var refLetter = new Counter(CounterType.Printed_Simplex_FromFax);
                        refLetter.Total += SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) refLetter.Mono = refLetter.Total;
                        Statistic.AddCounter(printerDevice, refLetter);
                        break;

                    // Codes 2 and 892 share this type. Codes 3 and 909 below, and 1 and 895 after
                    // them, follow the same rule.
                    case 2:
                    case 892:
                        var allLegal = new Counter(CounterType.LrgImpFromFax_FullPageBlackAndWhiteMediaSizeUnknown);
                        allLegal.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) allLegal.Mono = allLegal.Total;
                        Statistic.AddCounter(printerDevice, allLegal);
                        break;

                    case 3:
                    case 909:
                        var allLetter = new Counter(CounterType.LargeImpFromFax_TwoPages);
                        allLetter.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) allLetter.Mono = allLetter.Total;
                        Statistic.AddCounter(printerDevice, allLetter);
                        break;

                    case 1:
                    case 895:
                        var carta = new Counter(CounterType.LargeImpressionFromFax_CoverPage);
                        carta.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) carta.Mono = carta.Total;
                        Statistic.AddCounter(printerDevice, carta);
                        break;

                    // This is the last mapped code. Any code not listed falls through the switch
                    // and adds nothing.
                    case 903:
                        var executivo = new Counter(CounterType.LargePrintMediaImpressions_FullPageBlackAndWhiteMediaSizeUnknown);
                        executivo.Total = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3.{i.ToString()}", printerDevice);
                        if (!printerDevice.IsColor) executivo.Mono = executivo.Total;
                        Statistic.AddCounter(printerDevice, executivo);
                        break;

                        #endregion
                }

            }
        }


    }
}
