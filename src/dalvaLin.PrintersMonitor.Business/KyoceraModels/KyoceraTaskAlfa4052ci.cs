/*
 * Models a colour multifunction device with fixed capability flags. Its firmware string is made of
 * eight SNMP reads. After the base supplies load, each toner part number is set from the toner's
 * description. Counter loading runs the base loader, strips three counter types from the result
 * and re-adds them from this model's own addresses, then appends further total-only counters.
 */
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraTaskAlfa4052ci : KyoceraStatistics
	{
		public KyoceraTaskAlfa4052ci(PrinterDevice printerDevice)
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
			printerDevice.IsColor = true;
		}

		public override void GetIsDuplex()
		{
			printerDevice.IsDuplex = true;
		}

		public override void GetIsScan()
		{
			printerDevice.IsScan = true;
		}

		public override string GetFirmwareVersion()
		{
			try
			{
				// Joins eight reads with "¬" and no labels, taking indices 1 to 5 and 11 to 13. If
				// any read throws, the whole result becomes an empty string.
				return SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.11", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.12", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.13", printerDevice).ToString();
			}
			catch
			{
				return string.Empty;
			}
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
			foreach (Supply supplies in printerDevice.SuppliesList)
			{
				if (supplies.Type == SupplyType.Toner)
				{
					// Unlike a conditional fill, this overwrites any part number the base set on
					// toner entries.
					supplies.PartNumber = supplies.Description;
				}
			}
		}

		public override void LoadCountersList()
		{
			// The base result is loaded first so the removals below have something to act on.
			base.LoadCountersList();
			// Iterating a ToList copy lets Remove change the live list without altering the
			// collection being enumerated. Every item is visited, so duplicates of a removed type
			// are each removed.
			foreach (Counter item in printerDevice.CountersList.ToList())
			{
				if (item.Type == CounterType.TotalPrintsPlusCopies)
				{
					printerDevice.CountersList.Remove(item);
				}
				if (item.Type == CounterType.ReceivedFax)
				{
					printerDevice.CountersList.Remove(item);
				}
				if (item.Type == CounterType.Scan)
				{
					printerDevice.CountersList.Remove(item);
				}
			}
			// These three types were just removed, so adding them here leaves one entry of each,
			// built from this model's reads.
			Counter counter = new Counter(CounterType.TotalPrintsPlusCopies);
			counter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, counter);
			Counter counter2 = new Counter(CounterType.ReceivedFax);
			counter2.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter2);
			Counter counter3 = new Counter(CounterType.Scan);
			counter3.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter3);
			// The sum is scan, received-fax and sent-fax reads. With 200, 30 and 20 it is 250, and
			// it reuses the scan and received-fax addresses read above.
			Counter counter4 = new Counter(CounterType.TotalScansAndFaxes);
			counter4.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.4.1.1.1", printerDevice);
			counter4.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.3", printerDevice);
			counter4.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.3.1.1.2", printerDevice);
			Statistic.AddCounter(printerDevice, counter4);
			Counter counter5 = new Counter(CounterType.FaxImpression);
			counter5.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter5);
			// The next three counters read row 1 of tables 10, 11 and 12. The three after them
			// read row 3 of the same tables.
			Counter counter6 = new Counter(CounterType.MailBoxParameters);
			counter6.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter6);
			Counter counter7 = new Counter(CounterType.StatusLcd);
			counter7.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter7);
			Counter counter8 = new Counter(CounterType.JobLogList);
			counter8.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", printerDevice);
			Statistic.AddCounter(printerDevice, counter8);
			Counter counter9 = new Counter(CounterType.PCFax);
			counter9.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter9);
			Counter counter10 = new Counter(CounterType.ScanToUsbTransfers);
			counter10.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter10);
			Counter counter11 = new Counter(CounterType.ScanToNetworkTransfers);
			counter11.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", printerDevice);
			Statistic.AddCounter(printerDevice, counter11);
		}
	}
}
