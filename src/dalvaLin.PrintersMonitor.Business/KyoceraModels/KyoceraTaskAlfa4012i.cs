/*
 * Models a device that reports as monochrome while still claiming copier, fax, duplex and scan
 * support. Supplies are loaded by the base class, and each toner entry is then rewritten from an
 * SNMP value. Counters are loaded by the base class and extended with copies, prints and fax
 * impressions, with Mono mirroring Total. The list is then post-processed in place.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraTaskAlfa4012i : KyoceraStatistics
	{
		public KyoceraTaskAlfa4012i(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		public override void GetIsCopier()
		{
			printerDevice.IsCopier = true;
		}

		public override void GetIsFax()
		{
			printerDevice.IsFax = true;
		}

		public override void GetIsColor()
		{
			printerDevice.IsColor = false;
		}

		public override void GetIsDuplex()
		{
			printerDevice.IsDuplex = true;
		}

		public override void GetIsScan()
		{
			printerDevice.IsScan = true;
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
			// The loop reads the same address again for every toner entry, so all toner entries
			// get the same text. A value X gives the description "Toner Black X" and the part
			// number X.
			string text = "";
			foreach (Supply supplies in printerDevice.SuppliesList)
			{
				if (supplies.Type == SupplyType.Toner)
				{
					text = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice).ToString();
					supplies.Description = "Toner Black " + text;
					supplies.PartNumber = text;
				}
			}
		}

		public override void LoadCountersList()
		{
			base.LoadCountersList();
			Counter counter = new Counter(CounterType.FaxImpression);
			counter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
			// Because the device is treated as monochrome, each added counter copies Total into
			// Mono.
			counter.Mono = counter.Total;
			Statistic.AddCounter(printerDevice, counter);
			Counter counter2 = new Counter(CounterType.Copies);
			counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", printerDevice);
			counter2.Mono = counter2.Total;
			Statistic.AddCounter(printerDevice, counter2);
			Counter counter3 = new Counter(CounterType.Prints);
			counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", printerDevice);
			counter3.Mono = counter3.Total;
			Statistic.AddCounter(printerDevice, counter3);
			// This loop runs after the adds, so it also visits the counters added above. It keeps
			// the total counter's Total but zeroes its split. It also changes ReceivedFax entries
			// to Scan in place rather than replacing them.
			foreach (Counter counters in printerDevice.CountersList)
			{
				if (counters.Type == CounterType.TotalPrintsPlusCopies)
				{
					counters.Mono = 0;
					counters.Color = 0;
				}
				if (counters.Type == CounterType.ReceivedFax)
				{
					counters.Type = CounterType.Scan;
				}
			}
		}
	}
}
