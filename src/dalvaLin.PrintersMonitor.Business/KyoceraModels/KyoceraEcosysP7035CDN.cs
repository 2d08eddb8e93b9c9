/*
 * Adjusts the Kyocera counter and supply readings for one printer model on top of what
 * KyoceraStatistics loads. LoadCountersList runs the base load and clears the Mono and Color split
 * on the Prints counters. It then reads three SNMP values into a PrintedPages counter.
 * LoadSuppliesList fills missing part numbers from supply descriptions.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
    internal class KyoceraEcosysP7035CDN : KyoceraStatistics
    {
        public KyoceraEcosysP7035CDN(PrinterDevice printerDevice)
        {
            this.PrinterDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {this.PrinterDevice.Manufacturer}, {this.PrinterDevice.Model}, {this.PrinterDevice.IpAddressResolved}");
        }

        public override void LoadCountersList()
        {
            base.LoadCountersList();

            // The Prints totals are kept, and only their Mono and Color parts are reset to zero.
            foreach (var counter in PrinterDevice.CountersList)
            {
                if (counter.Type == CounterType.Prints)
                {
                    counter.Mono = 0;
                    counter.Color = 0;
                }
            }


            //QUANTIDADE IMPRESSÕES MONO E COLOR
            var cntStatistic1Total = new Counter(CounterType.PrintedPages);
            // Total is read from its own OID rather than summed from Mono and Color, so the three
            // values come from independent reads.
            cntStatistic1Total.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", PrinterDevice);
            cntStatistic1Total.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", this.PrinterDevice);
            cntStatistic1Total.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", this.PrinterDevice);

            Statistic.AddCounter(this.PrinterDevice, cntStatistic1Total);
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            foreach (var supply in PrinterDevice.SuppliesList)
            {
                // A description containing "tk" in any letter case is copied as the part number,
                // but only when no part number is already set.
                if (supply.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supply.PartNumber))
                {
                    supply.PartNumber = supply.Description;
                }
            }
        }
    }
}
