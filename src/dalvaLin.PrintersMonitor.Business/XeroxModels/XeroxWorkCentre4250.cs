/*
 * Reads usage counters and consumable supplies from a multifunction printer over SNMP and records
 * them against the PrinterDevice given to the constructor. LoadCountersList first calls
 * GetSubUnit, which walks a description table and sorts its rows by keywords into slots. Each
 * slot's row index is spliced as text into OIDs of a vendor counter table, and counters are built
 * from sums of those readings plus readings at fixed indexes. LoadSuppliesList walks the supply
 * description column and reads the sibling columns by the same index. It then goes over every
 * supply on the device's list to parse part and serial numbers out of descriptions, fill
 * MaxCapacity from known part numbers and derive StatusRemain. All results go through
 * Statistic.AddCounter and Statistic.AddSupply, using the printerDevice field set in the
 * constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
    /// <summary>
    /// Overrides LoadCountersList and LoadSuppliesList without calling the base versions, so every
    /// counter and supply here comes from the reads in this class.
    /// </summary>
    public class XeroxWorkCentre4250 : XeroxStatistics
    {

        /// <summary>
        /// Stores the device that every later SNMP read targets and that receives the counters and
        /// supplies; the log line dereferences it at once, so a null device throws here.
        /// </summary>
        public XeroxWorkCentre4250(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        
        /// <summary>
        /// Name: LoadCountersList
        /// Description: Based on inherited method, this method load the specific counters list.
        /// </summary>
        public override void LoadCountersList()
        {
            string[] srtOIDSubHr = new string[6];
            string strXeroxOID_MAIN = "1";
            string strXeroxCopyOID = string.Empty;
            string strXeroxA4ScanOID = string.Empty;
            string strXeroxA4ScanOID2 = string.Empty;
            string strXeroxFaxOID = string.Empty;
            string strXeroxFaxOID2 = string.Empty;
            string strOidHrDesc = "1.3.6.1.2.1.25.3.2.1.3";

            //Get OID list
            srtOIDSubHr = GetSubUnit(strOidHrDesc);
            // GetSubUnit leaves unmatched slots empty, so these guards skip the sub-units the
            // device lacks.
            if (srtOIDSubHr[0] != null && srtOIDSubHr[0].Length > 0)
                strXeroxCopyOID = srtOIDSubHr[0];
            // Going by GetSubUnit's slot order, strXeroxA4ScanOID and strXeroxA4ScanOID2 receive
            // fax indexes (without and with "internet") and strXeroxFaxOID receives the scanner
            // index, whatever their names say.
            if (srtOIDSubHr[1] != null && srtOIDSubHr[1].Length > 0)
                strXeroxA4ScanOID = srtOIDSubHr[1];
            if (srtOIDSubHr[2] != null && srtOIDSubHr[2].Length > 0)
                strXeroxA4ScanOID2 = srtOIDSubHr[2];
            if (srtOIDSubHr[3] != null && srtOIDSubHr[3].Length > 0)
                strXeroxFaxOID = srtOIDSubHr[3];
            if (srtOIDSubHr[4] != null && srtOIDSubHr[4].Length > 0)
                strXeroxFaxOID2 = srtOIDSubHr[4];

            //Total Pages
            Counter objTotalPages = new Counter(CounterType.TotalPages);
            // Only Total is set for this counter, read straight from OidGeneral.
            objTotalPages.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, objTotalPages);

            Counter objDeviceCounter = new Counter(CounterType.TotalPages);
            objDeviceCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, objDeviceCounter);

            // Copy jobs read items 20.3 (Mono) and 20.25 (Color) from the copy sub-unit's row;
            // with no copy entry this counter is not added at all.
            if (strXeroxCopyOID.Length > 0)
            {
                Counter Ctr_TotalCopyJobs = new Counter(CounterType.TotalCopyJobs);
                Ctr_TotalCopyJobs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxCopyOID + ".20.3", printerDevice);
                Ctr_TotalCopyJobs.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxCopyOID + ".20.25", printerDevice);
                Ctr_TotalCopyJobs.Total = Ctr_TotalCopyJobs.Mono + Ctr_TotalCopyJobs.Color;
                Statistic.AddCounter(printerDevice, Ctr_TotalCopyJobs);
            }
            // Created outside the guard so it is always added: the copy sub-unit contributes only
            // when found, while sub-unit 1 always contributes.
            Counter Ctr_TotalCopyPages = new Counter(CounterType.TotalCopyPages);

            if (strXeroxCopyOID.Length > 0)
            {
                Ctr_TotalCopyPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxCopyOID + ".20.5", printerDevice);
                Ctr_TotalCopyPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxCopyOID + ".20.27", printerDevice);
            }
            // Worked example with copy sub-unit 5: readings 5.20.5=100, 5.20.27=20, 1.20.9=30 and
            // 1.20.31=5 give Mono 130, Color 25 and Total 155. Without a copy entry, only the
            // sub-unit 1 readings are added to the counter's initial values.
            Ctr_TotalCopyPages.Mono = Ctr_TotalCopyPages.Mono + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxOID_MAIN + ".20.9", printerDevice);
            Ctr_TotalCopyPages.Color = Ctr_TotalCopyPages.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxOID_MAIN + ".20.31", printerDevice);
            Ctr_TotalCopyPages.Total = Ctr_TotalCopyPages.Mono + Ctr_TotalCopyPages.Color;
            Statistic.AddCounter(printerDevice, Ctr_TotalCopyPages);

            // Printed pages always come from sub-unit 1, with the mono reading at item 20.44 and
            // the color reading at the lower item 20.43, so keep this pairing when editing.
            Counter Ctr_TotalPrintedPages = new Counter(CounterType.TotalPrintedPages);
            Ctr_TotalPrintedPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxOID_MAIN + ".20.44", this.printerDevice);
            Ctr_TotalPrintedPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxOID_MAIN + ".20.43", this.printerDevice);
            Ctr_TotalPrintedPages.Total = Ctr_TotalPrintedPages.Mono + Ctr_TotalPrintedPages.Color;
            Statistic.AddCounter(printerDevice, Ctr_TotalPrintedPages);

            // Scan jobs are read from the copy sub-unit's row (items 20.6 and 20.28), so they are
            // recorded only when a "copy" entry was discovered.
            if (strXeroxCopyOID.Length > 0)
            {
                Counter Ctr_TotalScanJobs = new Counter(CounterType.TotalScanJobs);
                Ctr_TotalScanJobs.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxCopyOID + ".20.6", printerDevice);
                Ctr_TotalScanJobs.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxCopyOID + ".20.28", printerDevice);
                Ctr_TotalScanJobs.Total = Ctr_TotalScanJobs.Mono + Ctr_TotalScanJobs.Color;
                Statistic.AddCounter(printerDevice, Ctr_TotalScanJobs);
            }
            // Scan pages, like printed pages, come only from sub-unit 1 and are always added.
            Counter Ctr_TotalScanPages = new Counter(CounterType.TotalScanPages);
            Ctr_TotalScanPages.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxOID_MAIN + ".20.10", printerDevice);
            Ctr_TotalScanPages.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxOID_MAIN + ".20.32", printerDevice);
            Ctr_TotalScanPages.Total = Ctr_TotalScanPages.Mono + Ctr_TotalScanPages.Color;
            Statistic.AddCounter(printerDevice, Ctr_TotalScanPages);

            // The fax total adds the readings of the sub-units found, plus sub-unit 104 unless
            // discovery already found it.
            if (strXeroxA4ScanOID.Length > 0 || strXeroxA4ScanOID2.Length > 0 || strXeroxFaxOID2.Length > 0)
            { 
                // Worked example with only strXeroxA4ScanOID = "102": Total = 102.20.14 +
                // 102.20.16 + 102.20.17 + 102.20.19 + 104.20.14 + 104.20.15. The first read
                // assigns rather than adds, so when strXeroxA4ScanOID is empty the sum starts from
                // the counter's initial Total.
                Counter Ctr_TotalFaxPages = new Counter(CounterType.TotalFaxPages);
                if (strXeroxA4ScanOID.Length > 0)
                    Ctr_TotalFaxPages.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID + ".20.14", printerDevice);
                if (strXeroxA4ScanOID2.Length > 0)
                    Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID2 + ".20.14", printerDevice);
                if (strXeroxFaxOID2.Length > 0)
                    Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxFaxOID2 + ".20.14", printerDevice);
                if (strXeroxA4ScanOID.Length > 0)
                {
                    Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID + ".20.16", printerDevice);
                    Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID + ".20.17", printerDevice);
                    Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID + ".20.19", printerDevice); //fax overlay
                }
                if (strXeroxA4ScanOID != "104" && strXeroxA4ScanOID2 != "104" && strXeroxFaxOID2 != "104")
                    Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14", printerDevice); //Fax Sent
                // Received faxes from sub-unit 104 are added every time, even when 104 was one of
                // the discovered slots.
                Ctr_TotalFaxPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.15", printerDevice); //Fax Received
                Statistic.AddCounter(printerDevice, Ctr_TotalFaxPages);
            }

            // Overlay pages are item 20.17 of the internet-fax slot; item 20.17 of the other fax
            // slot was already folded into the fax total above.
            if (strXeroxA4ScanOID2.Length > 0)
            {
                Counter Ctr_OvFax = new Counter(CounterType.FaxOverlayPages);
                Ctr_OvFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID2 + ".20.17", printerDevice);
                Statistic.AddCounter(printerDevice, Ctr_OvFax);
            }
 
            if (strXeroxA4ScanOID.Length > 0 || strXeroxA4ScanOID2.Length > 0 )
            {

                // The scanner send jobs are the ".20.13" readings, including fixed sub-units 138,
                // 139 and 104 unless discovery already found them.
                Counter Ctr_TotalJobs = new Counter(CounterType.TotalJobs);
                // Example with strXeroxA4ScanOID = "138" and strXeroxA4ScanOID2 empty: 138.20.13
                // is read once through the slot, the fixed 138 read is skipped, and 139.20.13 and
                // 104.20.13 are added, three reads in all.
                if (strXeroxA4ScanOID.Length > 0)
                    Ctr_TotalJobs.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID + ".20.13", printerDevice);
                if (strXeroxA4ScanOID2.Length > 0)
                    Ctr_TotalJobs.Total = Ctr_TotalJobs.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxA4ScanOID2 + ".20.13", printerDevice);
                if (strXeroxA4ScanOID != "138" && strXeroxA4ScanOID2 != "138")
                    Ctr_TotalJobs.Total = Ctr_TotalJobs.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.138.20.13", printerDevice);
                if (strXeroxA4ScanOID != "139" && strXeroxA4ScanOID2 != "139")
                    Ctr_TotalJobs.Total = Ctr_TotalJobs.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.139.20.13", printerDevice);
                if (strXeroxA4ScanOID != "104" && strXeroxA4ScanOID2 != "104")
                    Ctr_TotalJobs.Total = Ctr_TotalJobs.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.13", printerDevice);//Scanner Send Jobs
                Statistic.AddCounter(printerDevice, Ctr_TotalJobs);
            }

            //New ODI
            if (strXeroxFaxOID.Length > 0)
            {
                // strXeroxFaxOID holds the "scann" entry's index. Impressions sum its items 20.11,
                // 20.12 and 20.21, and two-sided pages use item 20.66 of the same row, so both
                // counters exist only when a scanner entry was found.
                Counter TotalCopiesImpressions = new Counter(CounterType.TotalCopiesImpressions);
                TotalCopiesImpressions.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxFaxOID + ".20.11", printerDevice);
                TotalCopiesImpressions.Total = TotalCopiesImpressions.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxFaxOID + ".20.12", printerDevice);
                TotalCopiesImpressions.Total = TotalCopiesImpressions.Total + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxFaxOID + ".20.21", printerDevice);
                Statistic.AddCounter(this.printerDevice, TotalCopiesImpressions);

                Counter Ctr_PagesTwoSided = new Counter(CounterType.TotalPagesTwoSided);
                Ctr_PagesTwoSided.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + strXeroxFaxOID + ".20.66", this.printerDevice);
                Statistic.AddCounter(printerDevice, Ctr_PagesTwoSided);
            }
        }

        /// <summary>
        /// Name: GetSubUnit
        /// Description: Get selected device funtionallity specific OID
        /// </summary>
        private string[] GetSubUnit(string hrDesc)
        {
            // hrDesc is advanced in place by GetNextResponse, so HrDescOID keeps the starting OID
            // for the prefix test; for the caller's value that prefix is "1.3.6.1.2.1.25.3.2.1",
            // the text before its last dot.
            string HrDescOID = hrDesc;
            string strHrValue = string.Empty;
            // Slots default to empty, so a slot is set only when a description matched.
            string[] strOidSub = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            int intOidKey = 0;
            // Maps each row index to its description text; using Add rather than the indexer means
            // a repeated index throws, and the catch below turns that into the end of the walk.
            Dictionary<int, string> HashOidList = new Dictionary<int, string>();
            while (true)
            {
                try
                {
                    SnmpHelper.GetNextResponse(ref hrDesc, this.printerDevice);
                    // The walk ends when the returned OID no longer contains the prefix, or when
                    // GetNextResponse or the parse throws. An OID in a later column under the same
                    // prefix still passes this test, and if its index is already stored, the Add
                    // below throws and ends the walk.
                    if (hrDesc.IndexOf(HrDescOID.Substring(0, HrDescOID.LastIndexOf("."))) == -1) break;
                    // The key is the last OID component: for "1.3.6.1.2.1.25.3.2.1.3.5" the text
                    // up to the last dot is removed, leaving ".5", and Remove(0, 1) drops the dot,
                    // giving 5. A non-numeric component throws and ends the walk.
                    intOidKey = Convert.ToInt32(hrDesc.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
                }
                catch { break; }
                // A failed read sets hrDesc to null, which skips the Add for this index.
                try
                {
                    if (intOidKey != 0)
                        strHrValue = SnmpHelper.GetResponse("." + hrDesc, this.printerDevice).ToString();
                }
                catch { hrDesc = null; }
               
                try
                {
                    //add to hash
                    if (hrDesc != null)
                        HashOidList.Add(intOidKey, strHrValue);
                }
                catch { break; }
            }

            // Each description is lower-cased and tested in order, and the first matching test
            // sets one slot: "copy" to slot 0, "scann" to slot 3, "fax" without "internet" to slot
            // 1, and "fax" with "internet" to slot 2. A text with both "copy" and "fax" fills only
            // slot 0, and when several descriptions match one test, the one enumerated last wins.
            foreach (KeyValuePair<int, string> kvp in HashOidList)
            {
                //procura chaves para identificar a posição das oids especificas
                if (kvp.Value.ToLower().IndexOf("copy") > -1)
                    strOidSub[0] = kvp.Key.ToString();
                else if (kvp.Value.ToLower().IndexOf("scann") > -1)
                    strOidSub[3] = kvp.Key.ToString();
                else if (kvp.Value.ToLower().IndexOf("fax") > -1 && kvp.Value.ToLower().IndexOf("internet") == -1)
                    strOidSub[1] = kvp.Key.ToString();
                else if (kvp.Value.ToLower().IndexOf("fax") > -1 && kvp.Value.ToLower().IndexOf("internet") > -1)
                    strOidSub[2] = kvp.Key.ToString();
                else if (kvp.Value.ToLower().IndexOf("fax") > -1)
                    strOidSub[4] = kvp.Key.ToString();
            }
            // Each of the five strings is either empty or a decimal row index; callers splice them
            // into OIDs as text.
            return strOidSub;
        }

        /// <summary>
        /// Name: LoadSuppliesList
        /// Description: Based on inherited method, this method load the specific consumables list
        /// </summary>
        public override void LoadSuppliesList()
        {
            // strOID is the walk's cursor: GetNextResponse replaces it with each returned OID, and
            // the other prefixes are completed with that OID's last component to read the same
            // supply's other columns.
            string strOID = ".1.3.6.1.2.1.43.11.1.1.6.1";
            string maxCap = ".1.3.6.1.2.1.43.11.1.1.8.1.";
            string level = ".1.3.6.1.2.1.43.11.1.1.9.1.";
            string type = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string unit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
            // This prefix is completed with ColorantIndex, not the supply index, so it reads a row
            // of a different table.
            string color = ".1.3.6.1.2.1.43.12.1.1.4.1.";
            string colorIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
            while (true)
            {
                Supply objSupply = new Supply();
                try
                {
                    objSupply.Description = SnmpHelper.GetNextResponse(ref strOID, this.printerDevice).ToString();
                    if (!strOID.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))//if final description OID, break
                        break;
                    if (objSupply.Description != null)
                    {
                        // These substitutions run before all parsing below, so the part-number and
                        // serial-number searches see the replaced text.
                        objSupply.Description = objSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                        // Example: for a returned OID ending in ".6.1.3", oidID is 3 and the type
                        // is read from ".1.3.6.1.2.1.43.11.1.1.5.1.3".
                        int oidID = Convert.ToInt32(strOID.Substring(strOID.LastIndexOf(".") + 1));
                        objSupply.ClientControlID = oidID.ToString();
                        objSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(type + oidID.ToString(), this.printerDevice);
                        objSupply.ColorantIndex = SnmpHelper.GetResponseInt32(colorIndex + oidID.ToString(), this.printerDevice);
                        // GetColorantValue lower-cases the text and returns the first of its
                        // colour tests that matches, each a substring search, so "Cyan version
                        // Black" yields "Black" and a text with no listed colour yields "NoApply".
                        // An exception from this or any read in this block reaches the outer catch
                        // and ends the whole walk, not just this supply.
                        objSupply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(color + objSupply.ColorantIndex.ToString(), this.printerDevice).ToString());
                        objSupply.Level = SnmpHelper.GetResponseInt32(level + oidID.ToString(), this.printerDevice);
                        objSupply.Unit = SnmpHelper.GetResponseInt32(unit + oidID.ToString(), this.printerDevice);
                        objSupply.MaxCapacity = SnmpHelper.GetResponseInt32(maxCap + oidID.ToString(), this.printerDevice);

                        // The adjustments run in order on the values just read. A negative level
                        // other than -3 is replaced by one fixed OID reading that is not indexed
                        // by the supply. A level over 100 is then set to -3 if MaxCapacity is 0 or
                        // less, or turned into a rounded percentage in StatusRemain if MaxCapacity
                        // is over 100; for example, 2400 of 6000 gives 40. A Unit of 19 sets
                        // MaxCapacity to -2. Any exception sets Level to -999 and keeps the
                        // supply.
                        try
                        {
                            //Consulta OID especifica Xerox para nivel de impressões por peça restante
                            if (objSupply.Level < 0 && objSupply.Level != -3)//-3 not enough information to compute level
                            {
                                objSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", this.printerDevice);
                                objSupply.StatusRemain = objSupply.Level;
                            }
                            //wcq 5945
                            if (objSupply.Level > 100 && objSupply.MaxCapacity <= 0)
                            {
                                objSupply.Level = -3;
                                objSupply.StatusRemain = -3;
                            }
                            //wcq 5945
                            if (objSupply.Level > 100 && objSupply.MaxCapacity > 100)
                                objSupply.StatusRemain = Convert.ToInt32((Convert.ToDouble(objSupply.Level) / Convert.ToDouble(objSupply.MaxCapacity)) * 100);

                            if (objSupply.Unit == 19)
                            {
                                objSupply.MaxCapacity = -2;
                            }
                        }
                        catch { objSupply.Level = -999; }
                    }
                }
                catch
                {
                    break;
                }
                // Also reached after the inner catch; an empty description ends the walk instead
                // of adding the supply.
                if (objSupply.Description.Length == 0)
                    break;
                Statistic.AddSupply(this.printerDevice, objSupply);
            }

            //Get Part Numbers
            //some missing spaces for WCP 4250			
            foreach (Supply objSupply in this.printerDevice.SuppliesList)
            {
                // Only the first branch whose marker appears in the lower-cased description runs.
                // Any exception inside, such as Substring with a negative length or IndexOf(",")
                // returning -1 for a text without a comma, is caught and clears PartNumber,
                // leaving Description as far as it was already rewritten.
                try
                {
                    if (objSupply.Description.ToLower().IndexOf("p/n") > -1)
                    {
                        // intStart is the index of the last space, so the part number is taken
                        // either as the last word or as the text between that space and the first
                        // "(".
                        int intStart = objSupply.Description.LastIndexOf(" ");
                        int intLenght = objSupply.Description.Length;
                        if (objSupply.Description.IndexOf("(") == -1)
                        {
                            // Example: "Black Toner, P/N 106R01294" gives PartNumber "106R01294"
                            // and Description "Black Toner (106R01294)"; PartNumber is then
                            // non-empty, so the block at the length test below is skipped.
                            intLenght = objSupply.Description.Length - intStart;
                            string strPartNumber = objSupply.Description.Substring(intStart, intLenght).Trim();
                            objSupply.PartNumber = strPartNumber;
                            // A description without "," is left as it was.
                            if (objSupply.Description.IndexOf(",") > -1)
                                objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + " (" + objSupply.PartNumber + ")";
                        }
                        else
                        {
                            //wcq 8266 - only rigth part number without part of capacity
                            if (objSupply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                // With "110 v", the start moves 14 characters back from the last
                                // space and the part number runs up to the last "(". The continue
                                // then skips, for this supply, the comma and semicolon stripping,
                                // the capacity table and the status logic at the end of the loop.
                                intStart = intStart - 14;
                                intLenght = objSupply.Description.LastIndexOf("(");
                                objSupply.PartNumber = objSupply.Description.Substring(intStart, intLenght - intStart).Trim();
                                objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + " (" + objSupply.PartNumber + ")";
                                continue;
                            }
                            // The span from the last space to the first "(" is positive only when
                            // that space comes first; a negative length throws and is caught.
                            intLenght = objSupply.Description.IndexOf("(") - intStart;
                        }
                        // Example: "Genuine Xerox Black Toner, P/N 106R01294(35k)" gives
                        // PartNumber "106R01294" and Description "Genuine Xerox Black Toner
                        // (106R01294)". The trimming below, which skips one character past the
                        // phrase, then leaves "Black Toner (106R01294)".
                        if(objSupply.PartNumber.Length == 0)
                        {
                            string strPartNumber = objSupply.Description.Substring(intStart, intLenght).Trim();
                            objSupply.PartNumber = strPartNumber;
                            objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + " (" + objSupply.PartNumber + ")";
                            // For all but the listed part numbers, text after "genuine xerox"
                            // becomes the description; the phrase is found in the lower-cased
                            // text.
                            if (objSupply.Description.ToLower().IndexOf("108r00723") == -1 &&
                            objSupply.Description.ToLower().IndexOf("108r00724") == -1 &&
                            objSupply.Description.ToLower().IndexOf("108r00725") == -1 &&
                            objSupply.Description.ToLower().IndexOf("108r00727") == -1 &&
                            objSupply.Description.ToLower().IndexOf("108r00676") == -1 &&
                            objSupply.Description.ToLower().IndexOf("109r00754") == -1 &&
                            objSupply.Description.ToLower().IndexOf("genuine xerox") > -1)
                            {
                                intStart = objSupply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
                                intLenght = objSupply.Description.Length - intStart;
                                objSupply.Description = objSupply.Description.Substring(intStart, intLenght).Trim();
                            }
                        }
                    }
                    else if (objSupply.Description.ToLower().IndexOf("sn") > -1)//serial number
                    {
                        // Any "sn" substring selects this branch, and the "s/n" forms below do not
                        // contain "sn", so they run only when "sn" is absent. Example: "Drum
                        // Cartridge;SN12345" gives SerialNumber "12345" and Description "Drum
                        // Cartridge ".
                        int intStart = objSupply.Description.ToLower().IndexOf("sn");
                        objSupply.SerialNumber = objSupply.Description.Substring(intStart + 2);
                        objSupply.Description = objSupply.Description.Substring(0, intStart);
                        objSupply.Description = objSupply.Description.Replace(";", " ");//WCQ 5016
                    }
                    else if (objSupply.Description.ToLower().IndexOf("s/n:crum") > -1)
                    {
                        int intStart = objSupply.Description.ToLower().IndexOf("s/n:crum");
                        // The offset 9 is the 8 characters of "s/n:crum" plus one, so one
                        // character after the marker is dropped too.
                        objSupply.SerialNumber = objSupply.Description.Substring(intStart + 9);
                        objSupply.Description = objSupply.Description.Substring(0, intStart);
                    }
                    else if (objSupply.Description.ToLower().IndexOf("s/n") > -1)
                    {
                        int intStart = objSupply.Description.ToLower().IndexOf("s/n");
                        // Unlike the branches above, the serial number here keeps the "s/n" marker
                        // and everything after it.
                        objSupply.SerialNumber = objSupply.Description.Substring(intStart);
                        objSupply.Description = objSupply.Description.Substring(0, intStart);
                    }
					else if (objSupply.Description.ToLower().IndexOf(", pn") > -1)
                    {
                        // As in the "p/n" branch, without the "genuine xerox" trimming.
                        int intStart = objSupply.Description.LastIndexOf(" ");
                        int intLenght = objSupply.Description.Length;
                        if (objSupply.Description.IndexOf("(") == -1)
                        {
                            intLenght = objSupply.Description.Length - intStart;
                            string strPartNumber = objSupply.Description.Substring(intStart, intLenght).Trim();
                            objSupply.PartNumber = strPartNumber;
                            // The matched ", pn" guarantees IndexOf(",") finds a comma here.
                            objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + " (" + objSupply.PartNumber + ")";
                        }
                        else
                        {
                            //wcq 8266 - only rigth part number without part of capacity
                            if (objSupply.Description.ToLower().IndexOf("110 v") > -1)
                            {
                                intStart = intStart - 14;
                                intLenght = objSupply.Description.LastIndexOf("(");
                                objSupply.PartNumber = objSupply.Description.Substring(intStart, intLenght - intStart).Trim();
                                objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + " (" + objSupply.PartNumber + ")";
                                continue;
                            }
                            intLenght = objSupply.Description.IndexOf("(") - intStart;
                            objSupply.PartNumber = objSupply.Description.Substring(intStart, intLenght).Trim();
                            objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + " (" + objSupply.PartNumber + ")";
                        }
                    }
                    else if (objSupply.Description.ToLower().IndexOf("reorder number") > -1 && objSupply.Description.ToLower().IndexOf("reorder numbers")  == -1) 
                    {
                        // Example: "Toner Cartridge, Reorder Number 106R01294" gives PartNumber
                        // "106R01294" and Description "Toner Cartridge(106R01294)"; both reorder
                        // branches join without the space the other branches add.
                        objSupply.PartNumber = objSupply.Description.Substring(objSupply.Description.LastIndexOf(" ")).Trim();
                        objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + "(" + objSupply.PartNumber + ")";
                    }
                    else if (objSupply.Description.ToLower().IndexOf("reorder numbers") > -1 ) 
                    {
                        if (objSupply.Description.ToLower().IndexOf("(standard capacity)") > -1)
                        {
                            // The part number is the text from the last space up to the last
                            // comma, with commas removed; a last comma before the last space gives
                            // a negative length, which throws and is caught.
                            objSupply.PartNumber = objSupply.Description.Substring(objSupply.Description.LastIndexOf(" "), objSupply.Description.LastIndexOf(",") - objSupply.Description.LastIndexOf(" ")).Trim().Replace(",","");
                        }
                        else
                        {
                            // Otherwise the part number is the trimmed text after the last comma.
                            objSupply.PartNumber = objSupply.Description.Substring(objSupply.Description.LastIndexOf(",") + 1).Trim();
                        }

                        objSupply.Description = objSupply.Description.Substring(0, objSupply.Description.IndexOf(",")) + "(" + objSupply.PartNumber + ")";
                    }
					
                }
                catch { objSupply.PartNumber = string.Empty; }



                //wcq 839 work
                objSupply.PartNumber = objSupply.PartNumber.Replace(",", "").Replace(";", "");
                // The switch compares lower-cased text, so "106R01294" matches "106r01294" and
                // sets 35000. Unknown part numbers, a model equal to "workcentre 6400x" in lower
                // case, and Reserve1 supplies keep the MaxCapacity read from the device or set
                // above.
                if (objSupply.PartNumber.Length > 0)
                {
                    //bypass used to WCP 6400X
                    if (this.printerDevice.Model.ToLower() != "workcentre 6400x" && objSupply.Type != SupplyType.Reserve1)
                    {                           
                        switch (objSupply.PartNumber.ToLower())
                        {
                            case "108r00668":
                            case "108r00669":
                            case "108r00670":
                            case "108r00671":
                                objSupply.MaxCapacity = 3000;
                                break;
                            case "108r00672":
                                objSupply.MaxCapacity = 6000;
                                break;
                            case "108r00688":
                                objSupply.MaxCapacity = 1000;
                                break;
                            case "108r00723":
                            case "108r00724":
                            case "108r00725":
                            case "108r00727":
                                objSupply.MaxCapacity = 3400;
                                break;
                            case "113r00711":
                            case "108r00796":
                            case "108r00675":
                                objSupply.MaxCapacity = 10000;
                                break;
                            case "113r00712":
                                objSupply.MaxCapacity = 19000;
                                break;
                            case "108r00717":
                            case "108r00718":
                                objSupply.MaxCapacity = 200000;
                                break;
                            case "006r01275":
                                objSupply.MaxCapacity = 20000;
                                break;
                            case "106r01294":
                                objSupply.MaxCapacity = 35000;
                                break;
                            case "108r00746":
                            case "108r00747":
                            case "108r00748":
                            case "108r00749":
                            case "106r01317":
                            case "106r01318":
                            case "106r01319":
                                objSupply.MaxCapacity = 14000;
                                break;
                            case "113r00736":
                            case "108r00676":
                            case "108r00774":
                            case "108r00775":
                            case "108r00776":
                            case "108r00777":
                                objSupply.MaxCapacity = 30000;
                                break;
                            case "106r01218":
                            case "106r01219":
                            case "106r01220":
                            case "106r01316":
                                objSupply.MaxCapacity = 12000;
                                break;
                            case "106r01221":
                                objSupply.MaxCapacity = 18000;
                                break;
                            case "115r00055":
                            case "115r00056":
                                objSupply.MaxCapacity = 100000;
                                break;
                            case "115r00059":
                                objSupply.MaxCapacity = 150000;
                                break;
                            case "106r01368":
                                objSupply.MaxCapacity = 22000;
                                break;
                            case "108r00815":
                            case "108r00816":
                                objSupply.MaxCapacity = 120000;
                                break;
                            case "604k62200":
                            case "604k62210":
                                objSupply.MaxCapacity = 600000;
                                break;
                            default:
                                break;

                        }

                    }


                }
                else
                {
                    // Without a part number, models whose name contains "workcentre 5020" get a
                    // capacity by description: "toner" gives 12000, otherwise "drum" gives 22000.
                    // Other models keep their device value.
                    if (this.printerDevice.Model.ToLower().Contains("workcentre 5020"))
                    {

                        if (objSupply.Description.ToLower().Contains("toner"))
                            objSupply.MaxCapacity = 12000;
                        else if (objSupply.Description.ToLower().Contains("drum"))
                            objSupply.MaxCapacity = 22000;
                    }


                }


                if (objSupply.Unit != 19 && objSupply.MaxCapacity > 0)
                {
                    // The three cases are tested in order and only one runs. A positive capacity
                    // with a Unit other than 19 uses CalcStatusSupply. Capacity 0 with Unit 7 and
                    // a level over 100 sets both fields to -3. Otherwise Level is copied into
                    // StatusRemain only when StatusRemain is 0 or less, so a percentage set during
                    // the walk is kept.
                    objSupply.CalcStatusSupply();
                }
                else if (objSupply.MaxCapacity == 0 && objSupply.Level > 100 & objSupply.Unit == 7)
                {//wcp 6605 printer in replace mode - real level = -3
                    objSupply.StatusRemain = -3;
                    objSupply.Level = -3;
                }
                else if (objSupply.StatusRemain <= 0)
                {
                    objSupply.StatusRemain = objSupply.Level;
                }
            }
        }

        /// <summary>
        /// Name: GetColorantValue
        /// Description: Get a readble value based on ColorantValue datasource.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            //eg. Values received from SNMP
            //Black toner
            //WasteToner
            //staple-waste
            //http://support.xerox.com/...en.html , http://...en2.html
            //WorkCentre_62xx_cdef51.MIB
            //ColorantValue EntType = 1, v130WP_WPDM_Eng, WorkCentre_Pro_745_755_765_775_row, WorkCentre_Pro_395_WCendar, WorkcentreM118iV2_07122007, Connect_2CP_10102014, VersaLink_C405_06052017
            //Waste Cartridge v130WP_WPDM_Eng, WorkCentre_Pro_745_755_765_775_row, WorkCentre_Pro_395_WCendar, WorkcentreM118iV2_07122007, Connect_2CP_10102014
            //Black v130WP_WPDM_Eng, WorkCentre_Pro_745_755_765_775_row, WorkCentre_Pro_395_WCendar, WorkcentreM118iV2_07122007, Connect_2CP_10102014
            //WCP 5945 Color Xerox VersaLink, Xerox PrimeLink, Xerox WorkCentre
            //Cyan version Black
            //Magenta version Black
            //Yellow version Black
            //Black version Black
            //WCP 3150 - Not supplied but respects autodetection 
            //June 2013 - Bridge/Strip Assembly CWAA0489,Bridge/Strip Assembly CWAA0505
            //BlackCartridgeV2
            //ChromatiqOpc 5gen
            //tonerMagenta18T175
            //wcp 5979 XEROX Bottom module cartridge
            if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
                return "Black";
            else if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
                return "Cyan";
            else if (lexColorValue.ToLower().IndexOf("magenta") > -1)
                return "Magenta";
            else if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
                return "Yellow";
            else if (lexColorValue.ToLower().IndexOf("white") > -1)
                return "White";
            else if (lexColorValue.ToLower().IndexOf("red") > -1)
                return "Red";
            else if (lexColorValue.ToLower().IndexOf("green") > -1)
                return "Green";
            else if (lexColorValue.ToLower().IndexOf("blue") > -1)
                return "Blue";
            else
                return "NoApply";
        }
    }
}
