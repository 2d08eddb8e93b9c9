/*
 * Models one multifunction device whose capabilities are fixed rather than probed, and reads its
 * firmware and usage counters over SNMP. The constructor stores the device on the inherited
 * printerDevice field, and every override then reads from and writes to that same object.
 * LoadSuppliesList lets the base class fill the supplies first and then patches part numbers.
 * LoadCountersList does not call the base counter loader: it builds each counter from one or more
 * SNMP integer reads and hands it to Statistic.AddCounter.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraTaskAlfa356ci : KyoceraStatistics
	{
		/// <summary>
		/// Each override reads printerDevice, so this assignment must happen before any of them
		/// runs; the debug line logs the manufacturer, model and resolved address.
		/// </summary>
		public KyoceraTaskAlfa356ci(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		/// <summary>
		/// The capability overrides assign constants instead of querying the device, so every unit
		/// read through this class reports copier, duplex, colour, fax and scan support.
		/// </summary>
		public override void GetIsCopier()
		{
			printerDevice.IsCopier = true;
		}

		public override void GetIsDuplex()
		{
			printerDevice.IsDuplex = true;
		}

		public override void GetIsColor()
		{
			printerDevice.IsColor = true;
		}

		public override void GetIsFax()
		{
			printerDevice.IsFax = true;
		}

		public override void GetIsScan()
		{
			printerDevice.IsScan = true;
		}

		/// <summary>
		/// Reads four values and joins them with labels, using "¬" as the separator. If the reads
		/// return A, B, C and D, the result is "System:A¬Mechanism:B¬Panel:C¬Internet Browser:D".
		/// </summary>
		public override string GetFirmwareVersion()
		{
			try
			{
				return "System:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬Mechanism:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬Panel:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬Internet Browser:" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", printerDevice).ToString();
			}
			catch
			{
				// Any exception from any of the four reads or ToString calls discards the whole
				// string, so callers get either all four parts or an empty string, never a partial
				// result.
				return string.Empty;
			}
		}

		public override void LoadSuppliesList()
		{
			// The base class must fill SuppliesList first, because the loop below only edits the
			// entries already there.
			base.LoadSuppliesList();
			foreach (Supply supplies in printerDevice.SuppliesList)
			{
				// The match ignores case because of ToLower, and it only fills a part number that
				// is null or empty, so part numbers the base already set are kept. A description
				// such as "Toner TK" with no part number gets the whole description as its part
				// number.
				if (supplies.Description.ToLower().Contains("tk") && string.IsNullOrEmpty(supplies.PartNumber))
				{
					supplies.PartNumber = supplies.Description;
				}
			}
		}

		/// <summary>
		/// Counters added here depend only on the reads below, because the base counter list is
		/// never loaded in this override.
		/// </summary>
		public override void LoadCountersList()
		{
			// OidGeneral comes from the base class; this counter sets only Total.
			Counter counter = new Counter(CounterType.TotalPrintsPlusCopies);
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, counter);
			// For copies, prints and scans, Mono is one read, Color sums two reads (index 3, then
			// index 2), and Total is computed. With Mono 100, 40 and 10, Color becomes 50 and
			// Total 150.
			Counter counter2 = new Counter(CounterType.Copies);
			counter2.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1", printerDevice);
			counter2.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3", printerDevice);
			counter2.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2", printerDevice);
			counter2.Total = counter2.Mono + counter2.Color;
			Statistic.AddCounter(printerDevice, counter2);
			// Same pattern as copies, on the table column ending 1.1.1 instead of 1.1.2.
			Counter counter3 = new Counter(CounterType.Prints);
			counter3.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1", printerDevice);
			counter3.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3", printerDevice);
			counter3.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2", printerDevice);
			counter3.Total = counter3.Mono + counter3.Color;
			Statistic.AddCounter(printerDevice, counter3);
			// Same pattern again, on the column ending 1.1.3.
			Counter counter4 = new Counter(CounterType.Scans);
			counter4.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.1", printerDevice);
			counter4.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.3", printerDevice);
			counter4.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.2.1.1.3.2", printerDevice);
			counter4.Total = counter4.Mono + counter4.Color;
			Statistic.AddCounter(printerDevice, counter4);
			// The next three counters set only Total, each from a single read.
			Counter counter5 = new Counter(CounterType.FaxImpression);
			counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter5);
			Counter counter6 = new Counter(CounterType.SentFax);
			counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
			Statistic.AddCounter(printerDevice, counter6);
			Counter counter7 = new Counter(CounterType.ScanToEmail);
			counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter7);
			// Scan Total is the sum of two reads, index 4 plus index 1.
			Counter counter8 = new Counter(CounterType.Scan);
			counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.4", printerDevice);
			counter8.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter8);
			// From here to NumberOfSentPagesFromMailboxPCScanData, each counter reads row n of
			// three parallel tables: Total from 6.1.n, Mono from 7.1.n and Color from 8.1.n. Total
			// is read rather than computed, so it need not equal Mono plus Color.
			Counter counter9 = new Counter(CounterType.Fax);
			counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", printerDevice);
			counter9.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", printerDevice);
			counter9.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter9);
			Counter counter10 = new Counter(CounterType.FaxPrintPaper);
			counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", printerDevice);
			counter10.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", printerDevice);
			counter10.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", printerDevice);
			Statistic.AddCounter(printerDevice, counter10);
			Counter counter11 = new Counter(CounterType.Lists);
			counter11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", printerDevice);
			counter11.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", printerDevice);
			counter11.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter11);
			Counter counter12 = new Counter(CounterType.Report);
			counter12.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", printerDevice);
			counter12.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", printerDevice);
			counter12.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", printerDevice);
			Statistic.AddCounter(printerDevice, counter12);
			Counter counter13 = new Counter(CounterType.NetworkFax);
			counter13.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", printerDevice);
			counter13.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", printerDevice);
			counter13.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", printerDevice);
			Statistic.AddCounter(printerDevice, counter13);
			Counter counter14 = new Counter(CounterType.NumberOfSentPagesFromMailboxPCScanData);
			counter14.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", printerDevice);
			counter14.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", printerDevice);
			counter14.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", printerDevice);
			Statistic.AddCounter(printerDevice, counter14);
			Counter counter15 = new Counter(CounterType.FaxTransmission);
			counter15.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", printerDevice);
			counter15.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", printerDevice);
			counter15.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", printerDevice);
			Statistic.AddCounter(printerDevice, counter15);
			// Network merges rows 8 and 9 of each of the three tables, adding them per field.
			Counter counter16 = new Counter(CounterType.Network);
			counter16.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", printerDevice);
			counter16.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", printerDevice);
			counter16.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", printerDevice);
			counter16.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", printerDevice);
			counter16.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", printerDevice);
			counter16.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", printerDevice);
			Statistic.AddCounter(printerDevice, counter16);
			// NetworkJobs does the same with rows 11 and 10.
			Counter counter17 = new Counter(CounterType.NetworkJobs);
			counter17.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", printerDevice);
			counter17.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", printerDevice);
			counter17.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", printerDevice);
			counter17.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", printerDevice);
			counter17.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", printerDevice);
			counter17.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", printerDevice);
			Statistic.AddCounter(printerDevice, counter17);
			GetSpecificColorLevel();
			// The last three counters read row 1 of tables 10, 11 and 12 as totals only.
			Counter counter18 = new Counter(CounterType.PCFax);
			counter18.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter18);
			Counter counter19 = new Counter(CounterType.ScanToUsbTransfers);
			counter19.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter19);
			Counter counter20 = new Counter(CounterType.ScanToNetworkTransfers);
			counter20.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter20);
		}
	}
}
