/*
 * Reads one colour duplex model whose supplies need both retyping and a fresh level read per
 * entry. After base.LoadSuppliesList fills SuppliesList, each supply is matched by description,
 * colorant or type to a fixed trailing index. Its MaxCapacity and Level are then re-read from the
 * .8 and .9 branches at that index, and its status is recomputed from those two fields. Firmware
 * is built from nine paired reads using the same .6/.7 pattern.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCS921de : LexmarkStatistics
{
	public LexmarkCS921de(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	/// <summary>
	/// Capability flags are fixed for this model, not queried.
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

	public override string GetFirmwareVersion()
	{
		var text = string.Empty;
		// Index n of this prefix is paired with index n of the next one to form one "a b" part of
		// the version.
		var text2 = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
		var text3 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
		for (var i = 1; i <= 9; i++)
		{
			text = text + SnmpHelper.GetResponse(text2 + $"{i}", printerDevice).ToString() + " " + SnmpHelper.GetResponse(text3 + $"{i}", printerDevice).ToString() + "¬";
		}
		// Every loop pass appends "¬", so dropping the last character leaves nine parts with no
		// trailing separator; the string always has content at this point. Read exceptions are not
		// caught in this override.
		return text.Remove(text.Length - 1);
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		// The checks below are separate ifs run in order, not an else chain, so one supply can
		// match several and the last matching branch decides Type, MaxCapacity and Level. Retyping
		// by description comes first, so the later type-based checks see the new type.
		foreach (var suppliesList in printerDevice.SuppliesList)
		{
			if (suppliesList.Description.ToLower().Contains("maintenance kit"))
			{
				suppliesList.Type = SupplyType.FuserUnit;
				// Maintenance kits map "hcf" to index 1, "mfp" to 2 and "300" to 3; a description
				// containing several of these keeps the values from the last match.
				if (suppliesList.Description.ToLower().Contains("hcf"))
				{
					// Each pair reads capacity, then level, at the same index before the status is
					// recomputed from them.
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.1", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.Description.ToLower().Contains("mfp"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.2", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.Description.ToLower().Contains("300"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.3", printerDevice);
					CalcStatusSupply(suppliesList);
				}
			}
			if (suppliesList.Description.ToLower().Contains("developer"))
			{
				suppliesList.Type = SupplyType.Developer;
				// Developers map a black colorant to index 4, or otherwise a "color developer"
				// description to 7; any other developer still becomes Developer but keeps its base
				// values.
				if (suppliesList.ColorantValue.ToLower().Contains("black"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.4", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				else if (suppliesList.Description.ToLower().Contains("color developer"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.7", printerDevice);
					CalcStatusSupply(suppliesList);
				}
			}
			// Image units use indices 5, 8, 11 and 14 for black, cyan, magenta and yellow, while
			// toners below use 6, 9, 12 and 15. A supply retyped to Developer or FuserUnit above
			// no longer reaches these branches.
			if (suppliesList.Type.Equals(SupplyType.ImageUnit))
			{
				if (suppliesList.ColorantValue.ToLower().Contains("black"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.5", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.ColorantValue.ToLower().Contains("cyan"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.8", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.ColorantValue.ToLower().Contains("magenta"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.11", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.11", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.ColorantValue.ToLower().Contains("yellow"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.14", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.14", printerDevice);
					CalcStatusSupply(suppliesList);
				}
			}
			if (suppliesList.Type.Equals(SupplyType.Toner))
			{
				if (suppliesList.ColorantValue.ToLower().Contains("black"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.6", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.ColorantValue.ToLower().Contains("cyan"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.9", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.ColorantValue.ToLower().Contains("magenta"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.12", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.12", printerDevice);
					CalcStatusSupply(suppliesList);
				}
				if (suppliesList.ColorantValue.ToLower().Contains("yellow"))
				{
					suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.15", printerDevice);
					suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.15", printerDevice);
					CalcStatusSupply(suppliesList);
				}
			}
			// Checked after the type branches, so a "fuser kit" description overrides any earlier
			// type and reads index 10.
			if (suppliesList.Description.ToLower().Contains("fuser kit"))
			{
				suppliesList.Type = SupplyType.FuserKit;
				suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.10", printerDevice);
				suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.10", printerDevice);
				CalcStatusSupply(suppliesList);
			}
			// The waste box uses index 13 and is matched on the type the base assigned.
			if (suppliesList.Type.Equals(SupplyType.WasteBox))
			{
				suppliesList.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.13", printerDevice);
				suppliesList.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.9.1.13", printerDevice);
				CalcStatusSupply(suppliesList);
			}
		}
	}

	/// <summary>
	/// Integer percentage: level 2500 of 10000 gives 25. A max capacity of 0 or below (unknown or
	/// other) keeps the level as the status, or -3 for a level over 100, as the supply itself does.
	/// </summary>
	private void CalcStatusSupply(Supply item)
	{
		// Must follow both assignments, since it uses the supply's current MaxCapacity and Level.
		item.CalcStatusSupply(item.MaxCapacity, item.Level);
	}
}
