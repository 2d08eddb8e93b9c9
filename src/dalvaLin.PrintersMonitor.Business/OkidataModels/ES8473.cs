/*
 * Reads statistics for a model that is reported as a colour copier with fax, scan and duplex. The
 * capability getters set fixed flags instead of querying the device. Supplies come from the base
 * loader and are adjusted afterwards, while counters are built here from vendor OIDs. Each counter
 * is read into a fresh Counter and handed to Statistic.AddCounter, with some totals read from the
 * device and others summed.
 */
using dalvaLin.PrintersMonitor.Business.DeviceStatistics;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	/// <summary>
	/// Colour copier with fax, scan and duplex; base supplies are adjusted after loading.
	/// </summary>
	public class ES8473 : OkidataStatistics
	{
		public ES8473(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		/// <summary>
		/// Each capability flag is fixed for this model and no SNMP query is made to confirm it.
		/// </summary>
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

		public override void LoadSuppliesList()
		{
			// Base loading runs first, and the loop then edits the loaded entries in place, so
			// every supply the base adds is subject to both checks below.
			base.LoadSuppliesList();
			foreach (Supply supply in printerDevice.SuppliesList)
			{
				// The two checks are independent, so a drum whose description contains "belt" has
				// its capacity cleared and is then retyped as a transfer belt.
				if (supply.Type == SupplyType.Drum)
				{
					// Drum capacity is cleared to -2; other supplies keep theirs.
					supply.MaxCapacity = -2;
				}
				// Matched on description rather than type, so any supply with "belt" in its name
				// is reclassified.
				if (supply.Description.ToLower().Contains("belt"))
				{
					supply.Type = SupplyType.TransferBelt;
				}
			}
		}

		public override void LoadCountersList()
		{
			// The general counter stores only Total, read from the inherited OidGeneral.
			Counter tempCounter = new Counter(CounterType.General_Pages);
			tempCounter.Total = SnmpHelper.GetResponseInt32(OidGeneral, printerDevice);
			Statistic.AddCounter(printerDevice, tempCounter);
			tempCounter = new Counter(CounterType.BW_ChartMaxWidthStandard);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.3.100", printerDevice);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.4.100", printerDevice);
			// Here Total is read from the device rather than summed from Mono and Color.
			tempCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.150.1.5.100", printerDevice);
			Statistic.AddCounter(printerDevice, tempCounter);
			// The maintenance kit, copy and BWAvilumPrintCounter blocks read the same vendor
			// table; their OIDs differ only in the arc before the final .1.
			tempCounter = new Counter(CounterType.MaintenanceKit);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1", printerDevice);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1", printerDevice);
			// The maintenance kit, copy and BWAvilumPrintCounter totals are derived as colour plus
			// mono, e.g. 40 + 60 = 100.
			tempCounter.Total = tempCounter.Color + tempCounter.Mono;
			Statistic.AddCounter(printerDevice, tempCounter);
			// tempCounter is given a new Counter before each block, so each object passed to
			// AddCounter keeps its own values.
			tempCounter = new Counter(CounterType.TotalCopies);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1", printerDevice);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1", printerDevice);
			tempCounter.Total = tempCounter.Color + tempCounter.Mono;
			Statistic.AddCounter(printerDevice, tempCounter);
			tempCounter = new Counter(CounterType.ChartCount);
			// The chart count reads a single value only.
			tempCounter.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0", printerDevice);
			Statistic.AddCounter(printerDevice, tempCounter);
			tempCounter = new Counter(CounterType.BWAvilumPrintCounter);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1", printerDevice);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1", printerDevice);
			tempCounter.Total = tempCounter.Color + tempCounter.Mono;
			Statistic.AddCounter(printerDevice, tempCounter);
			// Production_06 reads mono and colour from two scalar OIDs ending in .0 and sums them,
			// e.g. 500 + 250 gives 750.
			tempCounter = new Counter(CounterType.Production_06);
			tempCounter.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0", printerDevice);
			tempCounter.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0", printerDevice);
			tempCounter.Total = tempCounter.Mono + tempCounter.Color;
			Statistic.AddCounter(printerDevice, tempCounter);
		}
	}
}
