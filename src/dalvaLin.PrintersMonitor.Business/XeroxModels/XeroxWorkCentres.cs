/*
 * Reads per-model page counters and supplies for a family of multifunction printers over SNMP.
 * Each constructor stores the device in the inherited printer field and logs it. The overridden
 * load methods then fill that device's data: counter readers fetch integers by OID through
 * SnmpHelper, wrap them in Counter objects by type and pass each to Statistic.AddCounter. The
 * first two readers differ only in the OIDs behind fax and scan, and the third adjusts a toner
 * supply after the base supplies load. The fourth walks an SNMP table to find a sub-unit index
 * before building OIDs from it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    public class XeroxWorkCentre5638 : XeroxStatistics
    {
        /// <summary>
        /// Every later SNMP read in this class passes the printer field, so it must be set here
        /// before any load method runs.
        /// </summary>
        public XeroxWorkCentre5638(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            Counter c1 = new Counter(CounterType.Total);
            // The chained assignment stores the same reading in Total and Mono, so this counter is
            // reported as entirely monochrome.
            c1.Total = c1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printer);
            Statistic.AddCounter(printer, c1);

            Counter c2 = new Counter(CounterType.Copy);
            c2.Total = c2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", printer);
            Statistic.AddCounter(printer, c2);

            Counter c3 = new Counter(CounterType.Fax);
            c3.Total = c3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.3", printer);
            Statistic.AddCounter(printer, c3);

            Counter c4 = new Counter(CounterType.Print);
            c4.Total = c4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", printer);
            Statistic.AddCounter(printer, c4);

            Counter c17 = new Counter(CounterType.WAN_Fax);
            // Only Total is assigned for this counter; this method never sets Mono.
            c17.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.13", printer);
            Statistic.AddCounter(printer, c17);

            Counter c5 = new Counter(CounterType.Scan);
            c5.Total = c5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printer);
            Statistic.AddCounter(printer, c5);

            Counter c18 = new Counter(CounterType.TOTAL_GENERAL);
            // OidGeneral comes from the base class, and its reading becomes the device's overall
            // counter.
            c18.Total = SnmpHelper.GetResponseInt32(OidGeneral, printer);
            Statistic.AddCounter(printer, c18);
        }

        public override void LoadSuppliesList()
        {
            // Delegates entirely to the base implementation and adds nothing model-specific.
            base.LoadSuppliesList();
        }
    }

    public class XeroxWorkCentre5645 : XeroxStatistics
    {
        public XeroxWorkCentre5645(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // Runs the same sequence as the class above; only the fax OID and the two-part scan
            // sum below differ.
            Counter c1 = new Counter(CounterType.Total);
            c1.Total = c1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printer);
            Statistic.AddCounter(printer, c1);

            Counter c2 = new Counter(CounterType.Copy);
            c2.Total = c2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", printer);
            Statistic.AddCounter(printer, c2);

            Counter c3 = new Counter(CounterType.Fax);
            c3.Total = c3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.13.20.3", printer);
            Statistic.AddCounter(printer, c3);

            Counter c4 = new Counter(CounterType.Print);
            c4.Total = c4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", printer);
            Statistic.AddCounter(printer, c4);

            Counter c17 = new Counter(CounterType.WAN_Fax);
            c17.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.13", printer);
            Statistic.AddCounter(printer, c17);

            Counter c5 = new Counter(CounterType.Scan);
            // Scan is the sum of two readings stored in both Total and Mono; for example, 1200 and
            // 300 give 1500.
            c5.Total = c5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printer) + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.13.20.5", printer);
            Statistic.AddCounter(printer, c5);

            Counter c18 = new Counter(CounterType.TOTAL_GENERAL);
            c18.Total = SnmpHelper.GetResponseInt32(OidGeneral, printer);
            Statistic.AddCounter(printer, c18);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }

    /// <summary>
    /// Declares no LoadCountersList, so counter reading falls through to the base class
    /// implementation.
    /// </summary>
    public class XeroxWorkCentre5755 : XeroxStatistics
    { 
        public XeroxWorkCentre5755(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Walks the supplies the base call just filled and changes only the first entry whose
            // lower-cased description contains "toner". The break leaves any later toner entry
            // untouched.
            foreach (var m in printer.SuppliesList)
            {
                if (m.Description.ToLower().IndexOf("toner") > -1)
                {
                    m.MaxCapacity = -2;
                    break;
                }
            }
        }
    }

    public class XeroxWorkCentre5845 : XeroxStatistics
    {
        public XeroxWorkCentre5845(PrinterDevice printerDevice)
        {
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        /// Reads mono and color parts separately and sums them per counter. The fax and scan OIDs
        /// embed the sub-unit index found by GetSubUnit, so that lookup runs first.
        /// </summary>
        public override void LoadCountersList()
        {
            string[] hrSubUnit = new string[6];
            string sFax = string.Empty;
            string strTableSubUnit = "1.3.6.1.2.1.25.3.2.1.3";

            // Slot 0 of the result is the sub-unit whose description contains "copy". A slot still
            // holding the default "0" means no such row, so sFax stays empty.
            hrSubUnit = GetSubUnit(strTableSubUnit);
            if (hrSubUnit[0] != null && hrSubUnit[0].Length > 0 && hrSubUnit[0] != "0")
                sFax = hrSubUnit[0];

            //CONTADOR DE PÁGINAS TOTAIS
            Counter c1 = new Counter(CounterType.TOTAL_GENERAL);
            // Total is read directly from OidGeneral and is not the sum of the Mono and Color
            // readings assigned below.
            c1.Total = SnmpHelper.GetResponseInt32(OidGeneral, printer);
            c1.Mono = c1.Total;
            c1.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34", printer);
            c1.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33", printer);
            Statistic.AddCounter(printer, c1);

            //TOTAL DE PÁGINAS IMPRESSAS
            Counter c2 = new Counter(CounterType.Total);
            c2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", printer);
            c2.Mono = c2.Mono + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.73", printer); //Printer Total Impression (Print job permission pass, Nup) - Monochrome
            c2.Mono = c2.Mono + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.74", printer); //Printer Total Impression (Print job permission pass, Nup) - Full color
            c2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", printer);          //"Small desk press check" Monochrome
            c2.Color = c2.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.72", printer);       //Printer Total Impression (Print job permission pass, Nup)
            // Here Total is derived from the parts: mono readings of 500, 20 and 10 plus color
            // readings of 300 and 40 give 530 + 340 = 870.
            c2.Total = c2.Mono + c2.Color;
            Statistic.AddCounter(printer, c2);

            //CONTADOR DE FAX
            Counter c3;
            // When no sub-unit index was found, no Fax counter is added at all, rather than one
            // holding zero.
            if (sFax.Length > 0)
            {
                c3 = new Counter(CounterType.Fax);
                // The index is spliced into the OID, so with sFax "2" the mono read uses
                // .1.3.6.1.4.1.253.8.53.13.2.1.6.2.20.3.
                c3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + sFax + ".20.3", printer);
                c3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + sFax + ".20.25", printer);  //faxSubunitTotalImpressionDuplex
                c3.Total = c3.Mono + c3.Color;
                Statistic.AddCounter(printer, c3);
            }
            //CONTADOR DE SCAN
            Counter c4 = new Counter(CounterType.Scan);
            // The Scan counter is added either way; without an index, only the sub-unit readings
            // are skipped and the two fixed OIDs below are still added in.
            if (sFax.Length > 0)
            {
                c4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + sFax + ".20.5", printer);
                c4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + sFax + ".20.27", printer);//Scan subunit(MFP) Total Impression(Duplex), Color
            }
            c4.Mono = c4.Mono + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", printer); //"Small desk press check" Scan
            c4.Color = c4.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", printer); //"Small desk press check" Scan
            c4.Total = c4.Mono + c4.Color;
            Statistic.AddCounter(printer, c4);

            //CONTADOR DE INTERNET FAX
            //Printer Internet Fax Total Impression (Print job permission pass omission) - Full color
            Counter c5 = new Counter(CounterType.WAN_Fax);
            c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.13", printer);
            Statistic.AddCounter(printer, c5);

            //Printer Server Fax Total Impression (Print job permission pass omission) - Full color			
            Counter c6 = new Counter(CounterType.Print);
            c6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", printer);
            Statistic.AddCounter(printer, c6);

            //CONTADOR DE LOCAL FAX
            //Printer Local Fax Total Impression(Print job permission pass omission) - Full color			
            Counter c7 = new Counter(CounterType.Fax_Local);
            c7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.16", printer);
            Statistic.AddCounter(printer, c7);

            //CONTADOR INTERIME (AUTHORIZATION)
            //Printer authorization Total Impression(Print job permission pass omission) - Full color			
            Counter c8 = new Counter(CounterType.OTHERS);
            c8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.17", printer);
            Statistic.AddCounter(printer, c8);

            //CONTADOR SECURE FAX
            //Printer secure fax Total Impression(Print job permission pass omission) - Monochrome(Black and white)		
            Counter c9 = new Counter(CounterType.FaxSec);
            // Secure fax keeps only a Total, the sum of two readings; Mono and Color are not
            // assigned.
            c9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.11", printer);
            c9.Total = c9.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.12", printer);
            Statistic.AddCounter(printer, c9);

            //CONTADOR COPY
            //Small Desk Printer Total Impression (Print job permission pass omission) - Full color

            Counter c10 = new Counter(CounterType.Copy_Total);
            // Copy_Total sums its mono and color readings into Total, the same pattern used for
            // c2.
            c10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", printer);
            //Small Desk Printer Total Impression (Print job permission pass omission) - Full color
            c10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", printer);
            c10.Total = c10.Mono + c10.Color;
            Statistic.AddCounter(printer, c10);
        }

        /// <summary>
        /// Walks an SNMP table with get-next from the OID passed in, pairing each row index with a
        /// description fetched by a plain get. It then sorts the indexes into a five-slot array by
        /// keyword: slot 0 "copy", slot 3 "scann", slot 1 fax without "internet", slot 2 internet
        /// fax. A later matching row overwrites an earlier one in the same slot.
        /// </summary>
        private string[] GetSubUnit(string hrDesc)
        {
            string desc = hrDesc;
            string subUnitDesc = string.Empty;
            string[] retUnit = new string[5] { "0", "0", "0", "0", "0" };

            int valor = 0;
            var lst = new Dictionary<int, string>();
            do
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref hrDesc, printer);
                    // The table prefix is the argument up to its last dot, for example
                    // 1.3.6.1.2.1.25.3.2.1 for the default argument. The first returned OID not
                    // containing that prefix ends the walk.
                    if (hrDesc.IndexOf(desc.Substring(0, desc.LastIndexOf("."))) == -1)
                        break;
                    // The row index is the text after the last dot of the returned OID, so
                    // ...25.3.2.1.3.7 yields 7. A non-numeric tail throws and ends the loop.
                    valor = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
                }
                catch { break; }

                try
                {
                    // For index 0 no read is made, and subUnitDesc still holds the previous row's
                    // text.
                    if (valor != 0)
                        subUnitDesc = SnmpHelper.GetResponse("." + hrDesc, printer).ToString();
                }
                catch { hrDesc = null; }

                try
                {
                    // A failed description read has set hrDesc to null, so that row is not stored.
                    // A repeated index makes Dictionary.Add throw, which ends the walk.
                    if (hrDesc != null)
                        lst.Add(valor, subUnitDesc);
                }
                catch { break; }
            } while (true);

            foreach (var result in lst)
            {
                // The tests run in order, so a description containing both "copy" and "fax" lands
                // in slot 0 only.
                if (result.Value.ToLower().IndexOf("copy") > -1)
                    retUnit[0] = result.Key.ToString();
                else if (result.Value.ToLower().IndexOf("scann") > -1)
                    retUnit[3] = result.Key.ToString();
                else if (result.Value.ToLower().IndexOf("fax") > -1 && result.Value.ToLower().IndexOf("internet") == -1)
                    retUnit[1] = result.Key.ToString();
                else if (result.Value.ToLower().IndexOf("fax") > -1 && result.Value.ToLower().IndexOf("internet") > -1)
                    retUnit[2] = result.Key.ToString();
                else if (result.Value.ToLower().IndexOf("fax") > -1)
                    retUnit[4] = result.Key.ToString();
            }
            // Any slot that no description matched still holds "0", which callers treat as "not
            // found".
            return retUnit;
        }
    }
}
