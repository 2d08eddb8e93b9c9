/*
 * Specializes the inherited statistics reader for another model, setting a part number on
 * maintenance-kit supplies and adding two counters read over SNMP after the base loads run.
 */
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels;
public class KyoceraEcosysP2040dw : KyoceraStatistics
{
	public KyoceraEcosysP2040dw(Monitor.Business.PrinterDevice printerDevice)
	{
		this._printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();

		foreach (var item in this._printerDevice.SuppliesList)
		{
			// Unlike the stepwise loop in the other model, every KIT supply gets the same part
			// number, with one SNMP read per match.
			if (item.Type == SupplyType.KIT)
			{
				item.PartNumber =
					SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this._printerDevice).ToString();
			}
		}
	}
	    public override void LoadCountersList()
    {
        base.LoadCountersList();

        var totalImpressions = new Monitor.Business.Counters.Counter(CounterType.Mono)
        {Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", this._printerDevice), };

        // Only this counter mirrors Total into Mono; the document counter below leaves Mono unset.
        totalImpressions.Mono = totalImpressions.Total;
        Statistic.AddCounter(this._printerDevice, totalImpressions);

        var totalPrints = new Monitor.Business.Counters.Counter(CounterType.NumDocuments_Total_0)
        {
            Total = SnmpHelper.GetResponseInt32(
                ".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this._printerDevice)
        };

        Statistic.AddCounter(this._printerDevice, totalPrints);
    }
}
