/*
 * Gathers supply and page-counter data for one multifunction model. It combines SNMP reads with
 * values from the device's web usage page. LoadSuppliesList lets the base class fill the supply
 * list, then derives a part number and a colorant name from each supply's description.
 * LoadCountersList reads lifetime, copy, print, scan, impression, duplex and other totals over
 * SNMP, and builds a combined counter from the copy, print and scan readings. It then sums A4 and
 * A3 page counts from the web helper, and the capability overrides report the device as a copier
 * and scanner.
 */
using JalvaTec.Core.Net.Protocols.SNMP;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Helpers;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPColorLaserJetFlowMFPM880 : HPStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that every later load method reads; the only
        /// other work here is a debug log line.
        /// </summary>
        public HPColorLaserJetFlowMFPM880(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            // The base list must be loaded first, because the loop below only rewrites PartNumber
            // and ColorantValue on supplies it already holds.
            base.LoadSuppliesList();

            foreach (Supply itemSupply in printerDevice.SuppliesList)
            {
                try
                {
                    // The part number is the last space-separated word of the description: for
                    // "Black Toner CF300A" the last space is at 11, the length is 18 - 11 = 7, and
                    // the trimmed substring is "CF300A". With no space, LastIndexOf returns -1,
                    // Substring throws, and the catch clears PartNumber.
                    int _indexTextLife = itemSupply.Description.LastIndexOf(" ");
                    int _lengthTextLife = itemSupply.Description.Length - _indexTextLife;

                    string _itemNumber = itemSupply.Description.Substring(_indexTextLife, _lengthTextLife).Trim();

                    // Words of up to nine characters are used unless they contain "none", in which
                    // case the PartNumber set by the base class is left as it was; longer words
                    // clear it.
                    if (_itemNumber.Length <= 9)
                    {
                        if (!_itemNumber.ToLower().Contains("none"))
                        {
                            itemSupply.PartNumber = _itemNumber;
                        }
                    }
                    else
                    {
                        itemSupply.PartNumber = string.Empty;
                    }
                }
                catch { itemSupply.PartNumber = string.Empty; }

                // Only toner gets a colorant, matched case-insensitively against Spanish,
                // Portuguese and English colour words. The checks are not exclusive, so a
                // description matching several ends with the last one in the order Black, Cyan,
                // Magenta, Yellow; one matching none keeps its previous value.
                if (itemSupply.Type == SupplyType.Toner)
                {
                    if (itemSupply.Description.ToLower().Contains("negro") || itemSupply.Description.ToLower().Contains("preto") || itemSupply.Description.ToLower().Contains("black"))
                    {
                        itemSupply.ColorantValue = "Black";
                    }

                    if (itemSupply.Description.ToLower().Contains("cian") || itemSupply.Description.ToLower().Contains("ciano") || itemSupply.Description.ToLower().Contains("cyan"))
                    {
                        itemSupply.ColorantValue = "Cyan";
                    }

                    if (itemSupply.Description.ToLower().Contains("magenta"))
                    {
                        itemSupply.ColorantValue = "Magenta";
                    }

                    if (itemSupply.Description.ToLower().Contains("amarillo") || itemSupply.Description.ToLower().Contains("amarelo") || itemSupply.Description.ToLower().Contains("yellow"))
                    {
                        itemSupply.ColorantValue = "Yellow";
                    }
                }
            }
        }

        public override void LoadCountersList()
        {
            // Running sums for the combined Convencionais counter: mono collects the copy, print
            // and scan mono values, color collects the copy and print color values.
            int MonoCopyPrint = 0;
            int ColorCopyPrint = 0;

            Counter c02 = new Counter(CounterType.Lifetime);
            c02.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
            Statistic.AddCounter(printerDevice, c02);

            Counter c03 = new Counter(CounterType.Copy);
            // Copy, print and scan readings go through the inherited GetValueFromByteArray, while
            // the later counters use SnmpHelper.GetResponseInt32; each Total here is summed
            // locally, not read from the device.
            c03.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.1.0");
            MonoCopyPrint += c03.Mono;
            c03.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.1.0");
            ColorCopyPrint += c03.Color;
            c03.Total = c03.Mono + c03.Color;
            Statistic.AddCounter(printerDevice, c03);

            Counter c04 = new Counter(CounterType.PrintedTotal);
            c04.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.2.0");
            MonoCopyPrint += c04.Mono;
            c04.Color = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.2.2.0");
            ColorCopyPrint += c04.Color;
            c04.Total = c04.Mono + c04.Color;
            Statistic.AddCounter(printerDevice, c04);

            Counter c05 = new Counter(CounterType.Scan);
            c05.Mono = GetValueFromByteArray(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.44.1.3.0");
            // Scan has only a mono reading, so its total equals it and nothing is added to the
            // color sum.
            c05.Total = c05.Mono;
            MonoCopyPrint += c05.Mono;
            Statistic.AddCounter(printerDevice, c05);

            Counter c06 = new Counter(CounterType.Convencionais);
            // Must be built after the three counters above, since it uses their accumulated sums:
            // copy 100 mono and 20 color, print 300 and 50, and scan 40 give Mono 440, Color 70
            // and Total 510.
            c06.Mono = MonoCopyPrint;
            c06.Color = ColorCopyPrint;
            c06.Total = c06.Mono + c06.Color;
            Statistic.AddCounter(printerDevice, c06);

            Counter c07 = new Counter(CounterType.ImgPrinted);
            c07.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.6.0", printerDevice);
            c07.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.7.0", printerDevice);
            c07.Total = c07.Mono + c07.Color;
            Statistic.AddCounter(printerDevice, c07);

            Counter c08 = new Counter(CounterType.ImpDuplex);
            c08.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
            Statistic.AddCounter(printerDevice, c08);

            Counter c17 = new Counter(CounterType.FirmwareDatecode);
            c17.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.61.0", printerDevice);
            Statistic.AddCounter(printerDevice, c17);

            Counter c33 = new Counter(CounterType.MainFeedPages);
            c33.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.2.2.1.62.0", printerDevice);
            Statistic.AddCounter(printerDevice, c33);

            // A4 and A3 are filled from the web usage page and registered only after both the
            // print and the copy tables have been added in.
            Counter c11 = new Counter(CounterType.A4);
            Counter c15 = new Counter(CounterType.A3);

            HPCountersWebHelper chc = new HPCountersWebHelper(printerDevice);
            // The page's table keys depend on its language: with Portuguese HTML the job rows are
            // Imprimir and Copiar, otherwise Print and Copy, and the rest of each key path is the
            // same.
            if (chc.UsePtBrHtml)
            {
                // Every HPWebCounterType value is queried for Total, Monochrome and Color, but
                // only A4, A4Rotated and A3 are kept; A4 and its rotated form are merged into one
                // A4 counter.
                foreach (HPWebCounterType itm in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    int countTotalPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + itm.ToString() + ".Total");
                    int countMonoPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + itm.ToString() + ".Monochrome");
                    int countColorPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + itm.ToString() + ".Color");

                    if (itm == HPWebCounterType.A4Rotated || itm == HPWebCounterType.A4)
                    {
                        c11.Total += countTotalPrint;
                        c11.Mono += countMonoPrint;
                        c11.Color += countColorPrint;
                    }

                    if (itm == HPWebCounterType.A3)
                    {
                        c15.Total += countTotalPrint;
                        c15.Mono += countMonoPrint;
                        c15.Color += countColorPrint;
                    }
                }

                // Copy counts are added onto the same counters, so each ends as print plus copy:
                // print A4 500 and A4Rotated 30 plus copy A4 70 give an A4 Total of 600.
                foreach (HPWebCounterType itm in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    int countTotalPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copiar." + itm.ToString() + ".Total");
                    int countMonoPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copiar." + itm.ToString() + ".Monochrome");
                    int countColorPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copiar." + itm.ToString() + ".Color");

                    if (itm == HPWebCounterType.A4Rotated || itm == HPWebCounterType.A4)
                    {
                        c11.Total += countTotalPrint;
                        c11.Mono += countMonoPrint;
                        c11.Color += countColorPrint;
                    }

                    if (itm == HPWebCounterType.A3)
                    {
                        c15.Total += countTotalPrint;
                        c15.Mono += countMonoPrint;
                        c15.Color += countColorPrint;
                    }
                }
            }
            else
            {
                // Same accumulation as the Portuguese branch, using the English row names.
                foreach (HPWebCounterType itm in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    int countTotalPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + itm.ToString() + ".Total");
                    int countMonoPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + itm.ToString() + ".Monochrome");
                    int countColorPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + itm.ToString() + ".Color");

                    if (itm == HPWebCounterType.A4Rotated || itm == HPWebCounterType.A4)
                    {
                        c11.Total += countTotalPrint;
                        c11.Mono += countMonoPrint;
                        c11.Color += countColorPrint;
                    }

                    if (itm == HPWebCounterType.A3)
                    {
                        c15.Total += countTotalPrint;
                        c15.Mono += countMonoPrint;
                        c15.Color += countColorPrint;
                    }
                }

                foreach (HPWebCounterType itm in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    int countTotalPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copy." + itm.ToString() + ".Total");
                    int countMonoPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copy." + itm.ToString() + ".Monochrome");
                    int countColorPrint = chc.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copy." + itm.ToString() + ".Color");

                    if (itm == HPWebCounterType.A4Rotated || itm == HPWebCounterType.A4)
                    {
                        c11.Total += countTotalPrint;
                        c11.Mono += countMonoPrint;
                        c11.Color += countColorPrint;
                    }

                    if (itm == HPWebCounterType.A3)
                    {
                        c15.Total += countTotalPrint;
                        c15.Mono += countMonoPrint;
                        c15.Color += countColorPrint;
                    }
                }
            }

            // Added after both branches so that each page-size counter is registered once, with
            // its summed values.
            Statistic.AddCounter(printerDevice, c11);
            Statistic.AddCounter(printerDevice, c15);
        }

        /// <summary>
        /// The copier and scanner flags are fixed to true for this model instead of being read from
        /// the device.
        /// </summary>
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }

        public override void GetIsScan()
        {
            printerDevice.IsScan = true;
        }

    }
}
