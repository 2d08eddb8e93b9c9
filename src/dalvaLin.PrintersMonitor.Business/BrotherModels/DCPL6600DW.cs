/*
 * Reads a mono Brother DCP device over SNMP and writes every result into the shared printerDevice:
 * the capability flags, the counter list and the supply list. The GetIs methods set fixed flag
 * values. LoadCountersList builds all counters from direct reads and then probes a code table
 * whose codes pick the counter type for a value read at the same index, and its Mono copies depend
 * on IsColor having been set first. LoadSuppliesList turns the maintenance block into bytes, hands
 * them to PrivateMibInfoMaintenance and then drops entries by description, falling back to the
 * base reading when the block is blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using FensaTra.SDK.Setup;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.Monitor.Business.Supplies;
using System.Globalization;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    /// <summary>
    /// Reader for this mono DCP model. It builds every counter itself and does not call the base
    /// counter loading.
    /// </summary>
    public class DCPL6600DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device that every override reads from and writes to. All later SNMP reads use
        /// this reference, and the debug line logs the manufacturer, model and resolved address of
        /// the device being read.
        /// </summary>
        public DCPL6600DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The flags are constants for this model and are never read from the device, so every unit
        /// reports the same copier, fax, duplex and scan support.
        /// </summary>
        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            this.printerDevice.IsFax = true;
        }

        /// <summary>
        /// LoadCountersList relies on this false value: each code-table counter copies Total into
        /// Mono only while IsColor is false.
        /// </summary>
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = false ;
        }

        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            this.printerDevice.IsScan = true;
        }

        /// <summary>
        /// Builds every counter in this method and passes each one to Statistic.AddCounter in the
        /// order shown. The direct reads come first, followed by the counters picked from the code
        /// table.
        /// </summary>
        public override void LoadCountersList()
        {
            // Only Total is set for the scan counter. Unlike most counters below, Mono is not
            // copied from it.
            var counter = new Counter(CounterType.TotalScanClicks);
            // OidGeneral is defined elsewhere; its value is stored as the scan total.
            counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(this.printerDevice, counter);

            // The tray values are summed into Total only, and Mono is left unset for this counter.
            var counterB = new Counter(CounterType.PrintClickTotal);
            // The print total is the sum of tray counters 1 to 3. Example: 500 + 300 + 0 = 800.
            counterB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", this.printerDevice);
            counterB.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", this.printerDevice);
            counterB.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", this.printerDevice);
            Statistic.AddCounter(this.printerDevice, counterB);

            var counterA = new Counter(CounterType.PrintedClickMono);
            counterA.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", this.printerDevice);
            counterA.Mono = counterA.Total;
            Statistic.AddCounter(this.printerDevice, counterA);

            var counterS = new Counter(CounterType.NumberOfCopyImpressions);
            counterS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", this.printerDevice);
            counterS.Mono = counterS.Total;
            Statistic.AddCounter(this.printerDevice, counterS);

            var counterSS = new Counter(CounterType.NumberOfFaxImpressions);
            counterSS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", this.printerDevice);
            counterSS.Mono = counterSS.Total;
            Statistic.AddCounter(this.printerDevice, counterSS);

            var counterSSS = new Counter(CounterType.NumberOfPrinterImpressions);
            counterSSS.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", this.printerDevice);
            counterSSS.Mono = counterSSS.Total;
            Statistic.AddCounter(this.printerDevice, counterSSS);

            var counterSheetMedia = new Counter(CounterType.SheetMediaCounters);
            // Sheet media is the sum of indexes 5 to 8. The counter starts at zero, so += works on
            // the first read.
            counterSheetMedia.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", this.printerDevice);
            counterSheetMedia.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", this.printerDevice);
            counterSheetMedia.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", this.printerDevice);
            counterSheetMedia.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", this.printerDevice);
            // Example: reads of 1000, 20, 0 and 5 give a Total of 1025, which is then copied into
            // Mono.
            counterSheetMedia.Mono = counterSheetMedia.Total;
            Statistic.AddCounter(this.printerDevice, counterSheetMedia);

            // Example: if indexes 1 to 4 answer and index 5 is empty, the probe below stops with
            // this value at 5. If index 1 is already empty, it stops at 1 and the for loop does
            // not run.
            int coutNumPaperTop = 0;

            // The variable is shared by every iteration. TryParse overwrites it each time and sets
            // it to 0 when parsing fails.
            int code = 0;
            // Probes indexes 1, 2, 3 and so on until a reply is empty. The loop ends one past the
            // last filled index, so the loop below covers exactly indexes 1 to that value minus 1.
            do
            {
                coutNumPaperTop++;
            } while (!string.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + coutNumPaperTop.ToString(), this.printerDevice).ToString()));

            for (int i = 1; i < coutNumPaperTop; i++)
            {
                // Each index is read again here. A reply that is not an integer is skipped, and
                // codes not listed below add nothing.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + i.ToString(), printerDevice).ToString(), out code))
                {
                    // Several codes can map to the same counter type. If a device reports more
                    // than one of them, AddCounter is called once per code.
                    switch (code)
                    {
                        case 999:
                            var counterSimplex = new Counter(CounterType.TotalPrintPagesSimplex);
                            counterSimplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            // IsColor is set false by GetIsColor. Mono is copied from Total only
                            // if that method ran before this one.
                            if (!printerDevice.IsColor)
                            {
                                counterSimplex.Mono = counterSimplex.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterSimplex);
                            break;

                        // Three codes share one counter type, and each of them reads its value at
                        // its own index i.
                        case 26:
                        case 893:
                        case 894:
                            var counterSimplexColor = new Counter(CounterType.OIvSimplexPrintedPages);
                            counterSimplexColor.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterSimplexColor.Mono = counterSimplexColor.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterSimplexColor);
                            break;

                        // Only code 898 leads to this counter type.
                        case 898:
                            var counterSimplexImageAndPrint = new Counter(CounterType.OIvCopyPrintSimplex);
                            counterSimplexImageAndPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterSimplexImageAndPrint.Mono = counterSimplexImageAndPrint.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterSimplexImageAndPrint);
                            break;

                        // Only code 27 leads to this counter type. Like the other cases, it copies
                        // Total into Mono while IsColor is false.
                        case 27:
                            var counterScannedImageSimplex = new Counter(CounterType.OIvScannedImagesSimplex);
                            counterScannedImageSimplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterScannedImageSimplex.Mono = counterScannedImageSimplex.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterScannedImageSimplex);
                            break;

                        // Codes 25 and 910 both produce this counter type.
                        case 25:
                        case 910:
                            var counterPrintReportsSimplex = new Counter(CounterType.OIvPrintedReportsSimplex);
                            counterPrintReportsSimplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterPrintReportsSimplex.Mono = counterPrintReportsSimplex.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterPrintReportsSimplex);
                            break;

                        // Only code 46 leads to this counter type.
                        case 46:
                            var counterPrintedImageSimplex = new Counter(CounterType.OIvPrintedImagesSimplex);
                            counterPrintedImageSimplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterPrintedImageSimplex.Mono = counterPrintedImageSimplex.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterPrintedImageSimplex);
                            break;

                        // Codes 45, 100 and 899 all feed this counter type, and each is added
                        // through its own AddCounter call.
                        case 45:
                        case 100:
                        case 899:
                            var counterLCDContrast = new Counter(CounterType.OIvLCDContrast);
                            counterLCDContrast.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterLCDContrast.Mono = counterLCDContrast.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterLCDContrast);
                            break;

                        case 890:
                            var counterDuplexPrint = new Counter(CounterType.DuplexPrintPages);
                            // The counter is new, so += here gives the same result as a plain
                            // assignment.
                            counterDuplexPrint.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterDuplexPrint.Mono = counterDuplexPrint.Total;
                            }
                            Statistic.AddCounter(printerDevice, counterDuplexPrint);
                            break;

                        // The same += pattern as the previous case applies here.
                        // this.printerDevice and printerDevice refer to the same field.
                        case 891:
                            var counterTotalDuplexCopyPrint = new Counter(CounterType.TotalDuplexScanPrints);
                            counterTotalDuplexCopyPrint.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterTotalDuplexCopyPrint.Mono = counterTotalDuplexCopyPrint.Total;
                            }
                            Statistic.AddCounter(this.printerDevice, counterTotalDuplexCopyPrint);
                            break;

                        // Codes 2 and 892 both produce this counter type.
                        case 2:
                        case 892:
                            var counterCopyPagesDuplex = new Counter(CounterType.TotalDuplexCopyPrints);
                            counterCopyPagesDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterCopyPagesDuplex.Mono = counterCopyPagesDuplex.Total;
                            }
                            Statistic.AddCounter(this.printerDevice, counterCopyPagesDuplex);
                            break;

                        // Codes 3 and 909 both produce this counter type.
                        case 3:
                        case 909:
                            var counterReportDuplex = new Counter(CounterType.TotalDuplexPagesReport);
                            counterReportDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterReportDuplex.Mono = counterReportDuplex.Total;
                            }
                            Statistic.AddCounter(this.printerDevice, counterReportDuplex);
                            break;

                        // Codes 1 and 895 both produce this counter type.
                        case 1:
                        case 895:
                            var counterImageDuplex = new Counter(CounterType.TotalDuplexPagesImages);
                            counterImageDuplex.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterImageDuplex.Mono = counterImageDuplex.Total;
                            }
                            Statistic.AddCounter(this.printerDevice, counterImageDuplex);
                            break;

                        // The switch has no default branch, so any code not listed in its cases
                        // adds no counter.
                        case 903:
                            var counterPrintReport = new Counter(CounterType.OivPrintReports);
                            counterPrintReport.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + i.ToString(), this.printerDevice);
                            if (!printerDevice.IsColor)
                            {
                                counterPrintReport.Mono = counterPrintReport.Total;
                            }
                            Statistic.AddCounter(this.printerDevice, counterPrintReport);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the maintenance block as text, turns it into a list of bytes, lets
        /// PrivateMibInfoMaintenance parse it and then keeps the parsed supplies minus those
        /// dropped by description.
        /// </summary>
        public override void LoadSuppliesList()
        {
            // A blank maintenance reply falls back to the base supply reading.
            string brInfoMaintenance = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();
            if (brInfoMaintenance.Trim() == string.Empty)
            {
                base.LoadSuppliesList();
                return;
            }
            try
            {
                string[] data = null;
                //Muitas das impressoras da série 5xxx possuem problema(vícios).
                //Não conseguem enviar dados de info maintenance em hex, necessita realizar uma
                //conversão entre os bytes de retorno.
                if (!brInfoMaintenance.ToLower().Contains(" ff") && !brInfoMaintenance.ToLower().Contains("-ff"))
                {
                    // When the text has neither " ff" nor "-ff", the same OID is read again as raw
                    // bytes. BitConverter.ToString writes them as dash-separated uppercase hex
                    // pairs, so bytes 0x01, 0x04 and 0x20 become "01-04-20".
                    brInfoMaintenance = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
                    // The longer patterns are replaced first. Example: "01-04-20-20-20" becomes
                    // "01-04-00-00-00". If the short pattern ran first, the same text would become
                    // "01-04-00-20-20", and the longer patterns would no longer match the trailing
                    // 20s.
                    brInfoMaintenance = brInfoMaintenance.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
                    brInfoMaintenance = brInfoMaintenance.Replace("01-02-20", "01-02-00");
                }
                //Pular vícios das impressoras que usam '-' como separador, 
                //para impressoras de série com vícios de resposta, usar ' ' como separador e converter cada byte como Hex.
                data = brInfoMaintenance.Trim().Split('-');
                if (data.Length == 1)
                {
                    data = brInfoMaintenance.Trim().Split(' ');
                }
                // Each token is parsed as hex, so "1A" gives 26 and "ff" gives 255. A token that
                // is empty, not hex or larger than FF makes byte.Parse throw, and that error
                // leaves through the catch below.
                var bytes = new List<byte>();
                foreach (var b in data)
                {
                    bytes.Add(byte.Parse(b, NumberStyles.HexNumber));
                }

                // DoParser is called before the parser's SuppliesList is read, and that list is
                // built from the bytes given here.
                var infoMaintenance = new PrivateMibInfoMaintenance(bytes);
                infoMaintenance.DoParser();
                // The copy holds the same Supply object references as the parser's list, which is
                // what lets the Remove calls below find the matching entries.
                this.printerDevice.SuppliesList = new List<Supply>(infoMaintenance.SuppliesList);
                // The loop iterates the copy in printerDevice.SuppliesList but removes from the parser's
                // list. That list is then assigned at the end, so the filtering takes effect
                // there.
                foreach (var supply in this.printerDevice.SuppliesList.ToList())
                {
                    // Entries whose descriptions contain "fuser unit", "ink" or "laser unit" are
                    // dropped. An entry that matches more than one of these is removed once, and
                    // the later Remove calls return false.
                    if (supply.Description.ToLower().IndexOf("fuser unit") > -1)
                    {
                        // The match is a case-insensitive substring test because the description
                        // is lowered first.
                        infoMaintenance.SuppliesList.Remove(supply);
                    }

                    // This is a substring match, so any description that contains these three
                    // letters anywhere is dropped.
                    if (supply.Description.ToLower().IndexOf("ink") > -1)
                    {
                        infoMaintenance.SuppliesList.Remove(supply);
                    }

                    if (supply.Description.ToLower().IndexOf("laser unit") > -1)
                    {
                        infoMaintenance.SuppliesList.Remove(supply);
                    }
                }
                // The device ends up holding the parser's own list object with the filtered
                // entries removed. The copy assigned earlier is discarded.
                this.printerDevice.SuppliesList = infoMaintenance.SuppliesList;
            }
            catch
            {
                // The error is rethrown unchanged, keeping the original stack trace.
                throw;
            }

        }
    }
}
