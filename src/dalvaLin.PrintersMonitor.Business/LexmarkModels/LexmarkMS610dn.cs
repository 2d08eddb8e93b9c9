/*
 * Builds the MS610dn counter list from SNMP reads. LoadCountersList reads the print total first
 * and derives a delayed-print count from it, so that order must hold. It then sums two copy
 * counters and walks a paper-size table. GetCounterTypeFromIDLexmark maps each row's size ID to a
 * counter type, and entries of equal type are finally merged so each type appears once. Every
 * query and counter goes through the printerDevice given to the constructor.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    /// <summary>
    /// Counter reader for the MS610dn that builds its own print, delayed-print, copy and
    /// per-paper-size counters instead of using the base list.
    /// </summary>
    public class LexmarkMS610dn : LexmarkStatistics
    {
        /// <summary>
        /// Keeps the device in the inherited printerDevice field, which every SNMP query and the
        /// counter list below use, so an instance always reads the device it was built with.
        /// </summary>
        public LexmarkMS610dn(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // Logs the target once per instance, before any SNMP query is made.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Counters are added in order, then any entries sharing a CounterType are summed into one,
        /// so paper sizes that map to the same type are merged.
        /// </summary>
        public override void LoadCountersList()
        {
            // CountersList is not cleared here, so any counters already on the device take part in
            // the merge at the end of this method.
            var counter = new Counter(CounterType.Print);
            // The chained assignment gives Total and Mono the same reading. OidGeneral is taken
            // from the base class.
            counter.Total = counter.Mono = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            // The held-job count is derived from the print total: with a total of 500 and a
            // reading of 300, the delayed count is (500 - 300) * 2 = 400.
            Int32 piecesOnHold = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.2", printerDevice);
            // This reads counter.Total, so the print counter must be filled first. If the held
            // reading exceeds the total, the result is negative: a total of 100 and a reading of
            // 150 give (100 - 150) * 2 = -100.
            piecesOnHold = ((counter.Total - piecesOnHold) * 2);

            // A new Counter object is made for each type, so the print counter already passed to
            // AddCounter is not edited.
            counter = new Counter(CounterType.DelayedPrint);
            counter.Total = counter.Mono = piecesOnHold;
            Statistic.AddCounter(printerDevice, counter);

            // Copy mono is the sum of two separate device counters; the total mirrors mono because
            // the device is monochrome.
            counter = new Counter(CounterType.Copy);
            // Reads rows 9 and 11 of the same table whose row 2 gave the held reading.
            counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.9", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1.11", printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            // Probes table rows 1 to 199; a row whose size ID does not parse as an integer is
            // skipped, so gaps in the table are tolerated.
            for (int i = 1; i < 200; i++)
            {
                // Each probed row costs one query for the size ID, plus a second one for its count
                // only when the ID parses, so a full pass makes between 199 and 398 queries.
                if (Int32.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.2.1.2.1." + i, printerDevice).ToString(), out int lexmarkPaperSizeID))
                {
                    // Unknown size IDs fall back to General, so several sizes can share a type and
                    // rely on the merge below.
                    counter = new Counter(GetCounterTypeFromIDLexmark(lexmarkPaperSizeID));
                    // The count comes from column 6 of the same row i whose column 2 gave the size
                    // ID. For example, row 5 reads ...2.1.2.1.5 for the ID and ...2.1.6.1.5 for
                    // the count.
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1." + i, printerDevice);
                    counter.Total = counter.Mono;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }

            // Remove items duplicated
            var originalCounterList = new List<Counter>();

            // For each counter, sums every entry of the same type. Duplicates produce identical
            // sums, e.g. two A4 rows of 10 and 5 each yield a 15 entry.
            foreach (var item in printerDevice.CountersList)
            {
                // A fresh Counter is made per entry. Because item always matches itself in the
                // inner loop, its Type is always set and its sums include its own values.
                var newCounter = new Counter();

                // Every entry is compared with every entry, itself included, so the work grows
                // with the square of the list length. An entry with no duplicate keeps its own
                // Mono and Total.
                foreach (var counterDuplicate in printerDevice.CountersList)
                {
                    if (item.Type == counterDuplicate.Type)
                    {
                        newCounter.Type = item.Type;
                        newCounter.Mono += counterDuplicate.Mono;
                        newCounter.Total += counterDuplicate.Total;
                    }
                }
                // One summed entry is added per original entry, so duplicates are still present at
                // this point and are removed by the rebuild below.
                originalCounterList.Add(newCounter);
            }

            // Rebuilds the list keeping only the first summed entry per type, so each CounterType
            // appears once.
            printerDevice.CountersList = new List<Counter>();
            // Types keep the order of their first occurrence. Starting from an empty list, that is
            // Print, DelayedPrint, Copy, then paper sizes in table-row order.
            foreach (var counter01 in originalCounterList)
                if (!printerDevice.CountersList.Exists(e => e.Type == counter01.Type))
                    printerDevice.CountersList.Add(counter01);
        }

        /// <summary>
        /// Values of the device's general page-count table, kept for reference.
        /// </summary>
        enum PaperGeneralCountType
        {
            TotalPicked = 1,
            TotalSafe = 2,
            TotalMonoSafe = 3,
            TotalColorSafe = 4,
            PrintNHold = 5,
            UsbDirect = 6,
            /// <summary>
            /// The codes come in blocks of 16 for print, copy and fax, with total, mono and color
            /// at offsets 0, 1 and 2. For example, copy is 32, 33 and 34.
            /// </summary>
            PrintTotal = 16,
            PrintMono = 17,
            PrintColor = 18,
            CopyTotal = 32,
            CopyMono = 33,
            CopyColor = 34,
            FaxTotal = 48,
            FaxMono = 49,
            FaxColor = 50,
            /// <summary>
            /// The blank counts use the block at 64, with print, copy and fax at offsets 1 to 3
            /// after the total.
            /// </summary>
            BlankTotal = 64,
            BlankPrint = 65,
            BlankCopy = 66,
            BlankFax = 67,
            PrinterPageCount = 80,
            ModularPageCount = 81
        }

        /// <summary>
        /// Several device IDs share one CounterType (9 and 13 give A4; 64, 96 and others repeat
        /// banner sizes); anything unlisted becomes General.
        /// </summary>
        private static Monitor.Business.Counters.CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID)
        {
            // Only the listed IDs map to a specific size. Every other integer, including zero,
            // negatives and 1, 2, 5, 6 and 7, returns General.
            switch (lemarkPaperSizeID)
            {
                // IDs 3 to 20 are single sizes, except that 9 and 13 both give PrintA4.
                case 3:
                    return Monitor.Business.Counters.CounterType.PrintPJE940x111IMP;
                case 4:
                    return Monitor.Business.Counters.CounterType.PrintPJE964x135mmIMP;
                case 8:
                    return Monitor.Business.Counters.CounterType.PrintLegal;
                case 9:
                    return Monitor.Business.Counters.CounterType.PrintA4;
                case 10:
                    return Monitor.Business.Counters.CounterType.PrintA5;
                case 11:
                    return Monitor.Business.Counters.CounterType.PrintHalfLetter;
                case 12:
                    return Monitor.Business.Counters.CounterType.PrintExecutive;
                case 13:
                    return Monitor.Business.Counters.CounterType.PrintA4;
                case 14:
                    return Monitor.Business.Counters.CounterType.PrintPJE11x8imp;
                case 15:
                    return Monitor.Business.Counters.CounterType.PrintPJE40x125mmIMP;
                case 16:
                    return Monitor.Business.Counters.CounterType.PrintPJE85x125IMP;
                case 17:
                    return Monitor.Business.Counters.CounterType.PrintPJEMini54x86;
                case 18:
                    return Monitor.Business.Counters.CounterType.PrintPJE3525IMP;
                case 19:
                    return Monitor.Business.Counters.CounterType.PrintPJE72x148mmIMP;
                case 20:
                    return Monitor.Business.Counters.CounterType.PrintPJERevE;
                // IDs 64 to 86 form a banner block. IDs 71 and 79 are not listed, so they fall to
                // General.
                case 64:
                    return Monitor.Business.Counters.CounterType.PrintBannerA4;
                case 65:
                    return Monitor.Business.Counters.CounterType.PrintBannerA5;
                case 66:
                    return Monitor.Business.Counters.CounterType.PrintBannerLetter;
                case 67:
                    return Monitor.Business.Counters.CounterType.PrintBannerLegal;
                case 68:
                    return Monitor.Business.Counters.CounterType.PrintBannerFolio;
                case 69:
                    return Monitor.Business.Counters.CounterType.PrintBannerLedger;
                case 70:
                    return Monitor.Business.Counters.CounterType.PrintIndexCard3in;
                case 72:
                    return Monitor.Business.Counters.CounterType.PrintBannerJISB5;
                case 73:
                    return Monitor.Business.Counters.CounterType.PrintOficio216x315mm;
                case 74:
                    return Monitor.Business.Counters.CounterType.PrintOficio216x340mm;
                case 75:
                    return Monitor.Business.Counters.CounterType.PrintOficioMexico;
                case 76:
                    return Monitor.Business.Counters.CounterType.PrintStatement;
                case 77:
                    return Monitor.Business.Counters.CounterType.PrintEnvelope;
                case 78:
                    return Monitor.Business.Counters.CounterType.PrintMonarch;
                case 80:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC1;
                case 81:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC2;
                case 82:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC3;
                case 83:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC4;
                case 84:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC6;
                case 85:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC8;
                case 86:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC16K;
                // IDs 96 to 118 repeat the 64 to 86 block shifted by 32. For example, 100 - 32 =
                // 68, so both give PrintBannerFolio. IDs 103 and 111 fall to General, like 71 and
                // 79.
                case 96:
                    return Monitor.Business.Counters.CounterType.PrintBannerA4;
                case 97:
                    return Monitor.Business.Counters.CounterType.PrintBannerA5;
                case 98:
                    return Monitor.Business.Counters.CounterType.PrintBannerLetter;
                case 99:
                    return Monitor.Business.Counters.CounterType.PrintBannerLegal;
                case 100:
                    return Monitor.Business.Counters.CounterType.PrintBannerFolio;
                case 101:
                    return Monitor.Business.Counters.CounterType.PrintBannerLedger;
                case 102:
                    return Monitor.Business.Counters.CounterType.PrintIndexCard3in;
                case 104:
                    return Monitor.Business.Counters.CounterType.PrintBannerJISB5;
                case 105:
                    return Monitor.Business.Counters.CounterType.PrintOficio216x315mm;
                case 106:
                    return Monitor.Business.Counters.CounterType.PrintOficio216x340mm;
                case 107:
                    return Monitor.Business.Counters.CounterType.PrintOficioMexico;
                case 108:
                    return Monitor.Business.Counters.CounterType.PrintStatement;
                case 109:
                    return Monitor.Business.Counters.CounterType.PrintEnvelope;
                case 110:
                    return Monitor.Business.Counters.CounterType.PrintMonarch;
                case 112:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC1;
                case 113:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC2;
                case 114:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC3;
                case 115:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC4;
                case 116:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC6;
                case 117:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC8;
                case 118:
                    return Monitor.Business.Counters.CounterType.PrintBannerPRC16K;
                // IDs 136 to 142 repeat 72 to 78 shifted by 64. For example, 141 and 77 both give
                // PrintEnvelope. IDs 119 to 135, in between, fall to General.
                case 136:
                    return Monitor.Business.Counters.CounterType.PrintBannerJISB5;
                case 137:
                    return Monitor.Business.Counters.CounterType.PrintOficio216x315mm;
                case 138:
                    return Monitor.Business.Counters.CounterType.PrintOficio216x340mm;
                case 139:
                    return Monitor.Business.Counters.CounterType.PrintOficioMexico;
                case 140:
                    return Monitor.Business.Counters.CounterType.PrintStatement;
                case 141:
                    return Monitor.Business.Counters.CounterType.PrintEnvelope;
                case 142:
                    return Monitor.Business.Counters.CounterType.PrintMonarch;
                // General still counts unknown sizes, and LoadCountersList merges them all into
                // one General entry.
                default:
                    return Monitor.Business.Counters.CounterType.General;
            }
        }
    }
}
