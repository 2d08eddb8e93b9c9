/*
 * Sets fixed capability flags for one colour duplex model, builds a firmware string from ten
 * paired reads, and retypes supplies by description after the base load. LoadCountersList adds
 * nothing beyond the base.
 */
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels;

public class LexmarkCS923de : LexmarkStatistics
{
	public LexmarkCS923de(PrinterDevice printerDevice)
	{
		this.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
	}

	public override void GetIsCopier()
	{
		printerDevice.IsCopier = false;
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
		printerDevice.IsFax = false;
	}

	public override void GetIsScan()
	{
		printerDevice.IsScan = false;
	}

	public override string GetFirmwareVersion()
	{
		var text = ".1.3.6.1.4.1.641.6.3.3.1.6.1.";
		var text2 = ".1.3.6.1.4.1.641.6.3.3.1.7.1.";
		var text3 = "";
		for (var i = 1; i <= 10; i++)
		{
			// Each part is "a: b", using a colon unlike the sibling models, e.g. "a1: b1¬…¬a10:
			// b10" once the trailing "¬" is removed below. Read exceptions are not caught here.
			text3 = text3 + SnmpHelper.GetResponse(text + $"{i}", printerDevice).ToString() + ": " + SnmpHelper.GetResponse(text2 + $"{i}", printerDevice).ToString() + "¬";
		}
		return text3.Remove(text3.Length - 1, 1);
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
	}

	public override void LoadSuppliesList()
	{
		base.LoadSuppliesList();
		foreach (var suppliesList in printerDevice.SuppliesList)
		{
			// These are separate ifs in this order, so when a description matches more than one
			// phrase the later one wins, e.g. "fuser kit" beats "maintenance kit". Only Type
			// changes; the levels stay as the base read them.
			if (suppliesList.Description.ToLower().Contains("maintenance kit"))
			{
				suppliesList.Type = SupplyType.FuserUnit;
			}
			if (suppliesList.Description.ToLower().Contains("developer"))
			{
				suppliesList.Type = SupplyType.Developer;
			}
			if (suppliesList.Description.ToLower().Contains("photoconductor"))
			{
				suppliesList.Type = SupplyType.ImageUnit;
			}
			if (suppliesList.Description.ToLower().Contains("fuser kit"))
			{
				suppliesList.Type = SupplyType.FuserKit;
			}
		}
	}
}
