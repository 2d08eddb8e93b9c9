/*
 * Reads capabilities, firmware, counters and supplies for a color multifunction Samsung model.
 * Firmware joins three SNMP text values with '¬'. Counters come from walking table rows 1 to 99
 * over SNMP: disposition picks the job kind, a second value picks a branch labelled mono or color,
 * origin picks the Mono or Color field, and media size 2 or 20 adds the same count again to some
 * counters. After the walk, totals are summed and added, and then the ReportImpressions Color is
 * overwritten from three fixed rows. Supplies are retyped by description text after the base list
 * loads.
 */
using torrelio.SharedKernel.Exceptions;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels
{
    public class Samsungx4220rx : SamsungStatistics
    {
        /// <summary>
        /// Stores the device that every override in this class reads or updates.
        /// </summary>
        public Samsungx4220rx(PrinterDevice printerDevice)
        {
            this.device = printerDevice;
            AgentSDK.Log.Debug($"Reading => {device.Manufacturer}, {device.Model}, {device.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are constants here and in the four methods that follow: copier, fax, color,
        /// duplex and scan are all set true without querying the device.
        /// </summary>
        public override void GetIsCopier()
        {
            device.IsCopier = true;
        }

        public override void GetIsFax()
        {
            device.IsFax = true;
        }

        public override void GetIsColor()
        {
            device.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            device.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            device.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            // Any failure in the three SNMP reads or the string handling returns an empty string
            // instead of a partial value.
            try
            {
                // Three entries are read, and only this first one is trimmed before the search
                // below.
                var firmwareEngine = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.1", device).ToString().Trim();
                var firmwareSCFax = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.3", device).ToString();
                var firmwareADF = SnmpHelper.GetResponse(".1.3.6.1.2.1.25.6.3.1.2.5", device).ToString();

                // Keeps the text after the last 'x', ignoring case, then trims it. With no 'x',
                // LastIndexOf gives -1, so the whole string is kept. Example: "abcX 1.02" becomes
                // "1.02".
                firmwareEngine = firmwareEngine.Substring(firmwareEngine.ToLower().LastIndexOf('x') + 1).Trim();
                firmwareSCFax = firmwareSCFax.Substring(firmwareSCFax.ToLower().LastIndexOf('x') + 1).Trim();
                firmwareADF = firmwareADF.Substring(firmwareADF.ToLower().LastIndexOf('x') + 1).Trim();

                // The result holds three parts in a fixed order, engine, SCFax and ADF, separated
                // by '¬'. Splitting on that sign yields three entries even when some are empty.
                return firmwareEngine + "¬" + firmwareSCFax + "¬" + firmwareADF;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds every counter in memory, sums each table row into it, and adds the counters to
        /// the device only after the walk ends. Each row costs four SNMP reads, plus one or two
        /// more when its count is used.
        /// </summary>
        public override void LoadCountersList()
        {
            //General counter
            var generalCounter = new Counter(CounterType.GeneralImpressions);            
            // The general counter is a single SNMP read stored in Total alone; Mono and Color are
            // not set here.
            generalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, device);            
            Statistic.AddCounter(device, generalCounter);

            // Each prefix ends in a dot so the row index can be appended, and the five columns of
            // a row share that index. sslOID holds the count that is added to the counters.
            string dispositionOID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1.";
            string MonoColorOID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.5.1.";
            string originOID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.6.1.";
            string mediaSizeOID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.3.1.";
            string sslOID = ".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.";
            
            var printed = new Counter(CounterType.PrintedImpressions);
            var copied = new Counter(CounterType.CopiedImpressions);
            // duplex takes counts from second-branch rows of printed, copied, scanned and
            // disposition 11, and from value-3 fax rows.
            var duplex = new Counter(CounterType.DuplexImpressions);
            // undefined collects the extra media size 2 or 20 amounts from printed, copied and fax
            // rows, and from second-branch report rows.
            var undefined = new Counter(CounterType.Undefined);

            var fax = new Counter(CounterType.FaxIncoming);
            var reportImpressions = new Counter(CounterType.ReportImpressions);
            var scanned = new Counter(CounterType.Scanned);
            var numberSheets = new Counter(CounterType.NumberSheets);            
            var blank = new Counter(CounterType.Blank);
            // mxCounter gathers disposition 11 rows, and maCounter gathers dispositions 12 and 21.
            var mxCounter = new Counter(CounterType.PrintedImpressionsPrinterDriver2379);
            var maCounter = new Counter(CounterType.PrintedImpressionsPrinterDriver2380);
            var miCounter = new Counter(CounterType.PrintedImpressionsPrinterDriver2381);

            // Rows 1 to 99 are always visited in order, and the walk never stops early, so its
            // cost is fixed apart from the count reads.
            for (int index=1; index< 100; index++)
            {
                // These four values decide where the row's count goes. The count itself is read
                // later, and only in the branches that use it.
                int disposition = SnmpHelper.GetResponseInt32(dispositionOID + index.ToString(), device);
                int typeImpressions = SnmpHelper.GetResponseInt32(MonoColorOID + index.ToString(), device);
                int origin = SnmpHelper.GetResponseInt32(originOID + index.ToString(), device);
                int mediaSize = SnmpHelper.GetResponseInt32(mediaSizeOID + index.ToString(), device);
                                                
                // Dispositions 4 and 7 to 10, and any value without a case, move straight to the
                // next row without reading a count.
                switch (disposition)
                {
                    case 4: 
                        continue; 
                    case 7: 
                        continue; 
                    case 8: 
                        continue; 
                    case 9: 
                        continue; 
                    case 10: 
                        continue; 

                    //Printed
                    case 1:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            // Origin 3 adds to the Mono fields and origin 1 to the Color fields;
                            // any other origin adds nothing. The same split holds in every case
                            // below.
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                printed.Mono = printed.Mono + qtde;

                                // For media size 2 or 20, the count is added a second time to
                                // printed and once each to undefined and numberSheets. Example:
                                // qtde 50 on size 20 gives printed.Mono 100, undefined.Mono 50 and
                                // numberSheets.Mono 50.
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                    printed.Mono = printed.Mono + qtde;
                                    numberSheets.Mono = numberSheets.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                // Operator rows in this branch go to the Color fields, using the
                                // same pattern as the host rows above.
                                printed.Color = printed.Color + qtde;

                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                    printed.Color = printed.Color + qtde;
                                    numberSheets.Color = numberSheets.Color + qtde;
                                }
                            }
                        }
                        //Color
                        if (typeImpressions == 2)
                        {
                            // In this branch each count also goes to duplex, so the row raises
                            // printed and duplex by the same amount. Example: qtde 30 on size 2
                            // gives duplex.Mono 60, printed.Mono 60, undefined.Mono 30 and
                            // numberSheets.Mono 30.
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Mono = duplex.Mono + qtde;
                                printed.Mono = printed.Mono + qtde;

                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                    duplex.Mono = duplex.Mono + qtde;
                                    printed.Mono = printed.Mono + qtde;
                                    numberSheets.Mono = numberSheets.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Color = duplex.Color + qtde;
                                printed.Color = printed.Color + qtde;

                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                    duplex.Color = duplex.Color + qtde;
                                    printed.Color = printed.Color + qtde;
                                    numberSheets.Color = numberSheets.Color + qtde;
                                }
                            }
                        }
                        // Printed rows end here, and printed, duplex, undefined and numberSheets
                        // are the only counters they touch.
                        break;

                    //Copied
                    case 2:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            // Copied rows follow the printed pattern, but the extra media-size
                            // amount goes to blank instead of numberSheets. Example: qtde 20 on
                            // size 20 gives copied.Mono 40, undefined.Mono 20 and blank.Mono 20.
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                copied.Mono = copied.Mono + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                    copied.Mono = copied.Mono + qtde;
                                    blank.Mono = blank.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                copied.Color = copied.Color + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                    copied.Color = copied.Color + qtde;
                                    blank.Color = blank.Color + qtde;
                                }
                            }
                        }
                        //Color
                        if (typeImpressions == 2)
                        {
                            // As with printed rows, this branch adds each count to duplex as well
                            // as to copied.
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Mono = duplex.Mono + qtde;
                                copied.Mono = copied.Mono + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                    duplex.Mono = duplex.Mono + qtde;
                                    copied.Mono = copied.Mono + qtde;
                                    blank.Mono = blank.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Color = duplex.Color + qtde;
                                copied.Color = copied.Color + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                    duplex.Color = duplex.Color + qtde;
                                    copied.Color = copied.Color + qtde;
                                    blank.Color = blank.Color + qtde;
                                }
                            }
                        } 
                        break;

                    // Disposition 3 fills fax. Its second branch is taken for a value of 3, not 2,
                    // so a row with value 2 adds nothing here.
                    case 3:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                fax.Mono = fax.Mono + qtde;
                                // With media size 2 or 20, fax gets the count twice and undefined
                                // gets it once.
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                    fax.Mono = fax.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                fax.Color = fax.Color + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                    fax.Color = fax.Color + qtde;
                                }
                            }
                        }
                        if (typeImpressions == 3)
                        {
                            // For value 3 the count goes to duplex and fax once each, and media
                            // size 2 or 20 adds it only to undefined, not to fax again.
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Mono = duplex.Mono + qtde;
                                fax.Mono = fax.Mono + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Color = duplex.Color + qtde;
                                fax.Color = fax.Color + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                }
                            }
                        }
                        break;

                    // Disposition 5 fills scanned and ignores media size. No count is kept in a
                    // local variable: each addition makes its own SNMP read of the same cell.
                    case 5:
                        if (typeImpressions == 1)
                        {
                            if (origin == 3) //Host Generated
                                    scanned.Mono = scanned.Mono + SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);

                            if (origin == 1) //Operator
                                    scanned.Color = scanned.Color + SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                        }
                        if (typeImpressions == 2)
                        {
                            // A row here adds to both duplex and scanned, reading the cell once
                            // for each.
                            if (origin == 3) //Host Generated
                            {
                                    duplex.Mono = duplex.Mono + SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                    scanned.Mono = scanned.Mono + SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                            }

                            if (origin == 1) //Operator
                            {
                                    duplex.Color = duplex.Color + SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                    scanned.Color = scanned.Color + SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                            }
                        }
                        break;

                    // Disposition 6 fills reportImpressions. In this branch, media size 2 or 20
                    // doubles the added count but leaves undefined unchanged. Example: qtde 4 on
                    // size 2 adds 8.
                    case 6:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                reportImpressions.Mono = reportImpressions.Mono + qtde;

                                if (mediaSize == 2 || mediaSize == 20)
                                    reportImpressions.Mono = reportImpressions.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                reportImpressions.Color = reportImpressions.Color + qtde;

                                if (mediaSize == 2 || mediaSize == 20)
                                    reportImpressions.Color = reportImpressions.Color + qtde;

                            }
                        }
                        //Color
                        if (typeImpressions == 2)
                        {
                            // Here the size 2 or 20 case also adds the count once to undefined.
                            // Report rows never touch duplex.
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                reportImpressions.Mono = reportImpressions.Mono + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Mono = undefined.Mono + qtde;
                                    reportImpressions.Mono = reportImpressions.Mono + qtde;
                                }
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                reportImpressions.Color = reportImpressions.Color + qtde;
                                if (mediaSize == 2 || mediaSize == 20)
                                {
                                    undefined.Color = undefined.Color + qtde;
                                    reportImpressions.Color = reportImpressions.Color + qtde;
                                }
                            }
                        }
                        break;

                    // Disposition 11 fills mxCounter with no media-size handling, and its second
                    // branch also adds to duplex.
                    case 11:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                mxCounter.Mono = mxCounter.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                mxCounter.Color = mxCounter.Color + qtde;
                            }
                        }
                        //Color
                        if (typeImpressions == 2)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Mono = duplex.Mono + qtde;
                                mxCounter.Mono = mxCounter.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                duplex.Color = duplex.Color + qtde;
                                mxCounter.Color = mxCounter.Color + qtde;
                            }
                        }
                        break;

                    // Disposition 12 fills maCounter. Both branches add the same way, and nothing
                    // goes to duplex.
                    case 12:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Mono = maCounter.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Color = maCounter.Color + qtde;
                            }
                        }
                        //Color
                        if (typeImpressions == 2)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Mono = maCounter.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Color = maCounter.Color + qtde;
                            }
                        }
                        break;
                    // Disposition 21 adds to maCounter exactly as 12 does, so both kinds end up in
                    // one total.
                    case 21:
                        //Mono
                        if (typeImpressions == 1)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Mono = maCounter.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Color = maCounter.Color + qtde;
                            }
                        }
                        //Color
                        else if (typeImpressions == 2)
                        {
                            if (origin == 3) //Host Generated
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Mono = maCounter.Mono + qtde;
                            }
                            if (origin == 1) //Operator
                            {
                                int qtde = SnmpHelper.GetResponseInt32(sslOID + index.ToString(), device);
                                maCounter.Color = maCounter.Color + qtde;
                            }
                        }
                        break;
                    // Unlisted dispositions skip to the next row.
                    default:
                        continue;
                }
            }

            // Totals are set only after the walk, each as Mono plus Color. Example: printed.Mono
            // 300 and printed.Color 40 give Total 340.
            printed.Total = printed.Mono + printed.Color;
            copied.Total = copied.Mono + copied.Color;
            numberSheets.Total = numberSheets.Mono + numberSheets.Color;            
            reportImpressions.Total = reportImpressions.Mono + reportImpressions.Color;
            blank.Total = blank.Mono + blank.Color;
            mxCounter.Total = mxCounter.Mono + mxCounter.Color;
            scanned.Total = scanned.Mono + scanned.Color;
            duplex.Total = duplex.Mono + duplex.Color;
            undefined.Total = undefined.Mono + undefined.Color;
            fax.Total = fax.Mono + fax.Color;
            miCounter.Total = miCounter.Mono + miCounter.Color;
            maCounter.Total = maCounter.Mono + maCounter.Color;


            // All twelve counters are handed over, including any whose sums never changed. The
            // general counter was added earlier.
            Statistic.AddCounter(device, printed);
            Statistic.AddCounter(device, copied);
            Statistic.AddCounter(device, fax);
            Statistic.AddCounter(device, reportImpressions);
            Statistic.AddCounter(device, duplex);
            Statistic.AddCounter(device, undefined);
            Statistic.AddCounter(device, scanned);
            Statistic.AddCounter(device, numberSheets);
            Statistic.AddCounter(device, blank);
            Statistic.AddCounter(device, mxCounter);
            Statistic.AddCounter(device, maCounter);
            Statistic.AddCounter(device, miCounter);


            // Once the counters are added, any ReportImpressions counter in the device list has
            // its Color replaced and its Total recomputed, so the report Color summed in the walk
            // is not used for that field.
            foreach (Counter cnt in device.CountersList)
            {
                if(cnt.Type == CounterType.ReportImpressions)
                {
                    // Color is the row 88 count times two, plus the counts in rows 48 and 40 of
                    // the same column. Example: 10, 3 and 2 give 2 times 10 plus 3 plus 2, which
                    // is 25, and Total becomes 25 plus Mono.
                    cnt.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.88", device) * 2;
                    cnt.Color = cnt.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.48", device);
                    cnt.Color = cnt.Color + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.40", device);
                    cnt.Total = cnt.Color + cnt.Mono;
                }
            }

        }

        public override void LoadSuppliesList()
        {
            // The base supplies load first, and the loop below only changes their types.
            base.LoadSuppliesList();

            foreach (var supply in device.SuppliesList)
            {
                // Matching uses the lowercase description. "transfer unit (belt)" never matches a
                // belt cleaner entry, because there the closing bracket does not follow "belt".
                if (supply.Description.ToLower().Contains("transfer unit (belt)"))
                {
                    supply.Type = SupplyType.Btr;
                }

                if (supply.Description.ToLower().Contains("transfer unit (belt cleaner)"))
                {
                    supply.Type = SupplyType.BeltCleaner;
                }

                // A description containing any of these six roller or pad phrases becomes TRL.
                // This check runs last, so it wins over the belt types if a description contains
                // both.
                if (supply.Description.ToLower().Contains("t2 roller") || supply.Description.ToLower().Contains("adf roller") || supply.Description.ToLower().Contains("adf retard pad") || supply.Description.ToLower().Contains("mp roller") || supply.Description.ToLower().Contains("tray 1 roller") || supply.Description.ToLower().Contains("tray 2 roller"))
                {
                    supply.Type = SupplyType.TRL;
                }
            }
        }
    }
}
