/*
 * Describes one colour multifunction model. Its capability flags are fixed rather than queried,
 * and its firmware string joins four SNMP values with "¬". Supplies and counters are first loaded
 * by the base class, then adjusted here. The overrides walk SuppliesList and CountersList, so they
 * depend on the base loader having filled those lists. Supplies get part numbers by colorant.
 * Counters get type and value corrections and six extra 5_x counters plus a LifeCount.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraCS2552ci : KyoceraStatistics
	{
		/// <summary>
		/// Each capability getter sets its flag to true unconditionally, with no SNMP query.
		/// </summary>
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
			this.printerDevice.IsColor = true;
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
				// Firmware entries 1, 2, 3 and 7 are joined in that order, giving a string shaped
				// like "a¬b¬c¬d".
				string text = SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.1", this.printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.2", this.printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.3", this.printerDevice).ToString();
				string text2 = text;
				text = text2 + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.1347.42.5.4.1.5.7", this.printerDevice).ToString();
				result = text;
			}
			catch
			{
				// Any exception while reading yields an empty string, so a partly built version is
				// never returned.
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
					// The colorant match ignores case. Cyan, magenta, yellow and black read
					// entries 1 to 4 of the standard Printer MIB supplies description column,
					// which assumes the device lists its supplies in that order. Supplies with any
					// other colorant keep their existing part number.
					if (supply.ColorantValue.Equals("cyan", StringComparison.InvariantCultureIgnoreCase))
					{
						supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", this.printerDevice).ToString();
					}
					else if (supply.ColorantValue.Equals("magenta", StringComparison.InvariantCultureIgnoreCase))
					{
						supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.2", this.printerDevice).ToString();
					}
					else if (supply.ColorantValue.Equals("yellow", StringComparison.InvariantCultureIgnoreCase))
					{
						supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.3", this.printerDevice).ToString();
					}
					else if (supply.ColorantValue.Equals("black", StringComparison.InvariantCultureIgnoreCase))
					{
						supply.PartNumber = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.4", this.printerDevice).ToString();
					}
				}
			}
		}

		public override void LoadCountersList()
		{
			base.LoadCountersList();
			foreach (Counter counter in this.printerDevice.CountersList)
			{
				// On the general counter the Mono and Color values are zeroed so that only Total
				// is kept. A 3_3 counter is retyped in place as 3_5.
				if (counter.Type.Equals(CounterType.TotalPages_1_1))
				{
					counter.Mono = (counter.Color = 0);
				}
				else if (counter.Type.Equals(CounterType.TotalPages_3_3))
				{
					counter.Type = CounterType.TotalPages_3_5;
				}
			}
			// The loop runs before these additions, so the new counters are not adjusted by it.
			// 5_13 to 5_15 read index 1 of columns 10, 11 and 12, and 5_16 to 5_18 read index 3 of
			// the same columns. Only Total is set on them.
			Counter counter2 = new Counter(CounterType.TotalPages_5_13)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.1", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.TotalPages_5_14)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.1", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.TotalPages_5_15)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.1", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.TotalPages_5_16)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.10.1.3", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.TotalPages_5_17)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.11.1.3", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.TotalPages_5_18)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.1.1.1.12.1.3", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.LifeCount)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
		}

		public KyoceraCS2552ci(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));
		}
	}
}
