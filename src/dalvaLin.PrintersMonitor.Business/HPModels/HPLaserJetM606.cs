/*
 * Reads statistics for another HP model on top of HPStatistics. LoadSuppliesList lets the base
 * class fill the supplies, then adjusts them in place: it sets OPC capacity, retags Cleaner as
 * Toner and takes the description's last word as the part number. LoadCountersList first runs
 * HPFutureSmartDefault. It then totals per-media-size values from the device web pages through
 * HPCountersWebHelper, reading Portuguese or English table keys depending on UsePtBrHtml. Print
 * and copy figures are folded into shared A4 and A3 accumulators before the A4 counter is
 * registered.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using FensaTra.SDK.Setup;
using System;


namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJetM606 : HPStatistics
    {
        /// <summary>
        /// HP Device that are using Engine - AG - Flow
        /// </summary>
        /// <param name="printerDevice"></param>
        public HPLaserJetM606(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var supply in PrinterDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.OPC)
                {
                    // This is set before the try block, so an OPC supply keeps the value even when
                    // part-number parsing below fails.
                    supply.MaxCapacity = -3;
                }

                if (supply.Type == SupplyType.Cleaner)
                {
                    supply.Type = SupplyType.Toner;
                }

                try
                {
                    // Takes the last space-separated word: "Drum Kit W9004MC" has lastSpace 8 and
                    // howMuch 8, giving "W9004MC". With no space, LastIndexOf is -1, Substring
                    // throws and the catch clears PartNumber. Any word of nine characters or fewer
                    // is kept as is, and longer words clear PartNumber.
                    var lastSpace = supply.Description.LastIndexOf(" ");
                    var howMuch = supply.Description.Length - lastSpace;
                    var partnumber = supply.Description.Substring(lastSpace, howMuch).Trim();
                    if (partnumber.Length <= 9)
                    {
                        supply.PartNumber = partnumber;
                    }
                    else
                    {
                        supply.PartNumber = string.Empty;
                    }

                }
                catch
                {
                    supply.PartNumber = string.Empty;
                }

            }
        }

        /// <summary>
        /// Total counters come from HPFutureSmartDefault first. The web-page counters below are
        /// computed afterwards.
        /// </summary>
        public override void LoadCountersList()
        {
            #region Total counters

            //All Marketing Complements that are FS3.8.1 or Up, FS4.x or Up, Flow-AG
            new HPFutureSmartDefault(PrinterDevice).LoadCountersList();

            #endregion
            #region Page Sizes Counters

            // These counters are only accumulated with += in the loops below, so they start from
            // whatever Counter's constructor sets for Total, Mono and Color.
            var mediaA4Size = new Counter(CounterType.TotalMediaA4)
            {
            };

            var mediaA3Size = new Counter(CounterType.TotalMediaA3)
            {
            };

            var printTotal = new Counter(CounterType.Print)
            {
            };

            var copyTotal = new Counter(CounterType.Copy)
            {
            };

            // UsePtBrHtml selects the section names the web page uses: "Imprimir" and "Copiar"
            // when true, "Print" and "Copy" otherwise. Apart from those names, the two branches
            // are identical.
            var hpCountersWebHelper = new HPCountersWebHelper(PrinterDevice);
            if (hpCountersWebHelper.UsePtBrHtml)
            {
                // Enum.GetValues visits every HPWebCounterType member. For A4, the keys read are
                // "UsagePage.ImpressionsByMediaSizeTable.Imprimir.A4.Total", then ".Monochrome"
                // and ".Color".
                foreach (HPWebCounterType counterKey in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    string keyName = "UsagePage.ImpressionsByMediaSizeTable.Imprimir." + counterKey.ToString();
                    var total = hpCountersWebHelper.GetCounterValue($"{keyName}.Total");

                    var mono = hpCountersWebHelper.GetCounterValue($"{keyName}.Monochrome");

                    var color = hpCountersWebHelper.GetCounterValue($"{keyName}.Color");

                    // Every media size adds to the print total, so printTotal ends as the sum
                    // across all sizes.
                    printTotal.Total += total;
                    printTotal.Mono += mono;
                    printTotal.Color += color;

                    // A4 and A4Rotated both fold into one A4 counter. With an A4 total of 100 and
                    // an A4Rotated total of 20, 120 is added here.
                    if (counterKey == HPWebCounterType.A4Rotated || counterKey == HPWebCounterType.A4)
                    {
                        mediaA4Size.Total += total;
                        mediaA4Size.Mono += mono;
                        mediaA4Size.Color += color;
                    }

                    if (counterKey == HPWebCounterType.A3)
                    {
                        mediaA3Size.Total += total;
                        mediaA3Size.Mono += mono;
                        mediaA3Size.Color += color;
                    }
                }

                // The copy pass adds into the same A4 and A3 accumulators, so after both passes
                // the A4 counter holds print plus copy. For example, 120 printed plus 30 copied
                // gives 150.
                foreach (HPWebCounterType counterKey in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    string keyName = "UsagePage.ImpressionsByMediaSizeTable.Copiar." + counterKey.ToString();
                    var total = hpCountersWebHelper.GetCounterValue($"{keyName}.Total");

                    var mono = hpCountersWebHelper.GetCounterValue($"{keyName}.Monochrome");

                    var color = hpCountersWebHelper.GetCounterValue($"{keyName}.Color");

                    copyTotal.Total += total;
                    copyTotal.Mono += mono;
                    copyTotal.Color += color;

                    if (counterKey == HPWebCounterType.A4Rotated || counterKey == HPWebCounterType.A4)
                    {
                        mediaA4Size.Total += total;
                        mediaA4Size.Mono += mono;
                        mediaA4Size.Color += color;
                    }

                    if (counterKey == HPWebCounterType.A3)
                    {
                        mediaA3Size.Total += total;
                        mediaA3Size.Mono += mono;
                        mediaA3Size.Color += color;
                    }
                }
            }
            else
            {
                // These are the same two passes as above, using the English section names.
                foreach (HPWebCounterType counterKey in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    string keyName = "UsagePage.ImpressionsByMediaSizeTable.Print." + counterKey.ToString();
                    var total = hpCountersWebHelper.GetCounterValue($"{keyName}.Total");

                    var mono = hpCountersWebHelper.GetCounterValue($"{keyName}.Monochrome");

                    var color = hpCountersWebHelper.GetCounterValue($"{keyName}.Color");

                    printTotal.Total += total;
                    printTotal.Mono += mono;
                    printTotal.Color += color;

                    if (counterKey == HPWebCounterType.A4Rotated || counterKey == HPWebCounterType.A4)
                    {
                        mediaA4Size.Total += total;
                        mediaA4Size.Mono += mono;
                        mediaA4Size.Color += color;
                    }

                    if (counterKey == HPWebCounterType.A3)
                    {
                        mediaA3Size.Total += total;
                        mediaA3Size.Mono += mono;
                        mediaA3Size.Color += color;
                    }
                }

                foreach (HPWebCounterType counterKey in Enum.GetValues(typeof(HPWebCounterType)))
                {
                    string keyName = "UsagePage.ImpressionsByMediaSizeTable.Copy." + counterKey.ToString();
                    var total = hpCountersWebHelper.GetCounterValue($"{keyName}.Total");

                    var mono = hpCountersWebHelper.GetCounterValue($"{keyName}.Monochrome");

                    var color = hpCountersWebHelper.GetCounterValue($"{keyName}.Color");

                    copyTotal.Total += total;
                    copyTotal.Mono += mono;
                    copyTotal.Color += color;

                    if (counterKey == HPWebCounterType.A4Rotated || counterKey == HPWebCounterType.A4)
                    {
                        mediaA4Size.Total += total;
                        mediaA4Size.Mono += mono;
                        mediaA4Size.Color += color;
                    }

                    if (counterKey == HPWebCounterType.A3)
                    {
                        mediaA3Size.Total += total;
                        mediaA3Size.Mono += mono;
                        mediaA3Size.Color += color;
                    }
                }
            }

            // The counter is added after both passes, so the registered A4 counter already holds
            // the print and copy contributions from whichever branch ran.
            Statistic.AddCounter(PrinterDevice, mediaA4Size);

            #endregion
        }
    }
}
