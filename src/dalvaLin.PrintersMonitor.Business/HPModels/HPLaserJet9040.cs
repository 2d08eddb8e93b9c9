/*
 * Builds this model's counters from SNMP. It reads a general total, walks one table with get-next
 * and adds a counter for each nonzero entry, sums a second table for scans, and derives a
 * sheet-equivalent figure from both sums. cGeneral.Mono serves as the running sum of the first
 * table and is reset at the end.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet9040 : HPStatistics
    {
        public HPLaserJet9040(Monitor.Business.PrinterDevice printerDevice)
        {
            Printer = printerDevice;

            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter cGeneral = new Counter(CounterType.General);
            cGeneral.Total = SnmpHelper.GetResponseInt32(OidGeneral, Printer);

            Statistic.AddCounter(Printer, cGeneral);

            int counterTmp = 0;

            Counter cGeneralTotal = new Counter(CounterType.GeneralTotal);
            cGeneralTotal.Mono = cGeneral.Total;
            cGeneralTotal.Total = cGeneral.Total;

            Statistic.AddCounter(Printer, cGeneralTotal);

            string oid = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1";
            // GetNextResponseInt32 advances oid by ref. The loop ends once the returned OID leaves
            // the table prefix, and a -1 reading is counted as zero.
            while (oid.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1"))
            {
                counterTmp = SnmpHelper.GetNextResponseInt32(ref oid, Printer);
                if (!oid.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1"))
                    break;
                if (counterTmp == -1)
                    counterTmp = 0;

                // The last OID component picks the counter type, e.g.
                // 1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0 gives index 26.
                string index = GetIndex(oid);

                if (counterTmp > 0)
                {
                    Counter cDynamic = new Counter(GetCounterTypeFromOID(Convert.ToInt32(index)));
                    cDynamic.Mono = counterTmp;
                    cDynamic.Total = cDynamic.Mono;

                    Statistic.AddCounter(Printer, cDynamic);
                }

                cGeneral.Mono += counterTmp;
            }

            Counter cScan = new Counter(CounterType.PaperA4Scan);
            counterTmp = 0;

            oid = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3"; //Sub OID da tabela, onde traz o total de scan
            while (oid.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3"))
            {
                counterTmp = SnmpHelper.GetNextResponseInt32(ref oid, Printer);
                if (!oid.Contains("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.3"))
                    break;
                if (counterTmp == -1)
                    counterTmp = 0;

                cScan.Mono += counterTmp;
            }

            cScan.Total = cScan.Mono;
            Statistic.AddCounter(Printer, cScan);

            Counter cSheetEquivalent = new Counter(CounterType.SheetEquivalent);
            // Each scan counts as two sheets: table entries summing to 1000 plus 150 scans give
            // 1300.
            cSheetEquivalent.Total = cGeneral.Mono + cScan.Total * 2;
            cSheetEquivalent.Mono = cSheetEquivalent.Total;

            Statistic.AddCounter(Printer, cSheetEquivalent);

            // Returns cGeneral.Mono to zero after it has served as the running sum.
            cGeneral.Mono = 0;
        }

        /// <summary>
        /// Strips a leading dot, the table prefix and every ".0", leaving the row index as text for
        /// Convert.ToInt32.
        /// </summary>
        private string GetIndex(string oid)
        {
            return oid.TrimStart('.').Replace("1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.", "").Replace(".0", "");
        }
    }
}
