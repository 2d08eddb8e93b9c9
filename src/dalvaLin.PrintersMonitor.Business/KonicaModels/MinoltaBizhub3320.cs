using System;
using System.Collections.Generic;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Reads Bizhub usage counters over SNMP and stores merged per-type counters on the device.
    /// </summary>
    public class MinoltaBizhub3320 : KonicaStatistics
    {
        public MinoltaBizhub3320(PrinterDevice printerDevice)
        {
            // Every SNMP query in this class goes through printerDevice, so it must be set before
            // LoadCountersList runs.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        private enum GeneralCountersType
        {
            PorCount = 1,        // Número de vezes que a impressora foi ligada
            SleepCount = 2,      // Número de vezes que a impressora entrou em sleep
            HibernateCount = 3,  // Número de vezes que a impressora entrou em hibernação
            PrintCalibrateCount = 4, // Número de vezes que a impressora calibrou

            PowerOnTime = 32,     // Tempo de vida da impressora
            PowerActiveTime = 33, // Tempo que a impressora passou ligada
            PowerIdleTime = 34,   // Tempo que a impressora passou em modo Ready
            PowerSleepTime = 35,  // Tempo que a impressora passou em modo sleep
            PowerHibernateTime = 36, // Tempo que a impressora passou em modo hibernado
            PowerOffTime = 37,       // Tempo que a impressora passou desligada
            WarmUpTotalTime = 38,    // Tempo total em que a impressora gastou para atingir a temperatura de impressão

            LifeTimeBlackCoverage = 64,  // Total de área coberta por toner preto
            LifeTimeCyanCoverage = 65,   // Total de área coberta por toner Ciano
            LifeTimeYellowCoverage = 66, // Total de área coberta por toner Amarelo
            LifeTimeMagentaCoverage = 67,// Total de área coberta por toner Magenta

            FaxesSent = 96,           // Faxes enviados
            PaperJams = 97,           // Total de atolamentos de papel
            ScannerJams = 98,         // Total de atolamentos de scanner
            LoadPaperPrompts = 99,    // Pedidos de papel
            ChangePaperPrompts = 100, // Mudanças de papel (para outra bandeja)
            CoverOpens = 101,         // Abertura das tampas

            UsbInsertions = 128       // Vezes que o usuário inseriu pen drive
        }

        private enum PaperGeneralCountType
        {
            TotalPicked = 1, // Papeis que entraram por bandeja ou ADF (soma de 5)
            TotalSafe = 2,   // Total de folhas que saíram. UM papel frente e verso conta como 2 por causa das faces.
            TotalMonoSafe = 3, // Total de folhas que saíram monocromáticas
            TotalColorSafe = 4, // Total de folhas que saíram coloridas
            PrintNHold = 5, // Impressão segura por usuário
            UsbDirect = 6,  // Impressào direta por pen drive USB

            PrintTotal = 0x10,  // Somatória de impressões
            PrintMono = 0x11,   // Impressões monocromáticas (somatória de frente e verso)
            PrintColor = 0x12,  // Impressões coloridas (somatória de frente e verso)

            CopyTotal = 0x20,  // Somatória de cópias
            CopyMono = 0x21,   // Cópias monocromáticas (somatória de frente e verso)
            CopyColor = 0x22,  // Cópias coloridas (somatória de frente e verso)

            FaxTotal = 0x30,    // Somatória de faxes
            FaxMono = 0x31,     // Faxes enviados monocromáticas (somatória de frente e verso)
            FaxColor = 0x32,    // Faxes enviados coloridos (somatória de frente e verso)

            BlankTotal = 0x40,  // Papel em branco (somatória das categorias abaixo)
            BlankPrint = 0x41,  // Impressão em branco (complementação de páginas)
            BlankCopy = 0x42,   // Cópia em branco (complementação de páginas)
            BlankFax = 0x43,    // Fax em branco (complementação de páginas)

            PrinterPageCount = 0x50, // Total de páginas impressas em impressoras de sistema
            ModularPageCount = 0x51  // Total de páginas impressas em impressoras modulares
        }

        private enum PaperGeneralCountUnits
        {
            Unknown = 1,  // Unknow
            Other = 2,    // Other
            Items = 3,    // Items
            Sides = 4,    // Sides
            Sheets = 5,   // Sheets
            Millimeters = 0x10,// Millimeters
            Centimeters = 0x11,// Centimeters
            Meters = 0x12,// Meters
            Inches = 0x13,// Inches/Feet
            /// <summary>
            /// Inches and Feet share the value 0x13, so a cast from 0x13 cannot tell them apart.
            /// </summary>
            Feet = 0x13,  // Inches/Feet
            Grams = 0x15, // Grams
            Ounces = 0x16,// Ounces
            Nanoseconds = 0x20,// Nanoseconds
            Microseconds = 0x21,// Microseconds
            Miliseconds = 0x22,// Miliseconds
            Seconds = 0x23,    // Seconds
            Minutes = 0x24,    // Minutes
            Hours = 0x25, // Hours
            Days = 0x26,  // Days
            Weeks = 0x27, // Weeks
            Months = 0x28,// Months
            Years = 0x29 // Years
        }

        private enum ScanCountType
        {
            CopyADF = 1,   // Cópias ADF
            FaxADF = 2,    // Faxes ADF
            ScanToMailADF = 3, // Digitalização para email ADF
            ScanToNetAdf = 4,  // Digitalização para rede ADF
            ScanToLocalHost = 5,// Digitalização para serv  . Local ADF
            CopyFlatbed = 0x101,   // Cópias flatbed
            FaxFlatbed = 0x102,   // Faxes flatbed
            ScanToMailFlatbed = 0x103, // Digitalização para email flatbed
            ScanToNetFlatbed = 0x104, // Digitalização para rede flatbed
            ScanToLocalHostFlatbed = 0x105,// Digitalização para serv  . Local flatbed
            CopyDuplex = 0x301,   // Cópias Duplex
            FaxDuplex = 0x302,   // Faxes Duplex
            ScanToMailDuplex = 0x303, // Digitalização para email Duplex
            ScanToNetDuplex = 0x304,  // Digitalização para rede Duplex
            ScanToLocalHostDuplex = 0x305// Digitalização para serv  . Local Duplex
        }


        /// <summary>
        /// Walks the tray, paper-size, scan and general SNMP tables in that order, then adds the
        /// resulting counters to printerDevice. The merge step runs after the paper-size walk and before the
        /// scan walk.
        /// </summary>
        public override void LoadCountersList()
        {
            Counter totalCounter = new Counter(CounterType.Total);
            Counter copyCounter = new Counter(CounterType.Copy);
            Counter faxCounter = new Counter(CounterType.Fax);
            // This counter holds the doubled difference worked out from the TotalPicked row, and
            // it is stored as CopyDuplex.
            Counter situacaoPaperCounter = new Counter(CounterType.CopyDuplex);
            Counter falsoScanListTotalCounter = new Counter(CounterType.Scan);

            // The Scan counter's total is the value at OidGeneral. The TotalPicked row later
            // subtracts from this same value, so it must be read first.
            falsoScanListTotalCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);

            //Informações por bandeja
            for (int i = 1; i < 100; i++)
            {
                // The tray table is walked by index from 1 up. The first index whose type fails to
                // parse as an int ends the walk, so a gap in the indices hides every row after it.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.1.1.2.1." + i, printerDevice).ToString(), out int bandeja))
                {

                    int paperGeneralCountUnit = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.3.1." + i, printerDevice);

                    // Each row counts only when its type and its unit both match. A matching type
                    // reported in another unit is ignored.
                    if (bandeja == (int)PaperGeneralCountType.TotalPicked && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sheets)
                    {
                        // TotalPicked sheets are subtracted from the general total, and the
                        // difference is doubled. Example: a general total of 1000 and 700 picked
                        // sheets give (1000 - 700) * 2 = 600. A negative general total or more
                        // picked sheets than the total makes this negative.
                        situacaoPaperCounter.Total = (falsoScanListTotalCounter.Total - SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice)) * 2;
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.PrintMono && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        // Mono uses += because the BlankPrint row adds into the same field. Color
                        // is assigned, so a repeated PrintColor row replaces the earlier value
                        // instead of adding to it.
                        totalCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.PrintColor && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        totalCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.CopyMono && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        // Mono uses += because the BlankCopy row adds into the same field. Color
                        // is assigned, so a repeated CopyColor row replaces the earlier value.
                        copyCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.CopyColor && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        copyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.FaxMono && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        // Mono uses += because the BlankFax row adds into the same field. Color is
                        // assigned, so a repeated FaxColor row replaces the earlier value.
                        faxCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.FaxColor && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        faxCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.BlankPrint && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        // Blank filler pages for print are counted as mono print sides.
                        totalCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.BlankCopy && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        // Blank filler pages for copy are counted as mono copy sides.
                        copyCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                    else if (bandeja == (int)PaperGeneralCountType.BlankFax && paperGeneralCountUnit == (int)PaperGeneralCountUnits.Sides)
                    {
                        // Blank filler pages for fax are counted as mono fax sides.
                        faxCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.1.1.4.1." + i, printerDevice);
                        continue;
                    }
                }
                else
                {
                    break;
                }


            }
            // Totals are rebuilt from mono plus color after the walk. The device's own PrintTotal,
            // CopyTotal and FaxTotal rows are never read.
            totalCounter.Total = totalCounter.Mono + totalCounter.Color;
            copyCounter.Total = copyCounter.Mono + copyCounter.Color;
            faxCounter.Total = faxCounter.Mono + faxCounter.Color;

            Statistic.AddCounter(printerDevice, totalCounter);
            Statistic.AddCounter(printerDevice, copyCounter);
            Statistic.AddCounter(printerDevice, faxCounter);
            Statistic.AddCounter(printerDevice, situacaoPaperCounter);
            Statistic.AddCounter(printerDevice, falsoScanListTotalCounter);

            // Informações por tamanho de papel
            for (int i = 1; i < 200; i++)
            {

                // Unlike the tray walk, a row that fails to parse here is skipped and the loop
                // goes on to index 199. Each skipped row still costs one SNMP request.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.2.2.1.2.1." + i, printerDevice).ToString(), out int papel))
                {
                    // Several size IDs share one counter type, so the same type can be added more
                    // than once. The merge pass below combines those entries.
                    Counter paperSizeCounter = new Counter(GetCounterTypeFromIDLexmark(papel));
                    paperSizeCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.6.1." + i, printerDevice);
                    // Color per paper size is read only for color devices. On mono devices it
                    // stays at the Counter's initial value when the total is summed.
                    if (printerDevice.IsColor)
                        paperSizeCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.2.2.1.7.1." + i, printerDevice);
                    paperSizeCounter.Total = paperSizeCounter.Mono + paperSizeCounter.Color;

                    Statistic.AddCounter(printerDevice, paperSizeCounter);
                }
            }

            List<Counter> countersSummary = new List<Counter>();
            // Every counter is summed with every counter of the same type, itself included. The
            // summary therefore holds one merged copy per original entry, and duplicates are
            // dropped below. Example: two A4 entries of 10 and 5 give two summary entries of 15
            // each.
            foreach (var counter in printerDevice.CountersList)
            {
                Counter counterMonoColor = new Counter();
                foreach (var item in printerDevice.CountersList)
                {
                    if (counter.Type == item.Type)
                    {
                        counterMonoColor.Type = counter.Type;
                        counterMonoColor.Mono += item.Mono;
                        counterMonoColor.Color += item.Color;
                        counterMonoColor.Total += item.Total;
                    }
                }
                countersSummary.Add(counterMonoColor);
            }

            // The list is replaced here, so anything added to printerDevice.CountersList before this point
            // survives only in merged form. Counters added after this point (scan and fax-sent)
            // are not merged.
            printerDevice.CountersList = [];
            foreach (var counter01 in countersSummary)
            {
                // Only the first merged counter of each type is kept, so types that appeared
                // several times in the summary end up listed once.
                if (!printerDevice.CountersList.Exists(e => e.Type == counter01.Type))
                {
                    printerDevice.CountersList.Add(counter01);
                }
            }
            //*******************************************************
            Counter scanToOCR = new Counter(CounterType.CopyScanToOCR);
            Counter scanToAttachament = new Counter(CounterType.ScanToEmail);
            Counter scanToFax = new Counter(CounterType.ScanToFax);

            for (int i = 1; i < 200; i++)
            {// Informações por tipo de digitalização
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.3.1.1.2.1." + i, printerDevice).ToString(), out int tipodigitalizacao))
                {
                    if (tipodigitalizacao == (int)ScanCountType.CopyADF || tipodigitalizacao == (int)ScanCountType.CopyDuplex || tipodigitalizacao == (int)ScanCountType.CopyFlatbed)
                    {
                        scanToOCR.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i, printerDevice);
                    }
                    else if (tipodigitalizacao == (int)ScanCountType.FaxADF || tipodigitalizacao == (int)ScanCountType.FaxDuplex || tipodigitalizacao == (int)ScanCountType.FaxFlatbed)
                    {
                        scanToFax.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i, printerDevice);
                    }
                    else if (tipodigitalizacao == (int)ScanCountType.ScanToLocalHost
                         || tipodigitalizacao == (int)ScanCountType.ScanToLocalHostDuplex
                         || tipodigitalizacao == (int)ScanCountType.ScanToLocalHostFlatbed
                         || tipodigitalizacao == (int)ScanCountType.ScanToMailADF
                         || tipodigitalizacao == (int)ScanCountType.ScanToMailDuplex
                         || tipodigitalizacao == (int)ScanCountType.ScanToMailFlatbed
                         || tipodigitalizacao == (int)ScanCountType.ScanToNetAdf
                         || tipodigitalizacao == (int)ScanCountType.ScanToNetDuplex
                         || tipodigitalizacao == (int)ScanCountType.ScanToNetFlatbed)

                    {
                        scanToAttachament.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i, printerDevice);
                    }
                    else
                    {
                        // Scan type codes outside the listed ADF, flatbed and duplex values are
                        // skipped without ending the walk.
                        continue;
                    }
                }
                else
                {
                    // If the first scan row does not parse, the scan table is taken as absent.
                    // Only the memory-card total from the three scalar OIDs is stored, and the
                    // ADF/flatbed/duplex sums are never added.
                    if (i == 1)
                    {
                        Counter paperSizeCounter = new Counter(CounterType.CopyScanToMemoryCard);
                        paperSizeCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.11.0", printerDevice);
                        paperSizeCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.12.0", printerDevice);
                        paperSizeCounter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.2.1.5.13.0", printerDevice);
                        Statistic.AddCounter(printerDevice, paperSizeCounter);
                    }
                    else
                    {
                        // Reached only once at least one scan row parsed and the table has run
                        // out. If all 199 rows parse, the loop ends without a break and these
                        // three counters are never added.
                        Statistic.AddCounter(printerDevice, scanToAttachament);
                        Statistic.AddCounter(printerDevice, scanToFax);
                        Statistic.AddCounter(printerDevice, scanToOCR);
                    }
                    break;
                }


            }
            //********************************************************************************************

            Counter faxSent = new Counter(CounterType.FaxSend);

            // The loop stops at the first FaxesSent row. Unlike the other walks, rows that fail to
            // parse do not end it. If no FaxesSent row turns up within 29 indices, the counter is
            // still added with its initial total.
            for (int i = 1; i < 30; i++)
            {// Informações gerais
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.4.1.1.1.2.1." + i, printerDevice).ToString(), out int geralInformation))
                {
                    if (geralInformation == (int)GeneralCountersType.FaxesSent)
                    {
                        faxSent.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.641.6.4.1.1.1.4.1." + i, printerDevice);
                        break;
                    }
                }
            }

            Statistic.AddCounter(printerDevice, faxSent);
        }

        /// <summary>
        /// Maps a device paper-size ID to a CounterType. Some different IDs share one type. Any ID
        /// not listed maps to PaperCounterSize_Undefined.
        /// </summary>
        private static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID)
        {
            switch (lemarkPaperSizeID)
            {
                case 3://B5Sef - 176x250 mm (7.0x10 in)
                    return CounterType.PaperCounterSize_SILEF;
                case 4:
                    return CounterType.PaperCounterSize_SELEF;
                case 8://A3 - 297x420 mm (11.7x16.53 in)
                    return CounterType.PaperCounterSize_A3;
                case 9://A4 - 210x297 mm (8.27x11.7 in)
                    return CounterType.PaperCounterSize_A4;
                case 10://A5 - 148x210 mm (5.83x8.27 in)
                    return CounterType.PaperCounterSize_A5;
                case 11://Folio - 8.5x13 in (216x330 mm)
                    return CounterType.PaperCounterSize_FOLIO;
                case 12://Ledger - 11x17 in (279x432 mm)
                    return CounterType.PaperCounterSize_Tabloid;
                case 13://Legal - 8.5x14 in (216x356 mm)
                    return CounterType.Legal;
                case 14://JIS_B5_16K - 184x260 mm
                    return CounterType.PaperCounterSize_Statement_CrownQuarto;
                case 15://Executive - 7.25x10.5 in (184x267 mm)
                    return CounterType.PaperCounterSize_Executive_foolscap_JuniorLegal;
                case 16://Letter - 8.5x11 in (216x279 mm)
                    return CounterType.PaperCounterSize_LetterNarrow;
                case 17://Custom
                    // Custom (17) is counted under the Letter type, while Letter (16) goes to
                    // LetterNarrow.
                    return CounterType.PaperCounterSize_Letter;
                case 18://TabletPC - 13.9x21.6 in (353x548 mm)
                    return CounterType.PaperCounterSize_TabletPC;
                case 19://Statement - 5.5x8.5 in (140x216 mm)
                    return CounterType.PaperCounterSize_Half_letter;
                case 20://USER_DEFINED
                    return CounterType.PaperCounterSize_MediaNotFound;
                case 64://PhotoCard - 101.6x152.4 in (4x6 in)
                    return CounterType.PaperCounterSize_PhotoCard_Half_PostCard;
                case 65://IndexCard - 3x5 in (76.2x127 mm)
                    return CounterType.PaperCounterSize_IndexCard3x5;
                case 66://IndexCard - 127x203 mm (5x8 in)
                    return CounterType.PaperCounterSize_IndexCard5x8;
                case 67://Index Card - 7.6x12.7 cm (3x5 in)
                    return CounterType.PaperCounterSize_3x5_inch;
                case 68://Index Card - 10.16x12.7 cm (4x5 in)
                    return CounterType.PaperCounterSize_4x5_inch;
                case 69://Index Card - 10.16x20.32 cm (4x8 in)
                    return CounterType.PaperCounterSize_4x8_inch;
                case 70://Envelope
                    return CounterType.PaperCounterSize_Envelope;
                case 72://FlashCard - 7.62x11.176 cm (3x4.4 in)
                    return CounterType.PaperCounterSize_3x4_inch;
                case 73://FlashCard - 8.8x13.0 cm (3.5x5.1 in)
                    return CounterType.PaperCounterSize_3_5x5_inch;
                case 74://FlashCard - 12.7x17.78 cm (5x7 in)
                    return CounterType.PaperCounterSize_5x7_inch;
                case 75://PhotoCard - 10x13.3 cm (3.9x5.2 in)
                    return CounterType.PaperCounterSize_Photo_and_L;
                case 76://PhotoCard - 8x10 cm
                    return CounterType.PaperCounterSize_Envelope6_3_4_1;
                case 77://Indian - 23.5x36 cm (9.25x14 in)
                    return CounterType.PaperCounterSize_14;
                case 78://ChinaPostcard - 89x140 mm (3.54x5.51 in)
                    return CounterType.PaperCounterSize_Japanese_and_Chinese_Postcard_and_Envelope;
                case 80://PRC_0 - Envelope No.1(4.76x7.52 in)
                    return CounterType.PaperCounterSize_Envelope_No_1_102__162_1;
                case 81://PRC_1 - Envelope No.2(4.72x9.84 in)
                    return CounterType.PaperCounterSize_Envelope_No_2_102__165;
                case 82://PRC_2 - Envelope No.3(4.92x6.93 in)
                    return CounterType.PaperCounterSize_Envelope_No_3_125__176;
                case 83://PRC_3 - Envelope No.4(5.12x10.24 in)
                    return CounterType.PaperCounterSize_Envelope_No_4_110__208;
                case 84://PRC_4 - Envelope No.5(6.92x9.45 in)
                    return CounterType.PaperCounterSize_Envelope_No_5_220__220_Hundred;
                case 85://PRC_5 - Envelope No.6(6.93x13.77 in)
                    return CounterType.PaperCounterSize_Envelope_No_6_176__250;
                case 86://PRC_6 - Envelope No.7(12.05x11.42 in)
                    return CounterType.PaperCounterSize_Envelope_No_7_160_x_230;
                case 96://4 x 6 photo card
                    return CounterType.PaperCounterSize_PhotoCard_Half_PostCard;
                case 97://3 x 5 Index Card
                    return CounterType.PaperCounterSize_IndexCard3x5;
                case 98://5 x 8 Index Card
                    return CounterType.PaperCounterSize_IndexCard5x8;
                case 99://3 x 5 inch Index Card
                    return CounterType.PaperCounterSize_3x5_inch;
                case 100://4 x 5 inch Index Card
                    return CounterType.PaperCounterSize_4x5_inch;
                case 101://4 x 8 inch Index Card
                    return CounterType.PaperCounterSize_4x8_inch;
                case 102://Envelope
                    return CounterType.PaperCounterSize_Envelope;
                case 104://3 x 4 inch Flash Card
                    return CounterType.PaperCounterSize_3x4_inch;
                case 105:// 3.5 x 5 inch Flash Card
                    return CounterType.PaperCounterSize_3_5x5_inch;
                case 106:// 5 x 7 inch Flash Card
                    return CounterType.PaperCounterSize_5x7_inch;
                case 107:// Photo Card
                    return CounterType.PaperCounterSize_Photo_and_L;
                case 108:// Photo Card
                    return CounterType.PaperCounterSize_Envelope6_3_4_1;
                case 109:// Indian 14 in Card
                    return CounterType.PaperCounterSize_14;
                case 110:// Chinese Postcard Card
                    return CounterType.PaperCounterSize_Japanese_and_Chinese_Postcard_and_Envelope;
                case 112:// PRC1 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_1_102__162_1;
                case 113:// PRC2 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_2_102__165;
                case 114:// PRC3 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_3_125__176;
                case 115:// PRC4 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_4_110__208;
                case 116:// PRC5 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_5_220__220_Hundred;
                case 117:// PRC6 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_6_176__250;
                case 118:// PRC7 Envelope
                    return CounterType.PaperCounterSize_Envelope_No_7_160_x_230;
                case 136:// 3 x 4 inch Flash Card
                    return CounterType.PaperCounterSize_3x4_inch;
                case 137:// 3.5 x 5 inch Flash Card
                    return CounterType.PaperCounterSize_3_5x5_inch;
                case 138:// 5 x 7 inch Flash Card
                    return CounterType.PaperCounterSize_5x7_inch;
                case 139:// Photo Card
                    return CounterType.PaperCounterSize_Photo_and_L;
                case 140:// Photo Card
                    return CounterType.PaperCounterSize_Envelope6_3_4_1;
                case 141:// Indian 14 in Card
                    return CounterType.PaperCounterSize_14;
                case 142:// Chinese Postcard Card
                    return CounterType.PaperCounterSize_Japanese_and_Chinese_Postcard_and_Envelope;
                default:// 0-desconhecido e 2-outro que estão mapeados na consulta
                    return CounterType.PaperCounterSize_Undefined;
            }
        }
    }
}
