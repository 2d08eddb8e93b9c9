/*
 * Handles a monochrome model whose capability flags are fixed, whose firmware is cut from the SNMP
 * system description and whose counters come from the VersaLink engine. After the base supplies
 * load, fuser and unclassified entries get a part number parsed from their description, a serial
 * shortened by four characters and the Black colorant. Two private helpers do the string work and
 * turn parse failures into empty strings.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxVersaLinkB400 : XeroxStatistics
	{
		public XeroxVersaLinkB400(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override string GetFirmwareVersion()
		{
			// The SNMP read sits outside the try, so only the string handling below falls back to
			// the base version.
			var varSystemInfo = $"{dalvaLin.PrintersMonitor.Business.SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
			int startPosToClear = varSystemInfo.IndexOf("; ");

			try
			{
				// Drops everything before the first "; ", then removes each "; " and turns ", "
				// into ¬. With no "; " the index is -1, Remove throws and the base result is
				// returned.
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

		public override void GetIsCopier() => printer.IsCopier = false;

		public override void GetIsFax() => printer.IsFax = false;

		public override void GetIsColor() => printer.IsColor = false;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsScan() => printer.IsScan = false;

		public override void LoadCountersList() => new XeroxVersaLinkEngine(printer).LoadCountersList();

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			foreach (var supply in printer.SuppliesList)
			{
				if (supply.Type.Equals(SupplyType.Fuser) || supply.Type.Equals(SupplyType.Other))
				{
					supply.PartNumber = GetPartNumberFromDescription(supply.Description);
					supply.SerialNumber = ClearSerial(supply.SerialNumber);
					supply.ColorantValue = "Black";
				}

				// Runs after the fuser/other block, so a supply reclassified as a maintenance kit
				// keeps the part number and serial set above.
				if (supply.Description.ToLower().Contains("kit de manuten"))
				{
					supply.Type = SupplyType.MaintenanceKit;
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
				// Cuts the last four characters, so "ABC12345678" becomes "ABC1234". A serial
				// shorter than four characters makes Remove throw, and the catch returns empty.
				// Null or empty serials come back unchanged.
				if (!string.IsNullOrEmpty(serial))
				{
					return serial.Remove((serial.Length - 4));
				}
			}
			catch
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
				// Takes the text from the first "pn " (case-insensitive) to the end and strips
				// those three characters, so "Toner PN 106R1" gives "106R1". Without "pn " the
				// start is -1, Substring throws and an empty string is returned.
				var lastIndexOfPn = description.ToLower().IndexOf("pn ");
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
