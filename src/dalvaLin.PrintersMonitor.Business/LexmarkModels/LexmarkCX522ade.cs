using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Only multifunction model here: copier, fax and scan flags are all set, and scan counters are
/// loaded.
/// </summary>
public class LexmarkCX522ade : LexmarkStatistics
{
	public LexmarkCX522ade(PrinterDevice printerDevice)
	{
		bx = printerDevice;
		AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
	}

	public override void GetIsCopier()
	{
		bx.IsCopier = true;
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
		bx.IsFax = true;
	}

	public override void GetIsScan()
	{
		bx.IsScan = true;
	}

	/// <summary>
	/// Seven pairs, first one without a leading "¬", so no trimming is needed. Null-conditional
	/// calls turn a null response into an empty part instead of throwing.
	/// </summary>
	public override string GetFirmwareVersion()
	{
		var response = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
		var response2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
		try
		{
			var text = SnmpHelper.GetResponse($"{response}{1}", bx)?.ToString() + " " + SnmpHelper.GetResponse($"{response2}{1}", bx)?.ToString();
			for (var i = 2; i <= 7; i++)
			{
				text = text + "¬" + SnmpHelper.GetResponse($"{response}{i}", bx)?.ToString() + " " + SnmpHelper.GetResponse($"{response2}{i}", bx)?.ToString();
			}
			return text;
		}
		catch
		{
			return string.Empty;
		}
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (var suppliesList in bx.SuppliesList)
		{
			// continue skips the transfer-module check, so a maintenance kit is never retyped as
			// ImageTransferKit.
			if (suppliesList.Description.ToLower().Contains("maintenance kit"))
			{
				suppliesList.Type = SupplyType.FuserUnit;
				continue;
			}
			if (suppliesList.Description.ToLower().Contains("transfer module"))
			{
				suppliesList.Type = SupplyType.ImageTransferKit;
			}
		}
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
		new LexmarkScan(bx).LoadCountersList();
	}
}
