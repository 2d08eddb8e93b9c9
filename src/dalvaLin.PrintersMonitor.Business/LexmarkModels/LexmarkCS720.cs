using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Same fixed capabilities as the other color models; only supply classification differs.
/// </summary>
public class LexmarkCS720 : LexmarkStatistics
{
	public LexmarkCS720(PrinterDevice printerDevice)
	{
		bx = printerDevice;
		AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
	}

	public override void GetIsColor()
	{
		bx.IsColor = true;
	}

	public override void GetIsDuplex()
	{
		bx.IsDuplex = true;
	}

	public override void GetIsCopier()
	{
		bx.IsCopier = false;
	}

	public override void GetIsFax()
	{
		bx.IsFax = false;
	}

	public override void GetIsScan()
	{
		bx.IsScan = false;
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		// Only supplies still typed Other are reclassified, so a type the base reader set is never
		// overwritten.
		foreach (var suppliesList in bx.SuppliesList)
		{
			// Substrings cover imaging-unit descriptions in several languages; all three checks
			// give the same type.
			if (suppliesList.Type == SupplyType.Other && suppliesList.Description.ToLower().Contains("imag"))
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
			if (suppliesList.Type == SupplyType.Other && suppliesList.Description.ToLower().Contains("gene"))
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
			if (suppliesList.Type == SupplyType.Other && suppliesList.Description.ToLower().Contains("trait"))
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
		}
	}
}
