/*
 * Adapts the shared Xerox statistics reader to one model. The firmware text is cut out of the SNMP
 * system description, and the supplies that the base class loads are relabelled afterwards.
 * Counters are handed to a separate VersaLink engine. LoadSuppliesList must call the base first,
 * because its loop only edits entries already in printer.SuppliesList. The constructor stores the
 * device in the inherited printer field that every override reads.
 */
using System.Linq;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels.Engines;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxPrimeLinkC9065 : XeroxStatistics
	{
		public XeroxPrimeLinkC9065(Monitor.Business.PrinterDevice printerDevice)
		{
			printer = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}

		#region OVERRIDE

		public override string GetFirmwareVersion()
		{
			try
			{
				// Reads sysDescr (.1.3.6.1.2.1.1.1.0). The interpolation turns a null response
				// into an empty string rather than null.
				var systemInfo = $"{SnmpHelper.GetResponse(".1.3.6.1.2.1.1.1.0", printer)}";
				// Starts at the comma after the first "2,". When "2," is absent, IndexOf gives -1
				// and the +1 makes the whole text the starting point.
				var serie = systemInfo.Substring((systemInfo.IndexOf("2,") + 1));
				var formatSerie = serie.Replace(',', '¬');
				// Commas become ¬ so the text after the first one can be located. For example, ",
				// A,  B" becomes "¬ A¬  B", the Substring keeps " A¬  B", and removing double
				// spaces and leading blanks gives "A¬B".
				var sendVersion = formatSerie.Substring((formatSerie.IndexOf("¬") + 1))
					.Replace("  ", "").TrimStart();

				return sendVersion;
			}
			catch
			{
				// Any parsing or SNMP failure inside the try yields an empty firmware string
				// instead of an exception.
				return string.Empty;
			}
		}

		public override void LoadSuppliesList()
		{
			base.LoadSuppliesList();

			// Iterates a ToList snapshot, but the supply objects themselves are still edited in
			// place.
			foreach (var supply in printer.SuppliesList.ToList())
			{
				// Toner names in several languages mark the black toner units, and a digit in the
				// name then picks the unit slot.
				if (supply.Description.ToLower().Contains("noir toner") ||
				   supply.Description.ToLower().Contains("black toner") ||
				   supply.Description.ToLower().Contains("negro toner") ||
				   supply.Description.ToLower().Contains("zwarte toner") ||
				   supply.Description.ToLower().Contains("czarny toner") ||
				   supply.Description.ToLower().Contains("negre toner") ||
				   supply.Description.ToLower().Contains("nero toner") ||
				   supply.Description.ToLower().Contains("dubh toner") ||
				   supply.Description.ToLower().Contains("preto toner"))
				{
					if (supply.Description.ToLower().Contains("1"))
					{
						// Every "1" is removed and a [K1] tag appended, so "Black Toner 1" becomes
						// "Black Toner [K1]". The "2" check below then runs on this new text.
						supply.Description = supply.Description.Replace("1", "") + "[K1]";
						supply.ColorantValue = "Black";
					}
					if (supply.Description.ToLower().Contains("2"))
					{
						supply.Description = supply.Description.Replace("2", "") + "[K2]";
						supply.ColorantValue = "Black";
					}
				}

				// For unclassified supplies the colour comes from a colour word in the name. The
				// checks are independent, so when several words match the last one wins: Magenta
				// over Cyan over Yellow over Black.
				if (supply.Type == SupplyType.Other)
				{
					if (supply.Description.ToLower().Contains("noir") ||
					   supply.Description.ToLower().Contains("black") ||
					   supply.Description.ToLower().Contains("negro") ||
					   supply.Description.ToLower().Contains("zwarte") ||
					   supply.Description.ToLower().Contains("czarny") ||
					   supply.Description.ToLower().Contains("negre") ||
					   supply.Description.ToLower().Contains("nero") ||
					   supply.Description.ToLower().Contains("dubh") ||
					   supply.Description.ToLower().Contains("preto"))
					{
						supply.ColorantValue = "Black";
					}
					if (supply.Description.ToLower().Contains("jaune") ||
					   supply.Description.ToLower().Contains("yellow") ||
					   supply.Description.ToLower().Contains("gele") ||
					   supply.Description.ToLower().Contains("groc") ||
					   supply.Description.ToLower().Contains("giallo") ||
					   supply.Description.ToLower().Contains("buí") ||
					   supply.Description.ToLower().Contains("amarillo") ||
					   supply.Description.ToLower().Contains("amarelo"))
					{
						supply.ColorantValue = "Yellow";
					}
					if (supply.Description.ToLower().Contains("cyan") ||
					   supply.Description.ToLower().Contains("cyaan") ||
					   supply.Description.ToLower().Contains("cian") ||
					   supply.Description.ToLower().Contains("cyjan") ||
					   supply.Description.ToLower().Contains("ciano"))
					{
						supply.ColorantValue = "Cyan";
					}
					if (supply.Description.ToLower().Contains("magenta"))
					{
						supply.ColorantValue = "Magenta";
					}
				}
			}
		}

		/// <summary>
		/// Counters come from a XeroxVersaLinkEngine built fresh on each call for the same printer.
		/// </summary>
		public override void LoadCountersList() => new XeroxVersaLinkEngine(printer).LoadCountersList();

		#endregion
	}
}
