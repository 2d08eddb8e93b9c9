/*
 * Replaces the inherited counter reading with just two counters and leaves the inherited supplies
 * reading unchanged. The engine-cycle total is built from two separate SNMP reads.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraFS5030N : KyoceraStatistics
	{
		public KyoceraFS5030N(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
		}
		public override void LoadCountersList()
		{
			Counter counter = new Counter(CounterType.TotalAllPages);
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, counter);
			// Reassigning the variable does not touch the TotalAllPages counter that was already
			// added.
			counter = new Counter(CounterType.EngineCycle);
			counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printerDevice);
			counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printerDevice);
			// Total is derived rather than read: Mono 8000 and Color 200 give Total 8200.
			counter.Total = counter.Mono + counter.Color;
			Statistic.AddCounter(printerDevice, counter);
		}
		public override void LoadSuppliesList()
		{
			// Only defers to the base class; no supply entry is altered here.
			base.LoadSuppliesList();
		}
	}
}
