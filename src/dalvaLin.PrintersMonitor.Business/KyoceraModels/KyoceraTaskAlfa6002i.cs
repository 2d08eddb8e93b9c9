/*
 * Adapts the base KyoceraStatistics reading for one monochrome model. Capability flags are fixed,
 * and the firmware string is built from nine SNMP reads. After the base loads supplies and
 * counters, the first toner supply's part number is replaced, some base counters are removed or
 * have Mono set from Total, and four counters read over SNMP are added.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.Monitor.Business;
using FensaTra.SDK.Setup;
using System;
using System.Linq;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    public class KyoceraTaskAlfa6002i : KyoceraStatistics
    {
        /// <summary>
        /// Stores the device in the inherited field that all overrides here use, then logs which
        /// device is being read.
        /// </summary>
        public KyoceraTaskAlfa6002i(PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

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
            // Color is fixed to false, unlike the other capability flags, which are set to true.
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
            // Joins nine reads with "¬" placed between them, so no trailing separator is left to
            // trim.
            return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", printerDevice).ToString()
                + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", printerDevice).ToString();
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (Supply supply in printerDevice.SuppliesList)
            {
                // Only the first INKTONER supply is updated, and the break leaves any later toner
                // entries untouched. If the list has no toner supply, nothing changes.
                if (supply.Type == SupplyType.INKTONER)
                {
                    supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
                    break;
                }
            }
        }

        public override void LoadCountersList()
        {
            // The base loader fills CountersList first; the loop then adjusts what it added.
            base.LoadCountersList();

            // The loop iterates over a ToList snapshot, so removing items from CountersList inside
            // the loop does not disturb the enumeration.
            foreach (Counter item in printerDevice.CountersList.ToList())
            {
                if (item.Type.Equals(CounterType.COPIED_THE_DOCUMENT_FEEDER))
                {
                    printerDevice.CountersList.Remove(item);
                }
                // Apart from TOTAL_COPIED, COPY_SCAN_FROM_ADF and PRINT_JOBS, each base counter
                // reports its whole Total as Mono; a Total of 80 sets Mono to 80.
                if (item.Type != CounterType.TOTAL_COPIED &&
                    item.Type != CounterType.COPY_SCAN_FROM_ADF &&
                    item.Type != CounterType.PRINT_JOBS)
                {
                    item.Mono = item.Total;
                }
            }
            // The counters below are added after the loop, so they are not touched by it; each
            // sets Mono itself, except WET_PRINTED.
            var totalCount = new Counter(CounterType.PRINTER);
            totalCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
            totalCount.Mono = totalCount.Total;

            Statistic.AddCounter(printerDevice, totalCount);

            var count = new Counter(CounterType.COPY);
            count.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
            count.Mono = count.Total;

            Statistic.AddCounter(printerDevice, count);

            var scanCount = new Counter(CounterType.SCAN_TWO_SIDE);

            scanCount.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
            scanCount.Mono = scanCount.Total;

            Statistic.AddCounter(printerDevice, scanCount);

            var wetPrinted = new Counter(CounterType.WET_PRINTED);

            // Only Total is set for WET_PRINTED.
            wetPrinted.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);

            Statistic.AddCounter(printerDevice, wetPrinted);
        }
    }
}
