/*
 * Adapts the base statistics to this mono model. After the base supply load, it fills part numbers
 * for Other supplies and renames image units as drums. Its counters add A4 and tabloid totals on
 * top of the HPFutureSmartDefault counters.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
    public class HPLaserJet700M712 : HPStatistics
    {
        public HPLaserJet700M712(PrinterDevice printerDevice)
        {
            Printer = printerDevice;
            AgentSDK.Log.Debug($"Reading => {Printer.Manufacturer}, {Printer.Model}, {Printer.IpAddressResolved}");
        }

        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();

            foreach (Supply item in Printer.SuppliesList)
            {
                if (item.Type == SupplyType.Other)
                {
                    // Every Other supply reads this same OID, so each one gets the same part
                    // number: the last space-separated word of the response, e.g. "Black Cartridge
                    // AB123C" gives "AB123C".
                    string oid = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", Printer).ToString();
                    item.PartNumber = oid.Split(' ')[oid.Split(' ').Length - 1];
                }

                if (item.Type == SupplyType.ImageUnit)
                {
                    item.Type = SupplyType.Drum;
                }

            }
        }

        public override void LoadCountersList()
        {
            new HPFutureSmartDefault(Printer).LoadCountersList();

            // Each size counter fills only Total and is added after the default counters.
            Counter cA4 = new Counter(CounterType.PaperA4);
            cA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.26.0", Printer);
            Statistic.AddCounter(Printer, cA4);
            Counter cTabloid = new Counter(CounterType.PaperTabloid);
            cTabloid.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.16.1.1.1.27.0", Printer);
            Statistic.AddCounter(Printer, cTabloid);

        }
    }
}
