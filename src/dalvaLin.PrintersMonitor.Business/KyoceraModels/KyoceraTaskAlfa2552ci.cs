/*
 * Reports capability flags, firmware, counters and supplies for one colour multifunction model by
 * reading SNMP values from the device held in the inherited Device property and writing the
 * results back onto it. The constructor must run first, because every other method reads Device.
 * The capability methods set fixed flags, and GetFirmwareVersion joins four readings with '¬'.
 * LoadCountersList builds one Counter per kind, hands each to Statistic.AddCounter, then calls
 * GetSpecificColorLevel. LoadSuppliesList lets the base class fill Device.SuppliesList and then
 * fills in missing part numbers.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Linq;
using System.Net.Sockets;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa2552ci : KyoceraStatistics
    {
        /// <param name="printerDevice">Object containing the printer details</param>
        public KyoceraTaskAlfa2552ci(PrinterDevice printerDevice)
        {
            // Device is assigned before the log line because the interpolated message dereferences
            // Device for its Manufacturer, Model and IpAddressResolved.
            this.Device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
        }

        /// <summary>
        /// The capability flags are set to true unconditionally rather than queried, so every
        /// device handled by this class reports duplex, scan, copy, fax and colour.
        /// </summary>
        public override void GetIsDuplex()
        {
            Device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            Device.IsScan = true;
        }

        public override void GetIsCopier()
        {
            Device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            Device.IsFax = true;
        }

        public override void GetIsColor()
        {
            Device.IsColor = true;
        }

        public override string GetFirmwareVersion()
        {
            // Four values are read in a fixed order (suffixes 1, 2, 3 and 7) and joined with '¬',
            // giving a string shaped like 'a¬b¬c¬d'. Any exception drops the whole result to an
            // empty string rather than returning a partial one. That includes the one thrown by
            // calling ToString on a null response.
            try
            {
                return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", Device).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", Device).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", Device).ToString() + "¬" +
                    SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", Device).ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public override void LoadCountersList()
        {
            // The Engine total comes from the inherited OidGeneral rather than a literal OID. Only
            // Total is set here, so Mono and Color are left as the Counter constructor leaves
            // them.
            var counter1 = new Counter(CounterType.Engine);
            counter1.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
            Statistic.AddCounter(Device, counter1);

            var counter2 = new Counter(CounterType.ScanTotal);
            counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", Device);
            Statistic.AddCounter(Device, counter2);

            // Print, copy and total-simplex counters share one layout. Total comes from
            // ...3.1.1.1.1.x and Mono/Color from ...3.1.2.1.1.x.1 and ...x.3, where x is 2 for
            // print, 1 for copy and 3 for simplex.
            var counter3 = new Counter(CounterType.Print);
            counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", Device);
            counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", Device);
            counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", Device);
            Statistic.AddCounter(Device, counter3);

            var counter4 = new Counter(CounterType.Copy);
            counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", Device);
            counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", Device);
            counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", Device);
            Statistic.AddCounter(Device, counter4);

            var counter5 = new Counter(CounterType.TotalSimplex);
            counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.3", Device);
            counter5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", Device);
            // Simplex colour is read from suffix 3, matching the mono and colour reads above that
            // use suffixes 1 and 3.
            counter5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", Device);
            Statistic.AddCounter(Device, counter5);

            var counter6 = new Counter(CounterType.SimplexMono);
            counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", Device);
            Statistic.AddCounter(Device, counter6);

            var counter7 = new Counter(CounterType.SimplexColor);
            counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", Device);
            Statistic.AddCounter(Device, counter7);

            // TotalColor is the sum of two separate readings, ...4.1.1.4 and ...4.1.1.1. For
            // example, 1200 and 300 give a Total of 1500.
            var counter8 = new Counter(CounterType.TotalColor);
            counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", Device);
            counter8.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", Device);
            Statistic.AddCounter(Device, counter8);

            // counter9 through counter19 read one table: column 6 gives Total, 7 gives Mono and 8
            // gives Color. The last index selects the row, from 1 for Print_Col up to 10 for
            // Printer_Col_A4_Equiv. The index must match across a counter's three reads, or its
            // parts come from different rows.
            var counter9 = new Counter(CounterType.Print_Col);
            counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", Device);
            counter9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", Device);
            counter9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", Device);
            Statistic.AddCounter(Device, counter9);

            var counter10 = new Counter(CounterType.Printer_A4_equiv);
            counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", Device);
            counter10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", Device);
            counter10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", Device);
            Statistic.AddCounter(Device, counter10);

            var counter11 = new Counter(CounterType.Copier_A4);
            counter11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", Device);
            counter11.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", Device);
            counter11.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", Device);
            Statistic.AddCounter(Device, counter11);

            var counter12 = new Counter(CounterType.Scan_A4_equiv);
            counter12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", Device);
            counter12.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", Device);
            counter12.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", Device);
            Statistic.AddCounter(Device, counter12);

            var counter13 = new Counter(CounterType.Fax_A4_equiv);
            counter13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", Device);
            counter13.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", Device);
            counter13.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", Device);
            Statistic.AddCounter(Device, counter13);

            var counter14 = new Counter(CounterType.Large_File_A4_Equiv);
            counter14.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", Device);
            counter14.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", Device);
            counter14.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", Device);
            Statistic.AddCounter(Device, counter14);

            var counter15 = new Counter(CounterType.Total_Sheet_Images_A4_Equiv);
            counter15.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", Device);
            counter15.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", Device);
            counter15.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", Device);
            Statistic.AddCounter(Device, counter15);

            var counter16 = new Counter(CounterType.Sheets);
            counter16.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", Device);
            counter16.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", Device);
            counter16.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", Device);
            Statistic.AddCounter(Device, counter16);

            var counter17 = new Counter(CounterType.Simplex);
            counter17.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", Device);
            counter17.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", Device);
            counter17.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", Device);
            Statistic.AddCounter(Device, counter17);

            var counter18 = new Counter(CounterType.Printer_Col_A4_Equiv);
            counter18.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", Device);
            counter18.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", Device);
            counter18.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", Device);
            Statistic.AddCounter(Device, counter18);

            // Duplex merges rows 11 and 12 of that table: each of Total, Mono and Color is the sum
            // of both rows. For example, Mono 400 from row 11 plus 250 from row 12 gives 650.
            var counter19 = new Counter(CounterType.Duplex);
            counter19.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", Device);
            counter19.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", Device);
            counter19.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", Device);
            counter19.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", Device);
            counter19.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", Device);
            counter19.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", Device);
            Statistic.AddCounter(Device, counter19);

            // The last six counters set only Total. Columns 10, 11 and 12 with index 1 give the
            // overall impression, copy and fax figures, and the same columns with index 3 give
            // their mono counterparts.
            var counter20 = new Counter(CounterType.Total_impressions);
            counter20.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", Device);
            Statistic.AddCounter(Device, counter20);

            var counter21 = new Counter(CounterType.Total_copies);
            counter21.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", Device);
            Statistic.AddCounter(Device, counter21);

            var counter22 = new Counter(CounterType.Total_FAX);
            counter22.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", Device);
            Statistic.AddCounter(Device, counter22);

            var counter23 = new Counter(CounterType.Total_Impressions_Mono);
            counter23.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", Device);
            Statistic.AddCounter(Device, counter23);

            var counter24 = new Counter(CounterType.Total_Copies_Mono);
            counter24.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", Device);
            Statistic.AddCounter(Device, counter24);

            var counter25 = new Counter(CounterType.Total_FAX_Mono);
            counter25.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", Device);
            Statistic.AddCounter(Device, counter25);

            // GetSpecificColorLevel is called last, after every counter has been added. An
            // override of LoadCountersList that omits this call would skip it.
            GetSpecificColorLevel();
        }

        public override void LoadSuppliesList()
        {
            // The base implementation fills Device.SuppliesList first; the loop below only patches
            // entries already in that list.
            base.LoadSuppliesList();

            foreach (var supply in Device.SuppliesList)
            {
                // The 'tk' test is case-insensitive through ToLower and fills only a null or empty
                // PartNumber, so a part number already set is never overwritten. For example,
                // description 'Black TK Unit' with no part number gets PartNumber 'Black TK Unit'.
                // Any description containing 'tk' matches, even inside a longer word.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
