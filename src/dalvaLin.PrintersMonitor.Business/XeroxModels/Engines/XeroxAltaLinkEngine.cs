/*
 * Reads page counters from a Xerox device over SNMP and registers each one through
 * Statistic.AddCounter. LoadCountersList first calls GetSubUnit, which walks the description table
 * with GET-NEXT and finds the row indexes whose text names a copy or a scan unit. Those indexes
 * are spliced into the counter OIDs, while the general counters read row 1 and the internal report
 * reads row 12. Counters that depend on a unit that was not found are left out entirely rather
 * than added as zero. Every read goes through the printerDevice field set by the constructor, and
 * supplies come unchanged from the base class.
 */
using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines
{
    public class XeroxAltaLinkEngine : XeroxStatistics
    {
        private const string OID_DESCRIPTION = "1.3.6.1.2.1.25.3.2.1.3";

        #region Constructor

        public XeroxAltaLinkEngine(PrinterDevice printerDevice)
            : base()
        {
            // Every SNMP read in this class, including the discovery walk, targets this inherited
            // field, so it must be set before LoadCountersList runs.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug("Engine: Xerox 1 requested from printer => " + this.printerDevice.Model + " with ip => " + this.printerDevice.IpAddressResolved);
        }

        #endregion

        #region LoadCountersList

        public override void LoadCountersList()
        {
            // Slot 0 holds the "copy" unit and slot 3 the "scann" unit; any slot that was not
            // found is empty.
            string[] subUnit = GetSubUnit(XeroxAltaLinkEngine.OID_DESCRIPTION);
            // Row index for the general counters; it is "1" on every path through this method.
            string value = "1";
            string copySubUnit = string.Empty;
            string scanSubUnit = string.Empty;
            try
            {
                value = "1";
                if (subUnit[0] != null && subUnit[0].Length > 0)
                    copySubUnit = subUnit[0];
                // An undiscovered unit is empty, so this check and the Length > 0 guards below
                // skip it.
                if (subUnit[3] != null && subUnit[3].Length > 0)
                    scanSubUnit = subUnit[3];
            }
            catch (Exception ex)
            {
                // A failure here leaves both unit indexes empty, so only the counters that need no
                // discovered unit are added below.
                Statistic.ShowErrorMessage("An error occurred while trying to get values from 1.3.6.1.2.1.25.3.2.1.3", $"Exception: {ex}");
            }
            // The total comes from the inherited OidGeneral read and is stored as a plain total,
            // with no mono/color split.
            Counter counterTotal = new Counter(CounterType.TOTAL)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice),
                Mono = 0,
                Color = 0
            };
            Statistic.AddCounter(printerDevice, counterTotal);
            Counter counterCopy = new Counter(CounterType.COPY)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.7", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.29", printerDevice)
            };
            // Total is the sum of the two reads; for example, 1200 mono and 300 color copies give
            // 1500.
            counterCopy.Total = counterCopy.Mono + counterCopy.Color;
            Statistic.AddCounter(printerDevice, counterCopy);
            // Print counts live under the copy unit's row, so without a copy unit no PRINT counter
            // is registered at all.
            if (copySubUnit.Length > 0)
            {
                Counter counterPrint = new Counter(CounterType.PRINT)
                {
                    Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copySubUnit + ".20.3", printerDevice),
                    Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copySubUnit + ".20.25", printerDevice)
                };
                counterPrint.Total = counterPrint.Mono + counterPrint.Color;
                Statistic.AddCounter(printerDevice, counterPrint);
            }
            // Scan combines two rows: the copy unit's scan counts when that unit exists, plus the
            // counts from row value. For example, 40 mono from the copy unit and 10 from row 1
            // give Mono 50.
            Counter counterScan = new Counter(CounterType.SCAN);
            if (copySubUnit.Length > 0)
            {
                counterScan.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copySubUnit + ".20.5", printerDevice);
                counterScan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copySubUnit + ".20.27", printerDevice);
            }
            counterScan.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.9", printerDevice);
            counterScan.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.31", printerDevice);
            counterScan.Total = counterScan.Mono + counterScan.Color;
            Statistic.AddCounter(printerDevice, counterScan);
            // Read from the fixed row 12, not from value or from a discovered unit.
            Counter counterInternalReport = new Counter(CounterType.InternalReport)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6.12.20.14", printerDevice),
                Color = 0,
                Mono = 0
            };
            Statistic.AddCounter(printerDevice, counterInternalReport);
            // Mono comes from suffix .20.44 and Color from .20.43, the reverse of the ascending
            // order the other pairs use.
            Counter counterNetworkReportJobs = new Counter(CounterType.NetworkReportJobs)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.44", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.43", printerDevice)
            };
            counterNetworkReportJobs.Total = counterNetworkReportJobs.Mono + counterNetworkReportJobs.Color;
            Statistic.AddCounter(printerDevice, counterNetworkReportJobs);
            Counter counterScanEmail = new Counter(CounterType.SCAN_EMAIL)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.10", printerDevice),
                Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + value + ".20.32", printerDevice)
            };
            counterScanEmail.Total = counterScanEmail.Mono + counterScanEmail.Color;
            Statistic.AddCounter(printerDevice, counterScanEmail);
            if (copySubUnit.Length > 0)
            {
                // Added only when a copy unit was found, because both reads use that unit's row.
                Counter counterScanEmailColor = new Counter(CounterType.SCAN_EMAIL_COLOR)
                {
                    Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copySubUnit + ".20.6", printerDevice),
                    Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + copySubUnit + ".20.28", printerDevice)
                };
                counterScanEmailColor.Total = counterScanEmailColor.Mono + counterScanEmailColor.Color;
                Statistic.AddCounter(printerDevice, counterScanEmailColor);
            }
            // Both USB counters need the scan unit's row, and they are stored as totals only, with
            // Mono and Color fixed at 0.
            if (scanSubUnit.Length > 0)
            {
                Counter counterUsb = new Counter(CounterType.U_MSD)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanSubUnit + ".20.11", printerDevice),
                    Color = 0,
                    Mono = 0
                };
                Statistic.AddCounter(printerDevice, counterUsb);
                Counter counterUsbScan = new Counter(CounterType.U_MSD_SCAN)
                {
                    Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanSubUnit + ".20.12", printerDevice),
                    Color = 0,
                    Mono = 0
                };
                Statistic.AddCounter(printerDevice, counterUsbScan);
            }
        }

        #endregion

        #region LoadSuppliesList

        /// <summary>
        /// Supplies need no device-specific OIDs here and are read entirely by the base class.
        /// </summary>
        public override void LoadSuppliesList() => base.LoadSuppliesList();

        #endregion

        #region Other methods

        /// <summary>
        /// Walks the description table with GET-NEXT, maps each row index to its text, and
        /// classifies each row by keyword into a five-slot array defaulting to empty.
        /// </summary>
        private string[] GetSubUnit(string oidDescription)
        {
            // Kept unchanged because oidDescription is overwritten by each GET-NEXT, and its
            // prefix without the last component marks where the table ends.
            string baseOid = oidDescription;
            string result = string.Empty;
            // All five slots start empty, so callers can test Length without null checks on slots
            // that no row matched.
            string[] subUnits = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
            int key = 0;
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            // Leaves only through a break: when a reply falls outside the table prefix, when a
            // GET-NEXT or the index parse throws, or when a row index repeats.
            while (true)
            {
                try
                {
                    // GET-NEXT replaces oidDescription with the next OID, so each pass advances
                    // one row from the last reply.
                    SnmpHelper.GetNextResponse(ref oidDescription, printerDevice);
                    if (oidDescription.IndexOf(baseOid.Substring(0, baseOid.LastIndexOf("."))) != -1)
                    {
                        // The row index is the text after the last dot. For a reply ending in
                        // ...25.3.2.1.3.7, removing the prefix up to the last dot leaves ".7",
                        // dropping the dot leaves "7", and key becomes 7. A non-numeric tail
                        // throws and ends the walk.
                        key = Convert.ToInt32(oidDescription.Replace(oidDescription.Substring(0, oidDescription.LastIndexOf(".")), string.Empty).Remove(0, 1));
                    }
                    else
                    {
                        break;
                    }
                }
                catch
                {
                    break;
                }
                try
                {
                    // When key is 0 the GET is skipped, and result keeps the text from the
                    // previous row.
                    if (key != 0)
                    {
                        // The leading dot is stripped and then added back, so the GET always uses
                        // exactly one.
                        if (oidDescription[0] == '.')
                            oidDescription = oidDescription.Remove(0, 1);
                        result = SnmpHelper.GetResponse("." + oidDescription, printerDevice).ToString();
                    }
                }
                catch
                {
                    // A failed GET marks the row as unreadable, so it is not stored below.
                    oidDescription = null;
                }
                try
                {
                    if (oidDescription != null)
                    {
                        // Dictionary.Add throws on a repeated key and the catch turns that into
                        // the end of the walk, so an agent that returns the same row again cannot
                        // loop forever.
                        dictionary.Add(key, result);
                    }
                }
                catch
                {
                    break;
                }
            }
            // Matching ignores case and the branches are tried in order, so a row mentioning both
            // "copy" and "fax" goes to slot 0, and a later match for the same keyword overwrites
            // an earlier one. For example, row 5 described as "Copy Controller" sets slot 0 to
            // "5".
            foreach (KeyValuePair<int, string> keyValuePair in dictionary)
            {
                if (keyValuePair.Value.ToLower().IndexOf("copy") > -1)
                    subUnits[0] = keyValuePair.Key.ToString();
                else if (keyValuePair.Value.ToLower().IndexOf("scann") > -1)
                    subUnits[3] = keyValuePair.Key.ToString();
                else if (keyValuePair.Value.ToLower().IndexOf("fax") > -1 && keyValuePair.Value.ToLower().IndexOf("internet") == -1)
                    subUnits[1] = keyValuePair.Key.ToString();
                else if (keyValuePair.Value.ToLower().IndexOf("fax") > -1 && keyValuePair.Value.ToLower().IndexOf("internet") > -1)
                    subUnits[2] = keyValuePair.Key.ToString();
                else if (keyValuePair.Value.ToLower().IndexOf("fax") > -1)
                    subUnits[4] = keyValuePair.Key.ToString();
            }
            return subUnits;
        }

        #endregion
    }
}
