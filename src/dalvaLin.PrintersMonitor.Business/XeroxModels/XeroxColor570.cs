/*
 * Adjusts the base XeroxStatistics readings for a colour device, and sets its capability flags to
 * true without a query. LoadSuppliesList and LoadCountersList run the base versions first and then
 * patch their results in place on the shared printerDevice. Supplies get max capacities from fixed
 * supply-table rows, chosen by type plus colourant or description keyword. Total printed sheets
 * counters lose their mono/colour split. The firmware string is cut out of the system description
 * text.
 */
using System;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxColor570 : XeroxStatistics
{
	public XeroxColor570(PrinterDevice printerDevice)
	{
		base.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {base.printerDevice.IpAddressResolved}");
	}

	public override void GetIsColor()
	{
		base.printerDevice.IsColor = true;
	}

	public override void GetIsDuplex()
	{
		base.printerDevice.IsDuplex = true;
	}

	public override void GetIsFax()
	{
		base.printerDevice.IsFax = true;
	}

	public override void GetIsScan()
	{
		base.printerDevice.IsScan = true;
	}

	public override void GetIsCopier()
	{
		base.printerDevice.IsCopier = true;
	}

	public override string GetFirmwareVersion()
	{
		try
		{
			string description = SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", base.printerDevice).ToString();
			// Keeps the description from the first "system" (any case) onward and swaps commas for
			// ¬, so "Xerox X; System 1.2, Net 3" becomes "System 1.2¬ Net 3". With no "system",
			// Remove gets -1 and throws, and the catch returns an empty string.
			int start = description.ToLower().IndexOf("system");
			return description.Remove(0, start).Replace(",", "¬");
		}
		catch
		{
			return string.Empty;
		}
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (Supply supplies in base.printerDevice.SuppliesList)
		{
			// A serial number containing "unknown" in any case is cleared to empty.
			if (supplies.SerialNumber.ToLower().Contains("unknown"))
			{
				supplies.SerialNumber = string.Empty;
			}
			// Each check below is independent and picks a fixed supply-table row for
			// SetMaxCapacity. The k1/k2 checks run last, so they override an earlier toner-capture
			// match on the same supply.
			if (supplies.Type == SupplyType.TONER_CAPTURE && supplies.ColorantValue.ToLower() == "yellow")
			{
				supplies.MaxCapacity = SetMaxCapacity(2);
			}
			if (supplies.Type == SupplyType.TONER_CAPTURE && supplies.ColorantValue.ToLower() == "magenta")
			{
				supplies.MaxCapacity = SetMaxCapacity(3);
			}
			if (supplies.Type == SupplyType.TONER_CAPTURE && supplies.ColorantValue.ToLower() == "cyan")
			{
				supplies.MaxCapacity = SetMaxCapacity(4);
			}
			if (supplies.Type == SupplyType.WASTE_TONER)
			{
				supplies.MaxCapacity = SetMaxCapacity(5);
			}
			// Cartridge colourants are taken from the description keyword and rewritten in title
			// case.
			if (supplies.Type == SupplyType.T_CARTRIDGE && supplies.Description.ToLower().Contains("black"))
			{
				supplies.MaxCapacity = SetMaxCapacity(6);
				supplies.ColorantValue = "Black";
			}
			if (supplies.Type == SupplyType.T_CARTRIDGE && supplies.Description.ToLower().Contains("yellow"))
			{
				supplies.MaxCapacity = SetMaxCapacity(7);
				supplies.ColorantValue = "Yellow";
			}
			if (supplies.Type == SupplyType.T_CARTRIDGE && supplies.Description.ToLower().Contains("magenta"))
			{
				supplies.MaxCapacity = SetMaxCapacity(8);
				supplies.ColorantValue = "Magenta";
			}
			if (supplies.Type == SupplyType.T_CARTRIDGE && supplies.Description.ToLower().Contains("cyan"))
			{
				supplies.MaxCapacity = SetMaxCapacity(9);
				supplies.ColorantValue = "Cyan";
			}
			if (supplies.Type == SupplyType.STAPLER)
			{
				supplies.MaxCapacity = SetMaxCapacity(12);
			}
			if (supplies.Type == SupplyType.TONER_CAPTURE && supplies.Description.ToLower().Contains("k1"))
			{
				supplies.MaxCapacity = SetMaxCapacity(30);
				supplies.ColorantValue = "Black";
			}
			if (supplies.Type == SupplyType.TONER_CAPTURE && supplies.Description.ToLower().Contains("k2"))
			{
				supplies.MaxCapacity = SetMaxCapacity(31);
				supplies.ColorantValue = "Black";
			}
		}
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
		// Each total printed sheets counter keeps its total but has its mono and colour parts
		// zeroed.
		foreach (Counter counters in base.printerDevice.CountersList)
		{
			if (counters.Type == CounterType.TotalPrintedSheets)
			{
				counters.Mono = 0;
				counters.Color = 0;
			}
		}
	}

	/// <summary>
	/// Reads one column of the given supply row as text. When that text contains the character 7,
	/// returns the Int32 from another column of the same row; otherwise returns -2.
	/// </summary>
	private int SetMaxCapacity(int index)
	{
		if (SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.7.1." + index, base.printerDevice).ToString().Contains("7"))
		{
			return SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1." + index, base.printerDevice);
		}
		return -2;
	}
}
