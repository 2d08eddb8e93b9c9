using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

/// <summary>
/// Keeps the base capability flags and firmware reading; only supplies are adjusted.
/// </summary>
public class LexmarkCS725 : LexmarkStatistics
{
	public LexmarkCS725(PrinterDevice printerDevice)
	{
		bx = printerDevice;
		AgentSDK.Log.Debug($"Reading => {bx.Manufacturer}, {bx.Model}, {bx.IpAddressResolved}");
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (var suppliesList in bx.SuppliesList)
		{
			// Matches on description alone, so any base type is overwritten when an imaging phrase
			// appears.
			if (suppliesList.Description.ToLower().Contains("imaging unit") || suppliesList.Description.ToLower().Contains("imaging kit") || suppliesList.Description.ToLower().Contains("kit de"))
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
			// A black supply still typed Other after the description check is also treated as an
			// imaging unit.
			if (suppliesList.Type == SupplyType.Other && suppliesList.ColorantValue.ToLower() == "black")
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
		}
	}
}
