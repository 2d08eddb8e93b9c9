/*
 * Specialises the base statistics class for one model: it sets fixed capability flags, builds a
 * firmware string from ten paired SNMP reads, and post-processes the supplies list the base class
 * loads. The constructor stores the device in the inherited field that every override then reads
 * or writes, so that field is set before any other call. LoadSuppliesList relies on
 * base.LoadSuppliesList having filled SuppliesList first, then edits or empties that list in
 * place.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCS622de : LexmarkStatistics
{
	public LexmarkCS622de(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	/// <summary>
	/// Capability flags are constants for this model, not values queried from the device.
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

	public override string GetFirmwareVersion()
	{
		try
		{
			// Pairs index n of the .6 branch with index n of the .7 branch as "a b", for n from 1
			// to 10, and joins the pairs with "¬" and no trailing separator, e.g. "a1 b1¬a2
			// b2¬…¬a10 b10".
			return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", printerDevice).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", printerDevice).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", printerDevice).ToString();
		}
		catch
		{
			// An exception from any of the twenty reads discards the whole string, including a
			// null response reaching ToString.
			return string.Empty;
		}
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		// Loops over a ToList copy, so clearing the live list inside the loop leaves the sequence
		// being enumerated untouched.
		foreach (Supply item in printerDevice.SuppliesList.ToList())
		{
			// A status of -3 on any one supply empties the whole list, so supplies already retyped
			// earlier in the loop are dropped too.
			if (item.StatusRemain == -3)
			{
				printerDevice.SuppliesList.Clear();
				break;
			}
			// Only the types TransferUnit and Fuser are renamed; every other type passes through
			// unchanged.
			if (item.Type == SupplyType.TransferUnit)
			{
				item.Type = SupplyType.ImageTransferKit;
			}
			else if (item.Type == SupplyType.Fuser)
			{
				item.Type = SupplyType.FuserUnit;
			}
		}
	}
}
