/*
 * Describes another colour multifunction model with fixed capability flags and a labelled firmware
 * string. After the base loaders run, it adjusts the base counters and derives a TotalPages_1_5
 * sum from three counter types. It then adds a LifeCount read directly over SNMP.
 */
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.KyoceraModels
{
	public class KyoceraCS3252ci : KyoceraStatistics
	{
		public override void GetIsColor()
		{
			this.printerDevice.IsColor = true;
		}

		public override void GetIsCopier()
		{
			this.printerDevice.IsCopier = true;
		}

		public override void GetIsDuplex()
		{
			this.printerDevice.IsDuplex = true;
		}

		public override void GetIsFax()
		{
			this.printerDevice.IsFax = true;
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
				// Each firmware part gets a label and parts are separated by the '¬' character,
				// for example "System x¬Engine y¬Panel z¬Internet Browser w".
				result = string.Concat(new object[]
				{
					"System ",
					this.GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.1"),
					'¬',
					"Engine ",
					this.GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.2"),
					'¬',
					"Panel ",
					this.GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.3"),
					'¬',
					"Internet Browser ",
					this.GetResponseSnmp(".1.3.6.1.4.1.1347.42.5.4.1.5.7")
				});
			}
			catch
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// This override adds nothing beyond the base supplies loading.
		/// </summary>
		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
		}

		public override void LoadCountersList()
		{
			base.LoadCountersList();
			int total = 0;
			using (List<Counter>.Enumerator enumerator = this.printerDevice.CountersList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Counter counter = enumerator.Current;
					bool isGeneral = counter.Type.Equals(CounterType.TotalPages_1_1);
					if (isGeneral)
					{
						counter.Mono = (counter.Color = 0);
					}
					// A 3_3 counter is renamed to 3_5 and added to the sum here. The following
					// check sees the new 3_5 type, which is not in its list, so the counter is not
					// added twice. A counter that was already 3_5 before the loop is not summed.
					bool isRenamed = counter.Type.Equals(CounterType.TotalPages_3_3);
					if (isRenamed)
					{
						counter.Type = CounterType.TotalPages_3_5;
						total += counter.Total;
					}
					// Example: 3_2 = 50, 3_4 = 30 and a renamed 3_3 = 20 give total 100.
					bool isSummed = counter.Type.Equals(CounterType.TotalPages_3_2) || counter.Type.Equals(CounterType.TotalPages_3_4);
					if (isSummed)
					{
						total += counter.Total;
					}
				}
			}
			// The 1_5 counter is added after the loop, so it is never part of its own sum. It is 0
			// when no counter matched.
			Counter counter2 = new Counter(CounterType.TotalPages_1_5)
			{
				Total = total
			};
			Statistic.AddCounter(this.printerDevice, counter2);
			counter2 = new Counter(CounterType.LifeCount)
			{
				Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.1347.42.2.5.1.1.2.1", this.printerDevice)
			};
			Statistic.AddCounter(this.printerDevice, counter2);
		}

		/// <summary>
		/// Reads one OID for this device and returns the response as text.
		/// </summary>
		private string GetResponseSnmp(string oid)
		{
			return SnmpHelper.GetResponse(oid, this.printerDevice).ToString();
		}

		public KyoceraCS3252ci(dalvaLin.Monitor.Business.PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			AgentSDK.Log.Debug(string.Format("Reading => {0}, {1}, {2}", this.printerDevice.Manufacturer, this.printerDevice.Model, this.printerDevice.IpAddressResolved));
		}
	}
}
