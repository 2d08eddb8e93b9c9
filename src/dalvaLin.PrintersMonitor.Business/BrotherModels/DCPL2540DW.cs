/*
 * Sets fixed capability flags for one mono device and builds on BrotherStatistics. Firmware comes
 * from two SNMP reads. The supply and counter loaders first run the base loaders and then patch
 * what those produce. LoadCountersList depends on its own order: it reads the PDF and JPEG scan
 * totals before its loop, so the copier total can be built from them.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using static dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Parsers.BrotherHexInfo;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Enums;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels
{
    public class DCPL2540DW : BrotherStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that every override below reads and writes,
        /// then logs which device is being read.
        /// </summary>
        public DCPL2540DW(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;

            FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }
        public override void GetIsCopier()
        {
            printerDevice.IsCopier = true;
        }
        public override void GetIsFax()
        {
            printerDevice.IsFax = false;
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
        /// <summary>
        /// Prefixes the two readings and joins them with '¬', giving "MAIN x¬SUB1 y". An exception
        /// from either read returns an empty string instead of a partial value.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            try
            {
                string main = ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0";
                string sub1 = ".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.24.0";

                string sMain = "MAIN " + SnmpHelper.GetResponse(main, printerDevice).ToString();
                string sSub1 = "SUB1 " + SnmpHelper.GetResponse(sub1, printerDevice).ToString();

                return string.Format("{0}¬{1}", sMain, sSub1);
            }
            catch
            {
                // Something wrong
                return "";
            }
        }
        public override void LoadSuppliesList()
        {
            // The base loader fills SuppliesList first. Only after that can toner entries be
            // tagged black, matching the mono flag set in GetIsColor.
            base.LoadSuppliesList();

            foreach (Supply supply in printerDevice.SuppliesList)
            {
                if (supply.Type == SupplyType.Toner)
                {
                    supply.ColorantValue = "Black";
                }

            }

        }
        public override void LoadCountersList()
        {
            base.LoadCountersList();

            Counter totalCounterPDF = new Counter(CounterType.CounterScanPDF);
            totalCounterPDF.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1", printerDevice);
            Statistic.AddCounter(printerDevice, totalCounterPDF);

            Counter totalCounterJPEG = new Counter(CounterType.CounterJPEG);
            totalCounterJPEG.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2", printerDevice);
            Statistic.AddCounter(printerDevice, totalCounterJPEG);

            // Runs after base.LoadCountersList, so these rewrites apply to the counters the base
            // produced.
            foreach (Counter counter in printerDevice.CountersList)
            {
                if (counter.Type == CounterType.DocsTransmited)
                {
                    // Keeps the transmitted-document total but clears both its mono and color
                    // parts.
                    counter.Mono = counter.Color = 0;
                }

                // Retypes the existing entry instead of adding a new one, so its values carry over
                // under the new type.
                if (counter.Type == CounterType.WhiteRemoval)
                {
                    counter.Type = CounterType.CounterBookletCopiesTotal;
                }

                // Replaces whatever the base set with the sum of the two scan totals read above.
                // For example, 120 PDF plus 30 JPEG gives a copier total of 150.
                if (counter.Type == CounterType.Copier)
                {
                    counter.Total = totalCounterPDF.Total + totalCounterJPEG.Total;
                }
            }
        }
    }
}
