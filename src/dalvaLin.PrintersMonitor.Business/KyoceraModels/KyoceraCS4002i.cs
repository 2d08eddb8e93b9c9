/*
 * Describes a monochrome multifunction model: its capability flags are fixed, with IsColor false.
 * The firmware string joins entries 1 to 9 of the 42.5.4.1.5 table with "¬", and an empty string
 * is returned if any read fails. After the base loaders run, the black ink supply gets a part
 * number, and three counters read over SNMP are added with Mono equal to Total. Existing 3_3
 * counters are then retyped as 3_5.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraCS4002i : KyoceraStatistics
	{
		public override void GetIsCopier()
		{
			this.printerDevice.IsCopier = true;
		}

		public override void GetIsFax()
		{
			this.printerDevice.IsFax = true;
		}

		public override void GetIsColor()
		{
			// This model is reported as not colour, unlike the other capability flags, which are
			// all set to true.
			this.printerDevice.IsColor = false;
		}

		public override void GetIsDuplex()
		{
			this.printerDevice.IsDuplex = true;
		}

		public override void GetIsScan()
		{
			this.printerDevice.IsScan = true;
		}

		public override string GetFirmwareVersion()
		{
			string result;
			try
			{
				// Nine firmware entries, 1 to 9, are appended in index order, each preceded by "¬"
				// except the first.
				string text = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString();
				string text2 = text;
				text = text2 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString();
				string text3 = text;
				text = text3 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.4", this.printerDevice).ToString();
				string text4 = text;
				text = text4 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.5", this.printerDevice).ToString();
				string text5 = text;
				text = text5 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.6", this.printerDevice).ToString();
				string text6 = text;
				text = text6 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", this.printerDevice).ToString();
				string text7 = text;
				text = text7 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.8", this.printerDevice).ToString();
				string text8 = text;
				text = text8 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.9", this.printerDevice).ToString();
				result = text;
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
			using (List<Supply>.Enumerator enumerator = this.printerDevice.SuppliesList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Supply supply = enumerator.Current;
					// The supply is chosen by its SupplyType rather than by a colorant string.
					// Only Ink_Black reads entry 1 of the Printer MIB supplies description column.
					bool flag = supply.Type == SupplyType.Ink_Black;
					if (flag)
					{
						supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
					}
				}
			}
		}

		public override void LoadCountersList()
		{
			base.LoadCountersList();
			// Unlike the general counter, LifeCount here also copies Total into Mono. 1_2 and 1_3
			// read entries 2 and 1 of the 42.3 page table.
			Counter counter = new Counter(CounterType.LifeCount)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_1_2)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.2", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			counter = new Counter(CounterType.TotalPages_1_3)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.3.1.1.1.1.1", this.printerDevice)
			};
			counter.Mono = counter.Total;
			Statistic.AddCounter(this.printerDevice, counter);
			// The retyping runs after the three additions. Their types are LifeCount, 1_2 and 1_3,
			// so only counters already in the list with type 3_3 change to 3_5.
			foreach (Counter counter2 in this.printerDevice.CountersList)
			{
				bool flag = counter2.Type == CounterType.TotalPages_3_3;
				if (flag)
				{
					counter2.Type = CounterType.TotalPages_3_5;
				}
			}
		}

		public KyoceraCS4002i(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
		{
			// The device must be stored before logging, because the log line reads its
			// manufacturer, model and resolved address.
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));
		}
	}
}
