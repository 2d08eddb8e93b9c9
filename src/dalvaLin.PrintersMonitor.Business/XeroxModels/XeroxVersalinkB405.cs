using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	/// <summary>
	/// Mono copier reader with fax and scan. Counters come from the VersaLink engine.
	/// </summary>
	public class XeroxVersalinkB405 : XeroxStatistics
	{
		public XeroxVersalinkB405(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override string GetFirmwareVersion()
		{
			try
			{
				// Takes the second comma-separated field and turns its spaces into colons. With
				// fewer than two fields the indexer throws and the result is empty.
				return $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}"
					.Split(',')[1].Trim().Replace(" ", ":");
			}
			catch
			{
				return string.Empty;
			}
		}

		public override void GetIsCopier() => printer.IsCopier = true;

		public override void GetIsFax() => printer.IsFax = true;

		public override void GetIsColor() => printer.IsColor = false;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsScan() => printer.IsScan = true;

		public override void LoadCountersList() => new XeroxVersaLinkEngine(printer).LoadCountersList();

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			foreach (var printerSupply in printer.SuppliesList)
			{
				if (printerSupply.Type == SupplyType.Fuser)
				{
					// Capacity rows are fixed: row 1 for the fuser and row 6 for the Other (toner)
					// supply.
					printerSupply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.1", printer);
				}

				if (printerSupply.Type == SupplyType.Other)
				{
					printerSupply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6", printer);
					printerSupply.ColorantValue = "Black";
				}

				if (printerSupply.Type == SupplyType.Cartridge)
				{
					// This model reports its maintenance kit as a Cartridge.
					printerSupply.Type = SupplyType.MaintenanceKit;
				}

				// The device sends "unknown" as a placeholder serial, which is blanked here.
				if (printerSupply.SerialNumber.ToLower().Contains("unknown"))
				{
					printerSupply.SerialNumber = string.Empty;
				}

				// The description is trimmed first, so trailing spaces cannot make the last-space
				// split below yield an empty part number.
				printerSupply.Description = printerSupply.Description.Trim();
				//Check if contains a "PN"
				if (printerSupply.Description.ToLower().IndexOf(", pn") > -1)
				{
					//Pos to clear the description
					int indexDescription = printerSupply.Description.LastIndexOf(" ");
					//Size of the string
					int sizeString = printerSupply.Description.Length;

					//If it doesn't contains a "(", this means that it doesn't have the Part No. between a "(" and a ")"
					if (printerSupply.Description.IndexOf("(") == -1)
					{
						//Calculate the size of the Part No.
						sizeString = printerSupply.Description.Length - indexDescription;
						//Extracts the Part No. without spaces at the end
						string descriptionTemp = printerSupply.Description.Substring(indexDescription, sizeString).Trim();

						//Checks if contains some invalid description
						if (descriptionTemp.ToLower().Contains("unknown"))
						{
							// The ", pn" check guarantees a comma, so the IndexOf(",") cut below
							// is always in range.
							printerSupply.PartNumber = string.Empty;
							//Formats the description with the Part No.
							printerSupply.Description = printerSupply.Description.Substring(0, printerSupply.Description.IndexOf(",")) + " (" +
														printerSupply.PartNumber + ")";
						}
						else
						{
							// For example, "Drum Cartridge, PN 101R00554" becomes a description of
							// "Drum Cartridge (101R00554)" with part number "101R00554".
							printerSupply.PartNumber = descriptionTemp;
							//Formats the description with the Part No.
							printerSupply.Description = printerSupply.Description.Substring(0, printerSupply.Description.IndexOf(",")) + " (" +
														printerSupply.PartNumber + ")";
						}

					}
					//Specific case of a Fuser With a Description like "Fuser Kit (Standard/110 V)"
					else if (printerSupply.Description.ToLower().IndexOf("110 v") > -1)
					{
						// The part number is taken to start 14 characters before the last space
						// and end before the last "(". This relies on the fixed length of the
						// voltage suffix.
						indexDescription -= 14;
						sizeString = printerSupply.Description.LastIndexOf("(");
						printerSupply.PartNumber = printerSupply.Description.Substring(indexDescription, (sizeString - indexDescription)).Trim();
						printerSupply.Description = printerSupply.Description.Substring(0, printerSupply.Description.IndexOf(",")) + " (" +
													printerSupply.PartNumber + ")";
					}
					//To format the Part No. in the description correctly
					else
					{
						//Calculate the size of the Part No.
						sizeString = printerSupply.Description.Length - indexDescription;
						//Extracts the Part No. without spaces at the end
						string descriptionTemp = printerSupply.Description.Substring(indexDescription, sizeString).Trim();

						//Checks if contains some invalid description
						if (descriptionTemp.ToLower().Contains("unknown") ||
							printerSupply.Description.ToLower().Contains("genuine"))
						{
							// A "genuine" description also leaves the part number empty, giving
							// "Name ()".
							printerSupply.PartNumber = string.Empty;
							//Formats the description with the Part No.
							printerSupply.Description = printerSupply.Description.Substring(0, printerSupply.Description.IndexOf(",")) + " (" +
														printerSupply.PartNumber + ")";
						}
						else
						{
							printerSupply.PartNumber = descriptionTemp;
							//Formats the description with the Part No.
							printerSupply.Description = printerSupply.Description.Substring(0, printerSupply.Description.IndexOf(",")) + " (" +
														printerSupply.PartNumber + ")";
						}
					}
				}
			}
		}

		#endregion
	}
}
