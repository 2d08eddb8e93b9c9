/*
 * Describes a colour multifunction model, with fixed capability flags set on the shared
 * PrinterDevice. Its counters are read from vendor-specific SNMP OIDs instead of the base loader.
 * Five fixed counters (total impressions, print, copy, outgoing fax, scan) are read first. Then a
 * device table is walked: its code column picks a counter type and its value column supplies that
 * counter's total. Supplies come from HL5340D's loader and are pruned of toner-developer and
 * imaging-unit entries described as units.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using dalvaLin.PrinterDataCollector.Infra.Settings;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class MFC9010CN : BrotherStatistics
    {

        /// <summary>
        /// Stores the device in the inherited printerDevice field, which every later call reads and
        /// writes, then logs which device is being read.
        /// </summary>
        public MFC9010CN(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// These five methods only set constants; IsColor is true here, which decides whether the
        /// table counters below get a Mono value.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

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

        public override void LoadCountersList()
        {
            // Total impressions use the inherited OidGeneral rather than a model-specific OID.
            Counter totalUtilization = new Counter(CounterType.TotalImpressions);
            totalUtilization.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, totalUtilization);

            Counter totalPrint = new Counter(CounterType.Print);
            // The print counter's total, colour and mono come from the neighbouring entries .4, .5
            // and .6 under the same prefix.
            totalPrint.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
            totalPrint.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5", printerDevice);
            totalPrint.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.6", printerDevice);
            Statistic.AddCounter(printerDevice, totalPrint);

            Counter totalCopy = new Counter(CounterType.Copy);
            // Copies have no single total here; the three reads at .1, .2 and .3 are summed, so
            // readings of 100, 20 and 5 give a Total of 125.
            totalCopy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            totalCopy.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            totalCopy.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3", printerDevice);
            Statistic.AddCounter(printerDevice, totalCopy);

            Counter totalFax = new Counter(CounterType.FaxOutgoing);
            // For fax, .8 feeds Color and .9 feeds Mono, the reverse of the print counter's order.
            totalFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.7", printerDevice);
            totalFax.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.9", printerDevice);
            totalFax.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.8", printerDevice);
            Statistic.AddCounter(printerDevice, totalFax);

            Counter totalScan = new Counter(CounterType.ScanImagesGenerated);
            // Scan follows the fax order: .1 is the total, .2 colour and .3 mono.
            totalScan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
            totalScan.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
            totalScan.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, totalScan);

            // Probes the code column from index 1 upward until a reply is empty; the prefix
            // increment leaves i on the first empty index, so entries 1, 2 and 3 followed by an
            // empty 4 leave i at 4.
            int i = 0;
            while (!String.IsNullOrEmpty(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + (++i), printerDevice).ToString()));

            // Visits every index before the first empty one and reads its code again; a code that
            // does not parse as an int is skipped.
            for (int y = 1; y < i; y++)
            {
                int tabela;
                if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.2." + y, printerDevice).ToString(), out tabela))
                {
                    // Several codes share one counter type, for example 26, 893 and 894 all give
                    // PagesPrinted; if a device reports more than one of them, AddCounter is
                    // called once for each.
                    switch (tabela)
                    {
                        case 999:
                            Counter documentsPrinted = new Counter(CounterType.DocumentsPrinted);
                            // The value for the code at index y is read under .52.1.1.3 with the
                            // same index y.
                            documentsPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            // printerDevice.IsColor is set by GetIsColor, so Mono is copied from Total only
                            // for a mono device; for this colour model it stays unset. This relies
                            // on GetIsColor having been called first.
                            if (printerDevice.IsColor == false)
                            {
                                documentsPrinted.Mono = documentsPrinted.Total;
                            }
                            Statistic.AddCounter(printerDevice, documentsPrinted);
                            break;
                        case 26:
                        case 893:
                        case 894:
                            Counter pagesPrinted = new Counter(CounterType.PagesPrinted);
                            pagesPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesPrinted.Mono = pagesPrinted.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesPrinted);
                            break;
                        case 898:
                            Counter pagesCopied = new Counter(CounterType.PagesCopied);
                            pagesCopied.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesCopied.Mono = pagesCopied.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesCopied);
                            break;
                        case 27:
                            Counter coverPagesPrinted = new Counter(CounterType.PrintCover);
                            coverPagesPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                coverPagesPrinted.Mono = coverPagesPrinted.Total;
                            }
                            Statistic.AddCounter(printerDevice, coverPagesPrinted);
                            break;
                        case 25:
                        case 910:
                            // Codes 25 and 910 give CopyPagesCounter, which is separate both from
                            // PagesCopied (code 898) and from the fixed Copy counter read above.
                            Counter copy = new Counter(CounterType.CopyPagesCounter);
                            copy.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                copy.Mono = copy.Total;
                            }
                            Statistic.AddCounter(printerDevice, copy);
                            break;
                        case 46:
                            // Incoming fax pages come only from code 46; outgoing fax was read in
                            // the fixed block above.
                            Counter pagesReceived = new Counter(CounterType.FaxIncoming);
                            pagesReceived.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesReceived.Mono = pagesReceived.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesReceived);

                            break;
                        case 45:
                        case 100:
                        case 899:
                            // Codes 45, 100 and 899 give PrintPrintCounter, which is separate from
                            // the fixed Print counter.
                            Counter print = new Counter(CounterType.PrintPrintCounter);
                            print.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                print.Mono = print.Total;
                            }
                            Statistic.AddCounter(printerDevice, print);
                            break;
                        case 890:
                            Counter pagesScanSmb = new Counter(CounterType.ScanSmb);
                            // Codes 890, 891 and 892 give ScanSmb, ScanCounter and ScanFtp; code 2
                            // also maps to ScanFtp, and codes 3 and 909 to ScanNetWorkFolder.
                            pagesScanSmb.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesScanSmb.Mono = pagesScanSmb.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesScanSmb);
                            break;
                        case 891:
                            Counter pagesScanToEmail = new Counter(CounterType.ScanCounter);
                            pagesScanToEmail.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesScanToEmail.Mono = pagesScanToEmail.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesScanToEmail);
                            break;
                        case 2:
                        case 892:
                            Counter pagesScanFtp = new Counter(CounterType.ScanFtp);
                            pagesScanFtp.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesScanFtp.Mono = pagesScanFtp.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesScanFtp);
                            break;
                        case 3:
                        case 909:
                            Counter pagesScanNetWorkFolder = new Counter(CounterType.ScanNetWorkFolder);
                            pagesScanNetWorkFolder.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesScanNetWorkFolder.Mono = pagesScanNetWorkFolder.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesScanNetWorkFolder);
                            break;
                        case 1:
                        case 895:
                            // Codes 1 and 895 both give ScanImage.
                            Counter pagesScanImage = new Counter(CounterType.ScanImage);
                            pagesScanImage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                pagesScanImage.Mono = pagesScanImage.Total;
                            }
                            Statistic.AddCounter(printerDevice, pagesScanImage);
                            break;
                        case 903:
                            // Code 903 gives PrintCover1In, a type distinct from the PrintCover
                            // counter of code 27.
                            Counter coverPagesPrintedad = new Counter(CounterType.PrintCover1In);
                            coverPagesPrintedad.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.1.1.3." + y, printerDevice);
                            if (printerDevice.IsColor == false)
                            {
                                coverPagesPrintedad.Mono = coverPagesPrintedad.Total;
                            }
                            Statistic.AddCounter(printerDevice, coverPagesPrintedad);
                            break;
                        // Any other code is read but adds no counter.
                        default:
                            break;
                    }
                }
            }
        }

        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug(printerDevice.Model + " using HL5340D's supplies loader");
            new HL5340D(printerDevice).LoadSuppliesList();
            List<Supply> suppliesfiltered = new List<Supply>(printerDevice.SuppliesList);
            // Iterates a copy while removing from printerDevice.SuppliesList itself, so the list
            // object filled by HL5340D stays in place and enumeration is not disturbed.
            foreach (Supply s in suppliesfiltered)
            {
                // Only toner-developer and imaging-unit entries with "unit" in their description
                // are dropped; a supply of any other type keeps its entry even if its text
                // contains "unit".
                if (s.Type == SupplyType.TonerDeveloperType && s.Description.ToLower().Contains("unit"))
                {
                    printerDevice.SuppliesList.Remove(s);
                }
                if (s.Type == SupplyType.ImagingUnit && s.Description.ToLower().Contains("unit"))
                {
                    printerDevice.SuppliesList.Remove(s);
                }
            }
        }
    }
}
