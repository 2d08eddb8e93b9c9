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
		bx = printerDevice;
		AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
	}

	public override void GetIsCopier()
	{
		bx.IsCopier = false;
	}

	public override void GetIsDuplex()
	{
		bx.IsDuplex = true;
	}

	public override void GetIsColor()
	{
		bx.IsColor = true;
	}

	public override void GetIsFax()
	{
		bx.IsFax = false;
	}

	public override void GetIsScan()
	{
		bx.IsScan = false;
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
	}

	public override string GetFirmwareVersion()
	{
		try
		{
			return SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.1", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.1", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.2", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.2", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.3", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.3", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.4", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.4", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.5", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.5", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.6", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.6", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.7", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.7", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.8", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.8", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.9", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.9", bx).ToString() + "¬" + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.6.1.10", bx).ToString() + " " + SnmpHelper.GetResponse(".1.3.6.1.4.1.641.6.3.3.1.7.1.10", bx).ToString();
		}
		catch
		{
			return string.Empty;
		}
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		// Iterates a copy because the list may be cleared inside the loop.
		foreach (Supply item in bx.SuppliesList.ToList())
		{
			// A remaining value of -3 on any supply discards all supplies for this read.
			if (item.StatusRemain == -3)
			{
				bx.SuppliesList.Clear();
				break;
			}
			var text = item.Description.ToLower();
			// The else-if chain gives each supply at most one new type; an Other supply containing
			// "kit" stays FuserUnit even if it also names a developer.
			if (item.Type == SupplyType.Other && text.Contains("kit"))
			{
				item.Type = SupplyType.FuserUnit;
			}
			else if (text.Contains("developer") || text.Contains("desenvolvedor") || text.Contains("desarrollador") || text.Contains("développeur") || text.Contains("desenvolupador") || text.Contains("sviluppatore") || text.Contains("udvikler") || text.Contains("utvikler") || text.Contains("deweloper"))
			{
				item.Type = SupplyType.Developer;
			}
			else if (item.Type == SupplyType.Other && text.Contains("feeder"))
			{
				item.Type = SupplyType.FeedingUnit;
			}
			else if (item.Type == SupplyType.Other && text.Contains("roller"))
			{
				item.Type = SupplyType.RollerKit;
			}
		}
	}
}
