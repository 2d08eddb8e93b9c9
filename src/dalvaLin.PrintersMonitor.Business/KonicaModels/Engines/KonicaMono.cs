/*
 * Collects counters for devices handled through KonicaStatistics, writing each value as Total and,
 * where set, the same figure as Mono. Fixed OIDs cover the general, copy and print totals. Three
 * scan totals are tried next, and a fallback scan counter is used only when Statistic.AddCounter
 * accepted none of them. A final loop walks ten slots of a vendor table, reads each slot's type
 * code and maps it through a switch to a CounterType, so which extra counters appear depends on
 * what the device reports. Supplies come from the inherited loader unchanged.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KonicaModels.Engines
{
    public class KonicaMono : KonicaStatistics
    {
        public KonicaMono(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            AgentSDK.Log.Debug($"Engine: Konica 3 requested from printer => {this.printerDevice.Model} with ip => {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// base.LoadCountersList is not called, so the counters below are the only ones this
        /// override adds. The scan fallback has to stay after the three scan totals, because it
        /// checks their results.
        /// </summary>
        public override void LoadCountersList()
        {

            Counter countCopyPaper = new(CounterType.HorizontalTransmissionTotal);
            // The chained assignment puts the same reading into both Total and Mono.
            countCopyPaper.Mono = countCopyPaper.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, countCopyPaper);

            // Typed CopyBlackWhite, this counter sums two OIDs (.7.1.1 and .7.1.2) into Mono and
            // then copies that value to Total. For example, 700 + 300 gives 1000 in both fields.
            Counter countCopyA4 = new(CounterType.CopyBlackWhite);
            countCopyA4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1", printerDevice);
            countCopyA4.Mono = countCopyA4.Mono + SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2", printerDevice);
            countCopyA4.Total = countCopyA4.Mono;
            Statistic.AddCounter(printerDevice, countCopyA4);

            Counter countPrintTotal = new(CounterType.PrintTotal);
            countPrintTotal.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0", printerDevice);
            Statistic.AddCounter(printerDevice, countPrintTotal);

            // set records whether Statistic.AddCounter returned true for any of the three scan
            // totals below. It decides whether the fallback scan counter is tried.
            bool set = false;

            Counter countScanPC = new(CounterType.ScanTopc);
            countScanPC.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, countScanPC)) set = true;


            Counter countScanEmail = new(CounterType.ScanToEmailTotal);
            countScanEmail.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.9.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, countScanEmail)) set = true;

            Counter countScanFax = new(CounterType.ScanToFaxTotal);
            countScanFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.0", printerDevice);
            if (Statistic.AddCounter(printerDevice, countScanFax)) set = true;

            // The fallback runs only when none of the three counters was accepted. It reads a
            // further OID as raw text. If the text parses as an int greater than zero, it is added
            // as ScanToFile; otherwise nothing is added. A reply of "0", a negative value or
            // non-numeric text leaves this branch without a counter.
            if (!set)
            {
                Counter countScanTopc = new(CounterType.ScanToFile);
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0", printerDevice).ToString(), out int val))
                {
                    if (val > 0)
                    {
                        countScanTopc.Total = val;
                        Statistic.AddCounter(printerDevice, countScanTopc);
                    }
                }
            }

            // Four A4 OIDs (.5.1.2 through .5.4.2) are summed into Total, and the sum is copied to
            // Mono. For example, 100, 20, 0 and 5 give 125 in both fields.
            Counter countCopyPaperBW = new(CounterType.CopyA4);
            countCopyPaperBW.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2", printerDevice);
            countCopyPaperBW.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2", printerDevice);
            countCopyPaperBW.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2", printerDevice);
            countCopyPaperBW.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2", printerDevice);
            countCopyPaperBW.Mono = countCopyPaperBW.Total;
            Statistic.AddCounter(printerDevice, countCopyPaperBW);

            // The same four-way sum for the A3 column (indexes ending in .1), also mirrored into
            // Mono.
            Counter countCopyPaper_Color = new(CounterType.CopyA3);
            countCopyPaper_Color.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1", printerDevice);
            countCopyPaper_Color.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1", printerDevice);
            countCopyPaper_Color.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1", printerDevice);
            countCopyPaper_Color.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1", printerDevice);
            countCopyPaper_Color.Mono = countCopyPaper_Color.Total;
            Statistic.AddCounter(printerDevice, countCopyPaper_Color);

            // Slots 1 to 10 are read in order. For slot i, .4.1.4.1.i holds a type code and
            // .4.1.5.1.i holds that slot's count, so both OIDs use the same i.
            int deviceType = 0;
            for (int i = 1; i <= 10; i++)
            {
                int j = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.4.1." + i.ToString(), printerDevice);
                if (int.TryParse(j.ToString(), out deviceType))
                {
                    // Each listed code maps to one CounterType, paired with the count at the same
                    // slot. Any code not listed, including 0, adds nothing for that slot. For
                    // example, if slot 3 reports 516, the value at .5.1.3 is added as ScanToFTP.
                    switch (deviceType)
                    {
                        case 1:
                            {
                                Counter countScanToNetBox = new(CounterType.ScanToNetBox_2);
                                countScanToNetBox.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToNetBox);
                                break;
                            }
                        // Codes 259, 260 and 261 map to the fax, USB and MAPI scan counters, and
                        // the 5xx and 15xx codes map to the network and storage targets below.
                        // Each code matches exactly one case, so case order does not change the
                        // result.
                        case 260:
                            {
                                Counter countScanToUSB = new(CounterType.ScanToUSB);
                                countScanToUSB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToUSB);
                                break;
                            }
                        case 259:
                            {
                                Counter countScanToFax = new(CounterType.ScanToFax);
                                countScanToFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToFax);
                                break;
                            }
                        case 261:
                            {
                                Counter countScanToMAPI = new(CounterType.ScanToMAPI);
                                countScanToMAPI.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToMAPI);
                                break;
                            }
                        case 516:
                            {
                                Counter countScanToFTP = new(CounterType.ScanToFTP);
                                countScanToFTP.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToFTP);
                                break;
                            }
                        case 517:
                            {
                                Counter countScanToNetFile = new(CounterType.ScanToNetFile);
                                countScanToNetFile.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToNetFile);
                                break;
                            }
                        case 1541:
                            {
                                Counter countScanToGlobal = new(CounterType.ScanToGlobal);
                                countScanToGlobal.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToGlobal);
                                break;
                            }
                        case 1540:
                            {
                                Counter countCopyBlackWhite = new(CounterType.CopyBlackWhite);
                                countCopyBlackWhite.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countCopyBlackWhite);
                                break;
                            }
                        case 1551:
                            {
                                Counter countScanToSMB = new(CounterType.ScanToSMB);
                                countScanToSMB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToSMB);
                                break;
                            }
                        case 1547:
                            {
                                Counter countScanToWebDAV = new(CounterType.ScanToWebDAV);
                                countScanToWebDAV.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToWebDAV);
                                break;
                            }
                        case 1559:
                            {
                                Counter countScanToBox = new(CounterType.ScanToBox);
                                countScanToBox.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToBox);
                                break;
                            }
                        case 1553:
                            {
                                Counter countScanToNetBox_3 = new(CounterType.ScanToNetBox_3);
                                countScanToNetBox_3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.18334.1.1.1.5.7.2.4.1.5.1." + i.ToString(), printerDevice);
                                Statistic.AddCounter(printerDevice, countScanToNetBox_3);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// The inherited loader is used unchanged for supplies.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
        }
    }
}
