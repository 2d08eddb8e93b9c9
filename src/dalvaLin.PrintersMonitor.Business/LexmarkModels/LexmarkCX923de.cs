/*
 * Reads one printer model's status over SNMP and writes every result into the shared PrinterDevice
 * given to the constructor. Capability flags are fixed values. Firmware text is built from eleven
 * table rows, and supplies are loaded by the LexmarkMX711 reader and then classified by
 * description. Counters come from several walked SNMP tables and are added through
 * Statistic.AddCounter, then merged by type once; fax, scan-engine and digitized totals are added
 * after that merge. LoadCountersList reads printerDevice.IsColor, so GetIsColor must run before it
 * for color scan counts to be read.
 */
using JalvaTec.Core.Net.Protocols.SNMP;

using FensaTra.SDK.Setup;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public partial class LexmarkCX923de : LexmarkStatistics
    {
        /// <summary>
        /// The device is stored before any read, because every method below reads printerDevice.
        /// </summary>
        public LexmarkCX923de(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            // Logs the model and resolved address before any SNMP read is made.
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
            
        /// <summary>
        /// Codes found in the type column of the general counter table walked in the fax section;
        /// only FaxesSent (96) is matched there.
        /// </summary>
        private enum GeneralCountersType
        {
            PorCount = 1,
            SleepCount = 2,
            HibernateCount = 3,
            PrintCalibrateCount = 4,
            PowerOnTime = 32,
            PowerActiveTime = 33,
            PowerIdleTime = 34,
            PowerSleepTime = 35,
            PowerHibernateTime = 36,
            PowerOffTime = 37,
            WarmUpTotalTime = 38,
            LifeTimeBlackCoverage = 64,
            LifeTimeCyanCoverage = 65,
            LifeTimeYellowCoverage = 66,
            LifeTimeMagentaCoverage = 67,
            FaxesSent = 96,
            PaperJams = 97,
            ScannerJams = 98,
            LoadPaperPrompts = 99,
            ChangePaperPrompts = 100,
            CoverOpens = 101,
            UsbInsertions = 128
        }
        /// <summary>
        /// Codes from the type column (column 2) of the paper counter table walked in
        /// LoadCountersList; the switch there casts these members to int to pick which rows to
        /// count.
        /// </summary>
        private enum PaperGeneralCountType
        {
            TotalPicked = 1,
            TotalSafe = 2,
            TotalMonoSafe = 3,
            TotalColorSafe = 4,
            PrintNHold = 5,
            UsbDirect = 6,
            PrintTotal = 16,
            PrintMono = 17,
            PrintColor = 18,
            CopyTotal = 32,
            CopyMono = 33,
            CopyColor = 34,
            FaxTotal = 48,
            FaxMono = 49,
            FaxColor = 50,
            BlankTotal = 64,
            BlankPrint = 65,
            BlankCopy = 66,
            BlankFax = 67,
            PrinterPageCount = 80,
            ModularPageCount = 81
        }
        /// <summary>
        /// Unit codes from column 3 of the same table; a row is counted only when its unit is
        /// Sides, or Sheets for TotalPicked.
        /// </summary>
        private enum PaperGeneralCountUnits
        {
            Unknown = 1,
            Other = 2,
            Items = 3,
            Sides = 4,
            Sheets = 5,
            Millimeters = 16,
            Centimeters = 17,
            Meters = 18,
            Inches = 19,
            Feet = 19,
            Grams = 21,
            Ounces = 22,
            Nanoseconds = 32,
            Microseconds = 33,
            Miliseconds = 34,
            Seconds = 35,
            Minutes = 36,
            Hours = 37,
            Days = 38,
            Weeks = 39,
            Months = 40,
            Years = 41
        }
        private enum ScanCountType
        {
            CopyADF = 1,
            FaxADF = 2,
            ScanToMailADF = 3,  
            ScanToNetAdf = 4,
            ScanToLocalHost = 5,
            CopyFlatbed = 257,
            FaxFlatbed = 258,
            ScanToMailFlatbed = 259,
            ScanToNetFlatbed = 260,
            ScanToLocalHostFlatbed = 261,
            CopyDuplex = 769,
            FaxDuplex = 770,
            ScanToMailDuplex = 771,
            ScanToNetDuplex = 772,
            ScanToLocalHostDuplex = 773
        }

        /// <summary>
        /// Capabilities are fixed for this model rather than queried; each of these Get methods
        /// only sets its flag to true.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax() 
        {
            printerDevice.IsFax = true;
        }
        
        /// <summary>
        /// IsColor must be set before LoadCountersList, which reads the color column of the
        /// paper-size table only when this flag is true.
        /// </summary>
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
        /// Builds one string from rows 1 to 11 of a device table: for each row, column 6 and column
        /// 7 are joined with a space, and rows are joined with ¬. With values "A","1" for row 1 and
        /// "B","2" for row 2 the result starts "A 1¬B 2". Any exception during the 22 reads,
        /// including a null response reaching ToString, yields an empty string instead of a partial
        /// one.
        /// </summary>
        public override String GetFirmwareVersion() 
        {
            try
            {
                string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " "+ SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString();
                response += "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.11", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.11", printerDevice).ToString();

                return response;
            }
            catch { return string.Empty; }
        }
        
        /// <summary>
        /// Supplies are loaded by another model's reader into the same printerDevice, then each
        /// entry's Type is set from keywords in its lower-cased Description.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // The helper is given this same printerDevice, so the SuppliesList it fills is the one
            // iterated below.
            LexmarkMX711 lexmark = new LexmarkMX711(printerDevice);
            lexmark.LoadSuppliesList();

            // The else-if chain sets at most one type, checked in order, so a description
            // containing both "maintenance kit" and "fuser kit" becomes MaintenanceKit; an entry
            // that matches none keeps the type the loader gave it.
            foreach (Supply item in printerDevice.SuppliesList)
            {
                // kit de imagem
                if (item.Description.ToLower().Contains("photoconductor"))
                    item.Type = SupplyType.ImagingKit;
                // kit de revelação
                else if (item.Description.ToLower().Contains("developer"))
                    item.Type = SupplyType.DeveloperUnit;
                // kit de manutenção
                else if (item.Description.ToLower().Contains("maintenance kit"))
                    item.Type = SupplyType.MaintenanceKit;
                // kit de fusor
                else if (item.Description.ToLower().Contains("fuser kit"))
                    item.Type = SupplyType.FuserKit;
                // Separate from the chain above: any description containing one of these phrases
                // has its SerialNumber cleared, whatever Type it got. Example: "Fuser Kit" is
                // typed FuserKit and loses its serial; "Black Developer" is typed DeveloperUnit
                // and loses it too.
                if (//kit de alimentação
                    item.Description.ToLower().Contains("200k hcf maintenance kit") ||
                    item.Description.ToLower().Contains("200k mpf maintenance kit") ||
                    item.Description.ToLower().Contains("300k maintenance kit") ||
                    // kit de revelação
                    item.Description.ToLower().Contains("black developer") ||
                    item.Description.ToLower().Contains("color developer kit (cmy)") ||
                    // caixa de resíduo de toner
                    item.Description.ToLower().Contains("waste toner") ||
                    // kit de fusor
                    item.Description.ToLower().Contains("fuser kit")
                    )
                    item.SerialNumber = string.Empty;
            }
        }
        
        /// <summary>
        /// Adds counters to printerDevice in a fixed order: general page counters, per-paper-size
        /// counters, a merge by type, then fax, scan-engine and digitized totals. Because the merge
        /// runs before the last three groups, counters added after it are not combined with earlier
        /// ones of the same type.
        /// </summary>
        public override void LoadCountersList()
        {
            #region contadores gerais
            // Mono and Color on these counters accumulate across table rows; their totals are
            // formed only after the walk ends.
            Counter totalPage = new(CounterType.Total);
            Counter copies = new(CounterType.Copies);
            Counter faxes = new(CounterType.Faxes);
            Counter duplex = new(CounterType.Duplex);
            Counter simplex = new(CounterType.Simplex);

            // adição dos contadores gerais
            simplex.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice); ;
            // Walks rows 1 to 99 of the paper counter table, reading type from column 2, unit from
            // column 3 and value from column 4 at each row index. The walk stops at the first row
            // whose type does not parse as an integer, which is taken as the end of the table.
            for (int i = 1; i < 100; i++)
            {
                string type = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.1.1.2.1." + i.ToString(), printerDevice).ToString();
                if (int.TryParse(type, out int x))
                {
                    var unit = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.3.1." + i.ToString(), printerDevice);
                    switch (x)
                    {
                        // Duplex is derived from simplex.Total and the picked-sheet count y as
                        // twice their difference, and only when the row's unit is Sheets. Example:
                        // simplex.Total 1000 and y 800 give duplex 400; y of zero or less gives 0.
                        case (int)PaperGeneralCountType.TotalPicked:
                            if (unit == (int)PaperGeneralCountUnits.Sheets)
                            {
                                var y = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                                if (y > 0)
                                    duplex.Total = (simplex.Total - y)*2;
                                else
                                    duplex.Total = 0;
                            }
                            break;
                        // Mono cases use += because a printed row and a blank row both feed the
                        // same counter; color cases assign, taking the single matching row.
                        case (int)PaperGeneralCountType.PrintMono:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                totalPage.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.PrintColor:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                totalPage.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.CopyMono:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                copies.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.CopyColor:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                copies.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.FaxMono:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                faxes.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.FaxColor:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                faxes.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        // Blank print, copy and fax sides count as mono for their job type.
                        // Example: PrintMono 1000 plus BlankPrint 200 gives totalPage.Mono 1200.
                        case (int)PaperGeneralCountType.BlankPrint:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                totalPage.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.BlankCopy:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                copies.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;
                        case (int)PaperGeneralCountType.BlankFax:
                            if (unit == (int)PaperGeneralCountUnits.Sides)
                                faxes.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i.ToString(), printerDevice);
                            break;

                    }
                }
                else
                    break;
            }
            // With Mono 1200 and Color 300 the total is 1500.
            totalPage.Total = totalPage.Mono + totalPage.Color;
            copies.Total = copies.Mono + copies.Color;
            faxes.Total = faxes.Mono + faxes.Color;
            Statistic.AddCounter(printerDevice, totalPage);
            Statistic.AddCounter(printerDevice, copies);
            Statistic.AddCounter(printerDevice, faxes);
            Statistic.AddCounter(printerDevice, duplex);
            Statistic.AddCounter(printerDevice, simplex);
            #endregion
            #region contadores de scan
            // Walks rows 1 to 199 of the paper-size table; unlike the loop above it does not stop
            // at a non-numeric type and probes every index.
            for (int i = 1; i < 200; i++)
            {
                string spec = SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.2.1.2.1." + i.ToString(), printerDevice).ToString();
                if (int.TryParse(spec, out int x))
                {
                    // Column 2 holds the paper-size ID, column 6 the mono count and column 7 the
                    // color count for the same row index.
                    Counter counter = new Counter(GetCounterTypeFromIDLexmark(x)); //Papper Size
                    counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1." + i.ToString(), printerDevice);
                    // When IsColor is false, Color stays at the Counter's initial value, which
                    // then flows into Total.
                    if (printerDevice.IsColor)
                        counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.7.1." + i.ToString(), printerDevice);
                    counter.Total = counter.Mono + counter.Color;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }
            #region Normaliza process 
            // This merges all counters of the same type in printerDevice.CountersList, including the general
            // counters added above. For each entry it sums every entry of that type. It then keeps
            // only the first result per type. For example, two A4 counters with totals 100 and 50
            // become one A4 counter with total 150.
            List<Counter> counters = new List<Counter>();
            // Loop duplicate type
            foreach (Counter item in printerDevice.CountersList)
            {
                // val is rebuilt for each outer entry, so a type with n entries yields n identical
                // sums; only the first of them survives the filter below.
                Counter val = new Counter();
                foreach (Counter item2 in printerDevice.CountersList)
                {
                    if (item.Type == item2.Type)
                    {
                        val.Type = item.Type;
                        val.Mono = val.Mono += item2.Mono;
                        val.Color = val.Color += item2.Color;
                        val.Total = val.Total += item2.Total;
                    }
                }
                counters.Add(val);
            }
            // The list is replaced rather than cleared, and the first sum per type is kept in the
            // order each type first appeared.
            printerDevice.CountersList = new List<Counter>();
            foreach (var item in counters)
            {
                if (!printerDevice.CountersList.Exists((e) => e.Type == item.Type))
                    printerDevice.CountersList.Add(item);
            }
            #endregion
            #endregion
            #region Faxes
            Counter fax = new Counter(CounterType.FaxesSent);
            // Searches rows 1 to 29 of the general counter table for type code 96 and reads column
            // 4 of the first match. Rows whose type is not numeric are skipped, and if no row
            // matches, fax.Total keeps its constructed value.
            for (int i = 1; i < 30; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.1.1.1.2.1." + i.ToString(), printerDevice).ToString(), out int x))
                {
                    if (x == (int)GeneralCountersType.FaxesSent)
                    {
                        fax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.1.1.1.4.1." + i.ToString(), printerDevice);
                        break;
                    }
                }
            }
            // Added after the merge, so it is not combined with any earlier FaxesSent counter.
            Statistic.AddCounter(printerDevice, fax);
            #endregion
            #region Scans
            // All Scans set imediate to scan counter
            new Engines.LexmarkScan(printerDevice).LoadCountersList();
            #endregion
            #region Digitalizações
            // Must run after the scan engine call above, since it sums the CopyScan, FaxScan,
            // ScanToMailScan and DigitizationScan totals that call may add. Only Total is summed,
            // and the loop iterates a copy of the list.
            Counter digitalizadoTotal = new(CounterType.DigitalizedPages);
            // Sum all scanned
            foreach (Counter item in new List<Counter>(printerDevice.CountersList))
                if (item.Type == CounterType.CopyScan ||
                    item.Type == CounterType.FaxScan ||
                    item.Type == CounterType.ScanToMailScan ||
                    item.Type == CounterType.DigitizationScan)
                    digitalizadoTotal.Total += item.Total;
            Statistic.AddCounter(printerDevice, digitalizadoTotal);
            #endregion
        }

        /// <summary>
        /// Maps the paper-size or output IDs from the scan loop to CounterType. Several IDs share a
        /// type, such as 9 and 13 both to A4 or 64 and 96 both to Output1Mono, and any unlisted ID
        /// becomes OtherSpecify; the later merge by type sums such rows. Example: ID 13 with total
        /// 40 and ID 9 with total 60 end as one A4 counter of 100.
        /// </summary>
        static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID) 
        {
            return lemarkPaperSizeID switch
            {
                    // CxC9xx
                    3 => CounterType.Duplex13x05,
                    4 => CounterType.Duplex13x08,
                    8 => CounterType.Copy,
                    9 => CounterType.A4,
                    10 => CounterType.Letter,
                    11 => CounterType.Executive,
                    12 => CounterType.Ledger,
                    13 => CounterType.A4,
                    14 => CounterType.Duplex13x06,
                    15 => CounterType.Custom1,
                    16 => CounterType.Custom2,
                    17 => CounterType.Custom3,
                    18 => CounterType.Custom4,
                    19 => CounterType.Custom5,
                    20 => CounterType.Custom6,
                    64 => CounterType.Output1Mono,
                    65 => CounterType.Output1Color,
                    66 => CounterType.Output1MonoAndColor,
                    67 => CounterType.Output2Mono,
                    68 => CounterType.Output2Color,
                    69 => CounterType.Output2MonoAndColor,
                    70 => CounterType.Output2TotalPage,
                    72 => CounterType.Duplex15x10,
                    73 => CounterType.Output3Mono,
                    74 => CounterType.Output3Color,
                    75 => CounterType.Output3MonoAndColor,
                    76 => CounterType.Output4TotalPage,
                    77 => CounterType.Envelope,
                    78 => CounterType.Duplex11x85,
                    80 => CounterType.PosterMode1x2,
                    81 => CounterType.PosterMode1x3,
                    82 => CounterType.PosterMode1x4,
                    83 => CounterType.PosterMode2x2,
                    84 => CounterType.PosterMode2x3,
                    85 => CounterType.PosterMode2x4,
                    86 => CounterType.PosterMode3x3,
                    96 => CounterType.Output1Mono,
                    97 => CounterType.Output1Color,
                    98 => CounterType.Output1MonoAndColor,
                    99 => CounterType.Output2Mono,
                    100 => CounterType.Output2Color,
                    101 => CounterType.Output2MonoAndColor,
                    102 => CounterType.Output2TotalPage,
                    104 => CounterType.Duplex15x10,
                    105 => CounterType.Output3Mono,
                    106 => CounterType.Output3Color,
                    107 => CounterType.Output3MonoAndColor,
                    108 => CounterType.Output4TotalPage,
                    109 => CounterType.Envelope,
                    110 => CounterType.Duplex11x85,
                    112 => CounterType.PosterMode1x2,
                    113 => CounterType.PosterMode1x3,
                    114 => CounterType.PosterMode1x4,
                    115 => CounterType.PosterMode2x2,
                    116 => CounterType.PosterMode2x3,
                    117 => CounterType.PosterMode2x4,
                    118 => CounterType.PosterMode3x3,
                    136 => CounterType.Duplex15x10,
                    137 => CounterType.Output3Mono,
                    138 => CounterType.Output3Color,
                    139 => CounterType.Output3MonoAndColor,
                    140 => CounterType.Output4TotalPage,
                    141 => CounterType.Envelope,
                    142 => CounterType.Duplex11x85,

                    // Other generic unknow attipical 
                    _ => CounterType.OtherSpecify,
            };
        }
    }
}
