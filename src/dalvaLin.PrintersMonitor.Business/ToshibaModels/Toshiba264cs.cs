/*
 * Reads one device model's page, copy, scan, fax and send counters over SNMP and hands supply
 * loading to the Toshiba263cs engine. The constructor stores the device, and every later read in
 * both Load methods uses that device. LoadCountersList builds each Counter from one or two integer
 * reads and adds it through Statistic.AddCounter. Where a counter has a color and mono split, its
 * Total is summed locally. The duplex counter depends on the copy counter read just before it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using JalvaTec.Core.Net.Protocols.SNMP;
using System.Net.NetworkInformation;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.ToshibaModels
{
    /// <summary>
    /// Engine for the Toshiba 264cs; counters are read here, while supplies come from the 263cs
    /// loader.
    /// </summary>
    public class Toshiba264cs : ToshibaStatistics
    {
        public Toshiba264cs(PrinterDevice printerDevice)
        {
            // The inherited printerDevice field is read by every SnmpHelper call below, so it must
            // be assigned before either Load method runs.
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The delegated loader walks the device's whole SuppliesList and matches list position N
        /// to SNMP index N+1. Any supply already in that list before this call shifts that pairing.
        /// </summary>
        public override void LoadSuppliesList()
        {
            AgentSDK.Log.Debug($"{printerDevice.Model} using 263cs's supplies loader");

            // Delegates supply loading to a new Toshiba263cs on the same device, so both engines
            // share one supply algorithm.
            new Toshiba263cs(printerDevice).LoadSuppliesList();
        }

        public override void LoadCountersList()
        {
            //1000 Page Total
            Counter generalPage = new Counter(CounterType.GeneralPageCount);
            // The page total is a single read stored straight into Total; no color or mono split
            // is set for this counter.
            generalPage.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice, 0);

            Statistic.AddCounter(printerDevice, generalPage);

            //1001 Printer Colored Monochromatic Page Count
            Counter printerCounter = new Counter(CounterType.PrintColoredMonochromaticPageCount);
            // Print color and mono come from scalar .0 OIDs, not the table used by the 263cs.
            printerCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.147.0", printerDevice, 0);
            printerCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.137.0", printerDevice, 0);
            // For example, color 1200 and mono 3400 give a Total of 4600.
            printerCounter.Total = printerCounter.Mono + printerCounter.Color;

            // Twelve counters are added in this method, in the order they appear, and this is the
            // second.
            Statistic.AddCounter(printerDevice, printerCounter);

            //1005 Printer Counter 1xx - 1XX - COLOR - COPY
            Counter copyCounter = new Counter(CounterType.PrintTransforColoredMonochromaticPageCount);
            copyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", printerDevice, 0);
            copyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", printerDevice, 0);
            copyCounter.Total = copyCounter.Mono + copyCounter.Color;

            Statistic.AddCounter(printerDevice, copyCounter);

            //1006 100% Print Duplex Page Count
            Counter counterCopyDuplex = new Counter(CounterType.PrintDuplexTransformPageCount);
            // These two reads are summed and then combined with copyCounter.Color, so copyCounter
            // must already hold its device values at this point.
            counterCopyDuplex.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.3", printerDevice, 0) +
                                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", printerDevice, 0);
            // Copy duplex is (copies - reported value) * 2, for example (50-30)*2 = 40. No print
            // duplex counter is added for this model.
            counterCopyDuplex.Color = (copyCounter.Color - counterCopyDuplex.Color) * 2;
            counterCopyDuplex.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.3", printerDevice, 0) +
                                        SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", printerDevice, 0);
            // Worked mono case: 80 copies with 50 reported gives (80-50)*2 = 60. A reported sum
            // larger than the copy count yields a negative value.
            counterCopyDuplex.Mono = (copyCounter.Mono - counterCopyDuplex.Mono) * 2;
            // Continuing the example with color at 40, the duplex Total is 60 + 40 = 100.
            counterCopyDuplex.Total = counterCopyDuplex.Mono + counterCopyDuplex.Color;

            Statistic.AddCounter(printerDevice, counterCopyDuplex);

            //1007 Scan Page Count
            Counter scanPageCount = new Counter(CounterType.ScanPageCount);
            // These are the same scan OIDs the 263cs uses, but here they are added only once,
            // under ScanPageCount.
            scanPageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice, 0);
            scanPageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice, 0);
            scanPageCount.Total = scanPageCount.Mono + scanPageCount.Color;

            Statistic.AddCounter(printerDevice, scanPageCount);

            //1008 Scan Send Counter Page Count
            Counter scanSendPageCount = new Counter(CounterType.ScanSendPageCount);
            // Send color and mono come from columns 14 and 16, skipping 15, which belongs to the
            // printer scan counter below.
            scanSendPageCount.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", printerDevice, 0);
            scanSendPageCount.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", printerDevice, 0);
            scanSendPageCount.Total = scanSendPageCount.Mono + scanSendPageCount.Color;

            Statistic.AddCounter(printerDevice, scanSendPageCount);

            //1009 Scan Counter 1xx - 200xx - TOTAL - PRINTER (walkup+web)
            Counter scanPrinterCounter = new Counter(CounterType.ScanPrintCounterPageCount);
            scanPrinterCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", printerDevice, 0);
            scanPrinterCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", printerDevice, 0);
            scanPrinterCounter.Total= scanPrinterCounter.Mono + scanPrinterCounter.Color;

            Statistic.AddCounter(printerDevice, scanPrinterCounter);

            //1011 Scan Counter 1xx - 200xx - TOTAL - COPY (walkup+web)
            Counter scanCopyCounter = new Counter(CounterType.ScanCopyCounterPageCount);
            scanCopyCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", printerDevice, 0);
            scanCopyCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", printerDevice, 0);
            scanCopyCounter.Total = scanCopyCounter.Mono + scanCopyCounter.Color;

            Statistic.AddCounter(printerDevice, scanCopyCounter);

            //1012 Scan Counter 1xx - 200xx - TOTAL - WEB
            Counter scanWebCounter = new Counter(CounterType.ScanWebCounterPageCount);
            scanWebCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", printerDevice, 0);
            scanWebCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", printerDevice, 0);
            scanWebCounter.Total = scanWebCounter.Mono + scanWebCounter.Color;

            Statistic.AddCounter(printerDevice, scanWebCounter);

            //1013 FB Send #1
            Counter counterFB = new Counter(CounterType.FBScanCounterPageCount);
            // FB, fax and the 200 scan counter set only Total. Their Color and Mono keep whatever
            // the Counter constructor gives them.
            counterFB.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", printerDevice, 0);

            Statistic.AddCounter(printerDevice, counterFB);

            //1014 FAX Send #7
            Counter counterFax = new Counter(CounterType.FaxSendCounterPageCount);
            counterFax.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", printerDevice, 0);

            Statistic.AddCounter(printerDevice, counterFax);

            // 1015 Scan Color 200 Counter
            Counter scanColor200 = new Counter(CounterType.Scan200PageCount);
            // Unlike the 263cs, no 300 or 400 resolution counters are read.
            scanColor200.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", printerDevice, 0);

            // This is the last counter added, so the device ends this method with twelve counters
            // from this call.
            Statistic.AddCounter(printerDevice, scanColor200);
        }
    }
}
