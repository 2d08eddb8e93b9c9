/*
 * Builds a device's supply list by walking an SNMP supply table with GetNext and reading each
 * row's type, colourant, level, unit and capacity. It then post-processes whatever is in
 * SuppliesList: descriptions are split into a short name plus a part number or serial, known part
 * numbers set max capacities, and remaining status is computed. Counters come from the base class,
 * with one total printed sheets counter's mono/colour split zeroed. GetColorantValue maps
 * colourant names, including some Spanish and Portuguese words, to fixed English labels.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;
using System;
using System.Linq;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxColorC75 : XeroxStatistics
{
	public XeroxColorC75(PrinterDevice printerDevice)
	{
		base.printerDevice = printerDevice;
		AgentSDK.Log.Debug($"Reading => {base.printerDevice.Manufacturer}, {base.printerDevice.Model}, {base.printerDevice.IpAddressResolved}");
	}

	public override void LoadSuppliesList()
	{
		// itemBase is advanced in place by each GetNext call; the other bases are column prefixes
		// that take the row index, except itemBase6, which takes the colourant index.
		string itemBase = ".1.3.6.1.2.1.43.11.1.1.6.1";
		string itemBase2 = ".1.3.6.1.2.1.43.11.1.1.8.1.";
		string itemBase3 = ".1.3.6.1.2.1.43.11.1.1.9.1.";
		string itemBase4 = ".1.3.6.1.2.1.43.11.1.1.5.1.";
		string itemBase5 = ".1.3.6.1.2.1.43.11.1.1.7.1.";
		string itemBase6 = ".1.3.6.1.2.1.43.12.1.1.4.1.";
		string itemBase7 = ".1.3.6.1.2.1.43.11.1.1.3.1.";
		while (true)
		{
			Supply supply = new Supply();
			try
			{
				supply.Description = SnmpHelper.GetNextResponse(ref itemBase, base.printerDevice).ToString();
				// The walk ends as soon as the returned OID leaves the description column.
				if (!itemBase.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
				{
					break;
				}
				if (supply.Description != null)
				{
					supply.Description = supply.Description.Replace("?", "ç").Replace("‡", "ç").Replace("Æ", "ã");
					// The row index is the last arc, so ...43.11.1.1.6.1.3 gives 3; it also
					// becomes ClientControlID.
					int index = Convert.ToInt32(itemBase.Substring(itemBase.LastIndexOf(".") + 1));
					supply.ClientControlID = index.ToString();
					supply.Type = (SupplyType)SnmpHelper.GetResponseInt32(itemBase4 + index, base.printerDevice);
					supply.ColorantIndex = SnmpHelper.GetResponseInt32(itemBase7 + index, base.printerDevice);
					supply.ColorantValue = GetColorantValue(SnmpHelper.GetResponse(itemBase6 + supply.ColorantIndex, base.printerDevice).ToString());
					supply.Level = SnmpHelper.GetResponseInt32(itemBase3 + index, base.printerDevice);
					supply.Unit = SnmpHelper.GetResponseInt32(itemBase5 + index, base.printerDevice);
					supply.MaxCapacity = SnmpHelper.GetResponseInt32(itemBase2 + index, base.printerDevice);
					try
					{
						// A negative level other than -3 is replaced by one value read from a
						// fixed vendor OID, and StatusRemain copies it.
						if (supply.Level < 0 && supply.Level != -3)
						{
							supply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", base.printerDevice);
							supply.StatusRemain = supply.Level;
						}
						// A level above 100 with no positive capacity becomes -3. With capacity
						// above 100, StatusRemain is a percentage: level 1500 of 3000 gives 50.
						if (supply.Level > 100 && supply.MaxCapacity <= 0)
						{
							supply.Level = -3;
							supply.StatusRemain = -3;
						}
						if (supply.Level > 100 && supply.MaxCapacity > 100)
						{
							supply.StatusRemain = Convert.ToInt32((double)supply.Level / (double)supply.MaxCapacity * 100.0);
						}
						// Sentinel capacity -2 for unit 19 and for toner capture; later steps can
						// still overwrite it.
						if (supply.Unit == 19)
						{
							supply.MaxCapacity = -2;
						}
						if (supply.Type == SupplyType.TONER_CAPTURE)
						{
							supply.MaxCapacity = -2;
						}
					}
					catch
					{
						// A failure in these adjustments marks Level -999, but the supply is still
						// added.
						supply.Level = -999;
					}
				}
			}
			catch
			{
				// An error reading the row discards this supply and ends the walk.
				break;
			}
			// An empty description also ends the walk without adding the supply.
			if (supply.Description.Length == 0)
			{
				break;
			}
			Statistic.AddSupply(base.printerDevice, supply);
		}
		// Second pass over the whole list. The first marker found decides how the description is
		// split: p/n, then sn, s/n:crum, s/n, ", pn", reorder number, reorder numbers.
		foreach (Supply supplies in base.printerDevice.SuppliesList)
		{
			try
			{
				if (supplies.Description.ToLower().IndexOf("p/n") > -1)
				{
					int start = supplies.Description.LastIndexOf(" ");
					int length = supplies.Description.Length;
					if (supplies.Description.IndexOf("(") == -1)
					{
						// Without a "(" the part number is the last word: "Toner Cartridge, P/N
						// 106R01218" yields "106R01218", and with the comma present the
						// description becomes "Toner Cartridge (106R01218)".
						length = supplies.Description.Length - start;
						string partNumber = supplies.Description.Substring(start, length).Trim();
						supplies.PartNumber = partNumber;
						if (supplies.Description.IndexOf(",") > -1)
							supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")";
					}
					else
					{
						// With "110 v", start moves 14 characters back from the last space and the
						// part number runs up to the last "(". The continue then skips the
						// part-number cleanup, capacity and status steps for this supply.
						if (supplies.Description.ToLower().IndexOf("110 v") > -1)
						{
							start -= 14;
							length = supplies.Description.LastIndexOf("(");
							supplies.PartNumber = supplies.Description.Substring(start, length - start).Trim();
							supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")";
							continue;
						}
						// Otherwise the part number lies between the last space and the first "(",
						// and the block below extracts it while PartNumber is empty. If "(" comes
						// before the last space, the length is negative, Substring throws and the
						// catch clears PartNumber.
						length = supplies.Description.IndexOf("(") - start;
					}
					if (supplies.PartNumber.Length == 0)
					{
						string partNumber = supplies.Description.Substring(start, length).Trim();
						supplies.PartNumber = partNumber;
						supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")";
						// Except for the listed part numbers, the "genuine xerox" prefix is
						// stripped from the description. The phrase is searched in the lower-cased
						// description, so its case does not matter.
						if (supplies.Description.ToLower().IndexOf("108r00723") == -1 && supplies.Description.ToLower().IndexOf("108r00724") == -1 && supplies.Description.ToLower().IndexOf("108r00725") == -1 && supplies.Description.ToLower().IndexOf("108r00727") == -1 && supplies.Description.ToLower().IndexOf("108r00676") == -1 && supplies.Description.ToLower().IndexOf("109r00754") == -1 && supplies.Description.ToLower().IndexOf("genuine xerox") > -1)
						{
							// Skips the phrase plus one following character, so "Genuine Xerox
							// Toner (X)" becomes "Toner (X)".
							start = supplies.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
							length = supplies.Description.Length - start;
							string description = supplies.Description.Substring(start, length).Trim();
							supplies.Description = description;
						}
					}
				}
				else if (supplies.Description.ToLower().IndexOf("sn") > -1)
				{
					// Any "sn" in the text counts, and it is tested before the s/n markers. The
					// serial is everything after it and the description everything before it, with
					// semicolons turned into spaces.
					int serialStart = supplies.Description.ToLower().IndexOf("sn");
					supplies.SerialNumber = supplies.Description.Substring(serialStart + 2);
					supplies.Description = supplies.Description.Substring(0, serialStart);
					supplies.Description = supplies.Description.Replace(";", " ");
				}
				else if (supplies.Description.ToLower().IndexOf("s/n:crum") > -1)
				{
					int serialStart = supplies.Description.ToLower().IndexOf("s/n:crum");
					// Offset 9 is the 8 characters of "s/n:crum" plus one more.
					supplies.SerialNumber = supplies.Description.Substring(serialStart + 9);
					supplies.Description = supplies.Description.Substring(0, serialStart);
				}
				else if (supplies.Description.ToLower().IndexOf("s/n") > -1)
				{
					int serialStart = supplies.Description.ToLower().IndexOf("s/n");
					// The substring starts at the marker, so this serial keeps the "s/n" text.
					supplies.SerialNumber = supplies.Description.Substring(serialStart);
					supplies.Description = supplies.Description.Substring(0, serialStart);
				}
				else if (supplies.Description.ToLower().IndexOf(", pn") > -1)
				{
					// Same parsing as the p/n branch, but the part number is set in both sub-cases
					// and there is no genuine-xerox trimming.
					int start = supplies.Description.LastIndexOf(" ");
					int length = supplies.Description.Length;
					if (supplies.Description.IndexOf("(") == -1)
					{
						length = supplies.Description.Length - start;
						string partNumber = supplies.Description.Substring(start, length).Trim();
						supplies.PartNumber = partNumber;
						supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")";
					}
					else
					{
						if (supplies.Description.ToLower().IndexOf("110 v") > -1)
						{
							start -= 14;
							length = supplies.Description.LastIndexOf("(");
							supplies.PartNumber = supplies.Description.Substring(start, length - start).Trim();
							supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")";
							continue;
						}
						length = supplies.Description.IndexOf("(") - start;
						string partNumber = supplies.Description.Substring(start, length).Trim();
						supplies.PartNumber = partNumber;
						supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + " (" + supplies.PartNumber + ")";
					}
				}
				else if (supplies.Description.ToLower().IndexOf("reorder number") > -1 && supplies.Description.ToLower().IndexOf("reorder numbers") == -1)
				{
					// Part number is the last word, appended in brackets with no space before
					// them. A description without a comma makes Substring throw into the catch.
					supplies.PartNumber = supplies.Description.Substring(supplies.Description.LastIndexOf(" ")).Trim();
					supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + "(" + supplies.PartNumber + ")";
				}
				else if (supplies.Description.ToLower().IndexOf("reorder numbers") > -1)
				{
					// With "(standard capacity)" the part number is the text from the last space
					// to the last comma; otherwise it is everything after the last comma.
					supplies.PartNumber = ((supplies.Description.ToLower().IndexOf("(standard capacity)") <= -1) ? supplies.Description.Substring(supplies.Description.LastIndexOf(",") + 1).Trim() : supplies.Description.Substring(supplies.Description.LastIndexOf(" "), supplies.Description.LastIndexOf(",") - supplies.Description.LastIndexOf(" ")).Trim().Replace(",", ""));
					supplies.Description = supplies.Description.Substring(0, supplies.Description.IndexOf(",")) + "(" + supplies.PartNumber + ")";
				}
			}
			catch
			{
				// Any parsing exception clears the part number, but description changes made
				// before the failure remain.
				supplies.PartNumber = string.Empty;
			}
			supplies.PartNumber = supplies.PartNumber.Replace(",", "").Replace(";", "");
			if (supplies.PartNumber.Length > 0)
			{
				// Listed part numbers override the capacity read over SNMP, except on model
				// "workcentre 6400x" and for toner-capture supplies. Unlisted part numbers keep
				// the value read.
				if (base.printerDevice.Model.ToLower() != "workcentre 6400x" && supplies.Type != SupplyType.TONER_CAPTURE)
				{
					switch (supplies.PartNumber.ToLower())
					{
					case "108r00668":
					case "108r00669":
					case "108r00670":
					case "108r00671":
						supplies.MaxCapacity = 3000;
						break;
					case "108r00672":
						supplies.MaxCapacity = 6000;
						break;
					case "108r00688":
						supplies.MaxCapacity = 1000;
						break;
					case "108r00723":
					case "108r00724":
					case "108r00725":
					case "108r00727":
						supplies.MaxCapacity = 3400;
						break;
					case "113r00711":
					case "108r00796":
					case "108r00675":
						supplies.MaxCapacity = 10000;
						break;
					case "113r00712":
						supplies.MaxCapacity = 19000;
						break;
					case "108r00717":
					case "108r00718":
						supplies.MaxCapacity = 200000;
						break;
					case "006r01275":
						supplies.MaxCapacity = 20000;
						break;
					case "106r01294":
						supplies.MaxCapacity = 35000;
						break;
					case "108r00746":
					case "108r00747":
					case "108r00748":
					case "108r00749":
					case "106r01317":
					case "106r01318":
					case "106r01319":
						supplies.MaxCapacity = 14000;
						break;
					case "113r00736":
					case "108r00676":
					case "108r00774":
					case "108r00775":
					case "108r00776":
					case "108r00777":
						supplies.MaxCapacity = 30000;
						break;
					case "106r01218":
					case "106r01219":
					case "106r01220":
					case "106r01316":
						supplies.MaxCapacity = 12000;
						break;
					case "106r01221":
						supplies.MaxCapacity = 18000;
						break;
					case "115r00055":
					case "115r00056":
						supplies.MaxCapacity = 100000;
						break;
					case "115r00059":
						supplies.MaxCapacity = 150000;
						break;
					case "106r01368":
						supplies.MaxCapacity = 22000;
						break;
					case "108r00815":
					case "108r00816":
						supplies.MaxCapacity = 120000;
						break;
					case "604k62200":
					case "604k62210":
						supplies.MaxCapacity = 600000;
						break;
					}
				}
			}
			else if (base.printerDevice.Model.ToLower().Contains("workcentre 5020"))
			{
				if (supplies.Description.ToLower().Contains("toner"))
				{
					supplies.MaxCapacity = 12000;
				}
				else if (supplies.Description.ToLower().Contains("drum"))
				{
					supplies.MaxCapacity = 22000;
				}
			}
			// CalcStatusSupply runs when the unit is not 19 and capacity is positive. Otherwise,
			// capacity 0 with a level above 100 in unit 7 sets both values to -3, and failing that
			// a non-positive StatusRemain takes the raw level.
			if (supplies.Unit != 19 && supplies.MaxCapacity > 0)
			{
				supplies.CalcStatusSupply();
			}
			else if (supplies.MaxCapacity == 0 && supplies.Level > 100 && supplies.Unit == 7)
			{
				supplies.StatusRemain = -3;
				supplies.Level = -3;
			}
			else if (supplies.StatusRemain <= 0)
			{
				supplies.StatusRemain = supplies.Level;
			}
		}
	}

	private string GetColorantValue(string lexColorValue)
	{
		// Case-insensitive substring tests in fixed order, where the first hit wins: "Preto" gives
		// "Black", and anything unmatched gives "NoApply". Short keys such as "red" also match
		// inside longer words.
		if (lexColorValue.ToLower().IndexOf("black") > -1 || lexColorValue.ToLower().Contains("negro") || lexColorValue.ToLower().Contains("preto"))
		{
			return "Black";
		}
		if (lexColorValue.ToLower().IndexOf("cyan") > -1 || lexColorValue.ToLower().Contains("ciano"))
		{
			return "Cyan";
		}
		if (lexColorValue.ToLower().IndexOf("magenta") > -1)
		{
			return "Magenta";
		}
		if (lexColorValue.ToLower().IndexOf("yellow") > -1 || lexColorValue.ToLower().Contains("amarillo") || lexColorValue.ToLower().Contains("amarelo"))
		{
			return "Yellow";
		}
		if (lexColorValue.ToLower().IndexOf("white") > -1)
		{
			return "White";
		}
		if (lexColorValue.ToLower().IndexOf("red") > -1)
		{
			return "Red";
		}
		if (lexColorValue.ToLower().IndexOf("green") > -1)
		{
			return "Green";
		}
		if (lexColorValue.ToLower().IndexOf("blue") > -1)
		{
			return "Blue";
		}
		return "NoApply";
	}

	public override void LoadCountersList()
	{
		base.LoadCountersList();
		foreach (Counter counters in base.printerDevice.CountersList)
		{
			if (counters.Type == CounterType.TotalPrintedSheets)
			{
				counters.Mono = 0;
				counters.Color = 0;
				// Only the first total printed sheets counter is zeroed; the return ends the
				// method right after it.
				return;
			}
		}
	}
}
