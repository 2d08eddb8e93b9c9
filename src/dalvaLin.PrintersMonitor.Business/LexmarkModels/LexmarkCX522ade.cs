/*
 * Handles a model whose five capability flags are all fixed to true. Firmware is read as seven
 * index pairs, and supplies are retyped by description after the base load. Counters add a
 * LexmarkScan pass on the same device after the base counters.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCX522ade : LexmarkStatistics
{
	public LexmarkCX522ade(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override void GetIsCopier()
	{
		printerDevice.IsCopier = true;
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
		printerDevice.IsFax = true;
	}

	public override void GetIsScan()
	{
		printerDevice.IsScan = true;
	}

	public override string GetFirmwareVersion()
	{
		var response = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
		var response2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
		try
		{
			// The null-conditional reads turn a null response into an empty part rather than an
			// exception, e.g. "a1 " when the .7 read is null.
			var text = SnmpHelper.GetResponse($"{response}{1}", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse($"{response2}{1}", printerDevice)?.ToString();
			// Indices 2 to 7 are each prefixed with "¬", so the result has seven parts and no
			// trailing separator to trim.
			for (var i = 2; i <= 7; i++)
			{
				text = text + "¬" + SnmpHelper.GetResponse($"{response}{i}", printerDevice)?.ToString() + " " + SnmpHelper.GetResponse($"{response2}{i}", printerDevice)?.ToString();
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
		foreach (var suppliesList in printerDevice.SuppliesList)
		{
			if (suppliesList.Description.ToLower().Contains("maintenance kit"))
			{
				suppliesList.Type = SupplyType.FuserUnit;
				// Skips the transfer-module check, so "maintenance kit" takes precedence when a
				// description holds both phrases.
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
		new LexmarkScan(printerDevice).LoadCountersList();
	}
}
