/*
 * Adjusts the generic Okidata statistics for one color duplex printer model. Capability flags are
 * set to fixed values, and the firmware string is built from two SNMP reads. The supply and
 * counter loaders call the base class first and then edit the lists it leaves on the shared
 * printerDevice, so that base call must stay ahead of the edits.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using System;
using System.Linq;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	public class ES6405PS : OkidataStatistics
	{
		/// <summary>
		/// Keeps the device that every override reads from and writes to, and logs which device is
		/// being read.
		/// </summary>
		public ES6405PS(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		/// <summary>
		/// The capability overrides write constants to the device without any SNMP query.
		/// </summary>
		public override void GetIsCopier()
		{
			printerDevice.IsCopier = false;
		}

		public override void GetIsFax()
		{
			printerDevice.IsFax = false;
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
			printerDevice.IsScan = false;
		}

		/// <summary>
		/// Joins the two reads with a ¬ separator, so "A" and "B" give "A¬B". An exception from
		/// either read yields an empty string rather than a partial result.
		/// </summary>
		public override string GetFirmwareVersion()
		{
			try
			{
				string language = SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.1.3160.0", printerDevice).ToString();
				string version = SnmpHelper.GetResponse(".1.3.6.1.4.1.2001.1.1.1.1.1.3170.0", printerDevice).ToString();
				return language + "¬" + version;
			}
			catch
			{
				return string.Empty;
			}
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();
			// After the base fill, black toner gets MaxCapacity -2 and any color image unit entry
			// is retyped as a transfer belt.
			foreach (Supply supply in printerDevice.SuppliesList)
			{
				if (supply.Type.Equals(SupplyType.TonerBlack))
				{
					supply.MaxCapacity = -2;
				}
				else if (supply.Type.Equals(SupplyType.ImageUnitColor))
				{
					supply.Type = SupplyType.TransferBelt;
				}
			}
		}

		public override void LoadCountersList()
		{
			base.LoadCountersList();
			Counter tempCounter;
			// Iterates over a ToList copy so entries can be removed from CountersList inside the
			// loop.
			foreach (Counter bwChartCounter in printerDevice.CountersList.ToList())
			{
				if (bwChartCounter.Type.Equals(CounterType.General_Pages))
				{
					// The general page counter keeps its total but has mono and color zeroed. The
					// two A3 types are dropped, and all other types pass through unchanged.
					bwChartCounter.Color = (bwChartCounter.Mono = 0);
				}
				else
				{
					if (!bwChartCounter.Type.Equals(CounterType.TotalImpressoesA3) && !bwChartCounter.Type.Equals(CounterType.ImpressoesA3PB))
					{
						continue;
					}
					printerDevice.CountersList.Remove(bwChartCounter);
				}
			}
			tempCounter = new Counter(CounterType.BW_ChartMaxWidthStandard);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", printerDevice);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", printerDevice);
			tempCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.5.100", printerDevice);
			Statistic.AddCounter(printerDevice, tempCounter);
			tempCounter = new Counter(CounterType.A4PDuplexImpressions_GDI);
			// Mono and Color are each the sum of two reads, so 120 and 30 give Mono 150. Total is
			// read on its own and is not derived from them.
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.9.102", printerDevice);
			tempCounter.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.10.102", printerDevice);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.7.102", printerDevice);
			tempCounter.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.8.102", printerDevice);
			tempCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.6.102", printerDevice);
			Statistic.AddCounter(printerDevice, tempCounter);
		}
	}
}
