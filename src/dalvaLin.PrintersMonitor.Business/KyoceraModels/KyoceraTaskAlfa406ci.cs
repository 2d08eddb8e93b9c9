/*
 * Collects statistics for one printer model by overriding steps of KyoceraStatistics. Capability
 * flags are hard-coded. Supplies reuse the base loading and then fill in missing part numbers.
 * Counters are built entirely from vendor-table SNMP reads, with no base-class counter loading.
 * Each Counter is filled with Mono, Color and Total values and passed to Statistic.AddCounter. All
 * methods share the PrinterDevice set in the constructor. Within LoadCountersList, the call to
 * GetSpecificColorLevel sits between the percentage counters and the waste and life counters, so
 * reordering the method changes the order in which counters are added.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa406ci : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device that every override works on, then logs manufacturer, model and
        /// resolved address at debug level.
        /// </summary>
        public KyoceraTaskAlfa406ci(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// The capability getters set their flag to true unconditionally, with no SNMP query.
        /// </summary>
        public override void GetIsCopier()
        {
            PrinterDevice.IsCopier = true;
        }

        public override void GetIsFax()
        {
            PrinterDevice.IsFax = true;
        }

        public override void GetIsColor()
        {
            PrinterDevice.IsColor = true;
        }

        public override void GetIsDuplex()
        {
            PrinterDevice.IsDuplex = true;
        }

        public override void GetIsScan()
        {
            PrinterDevice.IsScan = true;
        }

        /// <summary>
        /// Reads five firmware values at indexes 1, 2, 3, 4 and 6 and joins them with "¬" and no
        /// spaces.
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // If any of the five reads throws, the whole string is dropped rather than returned
            // partially.
            try
            {
                return $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", PrinterDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", PrinterDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", PrinterDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", PrinterDevice).ToString()}¬" +
                    $"{SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", PrinterDevice).ToString()}";
            }
            catch
            {
            }
            // An empty string means at least one firmware read failed.
            return string.Empty;
        }

        /// <summary>
        /// Unlike the sibling models, this method does not call base.LoadCountersList, so every
        /// counter for this device is created below.
        /// </summary>
        public override void LoadCountersList()
        {
            // Total impressions use the inherited OidGeneral and set only Total.
            var totalImpressionsCounter = new Counter(CounterType.DeviceTotalImpressions);
            totalImpressionsCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            Statistic.AddCounter(PrinterDevice, totalImpressionsCounter);

            // Mono comes from row 1 and Color from row 3, and Total is their sum. For example,
            // mono 1200 and color 300 give Total 1500. Color is added with += onto the new
            // counter's starting value rather than assigned.
            var pagesPrinted = new Counter(CounterType.DevicePagesPrinted);
            pagesPrinted.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", PrinterDevice);
            pagesPrinted.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", PrinterDevice);
            pagesPrinted.Total = pagesPrinted.Color + pagesPrinted.Mono;
            Statistic.AddCounter(PrinterDevice, pagesPrinted);

            // Copies follow the same row 1 and row 3 pattern as printed pages, taken from the
            // neighbouring column of the same table.
            var pagesCopied = new Counter(CounterType.DevicePagesCopied);
            pagesCopied.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", PrinterDevice);
            pagesCopied.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", PrinterDevice);
            pagesCopied.Total = pagesCopied.Color + pagesCopied.Mono;
            Statistic.AddCounter(PrinterDevice, pagesCopied);

            // Mono is set to Total, so this counter reports all prints as mono.
            var c4 = new Counter(CounterType.DeviceMonochromeAndColorPrints);
            c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", PrinterDevice);
            c4.Mono = c4.Total;
            Statistic.AddCounter(PrinterDevice, c4);

            var c5 = new Counter(CounterType.DeviceMonochromeAndColorCopies);
            c5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c5);

            var c6 = new Counter(CounterType.DeviceMonochromeAndColorTotalMediaImpressionsSide1);
            c6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c6);

            // Total is the sum of two reads, index 4 plus index 1 of the same table.
            var c7 = new Counter(CounterType.DeviceOldModel);
            c7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", PrinterDevice);
            c7.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c7);

            // The four cartridge coverage counters share one pattern for a given row. Mono comes
            // from column 7, Color is column 8 plus column 9, and Total is Mono plus Color. For
            // example, 50, 20 and 10 give Color 30 and Total 80. Rows 1, 4, 5 and 7 feed cyan,
            // magenta, yellow and black coverage respectively.
            var c8 = new Counter(CounterType.DeviceMonochromeCyanCartridgeCoverage);
            c8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", PrinterDevice);
            c8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", PrinterDevice);
            c8.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.1", PrinterDevice);
            c8.Total = c8.Color + c8.Mono;
            Statistic.AddCounter(PrinterDevice, c8);

            var c9 = new Counter(CounterType.DeviceMonochromeMagentaCartridgeCoverage);
            c9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", PrinterDevice);
            c9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", PrinterDevice);
            c9.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.4", PrinterDevice);
            c9.Total = c9.Color + c9.Mono;
            Statistic.AddCounter(PrinterDevice, c9);

            var c10 = new Counter(CounterType.DeviceMonochromeYellowCartridgeCoverage);
            c10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", PrinterDevice);
            c10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", PrinterDevice);
            c10.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.5", PrinterDevice);
            c10.Total = c10.Color + c10.Mono;
            Statistic.AddCounter(PrinterDevice, c10);

            var c11 = new Counter(CounterType.DeviceMonochromeBlackCartridgeCoverage);
            c11.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", PrinterDevice);
            c11.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", PrinterDevice);
            c11.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.7", PrinterDevice);
            c11.Total = c11.Color + c11.Mono;
            Statistic.AddCounter(PrinterDevice, c11);

            // Rows 8 and 9 are summed in each column. Here Total is read from column 6 instead of
            // being computed from Mono plus Color.
            var c12 = new Counter(CounterType.DeviceMonoChromeBlackPercent);
            c12.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", PrinterDevice);
            c12.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", PrinterDevice);
            c12.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", PrinterDevice);
            c12.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", PrinterDevice);
            c12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice);
            c12.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c12);

            #region Coverage

            var c13 = new Counter(CounterType.DeviceColorTonerCoverage);
            c13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c13);

            // For the black and cyan percentages, Total comes from column 6 on its own row and is
            // not derived from Mono and Color. Color is still column 8 plus column 9.
            var c14 = new Counter(CounterType.DeviceBlackPercent);
            c14.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice);
            c14.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", PrinterDevice);
            c14.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", PrinterDevice);
            c14.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.2", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c14);

            var c15 = new Counter(CounterType.DeviceCyanPercent);
            c15.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice);
            c15.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", PrinterDevice);
            c15.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", PrinterDevice);
            c15.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.9.1.3", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c15);

            // Runs after the cyan percentage counter and before the waste and life counters, so
            // anything it adds lands between them.
            GetSpecificColorLevel();

            // The waste coverage, waste life and total life counters each take one read, from
            // columns 10, 11 and 12 at row 1, into Total only.
            var c19 = new Counter(CounterType.DeviceWasteCartridgeCoveragePercent);
            c19.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c19);

            var c20 = new Counter(CounterType.DeviceWasteCartridgeLifeCount);
            c20.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c20);

            var c21 = new Counter(CounterType.DeviceTotalLifeCount);
            c21.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", PrinterDevice);
            Statistic.AddCounter(PrinterDevice, c21);

            #endregion Coverage
        }

        /// <summary>
        /// Keeps the base supply list and then patches part numbers in place.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in PrinterDevice.SuppliesList)
            {
                // The check lowercases the description, so "TK", "Tk" and "tk" all match. A
                // non-empty part number is never overwritten.
                if (s.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(s.PartNumber))
                {
                    s.PartNumber = s.Description;
                }
            }
        }
    }
}
