/*
 * Reads one color duplex printer over SNMP, with fixed capability flags and counters taken
 * unchanged from the base reader. Firmware text is built from ten name/version pairs read in turn.
 * Supplies are filled by the base reader first, then either all dropped or retyped from their
 * lowercased descriptions. Every method reads or writes the same printerDevice, which the
 * constructor stores before any override can use it.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Supply retyping covers translated developer names, so localized printer interfaces still
/// classify correctly.
/// </summary>
public class LexmarkCS943de : LexmarkStatistics
{
	public LexmarkCS943de(PrinterDevice printerDevice)
	{
		// The inherited members read from this field, so it has to be assigned here rather than
		// left to the base.
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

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
		printerDevice.IsColor = true;
	}

	public override void GetIsFax()
	{
		printerDevice.IsFax = false;
	}

	public override void GetIsScan()
	{
		printerDevice.IsScan = false;
	}

	/// <summary>
	/// Calls only the base, so the counters match the base reader's exactly.
	/// </summary>
	public override void LoadCountersList()
	{
		base.LoadCountersList();
	}

	/// <summary>
	/// Builds ten "name version" pairs joined by "¬" with no trailing separator, for example "a 1¬b
	/// 2¬…¬j 10".
	/// </summary>
	public override string GetFirmwareVersion()
	{
		try
		{
			return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString();
		}
		catch
		{
			// Any exception from any of the twenty reads or ToString calls discards the pairs
			// already read, so callers get either all ten pairs or an empty string.
			return string.Empty;
		}
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		// Iterates a copy because the list may be cleared inside the loop.
		foreach (Supply item in printerDevice.SuppliesList.ToList())
		{
			// A remaining value of -3 on any supply discards all supplies for this read.
			if (item.StatusRemain == -3)
			{
				printerDevice.SuppliesList.Clear();
				// After clearing there is nothing left to retype, so the loop ends at once.
				break;
			}
			// Lowercased once, so every check below ignores case; for example, "Black Developer"
			// matches "developer".
			var text = item.Description.ToLower();
			// The else-if chain gives each supply at most one new type; an Other supply containing
			// "kit" stays FuserUnit even if it also names a developer.
			if (item.Type == SupplyType.Other && text.Contains("kit"))
			{
				item.Type = SupplyType.FuserUnit;
			}
			else if (text.Contains("developer") || text.Contains("desenvolvedor") || text.Contains("desarrollador") || text.Contains("développeur") || text.Contains("desenvolupador") || text.Contains("sviluppatore") || text.Contains("udvikler") || text.Contains("utvikler") || text.Contains("deweloper"))
			{
				// This branch has no Other test, so a developer phrase overwrites whatever type
				// the base reader gave.
				item.Type = SupplyType.Developer;
			}
			else if (item.Type == SupplyType.Other && text.Contains("feeder"))
			{
				item.Type = SupplyType.FeedingUnit;
			}
			else if (item.Type == SupplyType.Other && text.Contains("roller"))
			{
				// A description naming both a feeder and a roller becomes FeedingUnit, because the
				// feeder check comes first.
				item.Type = SupplyType.RollerKit;
			}
		}
	}
}
