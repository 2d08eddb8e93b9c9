/*
 * Reads one Xerox model using fixed capability flags, a firmware string cut from the SNMP system
 * description, and supplies whose colour and maximum capacity are patched after the base class
 * loads them. Each maximum capacity is a separate SNMP request to the Printer MIB supplies
 * max-capacity column. The row number is chosen from the supply's type and name, not from the
 * supply's own index. The base LoadSuppliesList call has to come first because the loop only edits
 * existing entries.
 */
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxPrimeLinkC9070 : XeroxStatistics
	{
		public XeroxPrimeLinkC9070(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		/// <summary>
		/// These capability flags are set to constants rather than queried from the device.
		/// </summary>
		public override void GetIsCopier() => printer.IsCopier = true;

		public override void GetIsDuplex() => printer.IsDuplex = true;

		public override void GetIsColor() => printer.IsColor = true;

		public override void GetIsFax() => printer.IsFax = true;

		public override void GetIsScan() => printer.IsScan = true;

		public override string GetFirmwareVersion()
		{
			try
			{
				var systemInfo = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
				// Keeps the text after the first comma, or the whole text when there is none,
				// because -1 + 1 is 0.
				var serie = systemInfo.Substring((systemInfo.IndexOf(",") + 1));
				// Each comma followed by two spaces becomes ¬. For example, "X, Y,  Z" becomes "
				// Y,  Z", then "Y¬Z" after trimming and replacing.
				var formatSerie = serie.Trim().Replace(",  ", "¬");
				var sendVersion = formatSerie.Substring(0, formatSerie.Length).Replace(",  ", "¬");

				return sendVersion;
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
				// Within Other supplies the first matching colour word wins because each branch
				// ends with continue. A name containing both "black" and "cyan" is therefore
				// treated as Black.
				if (supply.Type == SupplyType.Other)
				{
					if (supply.Description.ToLower().Contains("black"))
					{
						supply.ColorantValue = "Black";
						// Black maps to supplies row 6, and Yellow, Magenta and Cyan below use
						// rows 7, 8 and 9.
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.6",
							printer);
						continue;
					}
					if (supply.Description.ToLower().Contains("yellow"))
					{
						supply.ColorantValue = "Yellow";
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.7",
							printer);
						continue;
					}
					if (supply.Description.ToLower().Contains("magenta"))
					{
						supply.ColorantValue = "Magenta";
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.8",
							printer);
						continue;
					}
					if (supply.Description.ToLower().Contains("cyan"))
					{
						supply.ColorantValue = "Cyan";
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.9",
							printer);
						continue;
					}
				}

				// Fuser-typed entries are matched by name in an else-if chain, so only the first
				// matching word sets the capacity. Rows 2 to 5, 30 and 31 are read this way.
				if (supply.Type == SupplyType.Fuser)
				{
					if (supply.Description.ToLower().Contains("yellow"))
					{
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.2",
							printer);
					}
					else if (supply.Description.ToLower().Contains("magenta"))
					{
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.3",
							printer);
					}
					else if (supply.Description.ToLower().Contains("cyan"))
					{
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.4",
							printer);
					}
					else if (supply.Description.ToLower().Contains("waste"))
					{
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.5",
							printer);
					}
					else if (supply.Description.ToLower().Contains("cartridge1"))
					{
						supply.ColorantValue = "Black";
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.30",
							printer);
						// Every "1" in the name is replaced, so "Drum Cartridge1" becomes "Drum
						// Cartridge [K1]".
						supply.Description = supply.Description.Replace("1", " [K1]");
					}
					else if (supply.Description.ToLower().Contains("cartridge2"))
					{
						supply.ColorantValue = "Black";
						supply.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.2.1.43.11.1.1.8.1.31",
							printer);
						supply.Description = supply.Description.Replace("2", " [K2]");
					}
				}
			}
		}

		#endregion
	}
}
