/*
 * Reads one device's page counters over SNMP into Counter objects, adds each to its statistics,
 * and patches supply part numbers after the inherited supplies reading. The constructor stores the
 * device that every query uses. Unlike a single engine-cycle read, the engine-cycle total here is
 * the sum of two separate values. The other counters come from one table, where the column chooses
 * the Total, Mono or Color field and the last index chooses the counter type.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraFS5100DN : KyoceraStatistics
	{
		public KyoceraFS5100DN(PrinterDevice printerDevice)
		{
			// Every SnmpHelper call and the OidGeneral read below use this stored device.
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {printerDevice.Manufacturer}, {printerDevice.Model}, {printerDevice.IpAddressResolved}");
		}
		public override void LoadCountersList()
		{
			Counter counter = new Counter(CounterType.TotalAllPages);
			// Only Total is set for TotalAllPages; its Mono and Color keep their defaults.
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, counter);
			Counter counter2 = new Counter(CounterType.EngineCycle);
			counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1", printerDevice);
			counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2", printerDevice);
			// The engine-cycle Total is derived: Mono 9000 plus Color 0 gives 9000.
			counter2.Total = counter2.Mono + counter2.Color;
			Statistic.AddCounter(printerDevice, counter2);
			Counter counter3 = new Counter(CounterType.Mono);
			// Indexes 1 to 9 below map to the counter types in order, and index 8 and 9 are merged
			// into TotalPrinter at the end.
			counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
			counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
			counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
			// A device with IsColor false that reports 0 for both splits has its total counted as
			// mono: Total 5000 gives Mono 5000. If either split is nonzero, the values are kept as
			// read.
			if (!PrinterDevice.IsColor && counter3.Mono == 0 && counter3.Color == 0)
			{
				counter3.Mono = counter3.Total;
			}
			Statistic.AddCounter(printerDevice, counter3);
			Counter counter4 = new Counter(CounterType.MonoDuplex);
			// The duplex, copy, scan and fax counters store their splits as read, with no fallback
			// when both are 0.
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
			// Each column adds index 9 onto index 8: Mono values of 1200 and 300 give a
			// TotalPrinter Mono of 1500.
			counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
			counter10.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
			counter10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
			counter10.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
			counter10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
			counter10.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
			Statistic.AddCounter(printerDevice, counter10);
		}
		public override void LoadSuppliesList()
		{
			// The base builds SuppliesList before the loop below edits its entries.
			base.LoadSuppliesList();
			foreach (Supply supplies in printerDevice.SuppliesList)
			{
				// Any description containing "tk", case ignored, becomes the part number when none
				// is set. An existing part number is never replaced, and a null Description would
				// make ToLower throw.
				if (supplies.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supplies.PartNumber))
				{
					supplies.PartNumber = supplies.Description;
				}
			}
		}
	}
}
