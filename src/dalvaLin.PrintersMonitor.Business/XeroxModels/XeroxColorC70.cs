/*
 * Refines what the base reader loads for this colour model, so each override calls the base first
 * and then edits its results. Every sheet-total counter has its mono and colour split zeroed.
 * Toner cartridges are retyped as toner containers and coloured from their description. Black
 * toner-capture items are labelled "Black".
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxColorC70 : XeroxStatistics
{
	public XeroxColorC70(PrinterDevice printerDevice)
	{
		base.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {base.printerDevice.IpAddressResolved}");
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
		foreach (Counter counters in base.printerDevice.CountersList)
		{
			if (counters.Type == CounterType.TotalPrintedSheets)
			{
				counters.Mono = 0;
				counters.Color = 0;
			}
		}
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (Supply supplies in base.printerDevice.SuppliesList)
		{
			if (supplies.Type == SupplyType.T_CARTRIDGE)
			{
				// The first word of the description becomes the colour, e.g. "Cyan Toner
				// Cartridge" gives "Cyan". Split never returns an empty array, so words[0] always
				// exists.
				supplies.Type = SupplyType.TONER_CONTAINER;
				string[] words = supplies.Description.Split(' ');
				supplies.ColorantValue = words[0];
			}
			// This runs after the retype above, so a former cartridge is never checked here. The
			// match on "black" ignores case.
			if (supplies.Type == SupplyType.TONER_CAPTURE && supplies.Description.ToLower().Contains("black"))
			{
				supplies.ColorantValue = "Black";
			}
		}
	}
}
