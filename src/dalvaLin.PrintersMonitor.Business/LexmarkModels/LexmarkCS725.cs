/*
 * Post-processes the base supplies list for this model by retyping imaging parts to ImageUnit;
 * capability flags and firmware are left to the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCS725 : LexmarkStatistics
{
	public LexmarkCS725(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (var suppliesList in printerDevice.SuppliesList)
		{
			// Matches on the description alone, whatever Type the base assigned.
			if (suppliesList.Description.ToLower().Contains("imaging unit") || suppliesList.Description.ToLower().Contains("imaging kit") || suppliesList.Description.ToLower().Contains("kit de"))
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
			// This is an exact match: a colorant of "black" qualifies but "matte black" does not,
			// and only supplies still typed Other are retyped.
			if (suppliesList.Type == SupplyType.Other && suppliesList.ColorantValue.ToLower() == "black")
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
		}
	}
}
