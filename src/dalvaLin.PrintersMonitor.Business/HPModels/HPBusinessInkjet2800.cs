/*
 * Reads supply levels and page counters for one HP inkjet model over SNMP, with one query per
 * value. The base class fills the supplies list first. Each entry's StatusRemain is then
 * overwritten from the printer-MIB level column. Counters are built here and registered on the
 * device through Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using CounterType = dalvaLin.Monitor.Business.Counters.CounterType;
using SupplyType = dalvaLin.Monitor.Business.Supplies.SupplyType;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels;

internal class HPBusinessInkjet2800 : HPStatistics
{
    public HPBusinessInkjet2800(PrinterDevice printerDevice)
    {
        this.printerDevice = printerDevice;
        AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
    }
    public override void LoadSuppliesList()
    {
        base.LoadSuppliesList();

        var oidsuppliesLevelRemain = ".1.3.6.1.2.1.43.11.1.1.9.1.";
        for (var i = 0; i < printerDevice.SuppliesList.Count; i++)
        {
            printerDevice.SuppliesList[i].MaxCapacity = -2; //This printer return calibrated value

            // The supply at list position i reads OID suffix i + 1, so the first supply queries
            // ...9.1.1. The list order must therefore match the printer's own supply index order.
            printerDevice.SuppliesList[i].StatusRemain = SnmpHelper.GetResponseInt32(oidsuppliesLevelRemain + Convert.ToString(i + 1), printerDevice);
        }
    }
    public override void LoadCountersList()
    {
        #region All

        var allCounters = new Counter(CounterType.TotalPrints);
        // The total and colour counters query the same base-class OID, so both end up holding the
        // same number, copied into Color. The A4 counter below copies its total into Mono instead.
        allCounters.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        allCounters.Color = allCounters.Total;
        Statistic.AddCounter(printerDevice, allCounters);

        var allColor = new Counter(CounterType.ColorPrints);
        allColor.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
        allColor.Color = allColor.Total;
        Statistic.AddCounter(printerDevice, allColor);

        var cA4 = new Counter(CounterType.A4);
        cA4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.2.22.0", printerDevice);
        cA4.Mono = cA4.Total;
        Statistic.AddCounter(printerDevice, cA4);

        #endregion
    }
}
