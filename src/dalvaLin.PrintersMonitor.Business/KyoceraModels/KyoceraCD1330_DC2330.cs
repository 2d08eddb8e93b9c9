/*
 * Reads one model family's page counters over SNMP and registers each one on the device with
 * Statistic.AddCounter. LoadCountersList does not call the base loader, so the counters added here
 * are the whole set this class contributes. It first reads a fixed group of counters from the 42.3
 * tables. It then probes entry 11 of the 42.2 ...6.1 table. Whether that answer parses as an
 * integer decides which of two type layouts the entries of that table are registered under. The
 * constructor only stores the device and logs it.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	/// <summary>
	/// Model-specific statistics reader that takes the device and shared behaviour from
	/// KyoceraStatistics and only replaces how counters are loaded.
	/// </summary>
	internal class KyoceraCD1330_DC2330 : KyoceraStatistics
	{
		public override void LoadCountersList()
		{
			// The general counter reads the inherited OidGeneral and sets only Total; Mono stays
			// at the Counter default.
			Counter counter = new Counter(CounterType.TotalPages_1_1)
			{
				Total = SnmpHelper.GetResponseInt32(OidGeneral, this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_1_2);
			// The chained assignment gives Mono and Total the same value, so this counter is
			// treated as all mono.
			counter.Total = (counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice));
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_1_3);
			counter.Total = (counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice));
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_1_4)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.4", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_3_2)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_3_4)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_3_5)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", this.printerDevice)
			};
			// TotalPages_3_5 is the sum of two entries. For example, 100 from entry 4 plus 20 from
			// entry 1 gives Total and Mono 120.
			counter.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", this.printerDevice);
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			// The text of entry 11 is only tested for being numeric; parsedValue is not used
			// afterwards. A numeric answer selects the ten-entry layout below, and anything else
			// selects the seven-entry layout after the return.
			string response = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", this.printerDevice).ToString();
			int parsedValue;
			if (int.TryParse(response, out parsedValue))
			{
				// Ten-entry layout: table entries 1 to 8 map in order to 4_1 to 4_8, and entries 9
				// and 10 map to 4_11 and 4_12.
				counter = new Counter(CounterType.TotalPages_4_1)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_2)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_3)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_4)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_5)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_6)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_7)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice)
				};
				counter.Mono = counter.Total;
				// For 4_7 the Mono copy from Total is replaced by entry 7 of the 7.1 table, and
				// Color comes from entry 7 of the 8.1 table. Total is still read on its own, so it
				// need not equal Mono plus Color.
				counter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", this.printerDevice);
				counter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", this.printerDevice);
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_8)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_11)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				counter = new Counter(CounterType.TotalPages_4_12)
				{
					Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", this.printerDevice)
				};
				counter.Mono = counter.Total;
				Statistic.AddCounter(this.printerDevice, counter);
				// Returning here keeps the seven-entry mapping below from also registering the
				// same OIDs under other types.
				return;
			}
			// Seven-entry layout: the same OIDs 6.1.1 to 6.1.7 map to 4_3, 4_4, 4_5, 4_6, 4_8,
			// 4_11 and 4_12. For example, entry 1 counts as 4_3 here but as 4_1 in the ten-entry
			// layout.
			counter = new Counter(CounterType.TotalPages_4_3)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_4_4)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_4_5)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_4_6)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_4_8)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_4_11)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_4_12)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
		}

		/// <summary>
		/// printerDevice must be set before logging, because the log line reads the manufacturer, model and
		/// resolved address from it.
		/// </summary>
		public KyoceraCD1330_DC2330(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));
		}
	}
}
