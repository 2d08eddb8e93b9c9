/*
 * Queries a printer over SNMP for its usage counters and publishes them as a list of Counter
 * objects on the device. The constructor only binds the PrinterDevice into the inherited printer
 * field, so LoadCountersList must run after it. Every query goes through SnmpHelper.GetResponse
 * with that device, and each reply is turned into an int with int.TryParse, so a reply that does
 * not parse counts as no reading. LoadCountersList walks fixed groups of OIDs in turn (total
 * pages, copies, printing, scanning, sending and print totals), summing positive readings into one
 * counter per group. It then scans a ten-row table whose function codes decide which extra
 * counters to create. Most counters join the list only when their Total is positive, and the
 * finished list replaces printer.CountersList in one assignment at the end.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels
{
    /// <summary>
    /// Derives from KonicaStatistics, from whose chain come the printer field and the OidGeneral
    /// OID read below; this class only supplies the constructor and the counter loading.
    /// </summary>
    public class MinoltaMagicolor5450 : KonicaStatistics
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="printerDevice"></param>
        public MinoltaMagicolor5450(PrinterDevice printerDevice)
        {
            // Every SNMP query in LoadCountersList is sent with this object, so it must be set
            // before that method runs.
            printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
        }

        /// <summary>
        ///     Realiza a leitura dos contadores da impressora.
        /// </summary>
        public override void LoadCountersList()
        {
            // Counters are collected here in the order they are found; the list reaches the device
            // only in the last statement, so an exception partway through leaves
            // printer.CountersList as it was.
            var countersList = new List<Counter>();
            var counter = new Counter(CounterType.AllPages);
            int intAllPages;

            // A reply that does not parse, or a reading of zero or less, leaves the AllPages Total
            // as constructed.
            if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, printer).ToString(), out intAllPages))
            {
                if (intAllPages > 0)
                {
                    counter.Total = intAllPages;
                }
            }
            // Unlike every other counter in this method, AllPages is added whatever its reading.
            countersList.Add(counter);


            //Cópias Monocromáticas
            counter = new Counter(CounterType.CopyMono);
            int intMonoCopy;

            // Mono comes from the two .7.1.x readings and Color from the six .7.2.x to .7.4.x
            // readings, each counted only when it parses and is positive. The first reading of
            // each group assigns and the rest add. For example, .7.1.1=100, .7.1.2=20, .7.2.1=5
            // and the others 0 give Mono 120 and Color 5.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Mono = intMonoCopy;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Mono = counter.Mono + intMonoCopy;
                }
            }

            // intMonoCopy is reused for the colour readings; from here on only Color changes.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Color = intMonoCopy;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Color = counter.Color + intMonoCopy;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Color = counter.Color + intMonoCopy;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Color = counter.Color + intMonoCopy;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Color = counter.Color + intMonoCopy;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2", printer).ToString(), out intMonoCopy))
            {
                if (intMonoCopy > 0)
                {
                    counter.Color = counter.Color + intMonoCopy;
                }
            }

            // Total is derived here rather than read, so the example above gives 125, and the
            // counter is listed only if that sum is positive.
            counter.Total = counter.Mono + counter.Color;
            if (counter.Total > 0)
            {
                countersList.Add(counter);
            }

            //Total de Copias
            counter = new Counter(CounterType.CopyTotal);
            int intTotalCopy;

            // Here Total comes from its own OID and is not the sum of Mono and Color, which are
            // read separately from the .6.x OIDs. Only a positive Total puts the counter in the
            // list, whatever Mono and Color hold.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printer).ToString(), out intTotalCopy))
            {
                if (intTotalCopy > 0)
                {
                    counter.Total = intTotalCopy;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1", printer).ToString(), out intTotalCopy))
            {
                if (intTotalCopy > 0)
                {
                    counter.Mono = intTotalCopy;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1", printer).ToString(), out intTotalCopy))
            {
                if (intTotalCopy > 0)
                {
                    counter.Color = intTotalCopy;
                }
            }
            if (counter.Total > 0)
            {
                countersList.Add(counter);
            }


            //Total de Impressões
            var printFunctionIsActived = false;
            counter = new Counter(CounterType.PrintingMain);
            int intPrintMain;

            // Main, PC and scan printing are each listed on their own when positive. Any one of
            // them sets printFunctionIsActived, which decides whether the overall printing total
            // below is queried at all.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printer).ToString(), out intPrintMain))
            {
                if (intPrintMain > 0)
                {
                    printFunctionIsActived = true;
                    // The reading is stored as this counter's Total before it is added.
                    counter.Total = intPrintMain;
                    countersList.Add(counter);
                }
            }

            counter = new Counter(CounterType.PrintingPc);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printer).ToString(), out intPrintMain))
            {
                if (intPrintMain > 0)
                {
                    printFunctionIsActived = true;
                    counter.Total = intPrintMain;
                    countersList.Add(counter);
                }
            }

            counter = new Counter(CounterType.PrintingScan);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printer).ToString(), out intPrintMain))
            {
                if (intPrintMain > 0)
                {
                    printFunctionIsActived = true;
                    counter.Total = intPrintMain;
                    countersList.Add(counter);
                }
            }

            // The PrintingTotal OID is read only when none of the three readings above was
            // positive. The list therefore never holds PrintingTotal together with PrintingMain,
            // PrintingPc or PrintingScan.
            if (!printFunctionIsActived)
            {
                counter = new Counter(CounterType.PrintingTotal);
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printer).ToString(), out intPrintMain))
                {
                    if (intPrintMain > 0)
                    {
                        counter.Total = intPrintMain;
                        countersList.Add(counter);
                    }
                }
            }


            //Total Geral
            var scanSendCounter = new Counter(CounterType.ScanningSender);
            // The sender and other-scanning counters are filled during the Scanning block but
            // added to the list only after PrintTotalPages, near the end.
            var scanBackupCounter = new Counter(CounterType.ScanningOthers);
            counter = new Counter(CounterType.Scanning);
            int intScanTotal;

            // Scanning Total sums the positive readings of .5.1.2, .5.2.2, .5.3.2 and .5.4.2.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Total = intScanTotal;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Total = counter.Total + intScanTotal;
                }
            }
            // Takes the .5.2.2 value left in intScanTotal by its TryParse, without the positive
            // check. A failed parse leaves 0, which keeps the sender counter out of the list
            // later.
            scanSendCounter.Total = intScanTotal;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Total = counter.Total + intScanTotal;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Total = counter.Total + intScanTotal;
                }
            }

            // Copies the .5.4.2 value into the other-scanning counter the same way, after the
            // .5.3.2 read has been overwritten.
            scanBackupCounter.Total = intScanTotal;

            // Color re-queries .5.2.2 to .5.4.2 and sums the positive ones. With .5.1.2=40,
            // .5.2.2=10, .5.3.2=0 and .5.4.2=5, Total is 55 and Color is 15.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Color = intScanTotal;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Color = counter.Color + intScanTotal;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Color = counter.Color + intScanTotal;
                }
            }

            // Mono is what remains after Color: 40 in that example, which matches the .5.1.2
            // reading.
            counter.Mono = counter.Total - counter.Color;
            if (counter.Total > 0)
            {
                countersList.Add(counter);
            }

            //Envios
            counter = new Counter(CounterType.Sended);
            // The Sended and SendedDigital counters each read a single OID and are listed only
            // when positive.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.1", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Total = intScanTotal;
                }
            }

            if (counter.Total > 0)
            {
                countersList.Add(counter);
            }

            //Rededigidal
            counter = new Counter(CounterType.SendedDigital);
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1", printer).ToString(), out intScanTotal))
            {
                if (intScanTotal > 0)
                {
                    counter.Total = intScanTotal;
                }
            }

            if (counter.Total > 0)
            {
                countersList.Add(counter);
            }


            //Geral de Impresssões
            var printerCounter = new Counter(CounterType.PrinterA4);
            var printerLargeCounter = new Counter(CounterType.PrinterLargeFormat);
            var printerMobileCounter = new Counter(CounterType.PrinterMobile);
            // The print total, built from the .x.1 readings, as KonicaColor builds PrintTotalPages.
            counter = new Counter(CounterType.PrintTotalPages);
            int printerGeneral;
            // PrintTotalPages Total sums the positive readings of .5.1.1 to .5.4.1. The same reads
            // also fill the A4, large-format and mobile counters declared above.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printer).ToString(), out printerGeneral))
            {
                if (printerGeneral > 0)
                {
                    counter.Total = printerGeneral;
                }
            }
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printer).ToString(), out printerGeneral))
            {
                if (printerGeneral > 0)
                {
                    counter.Total = counter.Total + printerGeneral;
                    // PrinterA4 is set only from a positive .2.1 reading.
                    printerCounter.Total = printerGeneral;
                }
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printer).ToString(), out printerGeneral))
            {
                if (printerGeneral > 0)
                {
                    counter.Total = counter.Total + printerGeneral;
                }
            }
            // Copies the .5.3.1 value left by TryParse, which is 0 if the reply failed to parse.
            // This counter and the mobile one below are listed later only when positive.
            printerLargeCounter.Total = printerGeneral;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printer).ToString(), out printerGeneral))
            {
                if (printerGeneral > 0)
                {
                    counter.Total = counter.Total + printerGeneral;
                }
            }
            printerMobileCounter.Total = printerGeneral;

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printer).ToString(), out printerGeneral))
            {
                if (printerGeneral > 0)
                {
                    counter.Color = printerGeneral;
                }
            }

            // Unlike the .2.1 read, the .3.1 and .4.1 readings are added to Color whenever they
            // parse, with no positive check.
            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printer).ToString(), out printerGeneral))
            {
                counter.Color = counter.Color + printerGeneral;
            }

            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printer).ToString(), out printerGeneral))
            {
                counter.Color = counter.Color + printerGeneral;
            }

            // This is the same derivation as for the Scanning counter, so Mono equals the .1.1
            // reading.
            counter.Mono = counter.Total - counter.Color;
            if (counter.Total > 0)
            {
                countersList.Add(counter);
            }
            // These five counters were filled earlier and are appended here, each only when
            // positive, so in the list they follow PrintTotalPages.
            if (scanSendCounter.Total > 0)
            {
                countersList.Add(scanSendCounter);
            }
            if (scanBackupCounter.Total > 0)
            {
                countersList.Add(scanBackupCounter);
            }
            if (printerCounter.Total > 0)
            {
                countersList.Add(printerCounter);
            }
            if (printerLargeCounter.Total > 0)
            {
                countersList.Add(printerLargeCounter);
            }
            if (printerMobileCounter.Total > 0)
            {
                countersList.Add(printerMobileCounter);
            }

            // Walks rows 1 to 10 of a table in which the .4 column holds a function code and the
            // .5 column holds that row's count. An unparsable code skips the row, and a code with
            // no matching case adds nothing. Each row costs one query, plus one more when its code
            // is recognised.
            for (var index = 1; index <= 10; index++)
            {
                // A code that appears in two rows adds two counters of the same type.
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1." + index, printer).ToString(), out var function))
                {
                    // The parsed code is compared as text, so a reply such as "0260" parses to 260
                    // and still matches case "260".
                    switch (function.ToString())
                    {
                        //Cópias Cópias Coloridas A3
                        case "1":
                            counter = new Counter(CounterType.CopyColorLarge);
                            // sectionCopy is declared here and reused by the later cases, which
                            // share the switch block's scope; each case fills it with its own
                            // TryParse before using it.
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out var sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "260":
                            counter = new Counter(CounterType.CopyColor);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "259":
                            counter = new Counter(CounterType.CopyMonoLarge);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "261":
                            counter = new Counter(CounterType.CopyMonoStandard);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        //IMPRESSÃO 
                        case "516":
                            counter = new Counter(CounterType.PrintColorLarge);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "517":
                            counter = new Counter(CounterType.PrinterColor);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "1541":
                            counter = new Counter(CounterType.PrinterLargeFormatColor);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                // This case and case 1540 add sectionCopy to the Total of a
                                // freshly created counter instead of assigning it, as the other
                                // cases do.
                                counter.Total = counter.Total + sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;


                        case "1540":
                            // Code 1540 creates a second CopyMono counter, so the list can then
                            // hold two counters of that type; this one sets only Total.
                            counter = new Counter(CounterType.CopyMono);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = counter.Total + sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "1551":
                            counter = new Counter(CounterType.PrintingIndividual);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "1547":
                            counter = new Counter(CounterType.PrinterLargeFormatMono);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "1559":
                            counter = new Counter(CounterType.Printer);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;

                        case "1553":
                            counter = new Counter(CounterType.PrintingTotalColor);
                            if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + index, printer).ToString(), out sectionCopy))
                            {
                                counter.Total = sectionCopy;
                                if (counter.Total > 0)
                                {
                                    countersList.Add(counter);
                                }
                            }
                            break;
                    }
                }
            }

            // Replaces the device's previous list with the one built in this call.
            printer.CountersList = countersList;
        }
    }
}
