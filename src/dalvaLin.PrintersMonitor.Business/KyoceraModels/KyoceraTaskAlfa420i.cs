/*
 * Collects statistics for one printer model that is treated as monochrome. LoadCountersList builds
 * every counter from SNMP reads without calling the base version, and copies each Total into Mono
 * so no counter carries a separate color value. LoadSuppliesList keeps the base supply list and
 * only fills in missing part numbers. Capability flags are not overridden here, so their values
 * come from KyoceraStatistics. All methods use the PrinterDevice stored by the constructor.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa420i : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device that every override works on, then logs manufacturer, model and
        /// resolved address at debug level.
        /// </summary>
        public KyoceraTaskAlfa420i(PrinterDevice printerDevice)
        {
            PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {PrinterDevice.Manufacturer}, {PrinterDevice.Model}, {PrinterDevice.IpAddressResolved}");
        }

        /// <summary>
        /// Each counter reads its Total, sets Mono equal to Total and never touches Color. Removing
        /// a Mono assignment would leave that counter without a mono value.
        /// </summary>
        public override void LoadCountersList()
        {
            var c0 = new Counter(CounterType.DeviceTotalImpressions);
            c0.Total = SnmpHelper.GetResponseInt32(OidGeneral, PrinterDevice);
            c0.Mono = c0.Total;
            Statistic.AddCounter(PrinterDevice, c0);

            var c1 = new Counter(CounterType.DevicePagesPrinted);
            c1.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", PrinterDevice);
            c1.Mono = c1.Total;
            Statistic.AddCounter(PrinterDevice, c1);

            var c2 = new Counter(CounterType.DevicePagesCopied);
            c2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", PrinterDevice);
            c2.Mono = c2.Total;
            Statistic.AddCounter(PrinterDevice, c2);

            var c3 = new Counter(CounterType.DeviceMonochromeAndColorPrints);
            c3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", PrinterDevice);
            c3.Mono = c3.Total;
            Statistic.AddCounter(PrinterDevice, c3);

            var c4 = new Counter(CounterType.DeviceMonochromeAndColorCopies);
            c4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", PrinterDevice);
            c4.Mono = c4.Total;
            Statistic.AddCounter(PrinterDevice, c4);

            var c6 = new Counter(CounterType.DeviceMonochromeAndColorTotalMediaImpressionsSide1);
            c6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", PrinterDevice);
            c6.Mono = c6.Total;
            Statistic.AddCounter(PrinterDevice, c6);

            // The DeviceOldModel Total sums indexes 4 and 1 of the same table before Mono copies
            // it. For example, 700 and 300 give Total and Mono of 1000.
            var c7 = new Counter(CounterType.DeviceOldModel);
            c7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", PrinterDevice);
            c7.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", PrinterDevice);
            c7.Mono = c7.Total;
            Statistic.AddCounter(PrinterDevice, c7);

            // The counters from here to the end read column 6 of one table. Rows 1 to 10 each feed
            // one counter in order, cyan percent through black cartridge coverage. The row order
            // does not match the cartridge rows used by the 406ci model.
            var c9 = new Counter(CounterType.DeviceMonochromeCyanPercent);
            c9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", PrinterDevice);
            c9.Mono = c9.Total;
            Statistic.AddCounter(PrinterDevice, c9);

            var c10 = new Counter(CounterType.DeviceMonochromeMagentaPercent);
            c10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", PrinterDevice);
            c10.Mono = c10.Total;
            Statistic.AddCounter(PrinterDevice, c10);

            var c11 = new Counter(CounterType.DeviceMonochromeCyanCartridgeCoverage);
            c11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", PrinterDevice);
            c11.Mono = c11.Total;
            Statistic.AddCounter(PrinterDevice, c11);

            var c12 = new Counter(CounterType.DeviceBlackPercent);
            c12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", PrinterDevice);
            c12.Mono = c12.Total;
            Statistic.AddCounter(PrinterDevice, c12);

            var c13 = new Counter(CounterType.DeviceCyanPercent);
            c13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", PrinterDevice);
            c13.Mono = c13.Total;
            Statistic.AddCounter(PrinterDevice, c13);

            var c15 = new Counter(CounterType.DeviceMonochromeMagentaCartridgeCoverage);
            c15.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", PrinterDevice);
            c15.Mono = c15.Total;
            Statistic.AddCounter(PrinterDevice, c15);

            var c17 = new Counter(CounterType.DeviceMonochromeYellowPercent);
            c17.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", PrinterDevice);
            c17.Mono = c17.Total;
            Statistic.AddCounter(PrinterDevice, c17);

            var c19 = new Counter(CounterType.DeviceMonochromeYellowCartridgeCoverage);
            c19.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", PrinterDevice);
            c19.Mono = c19.Total;
            Statistic.AddCounter(PrinterDevice, c19);

            var c21 = new Counter(CounterType.DeviceBlackToner);
            c21.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", PrinterDevice);
            c21.Mono = c21.Total;
            Statistic.AddCounter(PrinterDevice, c21);

            var c22 = new Counter(CounterType.DeviceMonochromeBlackCartridgeCoverage);
            c22.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", PrinterDevice);
            c22.Mono = c22.Total;
            Statistic.AddCounter(PrinterDevice, c22);

            // Rows 11 and 12 are added together. For example, 40 and 60 give Total and Mono of
            // 100.
            var c23 = new Counter(CounterType.DeviceMonoChromeBlackPercent);
            c23.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", PrinterDevice);
            c23.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", PrinterDevice);
            c23.Mono = c23.Total;
            Statistic.AddCounter(PrinterDevice, c23);
        }

        /// <summary>
        /// Keeps the base supply list. A supply whose description contains "tk" in any case and has
        /// no part number takes its description as the part number.
        /// </summary>
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (var s in PrinterDevice.SuppliesList)
            {
                if (s.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(s.PartNumber))
                {
                    s.PartNumber = s.Description;
                }
            }
        }
    }
}
