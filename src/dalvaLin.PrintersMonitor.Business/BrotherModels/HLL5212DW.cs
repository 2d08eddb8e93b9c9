/*
 * Reports fixed capabilities for this device and rebuilds its supplies and counters from SNMP
 * readings on top of what BrotherStatistics loads. The capability methods only set constant flags.
 * LoadSuppliesList first runs the base load, then reads a hex byte dump, turns it into bytes for
 * PrivateMibInfoMaintenance, and filters, renames and retypes the parsed supplies before replacing
 * the device's list. LoadCountersList keeps most base counters and adds jam and scan counters.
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
public class HLL5212DW : BrotherStatistics
{

	public HLL5212DW(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => { this.printerDevice.Manufacturer}, { this.printerDevice.Model}, { this.printerDevice.IpAddressResolved}");
	}

	/// <summary>
	/// Fixed values for this model; nothing is read from the device.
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
		// The base load runs first, so its list remains when the parsing below throws; on a blank
		// response it runs a second time.
		base.LoadSuppliesList();

		var suppliesString = SnmpHelper.GetResponse(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice).ToString();

		// Strips a leading "0x" by dropping the first two characters.
		if (suppliesString.Contains("0x"))
			suppliesString = suppliesString.Remove(0, 2);

		if (suppliesString.Trim() == "")
		{
			base.LoadSuppliesList();
			return;
		}

		try
		{
			string[] suppliesHex = null;

			// Text without " ff" or "-ff" is re-read as raw bytes and formatted as dash-separated
			// hex.
			if (!suppliesString.ToLower().Contains(" ff") && !suppliesString.ToLower().Contains("-ff"))
			{
				suppliesString = BitConverter.ToString(SnmpHelper.GetResponseArray(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0", printerDevice) as byte[]).Trim();
				//janky fix for 01-04-20-20-20			
				suppliesString = suppliesString.Replace("01-04-20-20-20", "01-04-00-00-00").Replace("01-04-20-20", "01-04-00-00").Replace("01-04-20", "01-04-00");
				suppliesString = suppliesString.Replace("01-03-20-20", "01-03-00-00").Replace("01-03-20", "01-03-00");
				suppliesString = suppliesString.Replace("01-02-20", "01-02-00");
			}

			suppliesHex = suppliesString.Trim().Split('-');

			if (suppliesHex.Length == 1)
				suppliesHex = suppliesString.Trim().Split(' ');

			var suppliesBytes = new List<byte>();

			foreach (var item in suppliesHex)
				suppliesBytes.Add(byte.Parse(item, System.Globalization.NumberStyles.HexNumber));

			var parser = new PrivateMibInfoMaintenance(suppliesBytes);
			parser.DoParser();

			foreach (var item in parser.SuppliesList.ToList())
			{
				string desc = item.Description.ToLower();

				// Entries mentioning unit and every parsed TONER entry are dropped first, so
				// "fuser unit" never reaches the fuser branch; only a "fuser" description without
				// "unit" becomes FUSER_UNIT.
				if (desc.Contains("unit") || item.Type == SupplyType.TONER)
					parser.SuppliesList.Remove(item);
				else if (desc.Contains("pf"))
				{
					item.Type = SupplyType.TRANSFER_UNIT;

					// "1" is tested before "mp", so a description holding both gets the KIT 1
					// name; one holding neither keeps its parsed description.
					if (desc.Contains("1"))
						item.Description = "Paper Feeding KIT 1";
					else if (desc.Contains("mp"))
						item.Description = "Paper Feeding KIT MP";
				}
				else if (desc.Contains("laser"))
				{
					item.Type = SupplyType.FUSER;
				}
				else if (desc.Contains("fuser"))
					item.Type = SupplyType.FUSER_UNIT;

				// These remaps run after the chain, so a MATTE_TONER or LASER supply reaches them
				// only if no rule above changed its type, e.g. a LASER entry whose description
				// contains "laser" has already become FUSER.
				if (item.Type == SupplyType.MATTE_TONER)
				{
					item.Type = SupplyType.WASTE_TONER;
					item.Description = "Drum Unit";
					item.ColorantValue = "Black";
					// The drum capacity comes from a separate SNMP reading rather than from the
					// parser.
					item.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
				}
				else if (item.Type == SupplyType.LASER)
				{
					// Parsed TONER entries were removed above, so the toner cartridge reported
					// comes from a LASER-typed entry.
					item.Type = SupplyType.TONER;
					item.Description = "Black Toner Cartridge";
					item.ColorantValue = "Black";
				}
			}

			// Assigned only when parsing succeeds; the empty catch swallows any error and leaves
			// the base list in place.
			printerDevice.SuppliesList = parser.SuppliesList;
		}
		catch { }
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();

		foreach (var item in printerDevice.CountersList.ToList())
		{
			// Only Mono is zeroed; Color and the base COLOR_PRINT and MANUFACTURER counters are
			// kept.
			if (item.Type == CounterType.COLOR_CARDS_REJECTED)
				item.Mono = 0;
			else if (item.Type == CounterType.B_W_FULL_PRINT)
				printerDevice.CountersList.Remove(item);
		}

		var paperJam = new Counter(CounterType.PRINTER_JAM);
		paperJam.Mono = paperJam.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2", printerDevice);

		Statistic.AddCounter(printerDevice, paperJam);

		var scan = new Counter(CounterType.SCAN);
		scan.Total = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3", printerDevice);
		scan.Total += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4", printerDevice);

		// Mono mirrors the summed scan total, e.g. 40 + 10 = 50.
		scan.Mono = scan.Total;
		Statistic.AddCounter(printerDevice, scan);
	}
}
