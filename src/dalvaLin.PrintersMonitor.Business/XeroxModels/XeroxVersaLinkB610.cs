/*
 * Reads a monochrome printer model with fixed capability flags and firmware cut from the SNMP
 * system description. After the base class loads supplies, fusers and unclassified entries get a
 * maximum capacity from a fixed Printer MIB supplies row and a part number parsed from the
 * description. Unclassified entries are also marked Black, and roller names switch the supply
 * type. Each capacity is a separate SNMP request for each matching supply.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxVersaLinkB610 : XeroxStatistics
	{
		public XeroxVersaLinkB610(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override void GetIsColor() => printer.IsColor = false;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsFax() => printer.IsFax = false;

		public override void GetIsCopier() => printer.IsCopier = false;

		public override void GetIsScan() => printer.IsScan = false;

		public override string GetFirmwareVersion()
		{
			var varSystemInfo = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
			int startPosToClear = varSystemInfo.IndexOf("; ");

			try
			{
				// Keeps the text from the first "; ", then strips "; " and turns ", " into ¬. A
				// missing "; " makes Remove throw and the base version is returned, while the SNMP
				// read itself is outside the try.
				return varSystemInfo.Remove(0, startPosToClear)
					.Replace("; ", "")
					.Replace(", ", "¬")
					.TrimEnd()
					.TrimStart();
			}
			catch
			{
				return base.GetFirmwareVersion();
			}
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			foreach (var supply in printer.SuppliesList)
			{
				if (supply.Type == SupplyType.Fuser)
				{
					// Fuser capacity comes from supplies row 1 and unclassified capacity from row
					// 6, whatever the supply's own position.
					supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printer);
					supply.PartNumber = GetPartNumberFromDescription(supply.Description);
				}
				if (supply.Type == SupplyType.Other)
				{
					supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printer);
					supply.PartNumber = GetPartNumberFromDescription(supply.Description);
					supply.ColorantValue = "Black";
				}

				// Both roller checks run on every supply after the type blocks, so a later match
				// overrides an earlier type, and RollerKit wins when both match.
				if (supply.Description.ToLower().Contains("rolo de transfer") ||
					supply.Description.ToLower().Contains("transfer roller"))
				{
					supply.Type = SupplyType.TransferUnit;
				}
				if (supply.Description.ToLower().Contains("rolo do alimentador da bandeja") ||
					supply.Description.ToLower().Contains("tray 1 feed roller"))
				{
					supply.Type = SupplyType.RollerKit;
				}
			}
		}

		#endregion

		/// <summary>
		/// Used to clear the Part No. from the Description
		/// </summary>
		/// <param name="description">Default description supply</param>
		/// <return>Get Part No., if not null</return>
		private static string GetPartNumberFromDescription(string description)
		{
			try
			{
				var lastIndexOfPn = description.ToLower().IndexOf("pn ");
				// With no "pn ", the part number is the text after the first "(" with ")" blanked
				// and trimmed, so "Kit (115R1)" gives "115R1".
				if (lastIndexOfPn == -1)
				{
					return description.Substring(description.IndexOf('(') + 1).Replace(')', ' ').Trim();
				}

				// The size spans from "pn " to the end, and removing the first three characters
				// drops the prefix, so "Fuser PN 115R1" gives "115R1".
				var size = description.Length - lastIndexOfPn;
				var partNumber = description.Substring(lastIndexOfPn, size).TrimEnd();

				if (partNumber.ToLower().Contains("pn"))
				{
					partNumber = partNumber.Remove(0, 3);
				}

				return partNumber;
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
