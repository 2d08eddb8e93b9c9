/*
 * Collects page, copy, fax, scan, paper-size and supply figures for one printer over SNMP and
 * stores them on the PrinterDevice it was built with. Capability flags are fixed to true.
 * LoadCountersList walks several device tables row by row, matches each row's type code against
 * the private enums and pushes Counter objects through Statistic.AddCounter. Counters already on
 * the device are merged by type before the scan and fax-sent totals are added. LoadSuppliesList
 * walks the supply table with get-next requests and uses the row index it finds there to read the
 * other columns of the same row.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkPro5500 : LexmarkStatistics
    {
        /// <summary>
        /// Type codes reported in the valueType column of the general paper count table;
        /// LoadCountersList compares only TotalPicked, PrintColor, CopyColor, FaxMono and FaxColor.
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
        /// Unit codes from the valueUnits column of the same table; a row is used only when its
        /// unit is Sheets or Sides as each branch requires, so a matching type reported in another
        /// unit is skipped.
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

        /// <summary>
        /// Scan job type codes, grouped as 1 to 5 for the ADF entries, 257 to 261 for Flatbed and
        /// 769 to 773 for Duplex; the scan table loop folds mail, fax and all other kinds from
        /// every group into three totals.
        /// </summary>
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
        /// Codes for the general counters table; only FaxesSent is looked for, to fill the
        /// CountTotalSentFax counter.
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
        /// Keeps the device in the inherited printerDevice field that every loader reads and
        /// writes, and logs which device is being read.
        /// </summary>
        public LexmarkPro5500(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Capabilities are set to true without asking the device; LoadCountersList reads colour
        /// columns only when IsColor is already true, so GetIsColor must run before it for colour
        /// paper counts to be filled.
        /// </summary>
        public override void GetIsDuplex() =>
            printerDevice.IsDuplex = true;

        public override void GetIsColor() =>
            printerDevice.IsColor = true;

        public override void GetIsCopier() =>
            printerDevice.IsCopier = true;

        public override void GetIsFax() =>
            printerDevice.IsFax = true;

        public override void GetIsScan() =>
            printerDevice.IsScan = true;

        public override void LoadCountersList()
        {
            // Five counters are filled from the paper count table and the OidGeneral reading, then
            // handed to Statistic.AddCounter together.
            Counter counterMF = new(CounterType.CountPagesPrintedMFonly);
            Counter counterMFCopy = new(CounterType.CountCopyMFonly);
            Counter counterFax = new(CounterType.CountPageSentFax);
            Counter Duplex = new(CounterType.CountPageDuplexMFonly);
            Counter CountFrenteVerso = new(CounterType.CountPagePhotocopiesDuplexMFonly);

            // Read before the table loop because the TotalPicked branch derives the duplex figure
            // from this total.
            CountFrenteVerso.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            //1.3.6.1.4.1.641.6.4.2.1.1.2.1.n  valueType
            //1.3.6.1.4.1.641.6.4.2.1.1.3.1.n  valueUnits
            //1.3.6.1.4.1.641.6.4.2.1.1.4.1.n  total

            for (int i = 1; i < 100; i++)
            {
                // Rows are probed from index 1 upward; the first index whose valueType does not
                // parse as an integer is taken as the end of the table and stops the loop, so at
                // most 99 rows are read.
                if (int.TryParse(SnmpHelper.GetResponse(
                    $".1.3.6.1.4.1.641.6.4.2.1.1.2.1.{i}", printerDevice).ToString(), out int result))
                {
                    // The units decide whether a row counts: each branch below needs both a
                    // matching type and a matching unit.
                    int valueUnits = SnmpHelper.GetResponseInt32(
                        $".1.3.6.1.4.1.641.6.4.2.1.1.3.1.{i}", printerDevice);

                    // Picked sheets are compared with the OidGeneral total, and the remainder is
                    // treated as duplex and doubled.
                    if (result == (int)PaperGeneralCountType.TotalPicked && valueUnits == (int)PaperGeneralCountUnits.Sheets)
                    {
                        int count = SnmpHelper.GetResponseInt32(
                            $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.{i}", printerDevice);

                        // A zero or negative sheet count gives a duplex figure of zero instead of
                        // doubling the whole OidGeneral total.
                        if (count > 0)
                        {
                            // Example: with the OidGeneral total at 1000 and 700 sheets picked,
                            // Duplex.Total is (1000 - 700) * 2 = 600.
                            Duplex.Total = (CountFrenteVerso.Total - count) * 2;
                        }
                        else
                        {
                            Duplex.Total = 0;
                        }
                    }
                    else if (result == (int)PaperGeneralCountType.PrintColor && valueUnits == (int)PaperGeneralCountUnits.Sides)
                    {
                        counterMF.Color = SnmpHelper.GetResponseInt32(
                             $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.{i}", printerDevice);
                    }
                    else if (result == (int)PaperGeneralCountType.CopyColor && valueUnits == (int)PaperGeneralCountUnits.Sides)
                    {
                        counterMFCopy.Color = SnmpHelper.GetResponseInt32(
                             $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.{i}", printerDevice);
                    }
                    else if (result == (int)PaperGeneralCountType.FaxMono && valueUnits == (int)PaperGeneralCountUnits.Sides)
                    {
                        counterFax.Mono += SnmpHelper.GetResponseInt32(
                             $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.{i}", printerDevice);

                    }
                    else if (result == (int)PaperGeneralCountType.FaxColor && valueUnits == (int)PaperGeneralCountUnits.Sides)
                    {
                        counterFax.Color = SnmpHelper.GetResponseInt32(
                             $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.{i}", printerDevice);
                    }
                }
                else
                {
                    break;
                }
            }

            // Mono figures come from the fixed rows 9, 12 and 15 of the total column, not from
            // rows found by type; each Total is that mono value plus the colour value found in the
            // loop.
            counterMF.Mono = SnmpHelper.GetResponseInt32(
                     $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.9", printerDevice);
            counterMF.Total = counterMF.Mono + counterMF.Color;

            counterMFCopy.Mono = SnmpHelper.GetResponseInt32(
                      $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.12", printerDevice);
            counterMFCopy.Total = counterMFCopy.Mono + counterMFCopy.Color;

            counterFax.Mono = SnmpHelper.GetResponseInt32(
                      $".1.3.6.1.4.1.641.6.4.2.1.1.4.1.15", printerDevice);
            counterFax.Total = counterFax.Mono + counterFax.Color;

            // These counters are added before the merge step below, so any duplicates of their
            // types are combined there.
            Statistic.AddCounter(printerDevice, counterMF);
            Statistic.AddCounter(printerDevice, counterMFCopy);
            Statistic.AddCounter(printerDevice, counterFax);

            Statistic.AddCounter(printerDevice, Duplex);
            Statistic.AddCounter(printerDevice, CountFrenteVerso);

            // Paper size rows are not stopped at the first gap: all 199 indexes are tried, and
            // only those whose size ID parses produce a counter.
            for (int i = 1; i < 200; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(
                    $".1.3.6.1.4.1.641.6.4.2.2.1.2.1.{i}", printerDevice).ToString(), out int paperSizeID))
                {
                    // Several size IDs map to the same CounterType, so this loop can add more than
                    // one counter of a type; the merge below sums them.
                    Counter counterPages = new(GetCounterTypeFromIDLexmark(paperSizeID));
                    counterPages.Mono = SnmpHelper.GetResponseInt32(
                             $".1.3.6.1.4.1.641.6.4.2.2.1.6.1.{i}", printerDevice);
                    // Colour is read only when IsColor is already true; otherwise Color is not set
                    // here and Total is taken from Mono plus the Color the counter already holds.
                    if (printerDevice.IsColor)
                    {
                        counterPages.Color = SnmpHelper.GetResponseInt32(
                                 $".1.3.6.1.4.1.641.6.4.2.2.1.7.1.{i}", printerDevice);
                    }
                    counterPages.Total = counterPages.Mono + counterPages.Color;
                    Statistic.AddCounter(printerDevice, counterPages);
                }
            }

            // Merges counters of the same type: for each entry, every entry with that type is
            // summed into a new Counter. Example: FrequencyUseA4Letter counters from size IDs 9
            // and 13, with Mono 10 and 5, each yield a merged Mono of 15.
            List<Counter> counterList = [];

            foreach (var item in printerDevice.CountersList)
            {
                Counter counter = new();
                foreach (var item2 in printerDevice.CountersList)
                {
                    if (item.Type == item2.Type)
                    {
                        counter.Type = item.Type;
                        counter.Mono += item2.Mono;
                        counter.Color += item2.Color;
                        counter.Total += item2.Total;
                    }
                }
                counterList.Add(counter);
            }
            // The device list is replaced before it is refilled, and Exists keeps only the first
            // merged counter per type, dropping the identical copies that a repeated type
            // produced.
            printerDevice.CountersList = [];

            foreach (var counter01 in counterList)
            {
                if (!printerDevice.CountersList.Exists(e => e.Type == counter01.Type))
                {
                    printerDevice.CountersList.Add(counter01);
                }
            }

            // These scan counters and the fax counter below are added after the merge, so they are
            // not combined with earlier entries.
            Counter scanTotalAll = new(CounterType.CountPagesScanFlatbedMFonly);
            Counter countMailTotalAll = new(CounterType.CountMailMessagesMFonly);
            Counter countFaxTotalAll = new(CounterType.CountPagesSentFaxMFonly);

            // The scan table is probed until the first index whose type does not parse, and each
            // row's count is summed into the total for its kind.
            for (int i = 1; i < 200; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(
                    $".1.3.6.1.4.1.641.6.4.3.1.1.2.1.{i}", printerDevice).ToString(), out int scanType))
                {
                    // Scan-to-mail jobs are totalled into the CountMailMessagesMFonly counter and
                    // copy and other scan-to jobs into CountPagesScanFlatbedMFonly.
                    if ((scanType == (int)ScanCountType.ScanToMailADF) ||
                        (scanType == (int)ScanCountType.ScanToMailDuplex) ||
                        (scanType == (int)ScanCountType.ScanToMailFlatbed))
                    {
                        countMailTotalAll.Total += SnmpHelper.GetResponseInt32(
                            $".1.3.6.1.4.1.641.6.4.3.1.1.4.1.{i}", printerDevice);
                    }
                    else if ((scanType == (int)ScanCountType.FaxADF) ||
                        (scanType == (int)ScanCountType.FaxDuplex) ||
                        (scanType == (int)ScanCountType.FaxFlatbed))
                    {
                        countFaxTotalAll.Total += SnmpHelper.GetResponseInt32(
                            $".1.3.6.1.4.1.641.6.4.3.1.1.4.1.{i}", printerDevice);
                    }
                    else if ((scanType == (int)ScanCountType.CopyADF) |
                        (scanType == (int)ScanCountType.CopyDuplex) |
                        (scanType == (int)ScanCountType.CopyFlatbed) |
                        (scanType == (int)ScanCountType.ScanToLocalHost) |
                        (scanType == (int)ScanCountType.ScanToLocalHostDuplex) |
                        (scanType == (int)ScanCountType.ScanToLocalHostFlatbed) |
                        (scanType == (int)ScanCountType.ScanToNetAdf) |
                        (scanType == (int)ScanCountType.ScanToNetDuplex) |
                        (scanType == (int)ScanCountType.ScanToNetFlatbed))
                    {
                        scanTotalAll.Total += SnmpHelper.GetResponseInt32(
                            $".1.3.6.1.4.1.641.6.4.3.1.1.4.1.{i}", printerDevice);
                    }
                }
                else
                {
                    // A gap at index 1 means the scan table gave no rows; three scalar readings
                    // are then summed into a CountPrinterPageCount counter, and the scan totals
                    // are not added.
                    if (i == 1)
                    {
                        Counter count4 = new(CounterType.CountPrinterPageCount);
                        count4.Total = SnmpHelper.GetResponseInt32(
                                 $".1.3.6.1.4.1.641.2.1.5.11.0", printerDevice);
                        count4.Total += SnmpHelper.GetResponseInt32(
                                 $".1.3.6.1.4.1.641.2.1.5.12.0", printerDevice);
                        count4.Total += SnmpHelper.GetResponseInt32(
                                 $".1.3.6.1.4.1.641.2.1.5.13.0", printerDevice);
                        Statistic.AddCounter(printerDevice, count4);
                        break;
                    }
                    else
                    {
                        // A gap after at least one row ends the table, and the three totals
                        // gathered so far are added.
                        Statistic.AddCounter(printerDevice, scanTotalAll);
                        Statistic.AddCounter(printerDevice, countFaxTotalAll);
                        Statistic.AddCounter(printerDevice, countMailTotalAll);
                        break;
                    }
                }
            }

            // Searches up to 29 rows of the general counters table for the FaxesSent type and
            // stops at the first match; unparsable rows are skipped, not treated as the end.
            Counter counterTotalFaxResp = new(CounterType.CountTotalSentFax);
            for (int i = 1; i < 30; i++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(
                        $".1.3.6.1.4.1.641.6.4.1.1.1.2.1.{i}", printerDevice).ToString(), out int generalCounters))
                {
                    if (generalCounters == (int)GeneralCountersType.FaxesSent)
                    {
                        counterTotalFaxResp.Total = SnmpHelper.GetResponseInt32(
                        $".1.3.6.1.4.1.641.6.4.1.1.1.4.1.{i}", printerDevice);
                        break;
                    }
                }
            }
            // Added whether or not a FaxesSent row was found; without a match, its Total is not
            // set here.
            Statistic.AddCounter(printerDevice, counterTotalFaxResp);
        }

        /// <summary>
        /// Maps a supply's colour text to a fixed colour name with case-insensitive substring
        /// checks, tried in the order written so that the first match wins. For example, "Black
        /// Cartridge" yields "Black", and text matching none of the checks gives "NoApply". The
        /// alternative words listed are also accepted for black, cyan and yellow. The input must
        /// not be null, since ToLower is called on it.
        /// </summary>
        private string GetColorantValue(string lexColorValue)
        {
            if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
            {
                return "Black";
            }
            else if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
            {
                return "Cyan";
            }
            else if (lexColorValue.ToLower().IndexOf("magenta") > -1)
            {
                return "Magenta";
            }
            else if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
            {
                return "Yellow";
            }
            else if (lexColorValue.ToLower().IndexOf("white") > -1)
            {
                return "White";
            }
            else if (lexColorValue.ToLower().IndexOf("red") > -1)
            {
                return "Red";
            }
            else if (lexColorValue.ToLower().IndexOf("green") > -1)
            {
                return "Green";
            }
            else if (lexColorValue.ToLower().IndexOf("blue") > -1)
            {
                return "Blue";
            }
            return "NoApply";
        }

        /// <summary>
        /// Rebuilds the supply list from the device. Starting from the description column root,
        /// each get-next request moves to the next row, and that row's last OID component is the
        /// index used to read type, colour, serial number, capacity and level from the other
        /// columns.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // Starts from an empty list, so supplies from an earlier call are not kept.
            printerDevice.SuppliesList = [];
            string nextOID = ".1.3.6.1.4.1.641.6.4.4.1.1.5.1";

            while (true)
            {
                Supply supply = new();
                // GetNextResponse updates nextOID through ref, so each pass advances one row.
                supply.Description = SnmpHelper.GetNextResponse(ref nextOID, printerDevice).ToString();

                // Once the returned OID leaves the description column, the table has been walked;
                // this is the loop's only exit.
                if (!nextOID.Contains("1.3.6.1.4.1.641.6.4.4.1.1.5.1."))
                {
                    break;
                }

                // Example: a returned OID ending in ".5.1.3" gives linkValue 3, which then selects
                // row 3 in every other column; a non-numeric last component would make
                // Convert.ToInt32 throw.
                int linkValue = Convert.ToInt32(nextOID[(nextOID.LastIndexOf(".") + 1)..]);
                supply.ClientControlID = linkValue.ToString();

                supply.Type = ConvertSupplyType(SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.6.4.4.1.1.3.1.{linkValue}", printerDevice));
                supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse($".1.3.6.1.4.1.641.6.4.4.1.1.4.1.{linkValue}", printerDevice).ToString());
                supply.SerialNumber = SnmpHelper.GetResponse($".1.3.6.1.4.1.641.6.4.4.1.1.6.1.{linkValue}", printerDevice).ToString();
                supply.MaxCapacity = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.6.4.4.1.1.14.1.{linkValue}", printerDevice);

                supply.Level = SnmpHelper.GetResponseInt32($".1.3.6.1.4.1.641.6.4.4.1.1.16.1.{linkValue}", printerDevice);
                // Runs only after MaxCapacity and Level have been read for this row.
                supply.CalcStatusSupply();

                // A serial number reported as "0" is stored as empty.
                if (supply.SerialNumber.Equals("0"))
                {
                    supply.SerialNumber = string.Empty;
                }

                Statistic.AddSupply(printerDevice, supply);
            }
        }

        /// <summary>
        /// Translates the device's supply type code; codes 2, 5 and 12 become Undefined, and any
        /// unlisted code falls back to CartridgeToner.
        /// </summary>
        private SupplyType ConvertSupplyType(int lexmarkSupplyTypeID)
        {
            return lexmarkSupplyTypeID switch
            {
                1 => SupplyType.CartridgeToner,
                2 => SupplyType.Undefined,
                3 => SupplyType.MaintenanceKit,
                4 => SupplyType.DeveloperUnit,
                5 => SupplyType.Undefined,
                6 => SupplyType.Fuser,
                7 => SupplyType.GelsticksInk,
                8 => SupplyType.WasteCans,
                9 => SupplyType.WasteContainer,
                10 => SupplyType.DeveloperUnitMonochrome,
                11 => SupplyType.FuserTransferCleaner,
                12 => SupplyType.Undefined,
                _ => SupplyType.CartridgeToner,
            };
        }

        /// <summary>
        /// Maps a paper size or usage ID to a counter type. IDs repeat types (64 and 96 both give
        /// FrequencyUseMono, and 9 and 13 both give FrequencyUseA4Letter), which is why
        /// LoadCountersList merges counters by type. Any unlisted ID, such as 5, gives
        /// FrequencyUse10x15cm.
        /// </summary>
        private static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID)
        {
            switch (lemarkPaperSizeID)
            {
                case 3: return CounterType.FrequencyUse3x5;
                case 4: return CounterType.FrequencyUse4x6;
                case 8: return CounterType.FrequencyUseA3;
                case 9: return CounterType.FrequencyUseA4Letter;
                case 10: return CounterType.FrequencyUseA4;
                case 11: return CounterType.FrequencyUseA5;
                case 12: return CounterType.FrequencyUseA5Landscape;
                case 13: return CounterType.FrequencyUseA4Letter;
                case 14: return CounterType.FrequencyUseB4;
                case 15: return CounterType.FrequencyUse5x7;
                case 16: return CounterType.FrequencyUse5x8;
                case 17: return CounterType.FrequencyUse8x10;
                case 18: return CounterType.FrequencyUseExecutive;
                case 19: return CounterType.FrequencyUseLegal;
                case 20: return CounterType.FrequencyUseLetter;

                case 64: return CounterType.FrequencyUseMono;
                case 65: return CounterType.FrequencyUseSingleSide;
                case 66: return CounterType.FrequencyUseDuplex;
                case 67: return CounterType.FrequencyUsePlain;
                case 68: return CounterType.FrequencyUseGlossy;
                case 69: return CounterType.FrequencyUseTransparent;
                case 70: return CounterType.FrequencyUseLabels;

                case 72: return CounterType.FrequencyUseOther;
                case 73: return CounterType.FrequencyUseColor;
                case 74: return CounterType.FrequencyUseUserDef;
                case 75: return CounterType.FrequencyUseIndexCards;
                case 76: return CounterType.FrequencyOutputMailBox;
                case 77: return CounterType.FrequencyOutputJobOffset;
                case 78: return CounterType.FrequencyStaplerUsed;

                case 80: return CounterType.FrequencyUseArchA;
                case 81: return CounterType.FrequencyUseArchB;
                case 82: return CounterType.FrequencyUseArchC;
                case 83: return CounterType.FrequencyUseArchD;
                case 84: return CounterType.FrequencyUseArchE;
                case 85: return CounterType.FrequencyUseArch3;
                case 86: return CounterType.FrequencyUseArch4;

                case 96: return CounterType.FrequencyUseMono;
                case 97: return CounterType.FrequencyUseSingleSide;
                case 98: return CounterType.FrequencyUseDuplex;

                case 99: return CounterType.FrequencyUsePlain;
                case 100: return CounterType.FrequencyUseGlossy;
                case 101: return CounterType.FrequencyUseTransparent;

                case 102: return CounterType.FrequencyUseLabels;
                case 104: return CounterType.FrequencyUseOther;
                case 105: return CounterType.FrequencyUseColor;
                case 106: return CounterType.FrequencyUseUserDef;
                case 107: return CounterType.FrequencyUseIndexCards;
                case 108: return CounterType.FrequencyOutputMailBox;
                case 109: return CounterType.FrequencyOutputJobOffset;
                case 110: return CounterType.FrequencyStaplerUsed;
                case 112: return CounterType.FrequencyUseArchA;
                case 113: return CounterType.FrequencyUseArchB;
                case 114: return CounterType.FrequencyUseArchC;
                case 115: return CounterType.FrequencyUseArchD;
                case 116: return CounterType.FrequencyUseArchE;
                case 117: return CounterType.FrequencyUseArch3;
                case 118: return CounterType.FrequencyUseArch4;

                case 136: return CounterType.FrequencyUseOther;
                case 137: return CounterType.FrequencyUseColor;
                case 138: return CounterType.FrequencyUseUserDef;
                case 139: return CounterType.FrequencyUseIndexCards;
                case 140: return CounterType.FrequencyOutputMailBox;
                case 141: return CounterType.FrequencyOutputJobOffset;
                case 142: return CounterType.FrequencyStaplerUsed;

                default: return CounterType.FrequencyUse10x15cm;
            }
        }
    }
}
