/*
 * Adapts the Xerox reader to a monochrome multifunction model with fixed capability flags and
 * firmware cut from the SNMP system description. Supplies loaded by the base class are then edited
 * in place. Unclassified supplies get a part number, a shortened serial and the Black colorant,
 * while fusers get only the serial and colorant. Roller names in Portuguese or English reassign
 * the supply type. Private helpers do the parsing and return empty strings when it fails.
 */
using System;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxVersaLinkB605 : XeroxStatistics
	{
		public XeroxVersaLinkB605(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override void GetIsColor() => printer.IsColor = false;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsFax() => printer.IsFax = true;

		public override void GetIsCopier() => printer.IsCopier = true;

		public override void GetIsScan() => printer.IsScan = true;

		public override string GetFirmwareVersion()
		{
			var varSystemInfo = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
			int startPosToClear = varSystemInfo.IndexOf("; ");

			try
			{
				// Keeps the text from the first "; ", removes every "; " and turns ", " into ¬, so
				// "Model; 1.2, 3.4" gives "1.2¬3.4". Without "; " Remove throws and the base
				// version is used.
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
				if (supply.Type.Equals(SupplyType.Other))
				{
					supply.PartNumber = GetPartNumberFromDescription(supply.Description);
					supply.SerialNumber = ClearSerial(supply.SerialNumber);
					supply.ColorantValue = "Black";
				}

				if (supply.Type.Equals(SupplyType.Fuser))
				{
					supply.SerialNumber = ClearSerial(supply.SerialNumber);
					supply.ColorantValue = "Black";
				}

				// The two roller checks are independent, so a name matching both ends as RollerKit
				// because that check runs second.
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
		/// Used to change the Serial No.
		/// </summary>
		/// <param name="serial">Default serial supply</param>
		/// <return>Clean serial if not null</return>
		private string ClearSerial(string serial)
		{
			try
			{
				// Null or empty serials are returned unchanged; otherwise the last four characters
				// are dropped. A serial shorter than four characters is turned into an empty
				// string by the catch.
				if (!string.IsNullOrEmpty(serial))
				{
					return serial.Remove((serial.Length - 4));
				}
			}
			catch (Exception)
			{
				serial = string.Empty;
			}

			return serial;
		}

		/// <summary>
		/// Used to clear the Part No. from the Description.
		/// </summary>
		/// <param name="description">Default description supply</param>
		/// <return>Get Part No., if not null</return>
		private static string GetPartNumberFromDescription(string description)
		{
			try
			{
				var lastIndexOfPn = description.ToLower().IndexOf("pn ");
				// Without "pn " the part number is taken from after the first "(" with ")"
				// blanked, so "Feed Roller (ABC123)" gives "ABC123". With no "(" IndexOf is -1, so
				// the whole description is returned trimmed.
				if (lastIndexOfPn == -1)
				{
					return description.Substring(description.IndexOf('(') + 1).Replace(')', ' ').Trim();
				}

				// Otherwise keeps the text from "pn " to the end and removes those three
				// characters.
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
