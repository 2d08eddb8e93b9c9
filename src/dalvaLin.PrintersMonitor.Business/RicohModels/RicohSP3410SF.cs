/*
 * Gathers data for a mono copier with fax and scan, mixing SNMP queries with scraping of the
 * device's counter web page. The capability getters set fixed flags, and GetFirmwareVersion turns
 * any SNMP error into an empty string. LoadCountersList adds scan and duplex counters parsed from
 * the page at _urlCounters on top of the base counters. LoadSuppliesList runs in passes: it
 * discovers supplies by description, then fills colorant index, colorant value, type and unit.
 * Finally ReadLevel sets levels and hands the list to a model-specific setter, with each pass
 * mapping list position p back to SNMP row p+1.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohSP3410SF : RicohStatistics
    {
        /// <summary>
        /// Built once in the constructor from the resolved IP address, so a later address change
        /// isn't picked up by this instance.
        /// </summary>
        private string _urlCounters;

        public RicohSP3410SF(PrinterDevice printerDevice)
        {
            this.MyPrinter = printerDevice;

            _urlCounters = @"http://" + MyPrinter.IpAddressResolved + @"/counter.asp?Lang=br";
            AgentSDK.Log.Debug(String.Format("Reading => {0}, {1}, {2}", MyPrinter.Manufacturer,
                                    MyPrinter.Model, MyPrinter.IpAddressResolved));
        }

        /// <summary>
        /// These values are fixed for the model and not queried: not color, while copier, duplex,
        /// fax and scan are all set true.
        /// </summary>
        public override void GetIsColor()
        {
            MyPrinter.IsColor=false;
        }
    
        public override void GetIsCopier()
        {
            this.MyPrinter.IsCopier = true;
        }
    
        public override void GetIsDuplex()
        {
            this.MyPrinter.IsDuplex = true;
        }
    
        public override void GetIsFax()
        {
            MyPrinter.IsFax = true;
        }
    
        public override void GetIsScan()
        {
            this.MyPrinter.IsScan = true;
        }
    
        public override string GetFirmwareVersion()
        {
            string oid = "1.3.6.1.4.1.367.3.2.1.1.1.2.0";
            // Any SNMP error yields an empty string, so callers never see an exception from this
            // read.
            try
            {
                return SnmpHelper.GetResponse(oid, MyPrinter).ToString();
            }
            catch
            {
                return "";
            }
        }

        public override void LoadCountersList()
        {
            // Base counters come first; the scan and duplex counters below are added to them
            // through Statistic.AddCounter.
            base.LoadCountersList();
            string htmlResult = string.Empty;
            AgentSDK.Log.Debug(String.Format("{0} ({1}) using parser web to loader Scan and Duplex counter. Url: {2}", MyPrinter.Model, MyPrinter.IpAddressResolved, _urlCounters));

            HttpInspector http = new HttpInspector(_urlCounters);
            // Only the page fetch can fail this method, since its catch just rethrows. Each parse
            // block below swallows its own errors, so a changed page layout only drops that
            // counter.
            try { htmlResult = http.RequestHTML(); }
            catch { throw; }

            HtmlParser parser;

            // start and end are shared across the steps: each cell search begins at the previous
            // end, so cells are read in page order.
            int start = 0;
            int end = 0;
            string htmlSubString;

            // gets counter of scan
            try
            {
                // Labels are tried in order Digitalizar, Scanner, Scan, Escáner, each taking the
                // last match; a position of 0 is treated as not found, the same as -1.
                start = htmlResult.LastIndexOf("Digitalizar");
                // Lowercase form of the matched label, removed from the parsed text before the
                // number is converted.
                string igSearch = "digitalizar";
                if (start <= 0)
                {
                    start = htmlResult.LastIndexOf("Scanner");
                    igSearch = "scanner";
                }
                if (start <= 0)
                {
                    // "Scan" is a prefix of "Scanner", so it is tried only after "Scanner", whose
                    // whole label must be removed before converting.
                    start = htmlResult.LastIndexOf("Scan");
                    igSearch = "scan";
                }

                if (start <= 0)
                {
                    start = htmlResult.LastIndexOf("Escáner");
                    igSearch = "escáner";
                }
                // end is the first </td> after the first '>' that follows the label, so the slice
                // runs from the label through the value in its cell.
                end = htmlResult.ToLower().IndexOf("</td>", htmlResult.ToLower().IndexOf(">", start));
                htmlSubString = htmlResult.Substring(start, end - start);
                parser = new HtmlParser(htmlSubString, true);

                // Total comes from the label cell with the label text removed; if that conversion
                // fails, the whole scan counter is skipped.
                Counter counter = new Counter(CounterType.NumberofScans);
                counter.Total = Convert.ToInt32(parser.Content.Replace(igSearch, ""));

                // The two <td> cells after the label cell are taken as the color value and then
                // the mono value.
                start = htmlResult.ToLower().IndexOf("<td", end);
                end = htmlResult.ToLower().IndexOf("</td>", start);
                htmlSubString = htmlResult.Substring(start, end - start);
                parser.Content = htmlSubString;
                parser.ClearAll();
                counter.Color = Convert.ToInt32(parser.Content);

                start = htmlResult.ToLower().IndexOf("<td", end);
                end = htmlResult.ToLower().IndexOf("</td>", start);
                htmlSubString = htmlResult.Substring(start, end - start);
                parser.Content = htmlSubString;
                parser.ClearAll();
                counter.Mono = Convert.ToInt32(parser.Content);

                // Reached only if all three numbers convert, so the scan counter is added whole or
                // not at all.
                Statistic.AddCounter(MyPrinter, counter);
            }
            catch
            {
            }
            // gets counter of duplex
            try
            {
                // If neither spelling is found, start stays -1 and the IndexOf call below throws,
                // which the empty catch turns into no duplex counter.
                start = htmlResult.ToLower().LastIndexOf("duplex");

                if (start == -1)
                {
                    start = htmlResult.ToLower().LastIndexOf(@"dúplex");
                }

                // The slice ends at the first row end after the label, so it covers the whole
                // label-and-value row.
                end = htmlResult.ToLower().IndexOf("</td></tr>", start);
                htmlSubString = htmlResult.Substring(start, end - start);
                parser = new HtmlParser(htmlSubString, true);

                // The value follows the first colon: for content 'duplex:1520' the colon is at 6,
                // and removing 7 characters leaves '1520'. With no colon, index is -1 and
                // Remove(0, 0) keeps the text whole.
                int index = parser.Content.IndexOf(':');
                Counter counter = new Counter(CounterType.TermDUPLEX);
                counter.Total = Convert.ToInt32(parser.Content.Remove(0, index + 1));

                Statistic.AddCounter(MyPrinter, counter);
            }
            catch
            {
            }
        }

        public override void LoadSuppliesList()
        {
            string description = OidDescriptionInitial;
            #region Description
            // Discovery stops at the first SNMP error or empty description. Each found row is
            // added before the next is read, and the later passes treat list position p as SNMP
            // row p+1.
            int i = 1;
            while (true)
            {
                Supply supply = new Supply();
                try
                {
                    object des = SnmpHelper.GetResponse(description + i.ToString(), MyPrinter);

                    // A string reply is used as is, while an OctetString goes through HexToString.
                    // Both then get the same replacements, which turn specific characters into ç
                    // or ã.
                    if (des is string)
                    {
                        supply.Description = des.ToString();
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                    else if (des is JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.OctetString)
                    {
                        if (des as OctetString != null)
                        {
                            supply.Description = HexToString(des);
                        }
                        supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
                    }
                }
                catch
                {
                    break;
                }

                // The empty row itself is not added.
                if (supply.Description.Length == 0)
                {
                    break;
                }

                Statistic.AddSupply(MyPrinter, supply);

                i++;
            }
            #endregion

            #region ColorantIndex
            string colorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

            for (int i2 = 0; i2 < MyPrinter.SuppliesList.Count; i2++)
            {
                Supply supply = MyPrinter.SuppliesList[i2];

                // On failure ColorantIndex becomes 0 and ClientControlID is left unset; 0 sends
                // the next pass to the description-based fallback.
                try
                {
                    supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndex + Convert.ToString(i2 + 1), MyPrinter);
                    supply.ClientControlID = description + Convert.ToString(i2 + 1);
                }
                catch
                {
                    supply.ColorantIndex = 0;
                }
            }
            #endregion

            #region ColorantValue
            string colorantValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";

            for (int i3 = 0; i3 < MyPrinter.SuppliesList.Count; i3++)
            {
                Supply supply = MyPrinter.SuppliesList[i3];

                try
                {
                    // With no index, the color is taken from words in the description. For
                    // example, 'Toner Preto' lowers to 'toner preto' and gives 'black', while a
                    // description with no known word gets NoApply.
                    if (supply.ColorantIndex == 0)
                    {
                        if (supply.Description.ToLower().IndexOf("black") > -1 || supply.Description.ToLower().Contains("negro") || supply.Description.ToLower().Contains("preto"))
                        {
                            supply.ColorantValue = "black";
                        }
                        else if (supply.Description.ToLower().IndexOf("cyan") > -1 || supply.Description.ToLower().Contains("ciano"))
                        {
                            supply.ColorantValue = "cyan";
                        }
                        else if (supply.Description.ToLower().IndexOf("magenta") > -1)
                        {
                            supply.ColorantValue = "magenta";
                        }
                        else if (supply.Description.ToLower().IndexOf("yellow") > -1 || supply.Description.ToLower().Contains("amarillo") || supply.Description.ToLower().Contains("amarelo"))
                        {
                            supply.ColorantValue = "yellow";
                        }
                        else
                        {
                            supply.ColorantValue = "NoApply";
                        }
                    }
                    else
                    {
                        // Otherwise the colorant table is read at the ColorantIndex itself, not at
                        // the supply position.
                        try
                        {
                            supply.ColorantValue = SnmpHelper.GetResponse(colorantValue + supply.ColorantIndex.ToString(), MyPrinter).ToString();
                        }
                        catch
                        {
                            supply.ColorantValue = "NoApply";
                        }
                    }
                }
                catch
                {
                    supply.ColorantValue = "NoApply";
                }
            }
            #endregion

            #region Type
            string type = ".1.3.6.1.2.1.43.11.1.1.5.1.";
            string unit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

            // This pass has no try/catch, so an SNMP error here ends the method before ReadLevel
            // runs.
            for (int i4 = 0; i4 < MyPrinter.SuppliesList.Count; i4++)
            {
                Supply supply = MyPrinter.SuppliesList[i4];

                supply.MaxCapacity = -2;
                supply.Unit = SnmpHelper.GetResponseInt32(unit + Convert.ToString(i4 + 1), MyPrinter);
                supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(type + Convert.ToString(i4 + 1), MyPrinter);
            }
            #endregion

            ReadLevel(MyPrinter.SuppliesList, MyPrinter.Model);
        }

        #region Read Level

        /// <summary>
        /// Reads levels for each supply position i from row i+1 of the vendor toner table. A vendor
        /// level that parses as an integer goes to the toner entry, Level and StatusRemain.
        /// Otherwise a second OID fills only the supply, and if neither parses the supply keeps its
        /// earlier values. One toner is added per position, so tonersJam stays aligned with
        /// supplies by index.
        /// </summary>
        private void ReadLevel(List<Supply> supplies, string model)
        {
            List<RicohToner> tonersJam = new List<RicohToner>();
            for (int i = 0; i < supplies.Count; i++)
            {
                RicohToner toner = new RicohToner(MyPrinter)
                {
                    ClientControlID = ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1).ToString(),
                    Description = SnmpHelper.GetResponse(
                        ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.3." + (i + 1).ToString(),
                        MyPrinter).ToString()
                };

                if (int.TryParse(SnmpHelper.GetResponse(
                        ".1.3.6.1.4.1.367.3.2.1.2.24.1.1.5." + (i + 1).ToString(),
                        MyPrinter).ToString(), out int level))
                {
                        toner.Level = level;
                        supplies[i].Level = level;
                        supplies[i].StatusRemain = level;
                }
                else if (int.TryParse(SnmpHelper.GetResponse(
                        ".1.3.6.1.2.1.43.11.1.1.9.1." + (i + 1).ToString(),
                        MyPrinter).ToString(), out level))
                {
                        
                        supplies[i].Level = level;
                        supplies[i].StatusRemain = level;
                }

                tonersJam.Add(toner);
            }

            // The model OID string picks a supply setter; unlisted models get none and keep the
            // levels read above. A failure inside the setter is logged as a warning instead of
            // being thrown.
            IRicohSupplySetter mySupply = null;

            switch (model)
            {
                case "1.3.6.1.4.1.367.1.2.1.1.6.294":
                    mySupply = new RicohSP4100N(MyPrinter); break; //Ricoh Sp 4100n

                case "1.3.6.1.4.1.367.1.2.1.1.4.134":
                    mySupply = new RicohSPC232SF(MyPrinter); break;

                case "1.3.6.1.4.1.367.1.2.1.1.6.209":
                case "1.3.6.1.4.1.367.1.2.1.1.6.208":
                case "1.3.6.1.4.1.367.1.2.1.1.6.207":
                case "1.3.6.1.4.1.367.1.2.1.1.6.235":
                case "1.3.6.1.4.1.367.1.2.1.1.6.323":
                case "1.3.6.1.4.1.367.1.2.1.1.6.370":
                case "1.3.6.1.4.1.367.1.2.1.1.6.114":
                case "1.3.6.1.4.1.367.1.2.1.1.6.211":
                case "1.3.6.1.4.1.367.1.2.1.1.6.366":
                case "1.3.6.1.4.1.367.1.2.1.1.6.157":
                case "1.3.6.1.4.1.367.1.2.1.1.6.179":
                case "1.3.6.1.4.1.367.1.2.1.1.6.324":
                case "1.3.6.1.4.1.367.1.2.1.1.6.239":
                case "1.3.6.1.4.1.367.1.2.1.1.6.302":
                case "1.3.6.1.4.1.367.1.2.1.1.6.331":
                    mySupply = new RicohTonerLevelEvent(); break;
            }

            if (mySupply != null)
            {
                try
                {
                    mySupply.SetSupply(MyPrinter, supplies, tonersJam);
                }
                catch
                {
                    AgentSDK.Log.Warning("Warning => " + MyPrinter.Model + " Failed to Set Supplies");
                }
            }
        }

        #endregion

    }
}
