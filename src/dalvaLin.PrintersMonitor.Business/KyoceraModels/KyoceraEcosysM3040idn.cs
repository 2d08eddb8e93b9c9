/*
 * Builds the whole counter set for this device without calling the base counter loader. It also
 * reads firmware and supplies and sets fixed capability flags on the inherited printerDevice. Most
 * counters take one SNMP integer and mirror it between Total and Mono, but a few sum several reads
 * or derive one field from others. The page count counter depends on printerDevice.IsColor at the
 * moment it runs. Supply part numbers are derived from descriptions only where the base loader
 * left them empty.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraEcosysM3040idn : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device for later calls and logs which device is being read; nothing is
        /// queried here.
        /// </summary>
        public KyoceraEcosysM3040idn(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            // The flags are constants for this model and are not read from the device.
            printerDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            printerDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            printerDevice.IsColor = false;
        }

        public override void GetIsDuplex()
        {
            printerDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

        public override string GetFirmwareVersion()
        {
            try
            {
                // Joins five SNMP answers at indexes 1 to 5 with four ¬ separators. An exception
                // from any read, such as a null answer reaching ToString, returns an empty string
                // instead.
                return         
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬"  +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString() + "¬" +
                 SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printerDevice).ToString()  ;
            }

            catch
            {
                return string.Empty;
            }
        }

        /*

            Color Counters:
            
                NONE

            Duplex Counters:
                NONE

         */
        public override void LoadCountersList()
        {
            // Total comes from the inherited OidGeneral. The base counter loader is never called,
            // so every counter for this device is created in this method.
            Counter PageCount = new(CounterType.TotalPages)
            {
                Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice)
            };

            // Mono starts equal to Total only when printerDevice.IsColor is false; otherwise it
            // starts at the value the new counter already holds.
            if (!printerDevice.IsColor)
            {
                PageCount.Mono = PageCount.Total;
            }

            // Adds nine more SNMP integers, indexes 1 to 9, onto Mono. When Mono already started
            // at Total, any positive sum lifts it above Total and the else branch pulls it back:
            // Total 1000 plus 40 gives 1040, and then Mono becomes 1000.
            for (int i = 1; i <= 9; i++)
            {
                PageCount.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + i.ToString(), printerDevice);
            }
            
            // A positive gap becomes the Color count, e.g. Total 1000 and Mono 900 give Color 100.
            // If Mono reaches Total or more, Mono is set to Total and Color keeps its default.
            if (PageCount.Total > PageCount.Mono)
            {
                PageCount.Color = PageCount.Total - PageCount.Mono;
            }
            else
            {
                PageCount.Mono = PageCount.Total;
            }


            Statistic.AddCounter(printerDevice, PageCount);

            // The copy and print totals are read into Mono and then copied into Total, the reverse
            // of most other counters here, so both fields still match.
            Counter CopyCount = new(CounterType.CopyPages)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice)
            };
            CopyCount.Total = CopyCount.Mono;
            Statistic.AddCounter(printerDevice, CopyCount);

            Counter PrintCountTotal = new(CounterType.PagesPrinted)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice)
            };
            PrintCountTotal.Total = PrintCountTotal.Mono;
            Statistic.AddCounter(printerDevice, PrintCountTotal);

            Counter PrintCountBlack = new(CounterType.MonoPagesPrinted)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice)
            };

            // Color is the sum of two more reads. Total then becomes Mono plus Color, and Mono is
            // overwritten with that Total: Mono 500 with reads 20 and 30 gives Color 50, Total 550
            // and finally Mono 550.
            PrintCountBlack.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice)  ;
            PrintCountBlack.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice) ;

            PrintCountBlack.Total = PrintCountBlack.Mono + PrintCountBlack.Color;
            PrintCountBlack.Mono = PrintCountBlack.Total;
            Statistic.AddCounter(printerDevice, PrintCountBlack);


            // Sets only Total, so Mono and Color stay at their defaults; the fax counter below
            // does the same.
            Counter PageAverageCoverage = new(CounterType.UsageRate)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice)
            };
            Statistic.AddCounter(printerDevice, PageAverageCoverage);

            Counter ReceivedAndPrintPages = new(CounterType.FaxPagesPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice)
            };
            Statistic.AddCounter(printerDevice, ReceivedAndPrintPages);

            Counter FaxTotalPageCount = new(CounterType.ScannedPagesCopied)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice)
            };

            // Total is the sum of two reads, so 12 and 8 give 20; Mono is not set.
            FaxTotalPageCount.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
            Statistic.AddCounter(printerDevice, FaxTotalPageCount);

            Counter ScannedPagesProcessed = new(CounterType.ScannedPages)
            {
                Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice)
            };
            // Read into Mono and mirrored into Total, like the copy and print totals above.
            ScannedPagesProcessed.Total = ScannedPagesProcessed.Mono;
            Statistic.AddCounter(printerDevice, ScannedPagesProcessed);

            // From here on, each counter mirrors one read into both Total and Mono, except the
            // last, which first sums two reads.
            Counter MonoPagePrinted = new(CounterType.PagesPrinting)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice)
            };
            MonoPagePrinted.Mono = MonoPagePrinted.Total;
            Statistic.AddCounter(printerDevice, MonoPagePrinted);


            Counter MonoScannedPagesProcessed = new(CounterType.MonoPagesScanned)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice)
            };
            MonoScannedPagesProcessed.Mono = MonoScannedPagesProcessed.Total;
            Statistic.AddCounter(printerDevice, MonoScannedPagesProcessed);


            Counter MonoCopiedPage = new(CounterType.MonoPagesCopied)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice)
            };
            MonoCopiedPage.Mono = MonoCopiedPage.Total;
            Statistic.AddCounter(printerDevice, MonoCopiedPage);

            Counter MonoPageDuplexPrinted = new(CounterType.MonoPagesPrintedDuplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice)
            };
            MonoPageDuplexPrinted.Mono = MonoPageDuplexPrinted.Total;
            Statistic.AddCounter(printerDevice, MonoPageDuplexPrinted);

            Counter MonoCopiedPageDuplex = new(CounterType.MonoPagesCopiedDuplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice)
            };
            MonoCopiedPageDuplex.Mono = MonoCopiedPageDuplex.Total;
            Statistic.AddCounter(printerDevice, MonoCopiedPageDuplex);

            Counter MonoScannedPagesProcessedDuplex = new(CounterType.MonoPagesScannedDuplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice)
            };
            MonoScannedPagesProcessedDuplex.Mono = MonoScannedPagesProcessedDuplex.Total;
            Statistic.AddCounter(printerDevice, MonoScannedPagesProcessedDuplex);

            Counter ProcessedPagesForFaxPrinting = new(CounterType.MonoFaxPrinted)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice)
            };
            ProcessedPagesForFaxPrinting.Mono = ProcessedPagesForFaxPrinting.Total;
            Statistic.AddCounter(printerDevice, ProcessedPagesForFaxPrinting);

            Counter ReceivedAndPrintedPages = new(CounterType.MonoFaxPrintedDuplex)
            {
                Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice)
            };
            // Adds a second read before copying into Mono, so Mono equals the sum: reads of 3 and
            // 4 give Total and Mono 7.
            ReceivedAndPrintedPages.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
            ReceivedAndPrintedPages.Mono = ReceivedAndPrintedPages.Total;
            Statistic.AddCounter(printerDevice, ReceivedAndPrintedPages);
        }

        public override void LoadSuppliesList()
        {
            // Base supplies come first; only entries already present are patched.
            base.LoadSuppliesList();
            foreach (var supply in printerDevice.SuppliesList)
            {
                // A description containing tk in any case, with no part number yet, gets a part
                // number made by dropping its last character, so a 9-character description keeps
                // its first 8. Contains needs at least two characters, so Remove never gets a
                // negative index. Description must not be null.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description.Remove(supply.Description.Length - 1, 1);
                }
            }
        }
    }
}
