/*
 * Reuses the inherited counter reading, then changes some counters and adds an engine-cycle
 * counter. The firmware version is built from two SNMP values joined into one string. The base
 * call in LoadCountersList must come first, because the loop rewrites the counters it placed in
 * printerDevice.CountersList.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraFS4300dn : KyoceraStatistics
	{
		public KyoceraFS4300dn(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
		}
		public override string GetFirmwareVersion()
		{
			// Returns "System:<first>¬Engine:<second>", with ¬ as the separator between the two
			// parts.
			return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬Engine:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString();
		}
		public override void LoadCountersList()
		{
			base.LoadCountersList();
			foreach (Counter counters in printerDevice.CountersList)
			{
				// For the Mono and Fax counters, Mono is overwritten with Total, whatever split
				// the base read.
				if (counters.Type == CounterType.Mono || counters.Type == CounterType.Fax)
				{
					counters.Mono = counters.Total;
				}
			}
			Counter counter = new Counter(CounterType.EngineCycle);
			counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", printerDevice);
			counter.Mono = counter.Total;
			Statistic.AddCounter(printerDevice, counter);
		}
	}
}
