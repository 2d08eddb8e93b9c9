/*
 * Reads one printer's supply table and counters over SNMP and normalises them for the monitor.
 * LoadSuppliesList walks the supply descriptions with GET-NEXT. For each entry it reads type,
 * colorant, level, unit and capacity by the index taken from the returned OID, then adds the
 * supply through Statistic.AddSupply. A second pass over the device's SuppliesList splits part or
 * serial numbers out of the descriptions, fills capacities from a part-number table and settles
 * the remaining status. LoadCountersList reuses the base reading and then clears two counter
 * types; every method relies on the constructor having stored _printerDevice.
 */
using System;
using FensaTra.SDK.Setup;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using dalvaLin.Monitor.Business.Counters;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels
{
	public class XeroxPhaser6700DN : XeroxStatistics
	{
		#region Constructors

		public XeroxPhaser6700DN(PrinterDevice printerDevice)
		{
			// Stores the device that every later SNMP call targets, then logs its manufacturer,
			// model and resolved address at debug level.
			this._printerDevice = printerDevice;
			AgentSDK.Log.Debug($"Reading => {this._printerDevice.Manufacturer}, {this._printerDevice.Model}, {this._printerDevice.IpAddressResolved}");
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Read Supplies List (Implementation XeroxPhaser6700DN)
		/// </summary>
		public override void LoadSuppliesList()
		{
			// The description OID has no trailing dot because it is the walk's starting point and
			// is rewritten through the ref argument. The other prefixes end with a dot so a supply
			// index can be appended.
			string lstrOidDescription = ".1.3.6.1.2.1.43.11.1.1.6.1";
			string lstrOidMaxCapacity = ".1.3.6.1.2.1.43.11.1.1.8.1.";
			string lstrOidLevel = ".1.3.6.1.2.1.43.11.1.1.9.1.";
			string lstrOidType = ".1.3.6.1.2.1.43.11.1.1.5.1.";
			string lstrOidUnit = ".1.3.6.1.2.1.43.11.1.1.7.1.";
			string lstrOidColorValue = ".1.3.6.1.2.1.43.12.1.1.4.1.";
			string lstrOidColorIndex = ".1.3.6.1.2.1.43.11.1.1.3.1.";

			// The loop ends when the walk leaves the description OIDs, when any call throws, or
			// when a description comes back empty.
			while (true)
			{
				Supply objSupply = new Supply();
				try
				{
					objSupply.Description = SnmpHelper.GetNextResponse(ref lstrOidDescription, this._printerDevice).ToString();

					// GET-NEXT has moved lstrOidDescription to the OID it answered, so this prefix
					// test stops the walk once it passes the last description.
					if (lstrOidDescription.Contains("1.3.6.1.2.1.43.11.1.1.6.1") == false)
					{
						break;
					}
					if (objSupply.Description != null)
					{
						// Every '?', '‡' and 'Æ' in the text is replaced, not only mis-read ones.
						objSupply.Description = objSupply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
						// The supply index is the last OID component. A walk answering from
						// "...6.1.3" gives 3, which is then appended to each other prefix.
						int lintSupID = Convert.ToInt32(lstrOidDescription.Substring(lstrOidDescription.LastIndexOf(".") + 1));
						objSupply.ClientControlID = lintSupID.ToString();
						objSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(lstrOidType + lintSupID.ToString(), this._printerDevice); ;
						objSupply.ColorantIndex = SnmpHelper.GetResponseInt32(lstrOidColorIndex + lintSupID.ToString(), this._printerDevice);
						// The colour table is keyed by ColorantIndex, not by the supply index;
						// GetColorantValue turns its text into a fixed colour word.
						objSupply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(lstrOidColorValue + objSupply.ColorantIndex.ToString(), this._printerDevice).ToString());
						objSupply.Level = SnmpHelper.GetResponseInt32(lstrOidLevel + lintSupID.ToString(), this._printerDevice);
						objSupply.Unit = SnmpHelper.GetResponseInt32(lstrOidUnit + lintSupID.ToString(), this._printerDevice);
						objSupply.MaxCapacity = SnmpHelper.GetResponseInt32(lstrOidMaxCapacity + lintSupID.ToString(), this._printerDevice);

						// An exception in these adjustments sets Level to -999, but the supply is
						// still added below.
						try
						{
							// A negative level other than -3 is replaced by one device-wide value,
							// so every such supply receives the same reading, and StatusRemain
							// copies it.
							if (objSupply.Level < 0 && objSupply.Level != -3)
							{
								objSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", this._printerDevice);
								objSupply.StatusRemain = objSupply.Level;
							}
							// A level above 100 with no positive capacity gets the -3 marker on
							// both Level and StatusRemain.
							if (objSupply.Level > 100 && objSupply.MaxCapacity <= 0)
							{
								objSupply.Level = -3;
								objSupply.StatusRemain = -3;
							}
							// With a capacity above 100 the level is turned into a percentage,
							// e.g. 1500 of 3000 gives 50. MaxCapacity then becomes -2, so the
							// final pass skips CalcStatusSupply unless the part-number table sets
							// a capacity again.
							if (objSupply.Level > 100 && objSupply.MaxCapacity > 100)
							{
								objSupply.StatusRemain = Convert.ToInt32((objSupply.Level / (double)objSupply.MaxCapacity) * 100);
								objSupply.MaxCapacity = -2;
							}
							// Percent-unit supplies get MaxCapacity -2; together with the Unit
							// test at the end, this keeps them out of CalcStatusSupply.
							if (objSupply.Unit == (int)SupplyUnit.Percent)
							{
								objSupply.MaxCapacity = -2;
							}
						}
						catch
						{
							objSupply.Level = -999;
						}
					}
				}
				catch
				{
					// Any failure inside the walk ends the whole loop, and the supply being built
					// is dropped.
					break;
				}

				if (objSupply.Description.Length == 0) { break; }
				Statistic.AddSupply(this._printerDevice, objSupply);
			}

			// Second pass over the stored supplies: the first matching description pattern decides
			// how a part or serial number is split out.
			foreach (Supply objSup in this._printerDevice.SuppliesList)
			{
				try
				{
					if (objSup.Description.ToLower().IndexOf("p/n") > -1)
					{
						int lintBeginSerial = objSup.Description.LastIndexOf(" ");
						int lintLengthSerial = objSup.Description.Length;
						// Without '(' the last word is the part number. For example, "Toner, P/N
						// 106R01218" gives PartNumber "106R01218" and description "Toner
						// (106R01218)".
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
								// This continue moves on to the next supply, so this one skips its
								// separator cleanup, capacity lookup and status calculation.
								continue;
							}
							else
							{
								// Otherwise the part number runs from the last space to the first
								// '('. If that '(' comes before the last space, the length is
								// negative, Substring throws and the catch clears PartNumber.
								lintLengthSerial = (objSup.Description.IndexOf("(") - lintBeginSerial);
							}
						}
						// Reached when the steps above took no part number, as on the '(' path
						// without "110 v".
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
								// The lookup uses the same lower-cased copy as the test above.
								lintBeginSerial = objSup.Description.ToLower().IndexOf("genuine xerox") + ("genuine xerox").Length + 1;
								lintLengthSerial = objSup.Description.Length - lintBeginSerial;
								objSup.Description = objSup.Description.Substring(lintBeginSerial, lintLengthSerial).Trim();
							}
						}
					}
					else if (objSup.Description.ToLower().IndexOf("sn") > -1)
					{
						// "sn" matches anywhere in the lower-cased text, even inside words; what
						// follows becomes SerialNumber and semicolons in the rest become spaces.
						// Text containing "s/n" has no plain "sn", so the branches below are still
						// reached.
						int lintIdxSerial = objSup.Description.ToLower().IndexOf("sn");
						objSup.SerialNumber = objSup.Description.Substring(lintIdxSerial + 2);
						objSup.Description = objSup.Description.Substring(0, lintIdxSerial);
						objSup.Description = objSup.Description.Replace(";", " ");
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
						// Here SerialNumber keeps the "s/n" text itself, since the substring
						// starts at the match.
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
							// ", pn" guarantees a comma, so this rebuild needs no comma check,
							// unlike the "p/n" path.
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
								// As in the "p/n" branch, this skips only the current supply, and
								// it also skips its separator cleanup and capacity lookup.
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
					// Any parsing exception clears PartNumber, which also routes this supply away
					// from the part-number table below.
					objSup.PartNumber = string.Empty;
				}
				objSup.PartNumber = objSup.PartNumber.Replace(",", "").Replace(";", "");

				if (objSup.PartNumber.Length > 0)
				{
					// The table is skipped for model "workcentre 6400x" and for waste-ink
					// supplies; unlisted part numbers keep the capacity read from the device.
					if (this._printerDevice.Model.ToLower() != "workcentre 6400x" && objSup.Type != SupplyType.WasteInk)
					{
						switch (objSup.PartNumber.ToLower())
						{
							case "108r00668":
							case "108r00669":
							case "108r00670":
							case "108r00671":
								objSup.MaxCapacity = 3000;
								break;
							case "108r00672":
								objSup.MaxCapacity = 6000;
								break;
							case "108r00688":
								objSup.MaxCapacity = 1000;
								break;
							case "108r00723":
							case "108r00724":
							case "108r00725":
							case "108r00727":
								objSup.MaxCapacity = 3400;
								break;
							case "113r00711":
							case "108r00796":
							case "108r00675":
								objSup.MaxCapacity = 10000;
								break;
							case "113r00712":
								objSup.MaxCapacity = 19000;
								break;
							case "108r00717":
							case "108r00718":
								objSup.MaxCapacity = 200000;
								break;
							case "006r01275":
								objSup.MaxCapacity = 20000;
								break;
							case "106r01294":
								objSup.MaxCapacity = 35000;
								break;
							case "108r00746":
							case "108r00747":
							case "108r00748":
							case "108r00749":
							case "106r01317":
							case "106r01318":
							case "106r01319":
								objSup.MaxCapacity = 14000;
								break;
							case "113r00736":
							case "108r00676":
							case "108r00774":
							case "108r00775":
							case "108r00776":
							case "108r00777":
								objSup.MaxCapacity = 30000;
								break;
							case "106r01218":
							case "106r01219":
							case "106r01220":
							case "106r01316":
								objSup.MaxCapacity = 12000;
								break;
							case "106r01221":
								objSup.MaxCapacity = 18000;
								break;
							case "115r00055":
							case "115r00056":
								objSup.MaxCapacity = 100000;
								break;
							case "115r00059":
								objSup.MaxCapacity = 150000;
								break;
							case "106r01368":
								objSup.MaxCapacity = 22000;
								break;
							case "108r00815":
							case "108r00816":
								objSup.MaxCapacity = 120000;
								break;
							case "604k62200":
							case "604k62210":
								objSup.MaxCapacity = 600000;
								break;
						}
					}
				}
				//Workcentre 5020
				else if (this._printerDevice.Model.ToLower().Contains("workcentre 5020"))
				{
					// Only supplies without a part number on a model containing "workcentre 5020"
					// get a capacity from a keyword; "toner" is tested before "drum".
					if (objSup.Description.ToLower().Contains("toner"))
					{
						objSup.MaxCapacity = 12000;
					}
					else if (objSup.Description.ToLower().Contains("drum"))
					{
						objSup.MaxCapacity = 22000;
					}
				}
		
				// A non-percent supply with positive capacity uses CalcStatusSupply. A
				// sheets-capacity supply with zero capacity and level above 100 gets -3. Otherwise
				// StatusRemain copies Level only when it is still zero or negative.
				if (objSup.Unit != (int)SupplyUnit.Percent && objSup.MaxCapacity > 0)
				{
					objSup.CalcStatusSupply();
				}
				else if (objSup.MaxCapacity == 0 && objSup.Level > 100 && objSup.Unit == (int)SupplyUnit.SheetsCapacity)
				{
					objSup.StatusRemain = -3;
					objSup.Level = -3;
				}
				else if (objSup.StatusRemain <= 0)
				{
					objSup.StatusRemain = objSup.Level;
				}
			}
		}

		/// <summary>
		/// Retorna a cor do toner, dependo da string recebida do SNMP
		/// </summary>
		/// <param name="lexColorValue"></param>
		/// <returns></returns>
		private string GetColorantValue(string lexColorValue)
		{
			// Keywords are tested in a fixed order on the lower-cased text and the first match
			// wins: "preto" gives Black, and text holding both "magenta" and "red" gives Magenta.
			// Unmatched text gives "NoApply".
			if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
			{
				return "Black";
			}
			else if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
			{
				return "Cyan";
			}
			else if (lexColorValue.ToLower().IndexOf("magenta") > -1)
			{
				return "Magenta";
			}
			else if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
			{
				return "Yellow";
			}
			else if (lexColorValue.ToLower().IndexOf("white") > -1)
			{
				return "White";
			}
			else if (lexColorValue.ToLower().IndexOf("red") > -1)
			{
				return "Red";
			}
			else if (lexColorValue.ToLower().IndexOf("green") > -1)
			{
				return "Green";
			}
			else if (lexColorValue.ToLower().IndexOf("blue") > -1)
			{
				return "Blue";
			}
			else
			{
				return "NoApply";
			}
		}

		public override void LoadCountersList()
		{
			// The base class fills CountersList first; then Mono and Color are zeroed on Duplex
			// and DeviceCopy counters, and their other fields are left as read.
			base.LoadCountersList();
			foreach (Counter lobjCounter in this._printerDevice.CountersList)
			{
				if (lobjCounter.Type == CounterType.Duplex)
				{
					lobjCounter.Mono = 0;
					lobjCounter.Color = 0;
				}
				if (lobjCounter.Type == CounterType.DeviceCopy)
				{
					lobjCounter.Mono = 0;
					lobjCounter.Color = 0;
				}
			}
		}
		#endregion
	}
}
