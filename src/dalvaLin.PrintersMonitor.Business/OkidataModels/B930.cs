/*
 * Builds the toner and drum supply entries for this printer from SNMP reads and adds each one to
 * the device through Statistic.AddSupply, while counters come unchanged from the base class. Each
 * supply is read in its own try block, so a failed read on the toner does not stop the drum from
 * being read. A supply is only added when every read before AddSupply succeeds.
 */
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	/// <summary>
	/// Class referring to OKI printers, model B930
	/// </summary>
	public class B930 : OkidataStatistics
	{
		#region lifecycle

		/// <summary>
		/// Builder
		/// </summary>
		/// <param name="printerDevice"> The printer to be monitored</param>
		public B930(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;

			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		#endregion lifecycle

		public override void LoadSuppliesList()
		{
			// LOad Supply Toner
			Supply spl = new Supply(SupplyType.Toner);
			try
			{
				// The description can come back either as a string or as an OctetString, and the
				// OctetString form is decoded with HexToString.
				object response = SnmpHelper.GetResponse(".1.3.6.1.2.1.43.11.1.1.6.1.1", printerDevice);

				if (response is string)
				{
					spl.Description = response.ToString();
					spl.Description = spl.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
				}
				else if (response is OctetString)
				{
					if (response as OctetString != null)
					{
						spl.Description = HexToString(response);
					}

					spl.Description = spl.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
				}

				spl.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.1";
				spl.ColorantValue = "black";
				spl.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.1", printerDevice);
				spl.Unit = 7;
				spl.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.1", printerDevice);
				// Remapping -3 to -100 lets the level pass the check below, because -100 is the
				// one negative value that is not clamped to zero.
				if (spl.Level == -3)
				{
					spl.Level = -100;
				}

				// For example, a level of 150 with a capacity of 100 gives 0, and a level of -3
				// gives -100.
				if (spl.Level > spl.MaxCapacity || (spl.Level < 0 && spl.Level != -100))
				{
					spl.StatusRemain = 0;
				}
				else
				{
					// The toner copies the raw level as its remaining status, while the drum
					// computes it from capacity and level.
					spl.StatusRemain = spl.Level;
				}

				Statistic.AddSupply(printerDevice, spl);
			}
			catch
			{
			}

			// Load Supply Drum
			spl = new Supply(SupplyType.Drum);
			try
			{
				spl.Description = "Drum";
				spl.Description = spl.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
				spl.ClientControlID = ".1.3.6.1.2.1.43.11.1.1.6.1.2";
				spl.ColorantValue = "NoApply";
				spl.MaxCapacity = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1", printerDevice);

				spl.Unit = 7;
				spl.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1", printerDevice);
				// The drum has no -3 remap, so every negative drum level ends up as 0 here.
				if (spl.Level > spl.MaxCapacity || (spl.Level < 0 && spl.Level != -100))
				{
					spl.StatusRemain = 0;
				}
				else
				{
					spl.CalcStatusSupply(spl.MaxCapacity, spl.Level);
				}

				Statistic.AddSupply(printerDevice, spl);
			}
			catch
			{
				// Only a drum failure is logged, because the toner's catch block is empty.
				AgentSDK.Log.Warning("Warning => " + printerDevice.Model + " Failed to capture Photoconductor");
			}
		}

		/// <summary>
		/// Calculates the total value of B/W pages
		/// </summary>
		public override void LoadCountersList()
		{
			base.LoadCountersList();
		}
	}
}
