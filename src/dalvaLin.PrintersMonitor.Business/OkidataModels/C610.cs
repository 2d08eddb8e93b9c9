/*
 * Collects supply and counter readings for one printer model over SNMP and records them on the
 * device. LoadSuppliesList lets the base class build the supply list, then adjusts each entry in
 * place. Cartridges and drums with no colorant get StatusRemain recalculated, and supplies that
 * are neither toner nor counted in impressions get MaxCapacity -2. LoadCountersList reads vendor
 * counters one group at a time and adds one Counter per group through Statistic.AddCounter. The
 * duplex groups reuse page totals read earlier in the same call, so the order of the groups
 * matters.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
    /// <summary>
    /// Model-specific reader that takes OidGeneral, the shared supply logic and the _printerDevice
    /// field that both methods read and write from the base class.
    /// </summary>
    public class C610 : OkidataStatistics            //Total = AF  => AF1 => general.OID de total
    {
        /// <summary>
        /// Stores the device that both Load methods read from and write into, and logs which device
        /// is being read.
        /// </summary>
        public C610(PrinterDevice printerDevice)
        {
            _printerDevice = printerDevice;
            AgentSDK.Log.Debug($"Reading => {_printerDevice.Manufacturer}, {_printerDevice.Model}, {_printerDevice.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Runs after the base pass, so every supply here already has its Type, ColorantValue,
            // MaxCapacity and Level set.
            foreach (Supply supply in _printerDevice.SuppliesList)
            {
                // ToLower makes the match case-insensitive, so "NoApply" and "noapply" both hit;
                // ColorantValue must be non-null here.
                if (supply.Type == SupplyType.Cartridge && supply.ColorantValue.ToLower() == "noapply")           //If NoApply, recalculate StatusRemain from MaxCapacity and Level
                    supply.StatusRemain = supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);

                if (supply.Type == SupplyType.Drum && supply.ColorantValue.ToLower() == "noapply")           //If NoApply, recalculate StatusRemain from MaxCapacity and Level
                    supply.StatusRemain = supply.CalcStatusSupply(supply.MaxCapacity, supply.Level, false);

                // Runs after the two recalculations above, so they still use the real MaxCapacity.
                // A supply that is not toner and not measured in impressions then gets -2, the
                // value the C6150 reader also uses for a capacity it could not read.
                if (supply.Unit != (int)SupplyUnit.Impressions && (supply.Type != SupplyType.Toner))
                    supply.MaxCapacity = -2;
            }
        }

        public override void LoadCountersList()
        {
            // Get Total serial
            Counter statistic = new Counter(CounterType.TotalImpressions);
            statistic.Total = SnmpHelper.GetResponseInt32(OidGeneral, _printerDevice, 0);     //OID of Total of the printer. 
            // The two UI page values are read here, before the first counter is added, and held
            // until the TotalPagesUI group further down.
            int tempColor = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", _printerDevice, 0);
            int tempMono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, statistic);

            // pageTotalPrinted (1000)
            statistic = new Counter(CounterType.TotalPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", _printerDevice, 0);
            // Total is the sum of the two reads, not a separate value from the device.
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);
            // Kept so the duplex group below can subtract from these color and mono page counts.
            Counter totalPages = statistic;

            //pageTotalCompressed (12)
            statistic = new Counter(CounterType.TotalDuplexPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.100", _printerDevice, 0);
            statistic.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.100", _printerDevice, 0);
            // Two readings are summed, subtracted from the page count and the remainder doubled.
            // With 1000 color pages and readings 300 and 100, Color becomes (1000 - 400) * 2 =
            // 1200.
            statistic.Color = (totalPages.Color - statistic.Color) * 2;
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.100", _printerDevice, 0);
            statistic.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.100", _printerDevice, 0);
            // The mono side repeats the step: 500 mono pages with readings 150 and 50 give (500 -
            // 200) * 2 = 600.
            statistic.Mono = (totalPages.Mono - statistic.Mono) * 2;
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageMonoPrinted (5)
            statistic = new Counter(CounterType.TotalMonoPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.3", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.3", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);
            // Kept for the mono duplex group, which repeats the subtract-and-double step against
            // these values.
            Counter monoPages = statistic;

            // pageMonoCompressed (1002)
            statistic = new Counter(CounterType.TotalDuplexMonoPages);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.3", _printerDevice, 0);
            statistic.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.3", _printerDevice, 0);
            // With monoPages.Color 500 and readings 200 and 50, this gives (500 - 250) * 2 = 500.
            statistic.Color = (monoPages.Color - statistic.Color) * 2;
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.3", _printerDevice, 0);
            statistic.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.3", _printerDevice, 0);
            statistic.Mono = (monoPages.Mono - statistic.Mono) * 2;
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // pageUiPrinted (1001)
            statistic = new Counter(CounterType.TotalPagesUI);
            // Uses the values read near the top of the method instead of reading them again.
            statistic.Color = tempColor;
            statistic.Mono = tempMono;
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // IMPRESSÕES POR COMPONENTE
            // Get tonerCMY (1003)
            statistic = new Counter(CounterType.TotalEngineTonerCMO);
            // Each engine component group stores one read in Color and one in Mono, then sums them
            // into Total; no total is read from the device.
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // Get tonerBlack (1004)
            statistic = new Counter(CounterType.TotalEngineTonerBlack);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // Get photoYellow (1005)
            statistic = new Counter(CounterType.TotalEnginePhotoYellow);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // Get photoRed (1006)
            statistic = new Counter(CounterType.TotalEnginePhotoMono);
            statistic.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1", _printerDevice, 0);
            statistic.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1", _printerDevice, 0);
            statistic.Total = statistic.Mono + statistic.Color;
            Statistic.AddCounter(_printerDevice, statistic);

            // Get fuseri (1007)
            statistic = new Counter(CounterType.TotalEngineFuseri);
            // The last three components have a single reading, stored only in Total; Color and
            // Mono keep whatever the Counter constructor set.
            statistic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, statistic);

            // Get trans (1008)
            statistic = new Counter(CounterType.TotalEngineTrans);
            statistic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, statistic);

            // Get photoTotal (4)
            statistic = new Counter(CounterType.TotalEngineDrum);
            statistic.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1", _printerDevice, 0);
            Statistic.AddCounter(_printerDevice, statistic);

        }
    }

}
