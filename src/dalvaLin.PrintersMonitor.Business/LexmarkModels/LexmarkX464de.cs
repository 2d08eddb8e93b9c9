/*
 * Adjusts a supply list read from the X464de MFP's web page. SetSupplies changes nothing when any
 * entry already describes a photoconductor drum. Otherwise it updates the percentage and level of
 * an existing maintenance entry, and appends a new maintenance-kit supply when a value is found
 * for "pckit". Each value is read from the parser's ValueBuffer right after its lookup succeeds.
 */
using global::dalvaLin.Monitor.Business;
using global::dalvaLin.Monitor.Business.Supplies;
using global::dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using global::dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using global::FensaTra.SDK.Setup;
using global::System.Collections.Generic;
using global::System.Net;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;
[Model("X464de MFP")]
public class LexmarkX464de : LexmarkStatistics, ILexmarkSupplySetter
{
	/// <summary>
	/// Only stores the device and logs it; no URLs or other state are prepared here.
	/// </summary>
	public LexmarkX464de(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public void SetSupplies(HtmlHelper parser, List<Supply> supplies)
	{
		foreach (Supply item in supplies)
		{
			// When the list already holds a photoconductor drum, the method returns without
			// touching maintenance or kit entries.
			if (item.Description.ToLower().Contains("cilindro fotocondutor"))
			{
				return;
			}
		}
		// An absent maintenance entry means the value read here is not used.
		if (parser.GetValueAtRigthOf("maintenance"))
		{
			Supply target = LexmarkWebWrapper.GetTarget(supplies, "maintenance");
			if (target != null)
			{
				target.StatusRemain = parser.ValueBuffer;
				// Level is StatusRemain percent of capacity; 40 percent of 30000 gives 12000.
				target.Level = target.StatusRemain * target.MaxCapacity / 100;
			}
		}
		// This branch adds a new entry rather than updating one.
		if (parser.GetValueAtRigthOf("pckit"))
		{
			Supply supply = new Supply();
			supply.StatusRemain = parser.ValueBuffer;
			supply.Description = "Unidade FC";
			supply.ColorantValue = "Black";
			// The kit has a fixed capacity of 30000 pages.
			supply.MaxCapacity = 30000;
			supply.Level = supply.MaxCapacity * supply.StatusRemain / 100;
			supply.Type = SupplyType.MaintenanceKit;
			supplies.Add(supply);
		}
	}
}
