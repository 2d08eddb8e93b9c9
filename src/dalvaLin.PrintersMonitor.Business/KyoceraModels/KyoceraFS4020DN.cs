/*
 * Reads one device's page counters over SNMP, adds them to its statistics, and then fills in
 * missing supply part numbers. The constructor stores the device that every later query targets.
 * LoadCountersList issues one integer query per value, builds a Counter for each CounterType and
 * hands each to Statistic.AddCounter. LoadSuppliesList lets the base class build the supplies list
 * and then patches entries in printerDevice.SuppliesList, so the base call has to run first.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraFS4020DN : KyoceraStatistics
	{
		public KyoceraFS4020DN(PrinterDevice printerDevice)
		{
			// Stored in the inherited field, so that the OidGeneral read and every SnmpHelper call
			// below query this device.
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
		}
		public override void LoadCountersList()
		{
			Counter counter = new Counter(CounterType.TotalAllPages);
			// TotalAllPages sets only Total, read from the inherited OidGeneral; Mono and Color
			// are left as the Counter constructor sets them.
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, counter);
			Counter counter2 = new Counter(CounterType.EngineCycle);
			counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.43.10.1.1.12.1.1", printerDevice);
			// The engine-cycle figure is read once and copied into Mono, so Total and Mono match;
			// Color is never assigned.
			counter2.Mono = counter2.Total;
			Statistic.AddCounter(printerDevice, counter2);
			Counter counter3 = new Counter(CounterType.Mono);
			// Counters 3 to 10 read one table by index: column 6 goes into Total, column 7 into
			// Mono and column 8 into Color, and the last index (1 to 9) picks the counter type.
			counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
			counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
			counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
			// When IsColor is false and both splits read 0, the total counts as mono: Total 12000,
			// Mono 0, Color 0 gives Mono 12000. Any nonzero split is kept as read, and the
			// counters after this one get no such fallback.
			if (!PrinterDevice.IsColor && counter3.Mono == 0 && counter3.Color == 0)
			{
				counter3.Mono = counter3.Total;
			}
			Statistic.AddCounter(printerDevice, counter3);
			Counter counter4 = new Counter(CounterType.MonoDuplex);
			counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
			counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
			counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
			Statistic.AddCounter(printerDevice, counter4);
			Counter counter5 = new Counter(CounterType.Copy);
			counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
			counter5.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
			counter5.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter5);
			Counter counter6 = new Counter(CounterType.CopyDuplex);
			counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
			counter6.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
			counter6.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
			Statistic.AddCounter(printerDevice, counter6);
			Counter counter7 = new Counter(CounterType.ScannedPagesCopy);
			counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
			counter7.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
			counter7.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
			Statistic.AddCounter(printerDevice, counter7);
			Counter counter8 = new Counter(CounterType.Fax);
			counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
			counter8.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
			counter8.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
			Statistic.AddCounter(printerDevice, counter8);
			Counter counter9 = new Counter(CounterType.FaxDuplex);
			counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
			counter9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
			counter9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
			Statistic.AddCounter(printerDevice, counter9);
			Counter counter10 = new Counter(CounterType.TotalPrinter);
			counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
			// TotalPrinter sums indexes 8 and 9 of each column: totals of 3000 and 500 give 3500.
			// The Mono and Color lines below pair the same two indexes.
			counter10.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
			counter10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
			counter10.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
			counter10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
			counter10.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
			Statistic.AddCounter(printerDevice, counter10);
		}
		public override void LoadSuppliesList()
		{
			// Fills printerDevice.SuppliesList, and the loop below only adjusts entries this call
			// created.
			base.LoadSuppliesList();
			foreach (Supply supplies in printerDevice.SuppliesList)
			{
				// An entry is changed only when its description contains "tk" in any case and its
				// PartNumber is null or empty; it then takes the full description. Entries that
				// already have a part number stay as they are, and Description must be non-null or
				// ToLower throws.
				if (supplies.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supplies.PartNumber))
				{
					supplies.PartNumber = supplies.Description;
				}
			}
		}
	}
}
