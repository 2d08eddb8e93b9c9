/*
 * Reads the printer's counters over SNMP and stores them on the PrinterDevice, choosing the color
 * or the mono path from printerDevice.IsColor. Each path reads the general, print, copy and fax
 * totals, then probes a per-tray table of up to 199 rows. GetCounterTypeFromIDLexmark maps each
 * row's paper code to a counter type. Because several codes share a type, the list is then rebuilt
 * with one counter per type holding summed values. Last, a GETNEXT walk of a scan subtree sums its
 * integer values into a single scan counter, added after the regrouping.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkX950 : LexmarkStatistics
    {
        #region Lexmark X950 Print Counter

        /// <summary>
        /// Numeric codes for paper counts. The print, copy, fax, blank and page-count groups begin
        /// at 16, 32, 48, 64 and 80, with their sub-counts following in sequence.
        /// </summary>
        enum PaperGeneralCountType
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
        #endregion

        /// <summary>
        /// Only stores the device; every read in this class goes through SNMP, so no URL is built.
        /// </summary>
        public LexmarkX950(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($@"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            // IsColor must already be set, because it alone picks the path, and the two paths read
            // different OIDs.
            if (printerDevice.IsColor)
                LoadCountersListFromPrinterColor();
            else
                LoadCountersListFromPrinterMono();
        }

        /// <summary>
        /// Values go in through Statistic.AddCounter, and the regrouping below reads
        /// printerDevice.CountersList, so it sees whatever those calls have stored there.
        /// </summary>
        private void LoadCountersListFromPrinterColor()
        {
            Counter counter;

            #region Total Counters

            //Total
            counter = new Counter(CounterType.TotalImpressoes);
            // OidGeneral comes from the base class and is shared by both paths.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);


            //Impressão
            counter = new Counter(CounterType.Impressoes);
            // Print mono and color come from last arcs 10 and 11 of one table; copy uses 13 and
            // 14, and fax uses 16 and 17.
            counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.10", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.11", printerDevice);
            // Total is the sum of the two reads: Mono 700 and Color 300 give 1000.
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //Copia
            counter = new Counter(CounterType.Copias);
            counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.13", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.14", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);

            //Fax
            counter = new Counter(CounterType.Fax);
            counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.16", printerDevice);
            counter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.17", printerDevice);
            counter.Total = counter.Mono + counter.Color;
            Statistic.AddCounter(printerDevice, counter);
            #endregion

            #region Counters by tray
            // Rows 1 to 199 are probed one by one. A row whose paper-code reply does not parse as
            // an integer is skipped, so gaps in the table do not end the loop.
            for (int id = 1; id < 200; id++)
            {
                //16 - <Cashier>
                //238 - <Bypass>

                if (int.TryParse(SnmpHelper.GetResponse(@".1.3.6.1.4.1.641.6.4.2.2.1.2.1." + id.ToString(), printerDevice).ToString(), out int paperID))
                {
                    // The paper code picks the counter type, and codes that are not listed fall
                    // back to Letter.
                    counter = new Counter(GetCounterTypeFromIDLexmark(paperID));
                    // Mono comes from column 6 and color from column 5 of the same row.
                    counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.2.1.6.1." + id.ToString(), printerDevice);
                    counter.Color = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.2.1.5.1." + id.ToString(), printerDevice);
                    counter.Total = counter.Mono + counter.Color;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }

            //Agroup Paper Size
            List<Counter> countersListTmp = new List<Counter>();
            
            // For each counter, every counter of the same type, itself included, is summed into a
            // new one, so duplicates each yield an identical merged copy. Example: A3 entries with
            // Mono 10, Color 5 and Mono 3, Color 0 both become Mono 13, Color 5, Total 18.
            foreach (Counter counterA in printerDevice.CountersList)
            {
                Counter counterTemp = new Counter();
                foreach (Counter counterB in printerDevice.CountersList)
                {
                    if (counterA.Type == counterB.Type)
                    {
                        counterTemp.Type = counterA.Type;
                        counterTemp.Mono = counterTemp.Mono + counterB.Mono;
                        counterTemp.Color = counterTemp.Color + counterB.Color;
                        counterTemp.Total = counterTemp.Total + counterB.Total;
                    }
                }
                countersListTmp.Add(counterTemp);
            }

            // The list is replaced, and only the first merged copy of each type is kept. The
            // totals added earlier in this method pass through the same merge.
            printerDevice.CountersList = new List<Counter>();
            foreach (Counter counter01 in countersListTmp)
            {
                if (printerDevice.CountersList.Exists(e => e.Type == counter01.Type) == false)
                {
                    printerDevice.CountersList.Add(counter01);
                }
            }
            #endregion

            #region Counters Scan
            // total starts at 0, so a device with no readable scan rows still gets a scan counter
            // of 0.
            int total = 0;
            string tempOid = @".1.3.6.1.4.1.641.6.4.3.1.1.4.1";
            // The walk takes at most 100 GETNEXT steps. tempOid is passed by ref, and the subtree
            // check reads it back after each call.
            for (int i = 0; i < 100; i++)
            {
                if (int.TryParse(SnmpHelper.GetNextResponse(ref tempOid, printerDevice).ToString(), out int scanID))
                {
                    // The prefix omits the leading dot, so it is found whether or not the returned
                    // OID has one; an OID outside the subtree ends the walk.
                    if (tempOid.IndexOf(@"1.3.6.1.4.1.641.6.4.3.1.1.4.1") <= -1)
                        break;

                    // Each integer value in the subtree is added. A reply that does not parse is
                    // skipped without ending the walk.
                    total = total + scanID;
                }
            }

            counter = new Counter(CounterType.Digitalizacoes);
            counter.Total = total;
            // The scan counter is added after the regrouping, so it is not merged with other
            // counters.
            Statistic.AddCounter(printerDevice, counter);
            #endregion
        }

        /// <summary>
        /// Follows the same steps as the color path, but print, copy and fax each sum two OID reads
        /// into Mono, trays read only column 6, and Total equals Mono.
        /// </summary>
        private void LoadCountersListFromPrinterMono()
        {
            Counter counter;

            #region Total Counters

            //Total
            counter = new Counter(CounterType.TotalImpressoes);
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, counter);

            //Impressão
            counter = new Counter(CounterType.Impressoes);
            counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.9", printerDevice);
            // The two reads add up: 400 and 50 give Mono 450, and Total is then set to 450.
            counter.Mono += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.15", printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            //Copia
            counter = new Counter(CounterType.Copias);
            counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.11", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.16", printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(printerDevice, counter);

            //Fax
            counter = new Counter(CounterType.Fax);
            counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.13", printerDevice);
            counter.Mono += SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.1.1.4.1.17", printerDevice);
            counter.Total = counter.Mono;
            Statistic.AddCounter(printerDevice, counter);
            #endregion

            #region Counters by tray
            for (int id = 1; id < 200; id++)
            {
                if (int.TryParse(SnmpHelper.GetResponse(@".1.3.6.1.4.1.641.6.4.2.2.1.2.1." + id.ToString(), printerDevice).ToString(), out int paperID))
                {
                    counter = new Counter(GetCounterTypeFromIDLexmark(paperID));
                    counter.Mono = SnmpHelper.GetResponseInt32(@".1.3.6.1.4.1.641.6.4.2.2.1.6.1." + id.ToString(), printerDevice);
                    counter.Total = counter.Mono;
                    Statistic.AddCounter(printerDevice, counter);
                }
            }

            //Agroup Paper Size
            List<Counter> countersListTmp = new List<Counter>();

            foreach (Counter counterA in printerDevice.CountersList)
            {
                Counter counterTemp = new Counter();
                foreach (Counter counterB in printerDevice.CountersList)
                {
                    if (counterA.Type == counterB.Type)
                    {
                        counterTemp.Type = counterA.Type;
                        counterTemp.Mono = counterTemp.Mono + counterB.Mono;
                        // Only Mono and Total are summed, matching the mono-only tray reads above.
                        counterTemp.Total = counterTemp.Total + counterB.Total;
                    }
                }
                countersListTmp.Add(counterTemp);
            }

            printerDevice.CountersList = new List<Counter>();
            foreach (Counter counter01 in countersListTmp)
            {
                if (printerDevice.CountersList.Exists(e => e.Type == counter01.Type) == false)
                {
                    printerDevice.CountersList.Add(counter01);
                }
            }

            #endregion

            #region Counters Scan
            int total = 0;
            string tempOid = @".1.3.6.1.4.1.641.6.4.3.1.1.4.1";
            for (int i = 0; i < 100; i++)
            {
                if (int.TryParse(SnmpHelper.GetNextResponse(ref tempOid, printerDevice).ToString(), out int scanID))
                {
                    if (tempOid.IndexOf(@"1.3.6.1.4.1.641.6.4.3.1.1.4.1") <= -1)
                        break;

                    total = total + scanID;
                }
            }

            counter = new Counter(CounterType.Digitalizacoes);
            counter.Total = total;
            Statistic.AddCounter(printerDevice, counter);
            #endregion
        }

        /// <summary>
        /// Maps the paper code read from a tray row to a counter type. Codes 96 to 118 return the
        /// same types as codes 64 to 86, and codes 136 to 142 return the same envelope types as
        /// codes 72 to 78.
        /// </summary>
        private static CounterType GetCounterTypeFromIDLexmark(int lemarkPaperSizeID)
        {
            switch (lemarkPaperSizeID)
            {
                //LEGAL152
                case 3:
                    return CounterType.LefBooklet;
                //LEGAL15M60
                case 4:
                    return CounterType.LefBooklet2Staples;
                //LEGAL
                case 8:
                    return CounterType.LEG;
                //A4
                case 9:
                    return CounterType.A4P;
                //LETTER
                case 10:
                    return CounterType.LET;
                //FOLIO
                case 11:
                    return CounterType.F4;
                //OFICIO
                case 12:
                    return CounterType.Oficio;
                //A5
                case 13:
                    return CounterType.A4P;
                //7X13
                case 14:
                    return CounterType.Paper7x13;
                //EXECUTIVE
                case 15:
                    return CounterType.Executive;
                //ENV9
                case 16:
                    return CounterType.Envelope9;
                //ENV10
                case 17:
                    return CounterType.Envelope10;
                //ENVMONARCH
                case 18:
                    return CounterType.EnvelopeMonarch;
                //ENVCS
                case 19:
                    return CounterType.EnvelopeCS;
                //ENVDL
                case 20:
                    return CounterType.EnvelopeDL;

                //A3
                case 64:
                    return CounterType.A3;
                //LEDGER
                case 65:
                    return CounterType.Ledger;
                //B4
                case 66:
                    return CounterType.B4;

                //JISB5
                case 67:
                    return CounterType.B5;
                //A6, PostCard
                case 68:
                    return CounterType.A6;
                //B6
                case 69:
                    return CounterType.B6;

                //7X9
                case 70:
                    return CounterType.Paper7x9;
                //ENV C6
                case 72:
                    return CounterType.EnvelopeC6;
                //ENV C5
                case 73:
                    return CounterType.EnvelopeC5;
                //ENV C4
                case 74:
                    return CounterType.EnvelopeC4;
                //ENV B6
                case 75:
                    return CounterType.EnvelopeB6;
                //ENV7P3_4
                case 76:
                    return CounterType.Envelope7_3_4;
                //ENV9P12
                case 77:
                    return CounterType.Envelope9x12;
                //ENVA7
                case 78:
                    return CounterType.EnvelopeA7;
                //Statement
                case 80:
                    return CounterType.Statement;
                //ENVC0
                case 81:
                    return CounterType.EnvelopeC0;
                //ENVNO14
                case 82:
                    return CounterType.EnvelopeNo14;
                //ENVINV
                case 83:
                    return CounterType.EnvelopeInvitation;
                //ENVB5
                case 84:
                    return CounterType.EnvelopeB5;
                //ENVI3_4
                case 85:
                    return CounterType.EnvelopeI3_4;
                //ENVC1
                case 86:
                    return CounterType.EnvelopeC1;

                //A3_URGENT
                case 96:
                    return CounterType.A3;
                //LEDGER_URGENT
                case 97:
                    return CounterType.Ledger;
                //B4_URGENT
                case 98:
                    return CounterType.B4;
                //JISB5_URGENT
                case 99:
                    return CounterType.B5;
                //A6_URGENT
                case 100:
                    return CounterType.A6;
                //B6_URGENT
                case 101:
                    return CounterType.B6;

                //7X9_URGENT
                case 102:
                    return CounterType.Paper7x9;
                //ENV C6_URGENT
                case 104:
                    return CounterType.EnvelopeC6;
                //ENV C5_URGENT
                case 105:
                    return CounterType.EnvelopeC5;
                //ENV C4_URGENT
                case 106:
                    return CounterType.EnvelopeC4;
                //ENV B6_URGENT
                case 107:
                    return CounterType.EnvelopeB6;
                //ENV7P3_4_URGENT
                case 108:
                    return CounterType.Envelope7_3_4;
                //ENV9P12_URGENT
                case 109:
                    return CounterType.Envelope9x12;
                //ENVA7_URGENT
                case 110:
                    return CounterType.EnvelopeA7;
                //Statement_URGENT
                case 112:
                    return CounterType.Statement;
                //ENVC0_URGENT
                case 113:
                    return CounterType.EnvelopeC0;
                //ENVNO14_URGENT
                case 114:
                    return CounterType.EnvelopeNo14;
                //ENVINV_URGENT
                case 115:
                    return CounterType.EnvelopeInvitation;
                //ENVB5_URGENT
                case 116:
                    return CounterType.EnvelopeB5;
                //ENVI3_4_URGENT
                case 117:
                    return CounterType.EnvelopeI3_4;
                //ENVC1_URGENT
                case 118:
                    return CounterType.EnvelopeC1;

                case 136:
                    return CounterType.EnvelopeC6;
                case 137:
                    return CounterType.EnvelopeC5;
                case 138:
                    return CounterType.EnvelopeC4;

                case 139:
                    return CounterType.EnvelopeB6;

                case 140:
                    return CounterType.Envelope7_3_4;
                case 141:
                    return CounterType.Envelope9x12;
                case 142:
                    return CounterType.EnvelopeA7;

                // Unlisted codes, including gaps such as 71 and 79, are counted as Letter, so they
                // all merge into one Letter counter during regrouping.
                default:
                    return CounterType.Letter;
            }
        }
    }
}
