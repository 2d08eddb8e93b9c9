/*
 * Handles a model whose counters come from the base plus a LexmarkScan pass on the same device,
 * and whose supplies are retyped by description after the base load. Capability flags are left to
 * the base class.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCX421adn : LexmarkStatistics
{
	public LexmarkCX421adn(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override string GetFirmwareVersion()
	{
		try
		{
			var response1 = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
			var response2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
			var firmwareVersions = "";
			for (var i = 1; i <= 10; i++)
				firmwareVersions += SnmpHelper.GetResponse($"{response1}{i}", printerDevice).ToString() + " " + SnmpHelper.GetResponse($"{response2}{i}", printerDevice).ToString() + "¬";
			// Drops the trailing "¬" left by the last pass; any read exception yields an empty
			// string instead.
			return firmwareVersions.Remove(firmwareVersions.Length - 1);
		}
		catch
		{
			return string.Empty;
		}
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
		// Runs after the base load, so both loads act on the same PrinterDevice in that order.
		new LexmarkScan(printerDevice).LoadCountersList();
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (var suppliesList in printerDevice.SuppliesList)
		{
			if (suppliesList.Description.ToLower().Contains("transfer module"))
			{
				suppliesList.Type = SupplyType.ImageTransferKit;
			}

			// This is not an else branch, so a description containing both phrases ends as
			// FuserUnit.
			if (suppliesList.Description.ToLower().Contains("maintenance kit"))
				suppliesList.Type = SupplyType.FuserUnit;
		}
	}
}
