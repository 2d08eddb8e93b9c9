/*
 * Sets fixed capability flags for one colour duplex model and reclassifies supplies the base class
 * left as Other. LoadSuppliesList runs the base load first, then edits the loaded entries in
 * place.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCS720 : LexmarkStatistics
{
	public LexmarkCS720(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override void GetIsColor()
	{
		printerDevice.IsColor = true;
	}

	public override void GetIsDuplex()
	{
		printerDevice.IsDuplex = true;
	}

	public override void GetIsCopier()
	{
		printerDevice.IsCopier = false;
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
		base.LoadSuppliesList();
		foreach (var suppliesList in printerDevice.SuppliesList)
		{
			// The description is lower-cased, so the substring tests ignore case, and "imag" also
			// matches "imaging". Once one test sets ImageUnit, the later two fail their Other
			// check, so each supply is retyped at most once.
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
