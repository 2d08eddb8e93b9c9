/*
 * Handles a monochrome printer with fixed capability flags, a firmware string cut from the SNMP
 * system description and counters delegated to the VersaLink engine. After the base supplies load,
 * types and serials are normalised in place. Unclassified entries become Black, cartridges become
 * roller kits, serials are cut to twelve characters, and transfer rollers get a part number from
 * the last word of their name.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxVersalinkB600 : XeroxStatistics
	{
		public XeroxVersalinkB600(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override void GetIsColor() => printer.IsColor = false;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsFax() => printer.IsFax = false;

		public override void GetIsScan() => printer.IsScan = false;

		public override void GetIsCopier() => printer.IsCopier = false;

		public override string GetFirmwareVersion()
		{
			try
			{
				var varSystemInfo = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
				// Keeps the text from the first ";", removing "; " and turning ", " into ¬.
				// Without ";" the start is -1, so Substring throws and an empty string is
				// returned.
				int size = varSystemInfo.IndexOf(";");
				return varSystemInfo.Substring(size, (varSystemInfo.Length - size)).Replace(", ", "¬").Replace("; ", "");
			}
			catch
			{
				return string.Empty;
			}
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			foreach (var supply in printer.SuppliesList)
			{
				if (supply.Type == SupplyType.Other)
				{
					supply.ColorantValue = "Black";
				}
				if (supply.Type == SupplyType.Cartridge)
				{
					supply.Type = SupplyType.RollerKit;
				}
				// Requires every non-empty serial to have at least 12 characters. Longer serials
				// are cut to their first 12, while shorter ones make Remove throw out of this
				// method, since no try surrounds it.
				if (supply.SerialNumber != string.Empty)
				{
					int pos = 12;
					supply.SerialNumber = supply.SerialNumber.Remove(pos, (supply.SerialNumber.Length - pos));
				}
				if (supply.Description.ToLower().Contains("rolo de transfe"))
				{
					supply.Type = SupplyType.TransferUnit;
					// The part number is the last space-separated word with its parentheses
					// removed, so "Rolo de transferencia (115R1)" gives "115R1".
					int indexSupply = supply.Description.LastIndexOf(" ");
					int lengthSupply = supply.Description.Length - indexSupply;
					supply.PartNumber = supply.Description.Substring(indexSupply, lengthSupply).Trim().Replace("(", "").Replace(")", "");
				}
			}
		}

		public override void LoadCountersList() => new XeroxVersaLinkEngine(printer).LoadCountersList();

		#endregion
	}
}
