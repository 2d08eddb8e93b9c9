/*
 * Builds the statistics for one printer model: fixed capability flags, a firmware string, page
 * counters and a supply list, all written onto the shared printer object the constructor stores.
 * LoadCountersList first runs the inherited FutureSmart engine, then adds print and copy totals
 * summed from the device's web usage page, drops one OtherPageCount entry and finishes with the
 * duplex engine. LoadSuppliesList reads supply descriptions by SNMP index until a read fails or
 * comes back empty. It then makes separate passes over printer.SuppliesList for colorant, capacity
 * and level, unit scaling, part numbers, serial numbers and type remapping. Each pass matches list
 * position i to SNMP index i + 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.HPWebParser;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Engines;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels.Enums;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPModels
{
	/// <summary>
	/// Every member reads from or writes to the inherited printer field, so the constructor must
	/// run before any override is called.
	/// </summary>
	public class HPColorLaserJetM750 : dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.HPStatistics
	{

		/// <summary>
		/// Stores the device in the inherited field that the overrides mutate, then logs which
		/// device is being read.
		/// </summary>
		public HPColorLaserJetM750(PrinterDevice printerDevice)
		{
			printer = printerDevice;
			
				AgentSDK.Log.Debug($@"Reading => {printer.Manufacturer}, {printer.Model}, {printer.IpAddressResolved}");
		}
		#region Overrides

		/// <summary>
		/// The capability flags are hard-coded for this model and are not queried from the device.
		/// </summary>
		public override void GetIsColor()
		{
			printer.IsColor = true;
		}

		public override void GetIsDuplex()
		{
			printer.IsDuplex = true;
		}

		public override void GetIsFax()
		{
			printer.IsFax = false;
		}

		public override void GetIsScan()
		{
			printer.IsScan = false;
		}

		public override void GetIsCopier()
		{
			printer.IsCopier = false;
		}

		/// <summary>
		/// Converts two SNMP values with HexToString and drops the first two characters of each,
		/// then joins them with "¬". The .6.0 value comes first and the .5.0 value second. If
		/// either read fails, the exception reaches the caller.
		/// </summary>
		public override string GetFirmwareVersion()
		{
			return HexToString(SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.6.0", printer).ToString()).Remove(0, 2) + "¬" + HexToString(SnmpHelpers.SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printer).ToString()).Remove(0, 2);
		}//M750

		/// <summary>
		/// The inherited engines write to printer.CountersList, so the order matters: FutureSmart
		/// defaults first, then the web-derived counters, then the OtherPageCount removal, then the
		/// duplex engine.
		/// </summary>
		public override void LoadCountersList()
		{
			// Runs before the web counters are added, so the removal loop below sees any
			// OtherPageCount this engine added.
			new HPFutureSmartDefault(printer).LoadCountersList();
			Counter printCounter = new Counter(CounterType.Print);
			Counter copyCounter = new Counter(CounterType.Copy);
			HPCountersWebHelper webParser = new HPCountersWebHelper(printer);
			// Selects the Portuguese section names ("Imprimir"/"Copiar") when the parser reports
			// Portuguese HTML, and the English ones ("Print"/"Copy") otherwise. The per-size
			// mapping is the same in both branches.
			if (webParser.UsePtBrHtml)
			{
				// Each enum name becomes part of the lookup key, e.g.
				// "UsagePage.ImpressionsByMediaSizeTable.Imprimir.A4.Total". Sizes other than A4,
				// A4Rotated and A3 are read but not added to either counter.
				foreach (HPWebCounterType counterType in Enum.GetValues(typeof(HPWebCounterType)))
				{
					int total = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + counterType.ToString() + ".Total");
					int mono = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + counterType.ToString() + ".Monochrome");
					int color = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Imprimir." + counterType.ToString() + ".Color");
					// A4 and A4Rotated are summed into the print counter. For example, print A4
					// total 100 plus A4Rotated 20 plus copy A4 30 gives a print Total of 150.
					if ((counterType == HPWebCounterType.A4Rotated) || (counterType == HPWebCounterType.A4))
					{
						printCounter.Total += total;
						printCounter.Mono += mono;
						printCounter.Color += color;
					}
					// A3 figures go to copyCounter, whichever section they come from.
					if (counterType == HPWebCounterType.A3)
					{
						copyCounter.Total += total;
						copyCounter.Mono += mono;
						copyCounter.Color += color;
					}

				}
				// The copy section is added into the same two counters with the same size mapping,
				// so both counters hold print plus copy figures.
				foreach (HPWebCounterType counterType in Enum.GetValues(typeof(HPWebCounterType)))
				{
					int total = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copiar." + counterType.ToString() + ".Total");
					int mono = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copiar." + counterType.ToString() + ".Monochrome");
					int color = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copiar." + counterType.ToString() + ".Color");
					if ((counterType == HPWebCounterType.A4Rotated) || (counterType == HPWebCounterType.A4))
					{
						printCounter.Total += total;
						printCounter.Mono += mono;
						printCounter.Color += color;
					}
					if (counterType == HPWebCounterType.A3)
					{
						copyCounter.Total += total;
						copyCounter.Mono += mono;
						copyCounter.Color += color;
					}
				}
			}
			else
			{
				foreach (HPWebCounterType counterType in Enum.GetValues(typeof(HPWebCounterType)))
				{
					int total = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + counterType.ToString() + ".Total");
					int mono = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + counterType.ToString() + ".Monochrome");
					int color = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Print." + counterType.ToString() + ".Color");
					if ((counterType == HPWebCounterType.A4Rotated) || (counterType == HPWebCounterType.A4))
					{
						printCounter.Total += total;
						printCounter.Mono += mono;
						printCounter.Color += color;
					}
					if (counterType == HPWebCounterType.A3)
					{
						copyCounter.Total += total;
						copyCounter.Mono += mono;
						copyCounter.Color += color;
					}
				}
				foreach (HPWebCounterType counterType in Enum.GetValues(typeof(HPWebCounterType)))
				{
					int total = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copy." + counterType.ToString() + ".Total");
					int mono = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copy." + counterType.ToString() + ".Monochrome");
					int color = webParser.GetCounterValue("UsagePage.ImpressionsByMediaSizeTable.Copy." + counterType.ToString() + ".Color");
					if ((counterType == HPWebCounterType.A4Rotated) || (counterType == HPWebCounterType.A4))
					{
						printCounter.Total += total;
						printCounter.Mono += mono;
						printCounter.Color += color;
					}
					if (counterType == HPWebCounterType.A3)
					{
						copyCounter.Total += total;
						copyCounter.Mono += mono;
						copyCounter.Color += color;
					}
				}
			}
			// Both counters are registered even when every lookup returned zero.
			Statistic.AddCounter(printer, printCounter);
			Statistic.AddCounter(printer, copyCounter);
			// Iterating over a ToList snapshot allows removal during the loop. The break removes
			// only the first OtherPageCount entry.
			foreach (Counter counter in printer.CountersList.ToList())
			{
				if (counter.Type.Equals(CounterType.OtherPageCount))
				{
					printer.CountersList.Remove(counter);
					break;
				}
			}
			// The duplex engine runs last, after the removal.
			new HPDuplexEngine(printer).LoadCountersList();


		}

		/// <summary>
		/// Each pass indexes SuppliesList by position, so list position i must stay aligned with
		/// SNMP index i + 1. Removing or reordering supplies between passes would misalign them.
		/// </summary>
		public override void LoadSuppliesList()
		{
			// SNMP supply indexes start at 1.
			var index = 1;
			while (true)
			{
				Supply supply = new Supply();
				try
				{
					// OidDescriptionInitial is inherited and gets the index appended, e.g. index 3
					// gives the base plus "3".
					object response = SnmpHelpers.SnmpHelper.GetResponse(OidDescriptionInitial + index.ToString(), printer);
					if (response is string)
					{
						supply.Description = response.ToString();
						// Replaces misencoded characters in the device text with "ç" and "ã". The
						// same mapping is applied to OctetString responses below.
						supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
					}
					else if (response is OctetString)
					{
						if ((response as OctetString) != null)
						{
							supply.Description = HexToString(response);
						}

						supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
					}
				}
				catch
				{
					// Any failed read ends discovery. Supplies added so far are kept, and later
					// passes work only on those.
					break;
				}

				// An empty description also ends discovery, so the table is read until the first
				// gap.
				if (supply.Description.Length == 0)
					break;
				Statistic.AddSupply(printer, supply);
				index++;
			}
			string colorantIndexOidInitial = ".1.3.6.1.2.1.43.11.1.1.3.1.";
			// Fills ColorantIndex and ClientControlID for each supply, using index i + 1 to match
			// the description loop.
			for (int i = 0; i < printer.SuppliesList.Count; i++)
			{
				Supply supply = printer.SuppliesList[i];
				supply.ColorantIndex = SnmpHelper.GetResponseInt32(colorantIndexOidInitial + Convert.ToString(i + 1), printer);
				// Stored without a leading dot, unlike the OIDs read in this method.
				supply.ClientControlID = "1.3.6.1.2.1.43.11.1.1.6.1." + Convert.ToString(i + 1);
			}
			string colorantValueOidInitial = ".1.3.6.1.2.1.43.12.1.1.4.1.";
			for (int i = 0; i < printer.SuppliesList.Count; i++)
			{
				Supply supply = printer.SuppliesList[i];
				// A zero colorant index means there is no colorant row to read, so the colour is
				// inferred from description keywords instead. For example, "Toner preto HP" gives
				// "black". Descriptions with no keyword get "NoApply".
				if (supply.ColorantIndex == 0)
				{
					if ((supply.Description.ToLower().IndexOf("black") > -1) ||
						(supply.Description.ToLower().Contains("negro")) ||
						(supply.Description.ToLower().Contains("preto")))
					{
						supply.ColorantValue = "black";
					}
					else if ((supply.Description.ToLower().IndexOf("cyan") > -1) ||
						(supply.Description.ToLower().Contains("ciano")))
					{
						supply.ColorantValue = "cyan";
					}
					else if ((supply.Description.ToLower().IndexOf("magenta") > -1))
					{
						supply.ColorantValue = "magenta";
					}
					else if ((supply.Description.ToLower().IndexOf("yellow") > -1) ||
						(supply.Description.ToLower().Contains("amarillo")) ||
						(supply.Description.ToLower().Contains("amarelo")))
					{
						supply.ColorantValue = "yellow";
					}
					else
					{
						supply.ColorantValue = "NoApply";
					}
				}
				else
				{
					try
					{
						// Reads the colorant name at the supply's colorant index and normalises it
						// to the same four values with the same English, Spanish and Portuguese
						// keywords.
						supply.ColorantValue = SnmpHelper.GetResponse(colorantValueOidInitial + supply.ColorantIndex.ToString(), printer).ToString().Trim();


						if ((supply.ColorantValue.ToLower().IndexOf("black") > -1) ||
							(supply.ColorantValue.ToLower().Contains("negro")) ||
							(supply.ColorantValue.ToLower().Contains("preto")))
						{
							supply.ColorantValue = "black";
						}
						else if ((supply.ColorantValue.ToLower().IndexOf("cyan") > -1) ||
							(supply.ColorantValue.ToLower().Contains("ciano")))
						{
							supply.ColorantValue = "cyan";
						}
						else if ((supply.ColorantValue.ToLower().IndexOf("magenta") > -1))
						{
							supply.ColorantValue = "magenta";
						}
						else if ((supply.ColorantValue.ToLower().IndexOf("yellow") > -1) ||
							(supply.ColorantValue.ToLower().Contains("amarillo")) ||
							(supply.ColorantValue.ToLower().Contains("amarelo")))
						{
							supply.ColorantValue = "yellow";
						}
						else
						{
							supply.ColorantValue = "NoApply";
						}
					}
					catch
					{
						// A failed read or null response is recorded as "NoApply" and does not
						// stop the loop.
						supply.ColorantValue = "NoApply";
					}
				}

			}
			string maxCapacityOidInitial = ".1.3.6.1.2.1.43.11.1.1.8.1.";
			string levelOidInitial = ".1.3.6.1.2.1.43.11.1.1.9.1.";
			string typeOidInitial = ".1.3.6.1.2.1.43.11.1.1.5.1.";
			string unitOidInitial = ".1.3.6.1.2.1.43.11.1.1.7.1.";
			// Reads the four raw numeric fields for each supply. Capacity, level and unit are
			// overwritten by the adjustments below, so these reads must come first.
			for (int i = 0; i < printer.SuppliesList.Count; i++)
			{
				Supply supply = printer.SuppliesList[i];
				supply.MaxCapacity = SnmpHelper.GetResponseInt32(maxCapacityOidInitial + Convert.ToString(i + 1), printer);
				supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(typeOidInitial + Convert.ToString(i + 1), printer);
				supply.Level = SnmpHelper.GetResponseInt32(levelOidInitial + Convert.ToString(i + 1), printer);
				supply.Unit = SnmpHelper.GetResponseInt32(unitOidInitial + Convert.ToString(i + 1), printer);
			}
			foreach (Supply supply in printer.SuppliesList)
			{
				// Unit 13 values are multiplied by 2.5 and rounded. For example, MaxCapacity 400
				// becomes 1000.
				if (supply.Unit == 13)
				{
					try
					{
						double val = Convert.ToDouble(supply.MaxCapacity) * 2.5;
						supply.MaxCapacity = Convert.ToInt32(val);
					}
					catch
					{
						// A conversion failure marks the value as -2. The same marker is used for
						// unit 19.
						supply.MaxCapacity = -2;
					}
					try
					{
						double val2 = Convert.ToDouble(supply.Level) * 2.5;
						supply.Level = Convert.ToInt32(val2);
					}
					catch
					{
						supply.Level = -2;
					}
				}
				else if ((supply.Unit == 15) && (supply.MaxCapacity > 0))
				{
					// For unit 15, MaxCapacity is multiplied first (×4 for black, ×7 for cyan,
					// yellow and magenta), and Level is then scaled by the new capacity. For
					// example, black with MaxCapacity 100 and Level 50 becomes 400 and 50 × 400 /
					// 100 = 200. Descriptions with none of these keywords are left unchanged.
					if (supply.Description.ToLower().IndexOf("black") > -1)
					{
						supply.MaxCapacity = supply.MaxCapacity * 4;
						supply.Level = supply.Level * supply.MaxCapacity / 100;
					}
					else if (supply.Description.ToLower().IndexOf("cyan") > -1)
					{
						supply.MaxCapacity = supply.MaxCapacity * 7;
						supply.Level = supply.Level * supply.MaxCapacity / 100;
					}
					else if (supply.Description.ToLower().IndexOf("yellow") > -1)
					{
						supply.MaxCapacity = supply.MaxCapacity * 7;
						supply.Level = supply.Level * supply.MaxCapacity / 100;
					}
					else if (supply.Description.ToLower().IndexOf("magenta") > -1)
					{
						supply.MaxCapacity = supply.MaxCapacity * 7;
						supply.Level = supply.Level * supply.MaxCapacity / 100;

					}
				}
				else if (supply.Unit == 18)
				{
					// Unit 18 values are divided by 2612.464 and rounded with Convert.ToInt32.
					double val = Convert.ToDouble(supply.MaxCapacity) / 2612.464;
					supply.MaxCapacity = Convert.ToInt32(val);
					val = Convert.ToDouble(supply.Level) / 2612.464;
					supply.Level = Convert.ToInt32(val);
				}
				else if (supply.Unit == 19)
				{
					supply.MaxCapacity = -2; // unknown
				}

				try
				{
					// Takes the last space-separated word of the description as a candidate part
					// number. For example, "Black Cartridge HP CE255X" gives "CE255X". With no
					// space, LastIndexOf returns -1 and Substring throws, so the catch leaves the
					// part number empty.
					int ind = supply.Description.LastIndexOf(" ");
					int len = supply.Description.Length - ind;
					string aux = supply.Description.Substring(ind, len).Trim();
					// A last word longer than eight characters is treated as not being a part
					// number.
					if (aux.Length <= 8)
					{
						supply.PartNumber = aux.Trim();
					}
					else
					{
						supply.PartNumber = string.Empty;
					}
				}
				catch
				{
					supply.PartNumber = string.Empty;
				}

				if (supply.PartNumber.Length > 0)
				{
					// Part numbers found in this table replace MaxCapacity with a fixed page
					// count. This runs after the unit scaling, so the table value wins. Unknown
					// part numbers keep the scaled value.
					switch (supply.PartNumber.ToLower())
					{
						#region Toners
						//Toners
						//Preto
						case "c4127x": supply.MaxCapacity = 10000; break;//C4127X Toner HP LaserJet 9000DN
						case "q1338a": supply.MaxCapacity = 12000; break; //Q1338A ​​Toner HP LaserJet-P4014 / P4015 (12.000 páginas)
						case "c8061x": supply.MaxCapacity = 10000; break; //C8061X Toner HP LaserJet 4100 (10.000 páginas)
						case "c8061a": supply.MaxCapacity = 6000; break; //C8061A Toner HP LaserJet 4100 (6.000 páginas)
						case "c7115a": supply.MaxCapacity = 2500; break; //C7115A Toner HP LaserJet 1200 (2.500 páginas)
						case "c7115x": supply.MaxCapacity = 3500; break; //C7115X Toner HP LJ 1200N / 1220 (3.500 páginas)
						case "q2612a": supply.MaxCapacity = 2000; break; //Q2612A Toner HP LaserJet 1010 / 1020 / 1022 / 3015 / 3020 / 3030 / M1005 / Laserjet 1022 / Laserjet 3050 / Laserjet M1319 (2.000 páginas)
						case "c4092a": supply.MaxCapacity = 2500; break;
						case "q2624a": supply.MaxCapacity = 2500; break;
						case "q2613a": supply.MaxCapacity = 2500; break; //Q2613A Toner HP LaserJet 1300 (2.500 páginas)
						case "q2613x": supply.MaxCapacity = 4000; break; // Q2613X Toner HP LaserJet 1300 (4.000 páginas)
						case "q5949a": supply.MaxCapacity = 2500; break; // Q5949A Toner HP LaserJet 1160/1320, 3390/3392, 2420 etc (2.500 páginas);
						case "q5949x": supply.MaxCapacity = 6000; break; // Q5949X Toner HP LaserJet 1160/1320, 3390/3392, 2420 etc (6.000 páginas)
						case "q7553a": supply.MaxCapacity = 3000; break; // Q7553A Toner HP LaserJet 1320N / 3390 / 3392(3.000 páginas)
						case "q7553x": supply.MaxCapacity = 7000; break; // Q7553X Toner HP LaserJet 1320 / 3390 / 3392 (7.000 páginas)
						case "c4096a": supply.MaxCapacity = 5000; break; //C4096A Toner HP LaserJet 2100 / 2200 (5.000 páginas)
						case "q2610a": supply.MaxCapacity = 6000; break;//Q2610A Toner HP LaserJet 2300 (6.000 páginas)
						case "q6511a": supply.MaxCapacity = 6000; break; //Q6511A Toner HP LaserJet 2400 / 2410 / 2420 / 2430 / P2035 / P2055 / M2727 / M2727 (6.000 páginas)
						case "q6511x": supply.MaxCapacity = 12000; break; //Q6511X Toner HP LaserJet 2400 / 2410 / 2420 / 2430 (12.000 páginas)
						case "q7551a": supply.MaxCapacity = 6500; break; //Q7551A Toner HP LaserJet P3005, M3027, M3035 series (6.500 páginas)
						case "q7551x": supply.MaxCapacity = 13000; break; //Q7551X Toner HP LaserJet P3005, M3027, M3035 series (13.000 páginas)
						case "c3906a": supply.MaxCapacity = 2500; break;//C3906A Toner HP LaserJet 5L/6L/6P/6MP (2.500 páginas)
						case "ce255a": supply.MaxCapacity = 6000; break; //CE255A Toner HP LaserJet P3015 / M521 / M525 (6.000 páginas)
						case "ce255x": supply.MaxCapacity = 12000; break; //CE255X Toner HP LaserJet P3015 / M521 / M525
						case "cc530a": supply.MaxCapacity = 3500; break; //CC530A Toner HP Laserjet CP2020 / CM2320 / CP2025 / CM2320 / CP2320 Series Original Preto (3.500 páginas)
																		 //Color
						case "cc531a": supply.MaxCapacity = 2800; break; //CC531A Toner HP Laserjet CP2020 / CM2320 / CP2025 / CM2320 / CP2320 Series Original Ciano (2.800 páginas)
						case "cc532a": supply.MaxCapacity = 2800; break; //CC532A Toner HP Laserjet CP2020 / CM2320 / CP2025 / CM2320 / CP2320 Series Original Amarelo (2.800 páginas)
						case "cc533a": supply.MaxCapacity = 2800; break; //CC533A Toner HP Laserjet CP2020 / CM2320 / CP2025 / CM2320 / CP2320 Series Original Magenta (2.800 páginas)
						#endregion
						#region Cabeça de Impressão
						//Cabeça de Impressão
						case "ce505a": supply.MaxCapacity = 2300; break; //CE505A Print Head HP LaserJet P2055
						case "ce505x": supply.MaxCapacity = 6500; break; //CE505X Print Head HP LaserJet P2055
						#endregion
					}
				}
				// For unit 19, the raw level is used directly as the remaining status instead of
				// being calculated from capacity.
				if (supply.Unit == 19)
				{
					supply.StatusRemain = supply.Level;
				}
				else
				{
					// Runs after every capacity and level adjustment, so it sees the final values.
					supply.CalcStatusSupply();
				}
			}

			// Serial number lookups also rely on position i matching SNMP index i + 1.
			for (int i = 0; i < printer.SuppliesList.Count; i++)
			{
				printer.SuppliesList[i].SerialNumber = GetSerialNumberFromSupply(i + 1);
			}
			foreach (Supply supply in printer.SuppliesList)
			{
				// These checks run in order, so a later match overrides an earlier type. For
				// example, a FuserCartridge whose description contains "kit do fusor" ends up as
				// type 108.
				if (supply.Type == SupplyType.FuserCartridge)
				{
					supply.Type = SupplyType.FuserKit;
				}

				if (supply.Description.ToLower().Contains("kit de transf"))
				{
					supply.Type = (SupplyType)107;
				}
				if (supply.Description.ToLower().Contains("kit do fusor"))
				{
					supply.Type = (SupplyType)108;
				}
				if (supply.Description.ToLower().Contains("unidade de coleta"))
				{
					supply.Type = SupplyType.WasteTonerCartridge;
				}
			}
		}

		/// <summary>
		/// Retorna o serial number do supply de ID informado
		/// </summary>
		/// <param name="supplyID">ID do supply</param>
		/// <returns></returns>
		private string GetSerialNumberFromSupply(int supplyID)
		{
			try
			{
				string serial = string.Empty;

				// The supply ID sits inside the OID before the trailing ".0". The first two
				// characters of the response are dropped. A failed read, or a response shorter
				// than two characters, returns an empty string.
				serial = SnmpHelper.GetResponse(".1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3." + supplyID.ToString() + ".0", printer).ToString().Substring(2);

				return serial;

			}
			catch
			{
				return string.Empty;
			}
		}

		#endregion
	}
}
