using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.OkidataModels
{
	/// <summary>
	/// OKI C5750 - Protocol SNMP v1/v2
	/// </summary>
	public class C5750 : OkidataStatistics
	{
		#region lifecycle

		/// <summary>
		/// Builder
		/// </summary>
		/// <param name="printerDevice">The printer to be monitored</param>
		public C5750(PrinterDevice printerDevice)
		{
			this.printerDevice = printerDevice;

			AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
		}

		#endregion lifecycle

		/// <summary>
		/// Calculates the Supply Toners (MIB 2.3.6.1.2.1.43.11.1.1.6.1)
		/// </summary>
		public override void LoadSuppliesList()
		{
			int index = 1;

			while (true)
			{
				Supply spl = new Supply();

				try
				{
					object response = SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printerDevice);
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
				}
				catch
				{
					break;
				}

				if (spl.Description.Length == 0)
				{
					break;
				}

				Statistic.AddSupply(printerDevice, spl);
				index++;
			}

			// MIB OID to get the "colourant index" that's within table "prtMarkerSuppliesTable"
			string prtMarkerSuppliesColorantIndexBase = ".1.3.6.1.2.1.43.11.1.1.3.1.";
			for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
			{
				Supply spl = ((Supply)(printerDevice.SuppliesList[i]));
				spl.ColorantIndex = SnmpHelper.GetResponseInt32(prtMarkerSuppliesColorantIndexBase + System.Convert.ToString(i + 1), printerDevice);
				spl.ClientControlID = OidDescriptionInitial + System.Convert.ToString(i + 1);
			}

			// MIB OID to get the "color instance" from "colourant index" that's within table "prtMarkerColorantTable"
			string prtMarkerColorantValueBase = ".1.3.6.1.2.1.43.12.1.1.4.1.";

			for (int i = 0; i < printerDevice.SuppliesList.Count; i++)
			{
				Supply spl = ((Supply)(printerDevice.SuppliesList[i]));
				if (spl.ColorantIndex == 0)
				{
					spl.ColorantValue = "NoApply";
				}
				else
				{
					spl.ColorantValue = SnmpHelper.GetResponse(prtMarkerColorantValueBase + spl.ColorantIndex.ToString(), printerDevice).ToString();
				}
			}

			//DEVICE C5750 VALUES START

			//base OID Colors MaxCapacity and level
			string maxValueOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.100.";
			string levelValueOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.3.1.1.3.";

			for (int i = 0; i < 4; i++)
			{
				Supply spl = ((Supply)(printerDevice.SuppliesList[i]));

				//carga valor máximo de toner
				spl.MaxCapacity = SnmpHelper.GetResponseInt32(maxValueOid + System.Convert.ToString(i + 1), printerDevice);
				spl.Unit = 7;
				spl.Type = SupplyType.Toner;

				spl.Level = SnmpHelper.GetResponseInt32(levelValueOid + System.Convert.ToString(i + 1), printerDevice);
				if (spl.Level == -3)
				{
					spl.Level = -100;
				}
				spl.Unit = 19;

				if (spl.Unit != 19)
				{
					if (spl.Level > spl.MaxCapacity || spl.Level < 0)
					{
						if (spl.Type == SupplyType.Waste || spl.Description.ToLower().IndexOf("waste") > -1)
						{
							spl.StatusRemain = -2;
						}
						else
						{
							spl.StatusRemain = 0;
						}
					}
					else
					{
						spl.CalcStatusSupply();
					}
				}
				else
				{
					spl.StatusRemain = spl.Level;
				}
			}

			//base OID Drum MaxCapacity and level
			maxValueOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.";
			levelValueOid = ".1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.";

			for (int i = 0; i <= 3; i++)
			{
				Supply spl = ((Supply)(printerDevice.SuppliesList[i + 4]));

				//carga valor máximo do cilindro
				spl.MaxCapacity = SnmpHelper.GetResponseInt32(maxValueOid + System.Convert.ToString(i + 1), printerDevice);
				spl.Unit = 7;
				spl.Type = SupplyType.Drum;

				spl.Level = SnmpHelper.GetResponseInt32(levelValueOid + System.Convert.ToString(i + 1), printerDevice);
				if (spl.Level == -3)
				{
					spl.Level = -100;
				}
				spl.Unit = 7;
				if (spl.Level > spl.MaxCapacity || spl.Level < 0)
				{
					spl.StatusRemain = 0;
				}
				else
				{
					spl.CalcStatusSupply(spl.MaxCapacity, spl.Level);
				}
			}

			//DEVICE C5750 VALUES END
			if (printerDevice.SuppliesList.Count > 7)
			{
				maxValueOid = ".1.3.6.1.2.1.43.11.1.1.8.1.";
				levelValueOid = ".1.3.6.1.2.1.43.11.1.1.9.1.";
				string prtMarkerSuppliesTypeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";

				//Carga MaxValue Waste,Cleaner,Fuser
				for (int i = 8; i <= 10 && i < printerDevice.SuppliesList.Count; i++)
				{
					Supply spl = ((Supply)(printerDevice.SuppliesList[i]));

					//load MaxCapacity
					spl.MaxCapacity = SnmpHelper.GetResponseInt32(maxValueOid + System.Convert.ToString(i + 1), printerDevice);
					spl.Unit = 7;

					// loads the Type of Suply (Waste, Cleaner, Fuser, and Other)
					spl.Type = (SupplyType)SnmpHelper.GetResponseInt32(prtMarkerSuppliesTypeOid + System.Convert.ToString(i + 1), printerDevice);

					//load supply value
					spl.Level = SnmpHelper.GetResponseInt32(levelValueOid + System.Convert.ToString(i + 1), printerDevice);
					if (spl.Level == -3)
					{
						spl.Level = -100;
					}

					spl.Unit = 7;
					if (spl.Type != SupplyType.Waste)
					{
						spl.CalcStatusSupply(spl.MaxCapacity, spl.Level);
					}
					else
					{
						spl.StatusRemain = -2;
						spl.MaxCapacity = -2;
					}
				}
			}
		}

		/// <summary>
		/// Calculates the total value of B/W pages and the total of COLOR pages
		/// </summary>
		public override void LoadCountersList()
		{
			// TotalMonoPages e TotalColorPages
			base.LoadCountersList();
		}
	}
}
