/*
 * Reads supply levels and usage counters from a printer device over SNMP and records them through
 * Statistic. LoadSuppliesList walks the supply table row by row and reads each row's related
 * columns at the same row index. It then parses part numbers, serial numbers and capacities out of
 * the description text before working out remaining status. LoadCountersList first calls
 * GetSubUnit to map sub-unit indexes to copy, fax and scanner roles, then builds each counter by
 * summing device values under those indexes. Both methods rely on Device having been set by the
 * constructor.
 */
using System;
using System.Collections.Generic;
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.SnmpHelpers;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.XeroxModels;

public class XeroxColorQube9301 : XeroxStatistics
{
	#region Supply Methods

	/// <summary>
	/// Stores the device that every later SNMP read targets and logs which device is being read.
	/// </summary>
	public XeroxColorQube9301(PrinterDevice printerDevice)
	{
		Device = printerDevice;
		AgentSDK.Log.Debug($"Reading => {Device.Manufacturer}, {Device.Model}, {Device.IpAddressResolved}");
	}

	/// <summary>
	/// Fills the device's supply list in two passes. The first is an SNMP walk that creates one
	/// Supply per row. The second goes over Device.SuppliesList and rewrites descriptions and sets
	/// part numbers, capacities and status in place.
	/// </summary>
	public override void LoadSuppliesList()
	{
		// lexOid starts at the description column and is advanced in place by GetNextResponse; the
		// other prefixes end in a dot so a row index can be appended to them.
		string lexOid = ".1.3.6.1.2.1.43.11.1.1.6.1";
		string lexMaxCapacityOid = ".1.3.6.1.2.1.43.11.1.1.8.1.";
		string lexLevelOid = ".1.3.6.1.2.1.43.11.1.1.9.1.";
		string lexTypeOid = ".1.3.6.1.2.1.43.11.1.1.5.1.";
		string lexUnitOid = ".1.3.6.1.2.1.43.11.1.1.7.1.";
		string lexColorantOid = ".1.3.6.1.2.1.43.12.1.1.4.1.";
		string lexColorantIndexOid = ".1.3.6.1.2.1.43.11.1.1.3.1.";


		while (true)
		{
			Supply lcSupply = new Supply();
			try
			{
				// GetNextResponse moves lexOid to the next OID by ref. The walk stops once that
				// OID no longer contains the description column prefix, when any read here throws,
				// or when a description comes back empty.
				lcSupply.Description = SnmpHelper.GetNextResponse(ref lexOid, Device).ToString();
				if (!lexOid.Contains("1.3.6.1.2.1.43.11.1.1.6.1"))
					break;
				if (lcSupply.Description != null)
				{
					// Three characters in the device text are mapped to "ç" and "ã" before any
					// parsing.
					lcSupply.Description = lcSupply.Description.Replace("?", "ç").Replace("‡", "ç")
						.Replace("Æ", "ã");

					// The row index is the last OID segment. For example, an OID ending in
					// ".6.1.3" gives i = 3, so type, level, unit and capacity are read from the
					// ".5.1.3", ".9.1.3", ".7.1.3" and ".8.1.3" columns.
					int i = Convert.ToInt32(lexOid.Substring(lexOid.LastIndexOf(".") + 1));
					lcSupply.ClientControlID = i.ToString();
					lcSupply.Type = (SupplyType)SnmpHelper.GetResponseInt32(lexTypeOid + i, Device);
					// The colour is not read by row index: the row's colorant index picks the row
					// in the separate colorant table, and GetColorantValue maps that text to a
					// colour name.
					lcSupply.ColorantIndex = SnmpHelper.GetResponseInt32(lexColorantIndexOid + i, Device);
					lcSupply.ColorantValue =
						GetColorantValue(SnmpHelper.GetResponse(lexColorantOid + lcSupply.ColorantIndex, Device)
							.ToString());
					lcSupply.Level = SnmpHelper.GetResponseInt32(lexLevelOid + i, Device);
					lcSupply.Unit = SnmpHelper.GetResponseInt32(lexUnitOid + i, Device);
					lcSupply.MaxCapacity = SnmpHelper.GetResponseInt32(lexMaxCapacityOid + i, Device);
					// The checks run in order on the updated values, so a level taken from the
					// fallback OID in the first check is still tested by the later ones.
					try
					{
						// Any negative level except the sentinel -3 is replaced by a single
						// device-wide value, which also becomes StatusRemain.
						if (lcSupply.Level < 0 && lcSupply.Level != -3)
						{
							lcSupply.Level = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.236.11.5.1.1.9.14.0", Device);
							lcSupply.StatusRemain = lcSupply.Level;
						}

						// A level above 100 with no positive capacity is marked with the sentinel
						// -3 in both fields.
						if (lcSupply.Level > 100 && lcSupply.MaxCapacity <= 0)
						{
							lcSupply.Level = -3;
							lcSupply.StatusRemain = -3;
						}

						// A level above 100 against a capacity above 100 is turned into a
						// percentage and the capacity is marked -2. For example, level 1500 of
						// 6000 gives StatusRemain 25.
						if (lcSupply.Level > 100 && lcSupply.MaxCapacity > 100)
						{
							lcSupply.StatusRemain = Convert.ToInt32(((double)lcSupply.Level / lcSupply.MaxCapacity) * 100);
							lcSupply.MaxCapacity = -2;
						}

						// Unit 19 also marks the capacity -2, and unit 19 supplies are kept out of
						// CalcStatusSupply further down.
						if (lcSupply.Unit == 19)
							lcSupply.MaxCapacity = -2;
					}
					catch
					{
						// A failure in these checks keeps the supply but marks its level -999,
						// whereas a failure in the reads above ends the whole walk.
						lcSupply.Level = -999;
					}
				}
			}
			catch
			{
				break;
			}

			if (lcSupply.Description.Length == 0)
				break;
			Statistic.AddSupply(Device, lcSupply);
		}

		// Each entry is handled by the first marker it contains, in this order: "p/n", "sn",
		// "s/n:crum", "s/n", ", pn", "reorder number", "reorder numbers". Any exception while
		// parsing clears PartNumber, and the entry still reaches the capacity and status steps.
		foreach (var lcSupply in Device.SuppliesList)
		{
			try
			{
				if (lcSupply.Description.ToLower().IndexOf("p/n") > -1)
				{
					// The part number is taken as the last space-separated word. The shortened
					// description keeps the text before the first comma; without a "(" a
					// description with no comma is kept as it was.
					int iStart = lcSupply.Description.LastIndexOf(" ");
					int iFinish = lcSupply.Description.Length;
					if (lcSupply.Description.IndexOf("(") == -1)
					{
						iFinish = lcSupply.Description.Length - iStart;
						lcSupply.PartNumber = lcSupply.Description.Substring(iStart, iFinish).Trim();
						if (lcSupply.Description.IndexOf(",") > -1)
							lcSupply.Description = lcSupply.Description.Substring(0, lcSupply.Description.IndexOf(",")) +
							                       " (" + lcSupply.PartNumber + ")";
					}
					else
					{
						// With "110 v" in the text, the part number runs from 14 characters before
						// the last space up to the last "(". The continue skips the capacity table
						// and the status step for this supply.
						if (lcSupply.Description.ToLower().IndexOf("110 v") > -1)
						{
							iStart = iStart - 14;
							iFinish = lcSupply.Description.LastIndexOf("(");
							lcSupply.PartNumber = lcSupply.Description.Substring(iStart, iFinish - iStart).Trim();
							lcSupply.Description = lcSupply.Description.Substring(0, lcSupply.Description.IndexOf(",")) +
							                       " (" + lcSupply.PartNumber + ")";
							continue;
						}
						else
						{
							// Without "110 v", the part number lies between the last space and the
							// first "(". If that "(" comes before the space, the length is
							// negative, Substring throws, and the catch clears PartNumber.
							iFinish = lcSupply.Description.IndexOf("(") - iStart;
						}
					}

					// When PartNumber is still empty here, it is taken from iStart and iFinish as
					// set above, and the description is cut at the first comma. If there is no
					// comma, Substring throws and the catch clears PartNumber.
					if (lcSupply.PartNumber.Length == 0)
					{
						string drvPartNumer = lcSupply.Description.Substring(iStart, iFinish).Trim();
						lcSupply.PartNumber = drvPartNumer;
						lcSupply.Description = lcSupply.Description.Substring(0, lcSupply.Description.IndexOf(",")) +
						                       " (" + lcSupply.PartNumber + ")";
						// Except for the listed part numbers, text up to and including "genuine
						// xerox" is dropped from the description. The search and the index are both
						// taken from the lower-cased text, so the match ignores case.
						if (lcSupply.Description.ToLower().IndexOf("108r00723") == -1 &&
						    lcSupply.Description.ToLower().IndexOf("108r00724") == -1 &&
						    lcSupply.Description.ToLower().IndexOf("108r00725") == -1 &&
						    lcSupply.Description.ToLower().IndexOf("108r00727") == -1 &&
						    lcSupply.Description.ToLower().IndexOf("108r00676") == -1 &&
						    lcSupply.Description.ToLower().IndexOf("109r00754") == -1 &&
						    lcSupply.Description.ToLower().IndexOf("genuine xerox") > -1)
						{
							// The extra 1 skips the character after the phrase. For example,
							// "Genuine Xerox Drum (X1)" gives iStart 14 and the description "Drum
							// (X1)".
							iStart = lcSupply.Description.ToLower().IndexOf("genuine xerox") + "genuine xerox".Length + 1;
							iFinish = lcSupply.Description.Length - iStart;
							lcSupply.Description = lcSupply.Description.Substring(iStart, iFinish).Trim();
						}
					}
				}
				else if (lcSupply.Description.ToLower().IndexOf("sn") > -1)
				{
					// Everything after "sn" becomes the serial number and everything before it the
					// description, with semicolons turned into spaces.
					int iFinish = lcSupply.Description.ToLower().IndexOf("sn");
					lcSupply.SerialNumber = lcSupply.Description.Substring(iFinish + 2);
					lcSupply.Description = lcSupply.Description.Substring(0, iFinish);
					lcSupply.Description = lcSupply.Description.Replace(";", " ");
				}
				else if (lcSupply.Description.ToLower().IndexOf("s/n:crum") > -1)
				{
					// Checked before the plain "s/n" case, which would also match; the offset 9
					// skips "s/n:crum" and the one character after it.
					int iFinish = lcSupply.Description.ToLower().IndexOf("s/n:crum");
					lcSupply.SerialNumber = lcSupply.Description.Substring(iFinish + 9);
					lcSupply.Description = lcSupply.Description.Substring(0, iFinish);
				}
				else if (lcSupply.Description.ToLower().IndexOf("s/n") > -1)
				{
					int iFinish = lcSupply.Description.ToLower().IndexOf("s/n");
					// Here the serial number keeps the "s/n" text itself, since the substring
					// starts at the match.
					lcSupply.SerialNumber = lcSupply.Description.Substring(iFinish);
					lcSupply.Description = lcSupply.Description.Substring(0, iFinish);
				}
				else if (lcSupply.Description.ToLower().IndexOf(", pn") > -1)
				{
					// Same layout as the "p/n" case, except that the part number is always set
					// directly and the description is always cut at the first comma.
					int iStart = lcSupply.Description.LastIndexOf(" ");
					int iFinish = lcSupply.Description.Length;
					if (lcSupply.Description.IndexOf("(") == -1)
					{
						iFinish = lcSupply.Description.Length - iStart;
						lcSupply.PartNumber = lcSupply.Description.Substring(iStart, iFinish).Trim();
						lcSupply.Description = lcSupply.Description.Substring(0, lcSupply.Description.IndexOf(",")) +
						                       " (" + lcSupply.PartNumber + ")";
					}
					else
					{
						if (lcSupply.Description.ToLower().IndexOf("110 v") > -1)
						{
							iStart = iStart - 14;
							iFinish = lcSupply.Description.LastIndexOf("(");
							lcSupply.PartNumber = lcSupply.Description.Substring(iStart, iFinish - iStart).Trim();
							lcSupply.Description = lcSupply.Description.Substring(0, lcSupply.Description.IndexOf(",")) +
							                       " (" + lcSupply.PartNumber + ")";
							continue;
						}
						else
						{
							iFinish = lcSupply.Description.IndexOf("(") - iStart;
							lcSupply.PartNumber = lcSupply.Description.Substring(iStart, iFinish).Trim();
							lcSupply.Description = lcSupply.Description.Substring(0, lcSupply.Description.IndexOf(",")) + " (" + lcSupply.PartNumber + ")";
						}
					}
				}
				else if (lcSupply.Description.ToLower().IndexOf("reorder number") > -1 &&
				         lcSupply.Description.ToLower().IndexOf("reorder numbers") == -1)
				{
					// The last word becomes the part number, and the description is the text
					// before the first comma followed by "(part)" with no space. For example,
					// "Toner, reorder number AB1" gives "Toner(AB1)".
					lcSupply.PartNumber = lcSupply.Description
						.Substring(lcSupply.Description.LastIndexOf(" "))
						.Trim();
					lcSupply.Description = lcSupply.Description.Substring(0,
						                       lcSupply.Description.IndexOf(",")) + "(" + lcSupply.PartNumber +
					                       ")";
				}
				else if (lcSupply.Description.ToLower().IndexOf("reorder numbers") > -1)
				{
					// With "(standard capacity)" present, the part number is the text between the
					// last space and the last comma. Otherwise it is the text after the last
					// comma, so "Toner, reorder numbers AB1, AB2" gives "AB2" and the description
					// "Toner(AB2)".
					if (lcSupply.Description.ToLower().IndexOf("(standard capacity)") > -1)
					{
						lcSupply.PartNumber = lcSupply.Description
							.Substring(lcSupply.Description.LastIndexOf(" "),
								lcSupply.Description.LastIndexOf(",") - lcSupply.Description.LastIndexOf(" "))
							.Trim()
							.Replace(",", "");
					}
					else
					{
						lcSupply.PartNumber = lcSupply.Description
							.Substring(lcSupply.Description.LastIndexOf(","))
							.Replace(",", "")
							.Trim();
					}

					lcSupply.Description = lcSupply.Description.Substring(0,
						                       lcSupply.Description.IndexOf(",")) + "(" + lcSupply.PartNumber +
					                       ")";
				}
			}
			catch
			{
				lcSupply.PartNumber = string.Empty;
			}

			// Commas and semicolons left over from the cuts above are removed before the part
			// number is matched.
			lcSupply.PartNumber = lcSupply.PartNumber.Replace(",", "").Replace(";", "");
			if (lcSupply.PartNumber.Length > 0)
			{
				// Listed part numbers get a fixed capacity, matched case-insensitively. The table
				// is skipped for the "workcentre 6400x" model and for MarkerSupplyOther supplies,
				// and an unlisted part number keeps the capacity read from the device.
				if (Device.Model.ToLower() != "workcentre 6400x" && lcSupply.Type != SupplyType.MarkerSupplyOther)
				{
					switch (lcSupply.PartNumber.ToLower())
					{
						case "108r00668":
						case "108r00669":
						case "108r00670":
						case "108r00671":
						{
							lcSupply.MaxCapacity = 3000;
						}
							break;
						case "108r00672":
						{
							lcSupply.MaxCapacity = 6000;
						}
							break;
						case "108r00688":
						{
							lcSupply.MaxCapacity = 1000;
						}
							break;
						case "108r00723":
						case "108r00724":
						case "108r00725":
						case "108r00727":
						{
							lcSupply.MaxCapacity = 3400;
						}
							break;
						case "113r00711":
						case "108r00796":
						case "108r00675":
						{
							lcSupply.MaxCapacity = 10000;
						}
							break;
						case "113r00712":
						{
							lcSupply.MaxCapacity = 19000;
						}
							break;
						case "108r00717":
						case "108r00718":
						{
							lcSupply.MaxCapacity = 200000;
						}
							break;
						case "006r01275":
						{
							lcSupply.MaxCapacity = 20000;
						}
							break;
						case "106r01294":
						{
							lcSupply.MaxCapacity = 35000;
						}
							break;
						case "108r00746":
						case "108r00747":
						case "108r00748":
						case "108r00749":
						case "106r01317":
						case "106r01318":
						case "106r01319":
						{
							lcSupply.MaxCapacity = 14000;
						}
							break;
						case "113r00736":
						case "108r00676":
						case "108r00774":
						case "108r00775":
						case "108r00776":
						case "108r00777":
						{
							lcSupply.MaxCapacity = 30000;
						}
							break;
						case "106r01218":
						case "106r01219":
						case "106r01220":
						case "106r01316":
						{
							lcSupply.MaxCapacity = 12000;
						}
							break;
						case "106r01221":
						{
							lcSupply.MaxCapacity = 18000;
						}
							break;
						case "115r00055":
						case "115r00056":
						{
							lcSupply.MaxCapacity = 100000;
						}
							break;
						case "115r00059":
						{
							lcSupply.MaxCapacity = 150000;
						}
							break;
						case "106r01368":
						{
							lcSupply.MaxCapacity = 22000;
						}
							break;
						case "108r00815":
						case "108r00816":
						{
							lcSupply.MaxCapacity = 120000;
						}
							break;
						case "604k62200":
						case "604k62210":
						{
							lcSupply.MaxCapacity = 600000;
						}
							break;
					}
				}
			}
			else if (Device.Model.ToLower().Contains("workcentre 5020"))
			{
				if (lcSupply.Description.ToLower().Contains("toner"))
				{
					lcSupply.MaxCapacity = 12000;
				}
				else if (lcSupply.Description.ToLower().Contains("drum"))
				{
					lcSupply.MaxCapacity = 22000;
				}
			}

			// CalcStatusSupply runs only with a positive capacity and a unit other than 19.
			// Supplies whose capacity was marked -2 above skip it unless the table gave them a
			// capacity.
			if (lcSupply.Unit != 19 && lcSupply.MaxCapacity > 0)
			{
				lcSupply.CalcStatusSupply();
			}
			else if (lcSupply.MaxCapacity == 0 && lcSupply.Level > 100 && lcSupply.Unit == 7)
			{
				lcSupply.StatusRemain = -3;
				lcSupply.Level = -3;
			}
			else
			{
				// Otherwise, a StatusRemain that is not already positive falls back to the raw
				// level.
				if (lcSupply.StatusRemain <= 0)
					lcSupply.StatusRemain = lcSupply.Level;
			}
		}
	}

	/// <summary>
	/// Maps free colorant text to a fixed colour name by case-insensitive substring, including
	/// Spanish and Portuguese words for black, cyan and yellow. The first match in this order wins,
	/// so text containing both "black" and "red" gives "Black", and unmatched text gives "NoApply".
	/// </summary>
	private string GetColorantValue(string lexColorValue)
	{
		if (lexColorValue.ToLower().IndexOf("black") > -1 ||
		    lexColorValue.ToLower().Contains("negro") ||
		    lexColorValue.ToLower().Contains("preto"))
			return "Black";
		if (lexColorValue.ToLower().IndexOf("cyan") > -1 ||
		    lexColorValue.ToLower().Contains("ciano"))
			return "Cyan";
		if (lexColorValue.ToLower().IndexOf("magenta") > -1)
			return "Magenta";
		if (lexColorValue.ToLower().IndexOf("yellow") > -1 ||
		    lexColorValue.ToLower().Contains("amarillo") ||
		    lexColorValue.ToLower().Contains("amarelo"))
			return "Yellow";
		if (lexColorValue.ToLower().IndexOf("white") > -1)
			return "White";
		if (lexColorValue.ToLower().IndexOf("red") > -1)
			return "Red";
		if (lexColorValue.ToLower().IndexOf("green") > -1)
			return "Green";
		if (lexColorValue.ToLower().IndexOf("blue") > -1)
			return "Blue";
		return "NoApply";
	}

	#endregion

	#region Counter Methods

	/// <summary>
	/// Adds counters in a fixed order, each summed from values at
	/// ".1.3.6.1.4.1.253.8.53.13.2.1.6.&lt;sub-unit&gt;.20.&lt;n&gt;". Sub-unit "1" is always read.
	/// The DriverCopy, sent-fax, fax-email, scan-page, ADF and flatbed counters are added only when
	/// GetSubUnit found the sub-units they need.
	/// </summary>
	public override void LoadCountersList()
	{
		#region | Xerox Counters Xerox QUBE 9301 |

		string[] subUnitlist = new string[6];
		string typeColor = "1";

		string copy = string.Empty;
		string fax = string.Empty;
		string faxinternet = string.Empty;
		string scanner = string.Empty;
		string faxisdn = string.Empty;
		const string subUnit = "1.3.6.1.2.1.25.3.2.1.3";
		// Slots 0–4 hold the sub-unit indexes for copy, fax, internet fax, scanner and ISDN fax. A
		// slot that was not found stays empty.
		subUnitlist = GetSubUnit(subUnit);
		// The null and length checks leave each role as an empty string when its slot was not
		// filled, and the later Length > 0 tests rely on that.
		if (subUnitlist[0] != null)
		{
			if (subUnitlist[0].Length > 0)
			{
				copy = subUnitlist[0];
			}
		}

		if (subUnitlist[1] != null)
		{
			if (subUnitlist[1].Length > 0)
			{
				fax = subUnitlist[1];
			}
		}

		if (subUnitlist[2] != null)
		{
			if (subUnitlist[2].Length > 0)
			{
				faxinternet = subUnitlist[2];
			}
		}

		if (subUnitlist[3] != null)
		{
			if (subUnitlist[3].Length > 0)
			{
				scanner = subUnitlist[3];
			}
		}

		if (subUnitlist[4] != null)
		{
			if (subUnitlist[4].Length > 0)
			{
				faxisdn = subUnitlist[4];
			}
		}

		var lcTotalImpressions = new Counter(CounterType.CounterTotalImpressions);
		lcTotalImpressions.Total = SnmpHelper.GetResponseInt32(OidGeneral, Device);
		Statistic.AddCounter(Device, lcTotalImpressions);

		var lcCopy = new Counter(CounterType.Copy);
		// Mono copies sum three values under sub-unit 1 and colour copies sum two; Total is their
		// sum.
		lcCopy.Mono = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.7", Device);
		lcCopy.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.73", Device);
		lcCopy.Mono += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.74", Device);
		lcCopy.Color = SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.29", Device);
		lcCopy.Color += SnmpHelper.GetResponseInt32(".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.72", Device);
		lcCopy.Total = lcCopy.Mono + lcCopy.Color;
		Statistic.AddCounter(Device, lcCopy);

		if (copy.Length > 0)
		{
			var lcDriverCopy = new Counter(CounterType.DriverCopy);
			lcDriverCopy.Mono = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + copy + ".20.3", Device);
			lcDriverCopy.Color = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + copy + ".20.25", Device);
			lcDriverCopy.Total = lcDriverCopy.Mono + lcDriverCopy.Color;
			Statistic.AddCounter(Device, lcDriverCopy);
		}

		// CopyAsFax starts from the copy sub-unit's values when one was found, then always adds
		// the values under sub-unit 1.
		var lcCopyAsFax = new Counter(CounterType.CopyAsFax);
		if (copy.Length > 0)
		{
			lcCopyAsFax.Mono = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + copy + ".20.5", Device);
			lcCopyAsFax.Color = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + copy + ".20.27", Device);
		}

		lcCopyAsFax.Mono += SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.9", Device);
		lcCopyAsFax.Color += SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.31", Device);
		lcCopyAsFax.Total = lcCopyAsFax.Mono + lcCopyAsFax.Color;
		Statistic.AddCounter(Device, lcCopyAsFax);

		var lcScanner = new Counter(CounterType.CountScanner);
		lcScanner.Mono = SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.44", Device);
		lcScanner.Color = SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + typeColor + ".20.43", Device);
		lcScanner.Total = lcScanner.Mono + lcScanner.Color;
		Statistic.AddCounter(Device, lcScanner);

		// Only the sub-units that were found are read inside these blocks. The fixed indexes 104,
		// 138 and 139 are read unless discovery already found them.
		if (fax.Length > 0 || faxinternet.Length > 0 || faxisdn.Length > 0)
		{
			var lcSentFaxes = new Counter(CounterType.SentFaxes);
			if (fax.Length > 0)
				lcSentFaxes.Total = SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.14", Device);
			if (faxinternet.Length > 0)
				lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxinternet + ".20.14", Device);
			if (faxisdn.Length > 0)
				lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxisdn + ".20.14", Device);

			// For the plain fax sub-unit, its .20.16, .20.17 and .20.19 values are added on top of
			// its .20.14 value.
			if (fax.Length > 0)
			{
				lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.16", Device);
				lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.17", Device);
				lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.19", Device);
			}
			if (fax != "104" && faxinternet != "104" && faxisdn != "104")
				lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + "104" + ".20.14", Device);
			// Unlike .20.14, the .20.15 value of sub-unit 104 is added whether or not 104 was
			// discovered.
			lcSentFaxes.Total += SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + "104" + ".20.15", Device);
			Statistic.AddCounter(Device, lcSentFaxes);
		}

		if (faxinternet.Length > 0)
		{
			var lcSentFaxesEmail = new Counter(CounterType.SentFaxesEmail);
			lcSentFaxesEmail.Total = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxinternet + ".20.17", Device);
			Statistic.AddCounter(Device, lcSentFaxesEmail);
		}

		if (fax.Length > 0 || faxinternet.Length > 0)
		{
			var lcScanPages = new Counter(CounterType.ScanPages);
			if (fax.Length > 0)
				lcScanPages.Total = SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + fax + ".20.13", Device);
			if (faxinternet.Length > 0)
				lcScanPages.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + faxinternet + ".20.13", Device);
			if (fax != "138" && faxinternet != "138")
				lcScanPages.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + "138" + ".20.13", Device);
			if (fax != "139" && faxinternet != "139")
				lcScanPages.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + "139" + ".20.13", Device);
			// Only fax and faxinternet are compared here, and the ISDN sub-unit plays no part in
			// scan pages.
			if (fax != "104" && faxinternet != "104")
				lcScanPages.Total += SnmpHelper.GetResponseInt32(
					".1.3.6.1.4.1.253.8.53.13.2.1.6." + "104" + ".20.13", Device);
			Statistic.AddCounter(Device, lcScanPages);
		}

		if (scanner.Length > 0)
		{
			// ADF sides are the sum of three values under the scanner sub-unit.
			var lcCountAdfSides = new Counter(CounterType.CountAdfSides);
			lcCountAdfSides.Total = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanner + ".20.11", Device);
			lcCountAdfSides.Total += SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanner + ".20.12", Device);
			lcCountAdfSides.Total += SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanner + ".20.21", Device);
			Statistic.AddCounter(Device, lcCountAdfSides);
		}

		if (scanner.Length > 0)
		{
			var lcUsageFlatbedScanner = new Counter(CounterType.UsageFlatbedScanner);
			lcUsageFlatbedScanner.Total = SnmpHelper.GetResponseInt32(
				".1.3.6.1.4.1.253.8.53.13.2.1.6." + scanner + ".20.66", Device);
			Statistic.AddCounter(Device, lcUsageFlatbedScanner);
		}
		
		// The three usage counters are always read from sub-unit 1, whatever discovery found.
		var lcUsageSheets = new Counter(CounterType.UsageSheetsPage);
		lcUsageSheets.Total = SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + "1" + ".20.80", Device);
		Statistic.AddCounter(Device, lcUsageSheets);

		var lcUsage1x1 = new Counter(CounterType.Usage1x1);
		lcUsage1x1.Total = SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + "1" + ".20.81", Device);
		Statistic.AddCounter(Device, lcUsage1x1);

		var lcUsage2x2 = new Counter(CounterType.Usage2x2);
		lcUsage2x2.Total = SnmpHelper.GetResponseInt32(
			".1.3.6.1.4.1.253.8.53.13.2.1.6." + "1" + ".20.82", Device);
		Statistic.AddCounter(Device, lcUsage2x2);

		#endregion
	}

	#endregion

	#region "Obtém RespostaSubUnidade"

	//This function collect all the Sub-Unit that is necessary to get
	private string[] GetSubUnit(string hrDesc)
	{
		// Walks the OIDs under hrDesc's parent, collecting each row index with its description. It
		// returns five slots; slots 0 to 3 hold the indexes of the copy, fax, internet fax and
		// scanner sub-units as text, and a slot with no match stays empty.
		string lexOriginalOID = hrDesc;
		string lcInsideOID = string.Empty;
		//temporary string to hold the description.
		string[] hrSubUnitDescp = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
		int hrSubUnitIndex = 0;

		Dictionary<int, string> hrLookUp = new Dictionary<int, string>();
		while (true)
		{
			try
			{
				// hrDesc advances in place. The prefix check drops the last segment of the
				// starting OID, so the walk may continue past the starting column into any OID
				// under "1.3.6.1.2.1.25.3.2.1".
				SnmpHelper.GetNextResponse(ref hrDesc, Device);

				//break if the Get next response isn't descended any further.
				if (hrDesc.IndexOf(lexOriginalOID.Substring(0, lexOriginalOID.LastIndexOf("."))) == -1)
					break;

				// The index is the text after the last dot. For example, "…25.3.2.1.3.5" has
				// everything up to the last dot removed, leaving ".5", and Remove drops the dot to
				// give 5.
				hrSubUnitIndex = Convert.ToInt32(hrDesc
					.Replace(hrDesc.Substring(0, hrDesc.LastIndexOf(".")), "").Remove(0, 1));
			}
			catch
			{
				//exit this loop if (an exception is thrown-, which 
				//		might not necessarily mean it has reached the end of the mib
				break;
			}

			try
			{
				//if it's different to 0 (a possible value when it's not initialized).
				if (hrSubUnitIndex != 0)
				{
					// The value at the OID just reached is read with a leading dot added. When the
					// index is 0, the previous description is kept.
					lcInsideOID = SnmpHelper.GetResponse("." + hrDesc, Device).ToString();
				}
			}
			catch
			{
				// Nulling hrDesc keeps this entry out of the lookup.
				hrDesc = null;
			}

			try
			{
				if (hrDesc != null)
				{
					// Add throws on a key already present, so the walk ends at the first repeated
					// row index, such as when it enters a following column with the same rows.
					hrLookUp.Add(hrSubUnitIndex, lcInsideOID);
				}
			}
			catch
			{
				break;
			}
		}

		foreach (KeyValuePair<int, string> hrSubUnit in hrLookUp)
		{
			// Each entry is placed by the first matching word: "copy", then "scann", then "fax"
			// without or with "internet". If several entries match the same role, the one
			// enumerated last wins.
			if (hrSubUnit.Value.ToLower().IndexOf("copy") > -1)
			{
				hrSubUnitDescp[0] = hrSubUnit.Key.ToString();
			}
			else if (hrSubUnit.Value.ToLower().IndexOf("scann") > -1)
			{
				hrSubUnitDescp[3] = hrSubUnit.Key.ToString();
			}
			else if (hrSubUnit.Value.ToLower().IndexOf("fax") > -1 && hrSubUnit.Value.ToLower().IndexOf("internet") == -1)
			{
				hrSubUnitDescp[1] = hrSubUnit.Key.ToString();
			}
			else if (hrSubUnit.Value.ToLower().IndexOf("fax") > -1 && hrSubUnit.Value.ToLower().IndexOf("internet") > -1)
			{
				hrSubUnitDescp[2] = hrSubUnit.Key.ToString();
			}
			else if (hrSubUnit.Value.ToLower().IndexOf("fax") > -1)
			{
				hrSubUnitDescp[4] = hrSubUnit.Key.ToString();
			}
		}

		return hrSubUnitDescp;
	}

	#endregion
}
