/*
 * Extends the inherited statistics reader: supplies are loaded by the base and then adjusted in
 * place, while counters are built here from SNMP reads and added to the device through
 * Statistic.AddCounter.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	/// <summary>
	/// Uses the base supplies and reads two counters itself.
	/// </summary>
	public class ES7411 : OkidataStatistics
	{
		public ES7411(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		public override void LoadCountersList()
		{
			// The general page counter carries only Total, read from the inherited OidGeneral;
			// Mono and Color are not set on it here.
			Counter tempCounter = new Counter(CounterType.General_Pages);
			tempCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, tempCounter);
			tempCounter = new Counter(CounterType.BW_ChartMaxWidthStandard);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", printerDevice);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", printerDevice);
			// Total is derived, e.g. 1200 mono + 300 colour gives 1500.
			tempCounter.Total = tempCounter.Mono + tempCounter.Color;
			Statistic.AddCounter(printerDevice, tempCounter);
		}

		public override void LoadSuppliesList()
		{
			// The base load must run first, because the loop below only retypes the entries the
			// base has already placed in SuppliesList.
			base.LoadSuppliesList();
			foreach (Supply supply in printerDevice.SuppliesList)
			{
				// Entries loaded as drums are reported as fusing units on this model.
				if (supply.Type == SupplyType.Drum)
				{
					supply.Type = SupplyType.FusingUnit;
				}
			}
		}
	}
}
