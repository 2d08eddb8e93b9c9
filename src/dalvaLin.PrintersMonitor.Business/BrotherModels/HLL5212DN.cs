/*
 * Reports fixed capabilities for this device and builds its supply and counter lists from SNMP
 * readings, post-processing what the BrotherStatistics base and PrivateMibInfoMaintenance produce.
 * The capability methods set constant flags on printerDevice without reading the device.
 * LoadSuppliesList reads one hex byte dump, normalises it into bytes, parses it and then renames,
 * retypes or drops entries before assigning the list. LoadCountersList starts from the base
 * counters, drops several and adds manufacturer, jam and scan counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
public class HLL5212DN : BrotherStatistics
{

	public HLL5212DN(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => { this.printerDevice.Manufacturer}, { this.printerDevice.Model}, { this.printerDevice.IpAddressResolved}");
	}

	/// <summary>
	/// These capability values are fixed for this model and are not queried.
	/// </summary>
	public override void GetIsCopier()
	{
		printerDevice.IsCopier = false;
	}

	public override void GetIsDuplex()
	{
		printerDevice.IsDuplex = true;
	}

	public override void GetIsColor()
	{
		printerDevice.IsColor = false;
	}

	public override void GetIsFax()
	{
		printerDevice.IsFax = false;
	}

	public override void GetIsScan()
	{
		printerDevice.IsScan = false;
	}

	public override void LoadSuppliesList()
	{
		var suppliesString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

		// Remove(0, 2) drops the first two characters, which strips a leading "0x" before the hex
		// text is parsed.
		if (suppliesString.Contains("0x"))
			suppliesString = suppliesString.Remove(0, 2);

		// The blank check runs after stripping, so a bare "0x" also falls back to the base supply
		// load.
		if (suppliesString.Trim() == string.Empty)
		{
			base.LoadSuppliesList();
			return;
		}

		try
		{
			string[] suppliesHex = null;

			if (!suppliesString.ToLower().Contains(" ff") && !suppliesString.ToLower().Contains("-ff"))
			{
				suppliesString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
				//janky fix for 01-04-20-20-20			
				suppliesString = suppliesString.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
				// As with the 01-04 chain above, the longer 01-03 pattern is replaced before the
				// shorter one so it can still match.
				suppliesString = suppliesString.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
				suppliesString = suppliesString.Replace("01-02-20", "01-02-00");
			}

			suppliesHex = suppliesString.Trim().Split('-');

			// Space-separated text yields a single dash-split element and is re-split on spaces.
			if (suppliesHex.Length == 1)
				suppliesHex = suppliesString.Trim().Split(' ');

			var suppliesBytes = new List<byte>();

			foreach (var item in suppliesHex)
				suppliesBytes.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));

			var parser = new PrivateMibInfoMaintenance(suppliesBytes);
			parser.DoParser();

			// The branches are tested in order, so "laser unit" is dropped before the generic
			// "laser" rule could turn it into a FUSER.
			foreach (var item in parser.SuppliesList.ToList())
			{
				if (item.Description.ToLower().Contains("laser unit") ||
					item.Description.ToLower().Contains("fuser unit") ||
					item.Description.ToLower().Contains("toner/ink black"))
				{
					parser.SuppliesList.Remove(item);
				}
				else if (item.Description.ToLower().Contains("laser"))
				{
					item.Type = SupplyType.FUSER;
				}
				else if (item.Description.ToLower().Contains("pf kit mp") ||
					item.Description.ToLower().Contains("pf kit 1"))
				{
					item.Type = SupplyType.TRANSFER_UNIT;
					// Replace is case-sensitive, so only an uppercase "PF" is cut: "PF Kit 1"
					// becomes "Paper Feeding Kit 1".
					item.Description = "Paper Feeding" + item.Description.Replace("PF", string.Empty);
				}
				else if (item.Description.ToLower().Contains("drum"))
				{
					// Drum entries become a black waste-toner supply with a fixed capacity of
					// 75000, replacing whatever capacity the parser set.
					item.Type = SupplyType.WASTE_TONER;
					item.Description = "Drum Unit";
					item.ColorantValue = "Black";
					item.MaxCapacity = 75000;
				}
				// Runs for every item after the chain, including ones already removed, and renames
				// any TONER supply.
				if (item.Type == SupplyType.TONER)
					item.Description = "Black Toner Cartridge";
			}

			// Assigned only when parsing succeeds; any exception is swallowed by the empty catch,
			// leaving the device's supply list as it was.
			printerDevice.SuppliesList = parser.SuppliesList;
		}
		catch { }
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();

		// The base MANUFACTURER counter is removed with the print counters and re-added below from
		// a fresh SNMP reading.
		foreach (var item in printerDevice.CountersList.ToList())
		{
			// COLOR_CARDS_REJECTED stays in the list but is zeroed.
			if (item.Type == CounterType.COLOR_CARDS_REJECTED)
				item.Mono = item.Color = 0;
			//remove counter
			else if (item.Type == CounterType.B_W_FULL_PRINT ||
				item.Type == CounterType.COLOR_PRINT ||
				item.Type == CounterType.MANUFACTURER)
				printerDevice.CountersList.Remove(item);
		}

		var allPage = new Counter(CounterType.MANUFACTURER);
		allPage.Mono = allPage.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);;
		Statistic.AddCounter(printerDevice, allPage);

		var paperJam = new Counter(CounterType.PRINTER_JAM);
		paperJam.Mono = paperJam.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);

		Statistic.AddCounter(printerDevice, paperJam);

		var scan = new Counter(CounterType.SCAN);
		// The scan total sums two readings, e.g. 40 + 10 = 50, and Mono is then set to that sum.
		scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
		scan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);
		scan.Mono = scan.Total;
		Statistic.AddCounter(printerDevice, scan);
	}
}
