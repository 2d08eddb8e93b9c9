/*
 * Reads one printer's counters and supply table over SNMP using direct GETs on numbered indexes
 * instead of a walk. LoadCountersList adds four counters, each built from separately parsed
 * readings. LoadSuppliesList collects descriptions for indexes 1, 2, 3… until a read fails or is
 * empty. Later passes over the device's SuppliesList treat list position n as supply index n + 1
 * to fetch colorant, capacity, unit, type and level and compute status. They then split part or
 * serial numbers from the descriptions and finally adjust types by keyword, so the passes depend
 * on the list the first one built.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using JalvaTec.Core.Net.Protocols.SNMP.SnmpV3;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	/// <summary>
	/// Xerox Workcentre XeroxPhaser7500DN implementation
	/// </summary>
	public class XeroxPhaser7500DN : XeroxStatistics
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="XeroxPhaser7500DN"/> class.
		/// </summary>
		/// <param name="printerDevice">The device.</param>
		public XeroxPhaser7500DN(PrinterDevice printerDevice)
		{
			// Stores the device that every later SNMP call targets, then logs its manufacturer,
			// model and resolved address at debug level.
			this._printerDevice = printerDevice;
			FensaTra.SDK.Setup.AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets the counter list.
		/// This method should be overridden if vendor uses a different method to read the counters.
		/// </summary>
		public override void LoadCountersList()
		{
			//Medidor Total
			Counter lobjCounterTot = new Counter(CounterType.MarksPerSheet);
			// lintCounterTot is reused for every reading. A field is assigned only when its
			// TryParse succeeds, so a failed read leaves that field at its initial value.
			int lintCounterTot = 0;
			if (int.TryParse(SnmpHelper.GetResponse(OidGeneral, this._printerDevice).ToString(), out lintCounterTot))
			{
				lobjCounterTot.Total = lintCounterTot;
			}
			// The total counter is added even when parsing fails.
			Statistic.AddCounter(this._printerDevice, lobjCounterTot);

			// Medidor Mono/Color
			Counter lobjCounterMonoColor = new Counter(CounterType.MonoColor);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29", this._printerDevice).ToString(), out lintCounterTot))
			{
				lobjCounterMonoColor.Color = lintCounterTot;
			}
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7", this._printerDevice).ToString(), out lintCounterTot))
			{
				lobjCounterMonoColor.Mono = lintCounterTot;
			}
			// Total is the sum of the two parsed readings, so a failed read contributes whatever
			// the field started with.
			lobjCounterMonoColor.Total = lobjCounterMonoColor.Mono + lobjCounterMonoColor.Color;
			Statistic.AddCounter(this._printerDevice, lobjCounterMonoColor);

			//Medidor de Scans
			Counter lobjCounterScan = new Counter(CounterType.IncomingScan);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.43", this._printerDevice).ToString(), out lintCounterTot))
			{
				// For scans the first OID fills Color and the second Mono before both are summed.
				lobjCounterScan.Color = lintCounterTot;
			}
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.44", this._printerDevice).ToString(), out lintCounterTot))
			{
				lobjCounterScan.Mono = lintCounterTot;
			}
			lobjCounterScan.Total = lobjCounterScan.Mono + lobjCounterScan.Color;
			Statistic.AddCounter(this._printerDevice, lobjCounterScan);

			//Medidor de Copias
			Counter lobjCounterCopy = new Counter(CounterType.DeviceCopy);
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.31", this._printerDevice).ToString(), out lintCounterTot))
			{
				lobjCounterCopy.Color = lintCounterTot;
			}
			if (int.TryParse(SnmpHelper.GetResponse(".1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.9", this._printerDevice).ToString(), out lintCounterTot))
			{
				lobjCounterCopy.Mono = lintCounterTot;
			}
			// Copies follow the same pattern: colour, then mono, then their sum as Total.
			lobjCounterCopy.Total = lobjCounterCopy.Mono + lobjCounterCopy.Color;
			Statistic.AddCounter(this._printerDevice, lobjCounterCopy);
		}

		/// <summary>
		/// Read Supplies List (Implementation XeroxPhaser7500DN)
		/// </summary>
		public override void LoadSuppliesList()
		{
			//OID da descrição do suprimento é dinâmico, depende do tipo do produto
			string lstrOidSupplyDescription = OidDescriptionInitial;
			// i is the 1-based supply index appended to the description prefix.
			int i = 1;

			while (true)
			{
				Supply objSupply = new Supply();
				try
				{
					object objResponse = SnmpHelper.GetResponse(lstrOidSupplyDescription + i.ToString(), this._printerDevice);
					// Only string and OctetString answers set a description; any other type leaves
					// Description as the new Supply had it.
					if (objResponse is string)
					{
						objSupply.Description = objResponse.ToString();
						objSupply.Description = objSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
					}
					else if (objResponse is OctetString)
					{
						OctetString objhex = objResponse as OctetString;

						if (objhex != null)
						{
							// OctetString answers are decoded through HexToString before the
							// character replacement.
							objSupply.Description = HexToString(objResponse);
						}

						objSupply.Description = objSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
					}
				}
				catch
				{
					// Any failure ends collection; supplies already added stay in the list.
					break;
				}

				if (objSupply.Description.Length == 0) { break; }

				//Adiciona na collection de supplies
				Statistic.AddSupply(this._printerDevice, objSupply);
				// i advances only after a supply is added, so list positions stay aligned with
				// indexes 1, 2, 3… which the later passes rely on.
				i++;
			}

			//Name the colorant index of the supply
			string lstrOidColorantIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";
			for (int iColor = 0; iColor < this._printerDevice.SuppliesList.Count; iColor++)
			{
				Supply objSupply = this._printerDevice.SuppliesList[iColor];
				try
				{
					// Position iColor is read as supply index iColor + 1; for example, the first
					// supply uses the prefix followed by "1".
					objSupply.ColorantIndex = SnmpHelper.GetResponseInt32(lstrOidColorantIndex + Convert.ToString(iColor + 1), this._printerDevice);
					// ClientControlID is set only when the colorant index read succeeds, since a
					// throw skips this line.
					objSupply.ClientControlID = lstrOidSupplyDescription + Convert.ToString(iColor + 1);
				}
				catch
				{
					// 0 marks a missing colorant index, which sends the next loop to the
					// description fallback.
					objSupply.ColorantIndex = 0;
				}
			}

			//Atribui a cor do toner
			string mibColorant = ".1.3.6.1.2.1.43.12.1.1.4.1.";
			for (int iColor = 0; iColor < this._printerDevice.SuppliesList.Count; iColor++)
			{
				Supply objSupply = this._printerDevice.SuppliesList[iColor];
				try
				{
					//Se o suprimento tiver ID, busca a cor de forma exata
					if (objSupply.ColorantIndex != 0)
					{
						// A non-zero index takes the colour text as the device reports it; the
						// fallback below uses fixed lower-case words.
						objSupply.ColorantValue = SnmpHelper.GetResponse(mibColorant + objSupply.ColorantIndex, this._printerDevice).ToString();
					}
					else
					{
						//Caso não tenha ID busca pela descrição
						if (objSupply.Description.ToLower().IndexOf("black") > -1)
						{
							objSupply.ColorantValue = "black";
						}
						else if (objSupply.Description.ToLower().IndexOf("cyan") > -1)
						{
							objSupply.ColorantValue = "cyan";
						}
						else if (objSupply.Description.ToLower().IndexOf("magenta") > -1)
						{
							objSupply.ColorantValue = "magenta";
						}
						else if (objSupply.Description.ToLower().IndexOf("yellow") > -1)
						{
							objSupply.ColorantValue = "yellow";
						}
						else
						{
							objSupply.ColorantValue = "NoApply";
						}
					}
				}
				catch
				{
					// Any failure during the lookup leaves the colour as "NoApply".
					objSupply.ColorantValue = "NoApply";
				}
			}

			string lstrOidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
			string lstrOidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
			string lstrOidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
			string lstrOidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";

			// Capacity, unit, type and level are read by the same index. Unit comes after capacity
			// so a percent unit can override MaxCapacity with -2.
			for (int colIndex = 0; colIndex < this._printerDevice.SuppliesList.Count; colIndex++)
			{
				Supply objSupply = this._printerDevice.SuppliesList[colIndex];

				objSupply.MaxCapacity = SnmpHelper.GetResponseInt32(lstrOidMaxCapacity + Convert.ToString(colIndex + 1), this._printerDevice);

				objSupply.Unit = SnmpHelper.GetResponseInt32(lstrOidUnit + Convert.ToString(colIndex + 1), this._printerDevice);
				if (objSupply.Unit == (int)SupplyUnit.Percent)
				{
					objSupply.MaxCapacity = -2;
				}

				objSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(lstrOidType + Convert.ToString(colIndex + 1), this._printerDevice);

				try
				{
					objSupply.Level = SnmpHelper.GetResponseInt32(lstrOidLevel + Convert.ToString(colIndex + 1), this._printerDevice);

					//Workaround to this printer returned supply level by page not by percent
					if (objSupply.Unit == (int)SupplyUnit.Pages && (objSupply.Level >= 0 && objSupply.Level <= 100))
					{
						try
						{
							//Based on envelope count of pages by level
							double lintSheetCount = Convert.ToDouble(objSupply.Level) * 3.09;

							objSupply.Level = Convert.ToInt32(Math.Round(Convert.ToDecimal(lintSheetCount), 0));
						}
						catch
						{
							//Based on standard count of pages by level
							objSupply.Level = objSupply.Level * 3;
						}
					}

					// A negative level other than -3 is replaced by one device-wide value shared
					// by every such supply, and StatusRemain copies it.
					if (objSupply.Level < 0 && objSupply.Level != -3)
					{
						objSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", this._printerDevice);
						objSupply.StatusRemain = objSupply.Level;
					}
					// A level above 100 with capacity 0 or below, such as a scaled 124, gets the
					// -3 marker.
					if (objSupply.Level > 100 && objSupply.MaxCapacity <= 0)
					{
						objSupply.Level = -3;
						objSupply.StatusRemain = -3;
					}

					// MaxCapacity is not reset here, so a non-percent supply that gets this
					// percentage still goes through CalcStatusSupply below.
					if (objSupply.Level > 100 && objSupply.MaxCapacity > 100)
					{
						objSupply.StatusRemain = Convert.ToInt32((objSupply.Level / (double)objSupply.MaxCapacity) * 100);
					}
				}
				catch
				{
					// An exception while reading or adjusting the level sets Level to -999; status
					// is still computed below.
					objSupply.Level = -999;
				}

				if (objSupply.Unit != (int)SupplyUnit.Percent && objSupply.MaxCapacity > 0)
				{
					objSupply.CalcStatusSupply();
				}
				else if (objSupply.MaxCapacity == 0 && objSupply.Level > 100 && objSupply.Unit == (int)SupplyUnit.SheetsCapacity)
				{
					objSupply.StatusRemain = -3;
					objSupply.Level = -3;
				}
				else
				{
					// Unlike the CalcStatusSupply path, this branch always copies Level into
					// StatusRemain, replacing any value set above.
					objSupply.StatusRemain = objSupply.Level;
				}
			}

			// Description pass: the first matching pattern decides how a part or serial number is
			// split out; no capacity table is applied here.
			foreach (Supply objSup in this._printerDevice.SuppliesList)
			{
				try
				{
					if (objSup.Description.ToLower().IndexOf("p/n") > -1)
					{
						int lintBeginSerial = objSup.Description.LastIndexOf(" ");
						int lintLengthSerial = objSup.Description.Length;
						if (objSup.Description.IndexOf("(") == -1)
						{
							lintLengthSerial = (objSup.Description.Length - lintBeginSerial);
							string lstrSerial = objSup.Description.Substring(lintBeginSerial, lintLengthSerial).Trim();
							objSup.PartNumber = lstrSerial;
							if (objSup.Description.IndexOf(",") > -1)
								objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + " (" + objSup.PartNumber + ")";
						}
						else
						{
							if (objSup.Description.ToLower().IndexOf("110 v") > -1)
							{
								// For "110 v" descriptions the part number starts 14 characters
								// before the last space and ends at the last '('.
								lintBeginSerial = lintBeginSerial - 14;
								lintLengthSerial = objSup.Description.LastIndexOf("(");
								objSup.PartNumber = objSup.Description.Substring(lintBeginSerial, lintLengthSerial - lintBeginSerial).Trim();
								objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + " (" + objSup.PartNumber + ")";
								// This continue moves to the next supply, so this one skips the
								// separator cleanup.
								continue;
							}
							else
							{
								// If the first '(' comes before the last space, the length is
								// negative, Substring throws and the catch clears PartNumber.
								lintLengthSerial = (objSup.Description.IndexOf("(") - lintBeginSerial);
							}
						}
						if (objSup.PartNumber.Length == 0)
						{
							string lstrSerial = objSup.Description.Substring(lintBeginSerial, lintLengthSerial).Trim();
							objSup.PartNumber = lstrSerial;
							objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + " (" + objSup.PartNumber + ")";
							// Unless one of the listed part numbers appears, everything through
							// "genuine xerox" and one following character is cut off.
							if (objSup.Description.ToLower().IndexOf("108r00723") == -1 && // Drum cria black for workcentre 5020
							objSup.Description.ToLower().IndexOf("108r00724") == -1 && // Drum cria cyan for workcentre 5020
							objSup.Description.ToLower().IndexOf("108r00725") == -1 && // Drum cria magenta for workcentre 5020
							objSup.Description.ToLower().IndexOf("108r00727") == -1 && // Drum cria yellow for workcentre 5020
							objSup.Description.ToLower().IndexOf("108r00676") == -1 && // Drum cria black for workcentre 6515
							objSup.Description.ToLower().IndexOf("109r00754") == -1 && // Drum cria black for workcentre 6025/6030
							objSup.Description.ToLower().IndexOf("genuine xerox") > -1)
							{
								lintBeginSerial = objSup.Description.ToLower().IndexOf("genuine xerox") + ("genuine xerox").Length + 1;
								lintLengthSerial = objSup.Description.Length - lintBeginSerial;
								objSup.Description = objSup.Description.Substring(lintBeginSerial, lintLengthSerial).Trim();
							}
						}
					}
					else if (objSup.Description.ToLower().IndexOf("s/n:crum") > -1)
					{
						int lintIdxSerial = objSup.Description.ToLower().IndexOf("s/n:crum");
						// The offset 9 skips the eight characters of "s/n:crum" plus one more.
						objSup.SerialNumber = objSup.Description.Substring(lintIdxSerial + 9);
						objSup.Description = objSup.Description.Substring(0, lintIdxSerial);
					}
					else if (objSup.Description.ToLower().IndexOf("s/n") > -1)
					{
						int lintIdxSerial = objSup.Description.ToLower().IndexOf("s/n");
						// SerialNumber keeps the "s/n" text itself, since the substring starts at
						// the match.
						objSup.SerialNumber = objSup.Description.Substring(lintIdxSerial);
						objSup.Description = objSup.Description.Substring(0, lintIdxSerial);
					}
					else if (objSup.Description.ToLower().IndexOf(", pn") > -1)
					{
						int lintBeginSerial = objSup.Description.LastIndexOf(" ");
						int lintLengthSerial = objSup.Description.Length;
						if (objSup.Description.IndexOf("(") == -1)
						{
							lintLengthSerial = (objSup.Description.Length - lintBeginSerial);
							string lstrSerial = objSup.Description.Substring(lintBeginSerial, lintLengthSerial).Trim();
							objSup.PartNumber = lstrSerial;
							// ", pn" guarantees a comma, so the rebuild needs no comma check.
							objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + " (" + objSup.PartNumber + ")";
						}
						else
						{
							if (objSup.Description.ToLower().IndexOf("110 v") > -1)
							{
								lintBeginSerial = lintBeginSerial - 14;
								lintLengthSerial = objSup.Description.LastIndexOf("(");
								objSup.PartNumber = objSup.Description.Substring(lintBeginSerial, lintLengthSerial - lintBeginSerial).Trim();
								objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + " (" + objSup.PartNumber + ")";
								// Moves to the next supply, skipping the separator cleanup for
								// this one.
								continue;
							}
							else
							{
								lintLengthSerial = (objSup.Description.IndexOf("(") - lintBeginSerial);
								objSup.PartNumber = objSup.Description.Substring(lintBeginSerial, lintLengthSerial).Trim();
								objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + " (" + objSup.PartNumber + ")";
							}
						}
					}
					else if (objSup.Description.ToLower().IndexOf("reorder number") > -1 && objSup.Description.ToLower().IndexOf("reorder numbers") == -1)
					{
						// Singular form only: the last word is the part number and is appended
						// with no space before '('.
						objSup.PartNumber = objSup.Description.Substring(objSup.Description.LastIndexOf(" ")).Trim();
						objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + "(" + objSup.PartNumber + ")";
					}
					else if (objSup.Description.ToLower().IndexOf("reorder numbers") > -1)
					{
						// With "(standard capacity)" the part number lies between the last space
						// and the last comma; otherwise it is everything after the last comma.
						if (objSup.Description.ToLower().IndexOf("(standard capacity)") > -1)
						{
							objSup.PartNumber = objSup.Description.Substring(objSup.Description.LastIndexOf(" "), (objSup.Description.LastIndexOf(",")) - objSup.Description.LastIndexOf(" ")).Trim().Replace(",", "");
						}
						else
						{
							objSup.PartNumber = objSup.Description.Substring(objSup.Description.LastIndexOf(",") + 1).Trim();
						}
						objSup.Description = objSup.Description.Substring(0, objSup.Description.IndexOf(",")) + "(" + objSup.PartNumber + ")";
					}
				}
				catch
				{
					// Any parsing exception clears PartNumber; the description may already have
					// been rewritten.
					objSup.PartNumber = "";
				}
				// Removes leftover commas and semicolons from whatever part number was taken.
				objSup.PartNumber = objSup.PartNumber.Replace(",", "").Replace(";", "");
			}

			//Ajustado em 20181101 para tratar o tipo do suprimento para o phaser = 7500
			foreach (Supply objSup in this._printerDevice.SuppliesList)
			{
				// This pass runs after status was computed, so the -2 capacity set here does not
				// change StatusRemain.
				if (objSup.Type == SupplyType.WasteWater)
				{
					objSup.MaxCapacity = -2; //Bug Xerox: mostra o apurador maximo como 100%, mesmo sendo uma informação unica.
				}

				// The keyword checks run in order: a description with both "roller" and "belt"
				// first becomes RoutingRoller, then Transfer, since it is no longer Fuser.
				if (objSup.Description.ToLower().Contains("roller"))
				{
					objSup.Type = SupplyType.RoutingRoller;
				}

				if (objSup.Description.ToLower().Contains("belt") && objSup.Type != SupplyType.Fuser)  // Type 15 is the primary side corona cleaning pad. Device will change if the same is used as belt cleaning pad.
				{
					objSup.Type = SupplyType.Transfer;
				}
			}
		}

		#endregion
	}
}
