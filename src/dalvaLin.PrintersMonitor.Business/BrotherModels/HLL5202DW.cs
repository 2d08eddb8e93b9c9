/*
 * Reads model-specific values over SNMP for a PrinterDevice and writes them back onto it,
 * adjusting what the BrotherStatistics base produced. GetFirmwareVersion joins two firmware
 * readings into one string. LoadCountersList runs the base counter load first, then edits, drops
 * and adds counters on printerDevice.CountersList. LoadSuppliesList fetches a hex byte dump, turns
 * it into bytes for PrivateMibInfoMaintenance, then retypes or drops the parsed supplies before
 * storing the list on the device.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels;
public class HLL5202DW : BrotherStatistics
{

	public HLL5202DW(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => { this.printerDevice.Manufacturer}, { this.printerDevice.Model}, { this.printerDevice.IpAddressResolved}");
	}

	public override string GetFirmwareVersion()
	{
		// The result has the form "Main <first>¬Sub1 <second>"; a failure in either read or in
		// FormatFirmwareValue returns an empty string instead.
		try
		{
			var str = string.Empty;
			var str1 = "Main " + FormatFirmwareValue(SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.7", printerDevice).ToString());
			str = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.9", printerDevice).ToString();
			return str1 + "¬Sub1 " + FormatFirmwareValue(str);
		}
		catch
		{
			return string.Empty;
		}

	}

	/// <summary>
	/// Keeps the text from the first double quote on, turns quotes into spaces and trims, so
	/// `STRING: "1.05"` becomes `1.05`. With no quote IndexOf gives -1, Remove throws, and the
	/// caller returns an empty string.
	/// </summary>
	string FormatFirmwareValue(string firm)
	{
		var firstidx = firm.IndexOf('"');
		firm = firm.Remove(0, firstidx).Replace('"', ' ').Trim();

		return firm;
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();

		// Iterates a copy so counters can be removed from CountersList inside the loop.
		foreach (var item in new List<Counter>(printerDevice.CountersList))
		{
			if (item.Type == CounterType.COLOR_CARDS_REJECTED)
				item.Mono = item.Color = 0;

			// The base manufacturer counter is overwritten with one SNMP reading, counted entirely
			// as mono.
			if (item.Type == CounterType.MANUFACTURER)
			{
				item.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1", printerDevice);
				item.Mono = item.Total;
				item.Color = 0;
			}
			//remove counter
			if (item.Type == CounterType.B_W_FULL_PRINT)
				printerDevice.CountersList.Remove(item);

			if (item.Type == CounterType.COLOR_PRINT)
				printerDevice.CountersList.Remove(item);
		}

		var paperJam = new Counter(CounterType.PRINTER_JAM);
		paperJam.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);
		paperJam.Mono = paperJam.Total;

		Statistic.AddCounter(printerDevice, paperJam);

		var scan = new Counter(CounterType.SCAN);
		scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
		// The scan total is the sum of two readings, e.g. 120 + 30 = 150.
		scan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);

		Statistic.AddCounter(printerDevice, scan);
	}

	public override void LoadSuppliesList()
	{
		var suppliesString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

		// A blank response skips the parsing below and uses the base supply load.
		if (suppliesString.Trim() == string.Empty)
		{
			base.LoadSuppliesList();
			return;
		}

		try
		{
			string[] suppliesHex = null;

			// Without " ff" or "-ff" in the text, the value is read again as raw bytes and
			// formatted as dash-separated hex such as "01-04-00"; otherwise the existing text is
			// split as it is.
			if (!suppliesString.ToLower().Contains(" ff") && !suppliesString.ToLower().Contains("-ff"))
			{
				suppliesString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
				//janky fix for 01-04-20-20-20			
				suppliesString = suppliesString.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
				// Longer patterns go first: replacing "01-04-20" first would turn "01-04-20-20-20"
				// into "01-04-00-20-20", which the longer pattern no longer matches.
				suppliesString = suppliesString.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
				suppliesString = suppliesString.Replace("01-02-20", "01-02-00");
			}

			suppliesHex = suppliesString.Trim().Split('-');

			// Dash splitting gives one element for space-separated text, so it is split on spaces
			// instead; any token that is not a hex byte makes byte.Parse throw.
			if (suppliesHex.Length == 1)
				suppliesHex = suppliesString.Trim().Split(' ');

			var suppliesBytes = new List<byte>();

			foreach (var item in suppliesHex)
				suppliesBytes.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));

			var parser = new PrivateMibInfoMaintenance(suppliesBytes);
			parser.DoParser();

			// Works over a copy so removals are allowed; a removed item still passes the later
			// checks, which no longer affect the stored list.
			foreach (var item in new List<Supply>(parser.SuppliesList))
			{
				// Anything mentioning ink or unit is dropped, so a "laser unit" entry is removed
				// rather than kept as a FUSER.
				if (item.Description.ToLower().Contains("ink") ||
					item.Description.ToLower().Contains("unit"))
					parser.SuppliesList.Remove(item);

				if (item.Type.Equals(SupplyType.MATTE_TONER) || item.Type.Equals(SupplyType.WASTE_TONER))
					item.ColorantValue = "Black";

				if (item.Description.ToLower().Contains("laser"))
					item.Type = SupplyType.FUSER;

				if (item.Description.ToLower().Contains("pf kit"))
					item.Type = SupplyType.TRANSFER_UNIT;
			}

			// Reached only when parsing succeeds; exceptions go to the caller and SuppliesList
			// keeps its earlier value.
			printerDevice.SuppliesList = parser.SuppliesList;
		}
		catch
		{
			throw;
		}
	}
}
