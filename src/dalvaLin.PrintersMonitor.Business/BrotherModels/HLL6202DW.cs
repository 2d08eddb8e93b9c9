/*
 * Reads this printer's counters and supplies over SNMP, adjusting what the base Brother reader
 * produces. Counters are loaded by the base class first, then pruned and retyped, and page, jam
 * and scan counters are rebuilt from private MIB OIDs. Supplies come from one private MIB response
 * that is normalised into hex bytes, parsed by PrivateMibInfoMaintenance and assigned to the
 * device, then filtered by description.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
/// <summary>
/// Model reader that rebuilds the page, jam and scan counters and prunes duplicate supply entries.
/// </summary>
public class HLL6202DW : BrotherStatistics
{
	public HLL6202DW(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => { this.printerDevice.Manufacturer}, { this.printerDevice.Model}, { this.printerDevice.IpAddressResolved}");
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();

		// The branches are exclusive, so a removed counter is never retyped, and walking a copy
		// keeps Remove on the live list from breaking the enumeration.
		foreach (var item in new List<Counter>(printerDevice.CountersList))
		{
			//remove counter
			if (item.Type == CounterType.MANUFACTURER ||
				item.Type == CounterType.B_W_FULL_PRINT ||
				item.Type == CounterType.COLOR_PRINT)
				printerDevice.CountersList.Remove(item);

			else if (item.Type == CounterType.ALBUM_PRINTED)
				item.Type = CounterType.PRINTER_JAM_CLEAR_PAPER;

			else if (item.Type == CounterType.COLOR_CARDS_REJECTED)
				item.Mono = 0;
		}

		var page = new Counter(CounterType.MANUFACTURER);
		page.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
		// The same OID is queried twice, so Total and Mono may differ if the device counts up
		// between the two reads.
		page.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
		Statistic.AddCounter(printerDevice, page);

		var paperJam = new Counter(CounterType.PRINTER_JAM);
		paperJam.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
		paperJam.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);

		Statistic.AddCounter(printerDevice, paperJam);

		var scan = new Counter(CounterType.SCAN);
		scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
		// Scan sets only Total, as the sum of OIDs .3 and .4: for example 120 and 30 give 150.
		scan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);

		Statistic.AddCounter(printerDevice, scan);
	}

	public override void LoadSuppliesList()
	{
		var suppliesString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

		// A blank response returns right after the base load, so the description filter at the end
		// never runs on base supplies.
		if (suppliesString.Trim() == string.Empty)
		{
			base.LoadSuppliesList();
			return;
		}

		try
		{
			string[] suppliesHex = null;

			// Without " ff" or "-ff" the raw bytes are fetched again; BitConverter.ToString yields
			// uppercase dash-separated hex such as "01-04-20".
			if (!suppliesString.ToLower().Contains(" ff") && !suppliesString.ToLower().Contains("-ff"))
			{
				suppliesString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
				//janky fix for 01-04-20-20-20			
				suppliesString = suppliesString.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
				// Longer patterns go first: "01-03-20-20-41" becomes "01-03-00-00-41", whereas the
				// short pattern alone would zero only the first 20.
				suppliesString = suppliesString.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
				suppliesString = suppliesString.Replace("01-02-20", "01-02-00");
			}

			suppliesHex = suppliesString.Trim().Split('-');

			// Space-separated text contains no dash, so the dash split returns one item and the
			// string is split on spaces instead.
			if (suppliesHex.Length == 1)
				suppliesHex = suppliesString.Trim().Split(' ');

			var suppliesBytes = new List<byte>();

			// Any token that is not valid hex, including an empty one from doubled separators,
			// makes byte.Parse throw.
			foreach (var item in suppliesHex)
				suppliesBytes.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));

			var parser = new PrivateMibInfoMaintenance(suppliesBytes);
			parser.DoParser();

			// The parsed list replaces the device list before filtering, and the loop below
			// removes entries from that list.
			printerDevice.SuppliesList = parser.SuppliesList;
		}
		catch
		{
			// The device list is assigned only inside the try, so a failure leaves the previous
			// supplies in place and reaches the caller.
			throw;
		}

		// The filter runs outside the try, so it applies only after a successful parse.
		foreach (var item in new List<Supply>(printerDevice.SuppliesList))
		{
			if (item.Description.ToLower().Contains("toner/ink") ||
				item.Description.ToLower().Contains("laser unit") ||
				item.Description.ToLower().Contains("fuser unit"))
			{
				printerDevice.SuppliesList.Remove(item);
			}
		}
	}
}
