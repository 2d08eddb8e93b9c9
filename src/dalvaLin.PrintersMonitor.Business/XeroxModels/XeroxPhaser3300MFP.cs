/*
 * Reads usage counters and supply data over SNMP for one multifunction printer and records each
 * counter through Statistic.AddCounter. The constructor keeps the device that every later SNMP
 * call targets. LoadCountersList first calls GetSubUnit, which walks the standard
 * HOST-RESOURCES-MIB device description column and sorts the row indices it finds into copy, fax,
 * internet fax and scanner roles. Counters tied to a role that was not found are skipped, while
 * the counters on unit 1 and unit 9 are read in every case. LoadSuppliesList lets the base class
 * build the supply list and then rewrites part numbers and unknown supply types.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Model-specific counter and supply reader; the printerDevice field it fills and the
    /// OidGeneral it reads are inherited from XeroxStatistics.
    /// </summary>
    public class XeroxPhaser3300MFP : XeroxStatistics
    {
        /// <summary>
        /// Stores the device whose address all SNMP reads below use, and logs its manufacturer,
        /// model and resolved address at debug level.
        /// </summary>
        public XeroxPhaser3300MFP(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Walks the SNMP table under hrDesc's parent OID with GET-NEXT and returns sub-unit
        /// indices by role: slot 0 copy, 1 fax, 2 internet fax, 3 scanner. Every slot starts
        /// empty, so a role that is not found comes back as an empty string.
        /// </summary>
        private string[] GetSubUnit(string hrDesc)
        {
            // tOid keeps the starting OID, because hrDesc is overwritten by each GET-NEXT; the
            // part of tOid before its last dot is the prefix that bounds the walk.
            string tOid = hrDesc;
            string Val = string.Empty;
            string[] result = new string[5];
            int position = 0;
            
            for (var i = 0; i < result.Length; i++)
                result[i] = string.Empty;

            // Maps each row index to the description text read for it, in the order the walk finds
            // them.
            Dictionary<int, string> myDevices = new Dictionary<int, string>();

            // Ends only through one of the breaks: leaving the prefix, an exception while stepping
            // or parsing, or a repeated row index.
            while (true)
            {
                try
                {
                    // hrDesc is passed by ref and comes back as the next OID, so each pass moves
                    // one row forward.
                    dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetNextResponse(ref hrDesc, printerDevice);
                    // Stops once the returned OID no longer contains the parent prefix; for the
                    // start 1.3.6.1.2.1.25.3.2.1.3 that prefix is 1.3.6.1.2.1.25.3.2.1, so the
                    // walk can run on into the later columns of the same table.
                    if (hrDesc.IndexOf(tOid.Substring(0, tOid.LastIndexOf("."))) == -1)
                    {
                        break;
                    }
                    
                    // Takes the last OID component as the row index: for 1.3.6.1.2.1.25.3.2.1.3.5
                    // the text before the last dot is removed, leaving .5, and dropping the dot
                    // gives 5. A tail that is not a number throws and ends the walk.
                    position = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
                }
                catch
                {
                    break;
                }
                
                try
                {
                    if (position != 0)
                    {
                        // Reads the description at the returned OID; the leading dot is added for
                        // this GET call.
                        Val = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse($".{hrDesc}", printerDevice).ToString();
                    }
                }
                catch
                {
                    // A failed read clears hrDesc so that this row is not added below.
                    hrDesc = null;
                }
                
                try
                {
                    if (hrDesc != null)
                    {
                        // Dictionary.Add throws on a key already present, so the first index that
                        // repeats, as happens when the walk reaches the next column of the table,
                        // ends the loop.
                        myDevices.Add(position, Val);
                    }
                }
                catch
                {
                    break;
                }
            }

            // Matches case-insensitively in a fixed order, copy before scanner before fax, so a
            // description holding two of these words takes the earlier role; when two rows fit one
            // role, the one enumerated later overwrites the slot.
            foreach (KeyValuePair<int, string> device in myDevices)
            {
                if (device.Value.ToLower().IndexOf("copy") > -1)
                {
                    result[0] = device.Key.ToString();
                }
                else if (device.Value.ToLower().IndexOf("scann") > -1)
                {
                    result[3] = device.Key.ToString();
                }
                else if ((device.Value.ToLower().IndexOf("fax") > -1) && (device.Value.ToLower().IndexOf("internet") == -1))
                {
                    result[1] = device.Key.ToString();
                }
                else if ((device.Value.ToLower().IndexOf("fax") > -1) && (device.Value.ToLower().IndexOf("internet") > -1))
                {
                    result[2] = device.Key.ToString();
                }
                else if (device.Value.ToLower().IndexOf("fax") > -1)
                {
                    result[4] = device.Key.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Builds every counter from SNMP reads on the pattern unit, then 20, then counter index,
        /// and adds each one with Statistic.AddCounter as soon as its values are set.
        /// </summary>
        public override void LoadCountersList()
        {
            string[] SubUnit = new string[6];
            // Ind is the unit index used for the counters that do not depend on discovery.
            const string Ind = "1";
            string Fax = string.Empty;
            string FInt = string.Empty;
            string Cop = string.Empty;
            string Sca = string.Empty;
            // hrDeviceDescr column of the HOST-RESOURCES-MIB device table; GetSubUnit starts its
            // walk here.
            string OidDesc = "1.3.6.1.2.1.25.3.2.1.3";
            SubUnit = GetSubUnit(OidDesc);
            // Each discovered index is copied only when its slot is non-empty, so otherwise the
            // unit variable stays an empty string and the Length checks below skip the counters
            // that need it.
            if ((SubUnit[0] != null) && ((SubUnit[0].Length > 0)))
            {
                Fax = SubUnit[0];
            }
            
            if ((SubUnit[1] != null) && ((SubUnit[1].Length > 0)))
            {
                Sca = SubUnit[1];
            }
            
            if ((SubUnit[2] != null) && ((SubUnit[2].Length > 0)))
            {
                FInt = SubUnit[2];
            }
            
            if ((SubUnit[3] != null) && ((SubUnit[3].Length > 0)))
            {
                Cop = SubUnit[3];
            }

            Counter CounterTotalImpressions = new Counter(CounterType.TotalImpressions);
            // Total comes from the inherited OidGeneral; Mono is set to 0 rather than copied from
            // it.
            CounterTotalImpressions.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            CounterTotalImpressions.Mono = 0;
            Statistic.AddCounter(printerDevice, CounterTotalImpressions);

            // Mono impressions are counter 7 of unit 1, as the Phaser 3635MFP reads them.
            Counter CounterMonochromePages = new Counter(CounterType.TotalBWimpressions);
            CounterMonochromePages.Mono = CounterMonochromePages.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.7", printerDevice);
            Statistic.AddCounter(printerDevice, CounterMonochromePages);

            // Fax counters 3 and 25 give the mono and color parts, and Total is their sum.
            if (Fax.Length > 0)
            {
                Counter CounterFaxesFullColor = new Counter(CounterType.FaxesFullColor);
                CounterFaxesFullColor.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Fax + ".20.3", printerDevice);
                CounterFaxesFullColor.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Fax + ".20.25", printerDevice);
                CounterFaxesFullColor.Total = CounterFaxesFullColor.Mono + CounterFaxesFullColor.Color;
                Statistic.AddCounter(printerDevice, CounterFaxesFullColor);
            }

            Counter CounterTotalAllPages = new Counter(CounterType.TotalAllPages);
            // With a fax unit, its counters 5 and 27 seed Mono and Color, and unit 1 counters 9
            // and 31 are then added. Example: fax unit 100 mono and 0 color, unit 1 500 mono and
            // 20 color, gives Mono 600, Color 20, Total 620. Without a fax unit only the unit 1
            // values are added.
            if (Fax.Length > 0)
            {
                CounterTotalAllPages.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Fax + ".20.5", printerDevice);
                CounterTotalAllPages.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Fax + ".20.27", printerDevice);
            }
            CounterTotalAllPages.Mono += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.9", printerDevice);
            CounterTotalAllPages.Color += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.31", printerDevice);
            CounterTotalAllPages.Total = CounterTotalAllPages.Mono + CounterTotalAllPages.Color;
            Statistic.AddCounter(printerDevice, CounterTotalAllPages);

            Counter CounterPagesPrinted = new Counter(CounterType.PagesPrinted);
            // Mono comes from counter 44 and Color from counter 43 of unit 1.
            CounterPagesPrinted.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.44", printerDevice);
            CounterPagesPrinted.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.43", printerDevice);
            CounterPagesPrinted.Total = CounterPagesPrinted.Mono + CounterPagesPrinted.Color;
            Statistic.AddCounter(printerDevice, CounterPagesPrinted);

            if (Fax.Length > 0)
            {
                Counter CounterFaxesMonochrome = new Counter(CounterType.FaxesMonochrome);
                // Counters 6 and 28 of the fax unit, summed into Total.
                CounterFaxesMonochrome.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Fax + ".20.6", printerDevice);
                CounterFaxesMonochrome.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Fax + ".20.28", printerDevice);
                CounterFaxesMonochrome.Total = CounterFaxesMonochrome.Mono + CounterFaxesMonochrome.Color;
                Statistic.AddCounter(printerDevice, CounterFaxesMonochrome);
            }

            Counter CounterScanToFax = new Counter(CounterType.ScanToFax);
            // Unit 1 counters 10 and 32, summed into Total.
            CounterScanToFax.Mono = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.10", printerDevice);
            CounterScanToFax.Color = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Ind + ".20.32", printerDevice);
            CounterScanToFax.Total = CounterScanToFax.Mono + CounterScanToFax.Color;
            Statistic.AddCounter(printerDevice, CounterScanToFax);

            Counter CounterTotalScannedImages = new Counter(CounterType.TotalScannedImages);
            // Unit 9 is fixed here and read whatever discovery found.
            CounterTotalScannedImages.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.14", printerDevice);
            Statistic.AddCounter(printerDevice, CounterTotalScannedImages);

            if (FInt.Length > 0)
            {
                Counter CounterPagesPrintedInternetFax = new Counter(CounterType.PagesPrintedInternetFax);
                // Only Total is set, from counter 17 of the internet fax unit.
                CounterPagesPrintedInternetFax.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + FInt + ".20.17", printerDevice);
                Statistic.AddCounter(printerDevice, CounterPagesPrintedInternetFax);
            }
            // Adds the scan counter (.20.13) from the scanner and internet fax units plus the
            // fixed units 138, 139 and 104 unless discovery already found them. Any of these that
            // fails to read adds whatever GetResponseInt32 returns for it.
            if ((Sca.Length > 0) || (FInt.Length > 0))
            {
                Counter CounterPagesScanned = new Counter(CounterType.PagesScanned);
                if (Sca.Length > 0)
                    CounterPagesScanned.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Sca + ".20.13", printerDevice);
                if (FInt.Length > 0)
                    CounterPagesScanned.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + FInt + ".20.13", printerDevice);
                // The comparisons are on the index text, so a fixed unit already found by
                // discovery, for example Sca equal to 138, is not added a second time.
                if (Sca != "138" && FInt != "138")
                    CounterPagesScanned.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", printerDevice);
                if (Sca != "139" && FInt != "139")
                    CounterPagesScanned.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", printerDevice);
                if (Sca != "104" && FInt != "104")
                    CounterPagesScanned.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);
                Statistic.AddCounter(printerDevice, CounterPagesScanned);
            }
            if (Cop.Length > 0)
            {
                Counter CounterCopyImpressionsTotal = new Counter(CounterType.CopyImpressionsTotal);
                // Copy impressions add counters 11, 12 and 21 of the copy unit; CopiesFullColor
                // reads counter 66 of the same unit and is skipped along with it.
                CounterCopyImpressionsTotal.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Cop + ".20.11", printerDevice);
                CounterCopyImpressionsTotal.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Cop + ".20.12", printerDevice);
                CounterCopyImpressionsTotal.Total += dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Cop + ".20.21", printerDevice);
                Statistic.AddCounter(printerDevice, CounterCopyImpressionsTotal);

                Counter CounterCopiesFullColor = new Counter(CounterType.CopiesFullColor);
                CounterCopiesFullColor.Total = dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + Cop + ".20.66", printerDevice);
                Statistic.AddCounter(printerDevice, CounterCopiesFullColor);
            }
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply s in printerDevice.SuppliesList)
            {
                // Drops the first five characters of every part number that has them; a shorter or
                // missing part number is kept as it is.
                if (s.PartNumber != null && s.PartNumber.Length >= 5)
                    s.PartNumber = s.PartNumber.Remove(0, 5);

                // Supplies the base reader could not classify are reported as black toner
                // cartridges.
                if (s.Type == SupplyType.Unknown)
                {
                    s.Type = SupplyType.TonerCartridge;
                    s.ColorantValue = "Black";
                }
            }
        }
    }
}
